/*
 * Returns a payment on an invoice with the fields of InvoicePaymentRequest, but with PaidDate as
 * text. It adds Amount, Account and Description at the top level, the same trio that an extra row
 * carries.
 */
using System;

namespace RenlaNia.ResponseObjects {
	/// <summary>
	/// Fakturabetalning respons klass
	/// </summary>
    [Serializable]
    public class InvoicePaymentResponse {
        public string PaidDate { get; set; }
        public int Id { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal AmountPaid { get; set; }
        public decimal AmountLeft { get; set; }
        public ExternalAccountResponse ExternalAccount { get; set; }
        public ExtraRowResponse ExtraRow { get; set; }
        public string Region { get; set; }
        public decimal ReminderFee { get; set; }
        public decimal Amount { get; set; }
        public ObjectResponse Account { get; set; }
        public string Description { get; set; }
    }
}
