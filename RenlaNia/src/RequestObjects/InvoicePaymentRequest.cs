/*
 * Records a payment on an invoice with amounts, reminder fee, region, external account and extra
 * row; PaidDate is a DateTime here, while InvoicePaymentResponse carries it as text.
 */
using System;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Fakturabetalning förfrågan
	/// </summary>
    [Serializable]
    public class InvoicePaymentRequest {
        public DateTime PaidDate { get; set; }
        public int Id { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal AmountPaid { get; set; }
        public decimal AmountLeft { get; set; }
        public ExternalAccountRequest ExternalAccount { get; set; }
        public ExtraRowRequest ExtraRow { get; set; }
        public string Region { get; set; }
        public decimal ReminderFee { get; set; }
    }
}
