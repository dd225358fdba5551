/*
 * Bundles files to upload with login credentials and their placement: a user-folder flag, a parent
 * document type and a parent id that may be null.
 */
using RenlaNia.Enums;
using System;
using System.Collections.Generic;

namespace RenlaNia.RequestObjects
{
	/// <summary>
	/// Filuppladdning förfrågan klass
	/// </summary>
	[Serializable]
	public class FileUploadRequests
	{
		public List<FileRequest> Files { get; set; }
		public bool UserFolder { get; set; }
		public DocumentType ParentDocument { get; set; }
		public LoginRequest Login { get; set; }
		public int? ParentId { get; set; }
	}
}
