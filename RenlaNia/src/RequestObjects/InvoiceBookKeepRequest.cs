/*
 * Sends an invoice to be booked with its id, number, amount, tax, voucher series and number, and
 * transaction rows; InvoiceBookKeepResponse has the same shape with response transactions.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.RequestObjects
{
	/// <summary>
	/// Fakturabokföringsförfrågan
	/// </summary>
    [Serializable]
    public class InvoiceBookKeepRequest {
        public List<TransactionRequest> Transactions { get; set; }
        public int Id { get; set; }
        public string InvoiceNumber { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal InvoiceTax { get; set; }
        public string VoucherSeries { get; set; }
        public string VoucherNumber { get; set; }
    }
}
