/*
 * Holds an invoice as returned, with most scalar fields nullable so that absent values can be told
 * apart. InvoiceRequest's converting constructor reads it and fills defaults for the nulls.
 * Status, invoice type and send type each come both as a value and in a text form.
 */
using RenlaNia.Enums;
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// Faktura respons klass
    /// </summary>
    [Serializable]
    public class InvoiceResponse  {
        public int? Id { get; set; }
        public string InvoiceNumber { get; set; }
        public string OCR { get; set; }
        public DateTime InvoiceDate { get; set; }
        /// <summary>
        /// InvoiceRequest uses ExpireDays only when DueDate is null, and adds it to InvoiceDate to
        /// get the due date.
        /// </summary>
        public int? ExpireDays { get; set; }
        public DateTime? DueDate { get; set; }
        public ContactResponse DefaultInternalReferens { get; set; }
        public string DownloadLink { get; set; }
        public string InvoiceLink { get; set; }
        public string CountryCode { get; set; }
        public DateTime? SendDate { get; set; }
        public decimal? TotalAmount { get; set; }
        public decimal? Tax { get; set; }
        public string StatusAsString { get; set; }
        public SentInvoiceStatus? Status { get; set; }
        public int? InvoiceType { get; set; }
        public string InvoiceTypeAsString { get; set; }
        public InvoiceSendType? SendType { get; set; }
        public string SendTypeAsString { get; set; }
        public string FreeText { get; set; }
        public ContactResponse Seller { get; set; }
        public ContactResponse Customer { get; set; }
        public ContactResponse ReferenceInternal { get; set; }
        public ContactResponse ReferenceExternal { get; set; }
        public List<ArticleResponse> Articles { get; set; }
        public List<CompanyResponse> Companies { get; set; }
        public int? Reminders { get; set; }
        public int? Collection { get; set; }
        /// <summary>
        /// InvoiceRequest takes this dictionary by reference, not as a copy.
        /// </summary>
        public Dictionary<string, string> Settings { get; set; }
    }
}
