using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// A voucher row: the amount is debit when positive and credit when negative; a negative Status means the row is not counted.
    /// </summary>
    [Serializable]
    public class TransactionResponse {
        public int Id { get; set; }
        public string AccountNumber { get; set; }
        public string Description { get; set; }
        public int? DocumentId { get; set; }
        public List<ObjectResponse> Dimensions { get; set; }
        public decimal Amount { get; set; }
        public int Status { get; set; }
    }
}
