/*
 * Gives a voucher's comment, series and number with rows of journal entries, shaped like
 * InvoiceInformationResponse but tied to a voucher.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects {
	/// <summary>
	/// Verifikatinforesponse
	/// </summary>
    [Serializable]
    public class VoucherInformationResponse {
        public int id { get; set; }
        public string Comment { get; set; }
        public string VoucherSeries { get; set; }
        public string VoucherNumber { get; set; }
        public List<JournalResponse> Rows { get; set; }
    }
}
