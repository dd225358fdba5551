/*
 * A category for invoices, identified by a string id, where InvoiceCategoryRequest uses an int.
 */
using System;

namespace RenlaNia.ResponseObjects {
	/// <summary>
	/// Fakturakategoriresponse
	/// </summary>
    [Serializable]
    public class InvoiceCategoryResponse {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
