/*
 * Carries one voucher's fields as a Serializable data object with no logic.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.RequestObjects
{
    [Serializable]
    public class VoucherRequest
    {
        public DateTime Date { get; set; }
        public FileRequest Document { get; set; }
        /// <summary>
        /// The pairs Document and Documents, DocumentId and DocumentIds, and Status and
        /// StatusAsString are each set independently, and nothing here keeps them in step.
        /// </summary>
        public List<FileRequest> Documents { get; set; }
        public List<TransactionRequest> Transactions { get; set; }
        public int Id { get; set; }
        public string VoucherSeries { get; set; }
        public int VoucherNumber { get; set; }
        public string Description { get; set; }
        public int DocumentId { get; set; }
        public List<int> DocumentIds { get; set; }
        public int Status { get; set; }
        public string StatusAsString { get; set; }
    }
}
