/*
 * Returns company and user documents as two separate dictionaries keyed by string.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects
{
	[Serializable]
	public class FileSystemResponse
	{
		public Dictionary<string, DocumentResponse> CompanyDocuments { get; set; }
		public Dictionary<string, DocumentResponse> UserDocuments { get; set; }
	}
}
