using System;

namespace RenlaNia.RequestObjects
{
	/// <summary>
	/// Filsystem förfrågan klass
	/// </summary>
	[Serializable]
	public class FileSystemRequests
	{
		/// <summary>
		/// Asks for the file tree of the logged in user.
		/// </summary>
		public LoginRequest Login { get; set; }
	}
}
