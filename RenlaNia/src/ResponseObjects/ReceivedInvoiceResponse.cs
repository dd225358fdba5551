/*
 * Returns a received invoice with its amounts, dates, identifiers, links, category and supplier.
 * Type and status come both as enums and as text, and it adds a received date and nullable
 * Reminders and Collection values that the request lacks.
 */
using System;
using RenlaNia.Enums;

namespace RenlaNia.ResponseObjects {
	/// <summary>
	/// Mottagen faktura response
	/// </summary>
    [Serializable]
    public class ReceivedInvoiceResponse {
        public decimal TotalAmount { get; set; }
        public decimal Tax { get; set; }
        public InvoiceReceivedType ReceivedType { get; set; }
        public string ReceivedTypeAsString { get; set; }
        public ReceivedInvoiceStatus Status { get; set; }
        public string StatusAsString { get; set; }
        public string Comment { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime InvoiceDate { get; set; }
        public DateTime DueDate { get; set; }
        public int? Reminders { get; set; }
        public int? Collection { get; set; }
        public int Id { get; set; }
        public string InvoiceNumber { get; set; }
        public string OCR { get; set; }
        public string InvoiceLink { get; set; }
        public string DownloadLink { get; set; }
        public string CountryCode { get; set; }
        /// <summary>
        /// The category id here is a string, while ReceivedInvoiceRequest's category uses an int.
        /// </summary>
        public InvoiceCategoryResponse InvoiceCategory { get; set; }
        public ContactResponse Supplier { get; set; }
    }
}
