/*
 * Holds a voucher with its header fields and transaction rows, built either from a server response
 * or copied from another voucher. Both paths create a new list of TransactionRow objects, so rows
 * can be added to or removed from one voucher without touching the other's list.
 */
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Obdalix.Models.Vouchers
{
    class Voucher
    {
        public Grid myGrid { get; set; }

        public int myId { get; set; }

        public string myDescription { get; set; }

        public DateTime myDate { get; set; }

        public string myVoucherSeries { get; set; }

        public string myVoucherNumber { get; set; }

        public int myDocumentId { get; set; }

        public List<int> myDocumentIds { get; set; }

        public int myStatus { get; set; }

        public string myStatusAsString { get; set; }

        public List<TransactionRow> myTransactions { get; set; }


        public Voucher()
        {

        }

        /// <summary>
        /// Header fields are assigned directly, so myDocumentIds is the same list object as the
        /// source's and changes to its contents show in both. myGrid is not copied.
        /// </summary>
        public Voucher(Voucher aVoucher)
        {
            myId = aVoucher.myId;
            myDescription = aVoucher.myDescription;
            myDate = aVoucher.myDate;
            myVoucherSeries = aVoucher.myVoucherSeries;
            myVoucherNumber = aVoucher.myVoucherNumber;
            myDocumentId = aVoucher.myDocumentId;
            myDocumentIds = aVoucher.myDocumentIds;
            myStatus = aVoucher.myStatus;
            myStatusAsString = aVoucher.myStatusAsString;

            // The list is created even when the source has no rows, so myTransactions is never
            // null after this constructor.
            myTransactions = new List<TransactionRow>();
            if (aVoucher.myTransactions != null && aVoucher.myTransactions.Count > 0)
            {
                // Each row goes through the TransactionRow copy constructor, which keeps prices and
                // request dimensions.
                foreach (TransactionRow aTransaction in aVoucher.myTransactions)
                {
                    myTransactions.Add(new TransactionRow(aTransaction));
                }
            }
        }

        /// <summary>
        /// A null Id or DocumentId leaves the matching field at 0.
        /// </summary>
        public Voucher(VoucherResponse aVoucher)
        {
            if (aVoucher.Id != null)
            {
                myId = aVoucher.Id.Value;
            }
            
            myDescription = aVoucher.Description;
            myDate = aVoucher.Date;
            myVoucherSeries = aVoucher.VoucherSeries;
            myVoucherNumber = aVoucher.VoucherNumber;
            if (aVoucher.DocumentId != null)
            {
                myDocumentId = aVoucher.DocumentId.Value;
            }

            // The document id list is the response's own list, not a copy.
            myDocumentIds = aVoucher.DocumentIds;

            myStatus = aVoucher.Status;
            myStatusAsString = aVoucher.StatusAsString;

            // Rows come from the TransactionRow response constructor. That constructor reads
            // neither amount nor status, so each row's price stays at 0 and the row is flagged as
            // counted.
            myTransactions = new List<TransactionRow>();
            if(aVoucher.Transactions != null && aVoucher.Transactions.Count > 0)
            {
                foreach(TransactionResponse aTransaction in aVoucher.Transactions)
                {
                    myTransactions.Add(new TransactionRow(aTransaction));
                }
            }
        }

        
    }
}
