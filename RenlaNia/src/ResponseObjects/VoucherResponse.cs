/*
 * Returns a voucher with its description, date, series and number, a status as an int and as text,
 * and its transaction rows. Documents come both as a single nullable id and as a list of ids.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects {
	/// <summary>
	/// Verifikatresponse
	/// </summary>
    [Serializable]
    public class VoucherResponse {
        public int? Id { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public string VoucherSeries { get; set; }
        public string VoucherNumber { get; set; }
        public int? DocumentId { get; set; }
        public List<int> DocumentIds { get; set; }
        public int Status { get; set; }
        public string StatusAsString { get; set; }
        public List<TransactionResponse> Transactions { get; set; }
    }
}
