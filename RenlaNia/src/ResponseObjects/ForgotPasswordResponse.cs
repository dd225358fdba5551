using System;

namespace RenlaNia.ResponseObjects
{
	/// <summary>
	/// Glömt lösenord respons klass
	/// </summary>
	[Serializable]
	public class ForgotPasswordResponse
	{
		/// <summary>
		/// Reply to a password recovery request; Sent tells whether a message went out.
		/// </summary>
		public string Email { get; set; }
		public int Status { get; set; }
		/// <summary>
		/// Text form of Status, for display.
		/// </summary>
		public string StatusAsString { get; set; }
		public bool Sent { get; set; }
	}
}
