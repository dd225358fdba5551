/*
 * Asks for collection on an invoice, naming the invoice parent id plus the seller and the
 * reference as contacts.
 */
using System;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Inkasso förfrågan
	/// </summary>
    [Serializable]
    public class CollectionRequest {
        public int InvoiceParentId { get; set; }
        public ContactRequest Seller { get; set; }
        public ContactRequest Reference { get; set; }
    }
}
