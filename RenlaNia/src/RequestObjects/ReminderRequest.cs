/*
 * Holds a reminder for an invoice with the customer, reminder text, fee, invoice identifiers and
 * links, the receiver's email and free-form settings.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Påminnelse förfrågan
	/// </summary>
    [Serializable]
    public class ReminderRequest {
        public string ReveiverId { get; set; }
        public string ReminderText { get; set; }
        public ContactRequest Customer { get; set; }
        /// <summary>
        /// Nullable, so a request can leave the fee unset, unlike ReminderResponse, where
        /// ReminderFee is a plain decimal.
        /// </summary>
        public decimal? ReminderFee { get; set; }
        public int Id { get; set; }
        public int InvoiceparentId { get; set; }
        public string InvoiceNumber { get; set; }
        public string OCR { get; set; }
        /// <summary>
        /// InvoiceDate is text here, not a DateTime.
        /// </summary>
        public string InvoiceDate { get; set; }
        public string InvoiceDownloadLink { get; set; }
        public string ReminderLink { get; set; }
        public string DownloadLink { get; set; }
        public string CountryCode { get; set; }
        public string RecieverEmail { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
