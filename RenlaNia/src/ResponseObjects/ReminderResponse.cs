/*
 * Returns a reminder with its send type, status and invoice status as text, the fee and amounts,
 * the customer, invoice identifiers and links, and the receiver email. Dates are strings here.
 */
using System;

namespace RenlaNia.ResponseObjects
{
	/// <summary>
	/// Påminnelse respons klass
	/// </summary>
	[Serializable]
	public class ReminderResponse
	{
		public string SendType { get; set; }
		public string SendTypeAsString { get; set; }
		public string Status { get; set; }
		public string InvoiceStats { get; set; }
		public string InvoiceStatusAsString { get; set; }
		public string SendDate { get; set; }
		/// <summary>
		/// ReminderFee is a plain decimal here, so it reads 0 when not set, while ReminderRequest
		/// lets the fee be null.
		/// </summary>
		public decimal ReminderFee { get; set; }
		public decimal InvoiceAmount { get; set; }
		public decimal TotalReminderAmount { get; set; }
		public decimal InvoiceTax { get; set; }
		public ContactResponse Customer { get; set; }
		public int ID { get; set; }
		public string InvoiceParentId { get; set; }
		public string InvoiceNumber { get; set; }
		public string OCR { get; set; }
		public string InvoiceDate { get; set; }
		public string DueDate { get; set; }
		public string InvoiceLink { get; set; }
		public string InvoiceDownloadLink { get; set; }
		public string ReminderLink { get; set; }
		public string DownloadLink { get; set; }
		public string CountryCode { get; set; }
		public string ReceiverEmail { get; set; }
	}
}
