using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects
{
    /// <summary>
    /// Metadata for a stored document.
    /// </summary>
    [Serializable]
    public class DocumentResponse
    {
        /// <summary>
        /// Id of the Document
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Document filename
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Document extension
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// Document description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// File size in bytes
        /// </summary>
        public long FileSize { get; set; }
        
        /// <summary>
        /// Document created on
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// Document latest update
        /// </summary>
        public DateTime LastEditFull { get; set; }

        /// <summary>
        /// Document children
        /// </summary>
        public List<string> Children { get; set; }

        /// <summary>
        /// Document type as string
        /// </summary>
        public string DocumentTypeAsString { get; set; }

        /// <summary>
        /// Document parent Id
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// Document status
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Document status
        /// </summary>
        public string StatusAsString { get; set; }
    }
}
