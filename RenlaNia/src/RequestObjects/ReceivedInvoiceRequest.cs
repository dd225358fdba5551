/*
 * Carries a supplier's invoice in a request along with its document, attachments, category and
 * supplier contact. Compared with ReceivedInvoiceResponse, received type and status are plain
 * strings here rather than enums, and the category's id is an int where the response's category
 * uses a string.
 */
using System;
using System.Collections.Generic;
using RenlaNia.Enums;

namespace RenlaNia.RequestObjects
{
	/// <summary>
	/// Mottagen faktura förfrågan
	/// </summary>
    [Serializable]
    public class ReceivedInvoiceRequest {
        public DateTime InvoiceDate { get; set; }
        public DateTime DueDate { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal Tax { get; set; }
        public string ReceivedType { get; set; }
        public string Status { get; set; }
        public int DocumentId { get; set; }
        public FileRequest Document { get; set; }
        public List<FileRequest> Attachments { get; set; }
        public string Comment { get; set; }

        public int Id { get; set; }
        public string InvoiceNumber { get; set; }
        public string OCR { get; set; }
        public string InvoiceLink { get; set; }
        public string DownloadLink { get; set; }
        public string CountryCode { get; set; }
        public InvoiceCategoryRequest InvoiceCategory { get; set; }
        public ContactRequest Supplier { get; set; }
    }
}
