/*
 * Returns a booked invoice with the same fields as InvoiceBookKeepRequest: invoice id, number,
 * amount and tax, plus voucher series and number, with the transactions given as response rows.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects {
    /// <summary>
	/// Fakturabokföringsresponse
	/// </summary>
    [Serializable]
    public class InvoiceBookKeepResponse {
        public List<TransactionResponse> Transactions { get; set; }
        public int Id { get; set; }
        public string InvoiceNumber { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal InvoiceTax { get; set; }
        public string VoucherSeries { get; set; }
        public string VoucherNumber { get; set; }
    }
}
