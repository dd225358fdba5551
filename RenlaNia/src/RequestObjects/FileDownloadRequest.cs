/*
 * Asks to download files given as a list of integer file ids, sending the login credentials along.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.RequestObjects
{
	/// <summary>
	/// Filnedladdning förfrågan klass
	/// </summary>
	[Serializable]
	public class FileDownloadRequest
	{
		public LoginRequest Login { get; set; }
		public List<int> Files { get; set; }
	}
}
