using System;
using System.Collections.Generic;

namespace RenlaNia.RequestObjects {
    /// <summary>
    /// A voucher row to send: the amount is debit when positive and credit when negative.
    /// </summary>
    [Serializable]
    public class TransactionRequest {
        public int Id { get; set; }
        public string AccountNumber { get; set; }
        public string Description { get; set; }
        public int? DocumentId { get; set; }
        public List<ObjectRequest> Dimensions { get; set; }
        public decimal Amount { get; set; }
        public int Status { get; set; }
    }
}
