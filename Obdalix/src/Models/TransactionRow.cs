/*
 * Holds one accounting transaction row: account, amount, text, attached document, dimension
 * objects and whether the row counts. Rows are built from a server response, copied from another
 * row, or filled in place with FillTransaction. FillTransaction is the only path that reads the
 * amount and status. Dimensions from the server are kept by id in myDimensionsResponse, while
 * myDimensions holds request objects.
 */
using RenlaNia.ResponseObjects;
using System.Collections.Generic;
using System.Windows.Controls;
using RenlaNia.Enums;
using RenlaNia;
using RenlaNia.RequestObjects;
using Newtonsoft.Json;

namespace Obdalix.Models
{
    class TransactionRow
    {
        public Grid myGrid { get; set; }

        public TransactionResponse myTransactionResponse { get; set; }

        public int myId { get; set; }

        public string myAccountNumber { get; set; }

        public decimal myPrice { get; set; }

        public string myTransactionText { get; set; }

        public string myFile { get; set; }

        public int myDocumentId { get; set; }

        public bool myShouldBeAccountedForFlag { get; set; }

        public Dictionary<string,ObjectRequest> myDimensions { get; set; }

        public Dictionary<string,ObjectResponse> myDimensionsResponse { get; set; }

        /// <summary>
        /// A new row has an empty request-dimension dictionary but no response dictionary, and it
        /// is flagged as counted.
        /// </summary>
        public TransactionRow()
        {
            myDimensions = new Dictionary<string, ObjectRequest>();
            myShouldBeAccountedForFlag = true;
        }

        /// <summary>
        /// Copy constructor. The copy gets its own dictionaries of request and response dimensions,
        /// empty where the source has none.
        /// </summary>
        public TransactionRow(TransactionRow aTransaction)
        {
            myId = aTransaction.myId;
            myAccountNumber = aTransaction.myAccountNumber;
            myTransactionText = aTransaction.myTransactionText;
            myDocumentId = aTransaction.myDocumentId;
            myPrice = aTransaction.myPrice;
            myFile = aTransaction.myFile;
            // Because the dictionaries are new, adding or removing keys on the copy leaves the
            // source's dictionaries unchanged. The entry values are assigned as they are, not
            // rebuilt.
            myDimensions = aTransaction.myDimensions != null ? new Dictionary<string, ObjectRequest>(aTransaction.myDimensions) : new Dictionary<string, ObjectRequest>();
            myDimensionsResponse = new Dictionary<string, ObjectResponse>();
            // The source must have a response dictionary. Rows built by the response constructor
            // or filled by FillTransaction always have one.
            foreach(KeyValuePair<string,ObjectResponse> s in aTransaction.myDimensionsResponse)
            {
                myDimensionsResponse.Add(s.Key, s.Value);
            }
            // The flag is reset to counted rather than taken from the source. The grid and the
            // response object are not copied.
            myShouldBeAccountedForFlag = true;
        }

        /// <summary>
        /// Builds a row from a response without reading its amount or status, so myPrice stays 0
        /// and the row is flagged as counted.
        /// </summary>
        public TransactionRow(TransactionResponse aTransaction)
        {
            myId = aTransaction.Id;
            myAccountNumber = aTransaction.AccountNumber;
            myTransactionText = aTransaction.Description;
            // A missing document id leaves myDocumentId at 0.
            if (aTransaction.DocumentId.HasValue)
            {
                myDocumentId = aTransaction.DocumentId.Value;
            }
            
            myDimensionsResponse = new Dictionary<string, ObjectResponse>();
            if (aTransaction.Dimensions != null)
            {
                foreach(ObjectResponse s in aTransaction.Dimensions)
                {
                    // Dimensions are keyed by their Id, and Dictionary.Add throws on a repeated
                    // key, so a response listing one Id twice fails here.
                    myDimensionsResponse.Add(s.Id, s);
                }
            }
            myShouldBeAccountedForFlag = true;



        }

        /// <summary>
        /// Overwrites the row from a response in place and replaces the response-dimension
        /// dictionary. It keeps myDimensions and myGrid, and keeps the previous myDocumentId when
        /// the response has none.
        /// </summary>
        public void FillTransaction(TransactionResponse aTransaction)
        {
            myId = aTransaction.Id;
            myAccountNumber = aTransaction.AccountNumber;
            myTransactionText = aTransaction.Description;
            if (aTransaction.DocumentId.HasValue)
            {
                myDocumentId = aTransaction.DocumentId.Value;
            }

            myDimensionsResponse = new Dictionary<string, ObjectResponse>();
            if (aTransaction.Dimensions != null)
            {
                foreach (ObjectResponse s in aTransaction.Dimensions)
                {
                    myDimensionsResponse.Add(s.Id, s);
                }
            }

            // Unlike the response constructor, this path takes the amount from the response.
            myPrice = aTransaction.Amount;

            // A negative status marks the row as not counted, and a non-negative one as counted.
            if (aTransaction.Status < 0)
            {
                myShouldBeAccountedForFlag = false;
            }
            else
            {
                myShouldBeAccountedForFlag = true;
            }
        }
    }
}
