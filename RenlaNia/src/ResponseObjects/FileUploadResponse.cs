/*
 * Mirrors FileUploadRequests without login and returns file responses; ParentDocument may be null
 * here, while the request requires a value.
 */
using RenlaNia.Enums;
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects
{
	/// <summary>
	/// Filuppladdning respons klass
	/// </summary>
	[Serializable]
	public class FileUploadResponse
	{
		public List<FileResponse> Files { get; set; }
		public bool UserFolder { get; set; }
		public int? Parentid { get; set; }
		public DocumentType? ParentDocument { get; set; }
	}
}
