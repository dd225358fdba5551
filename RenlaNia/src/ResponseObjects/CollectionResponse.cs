using RenlaNia.Enums;
using System;

namespace RenlaNia.ResponseObjects
{
    /// <summary>
    /// The reply for a collection case tied to an invoice.
    /// </summary>
    [Serializable]
    public class CollectionResponse
    {
        /// <summary>
        /// An int, not a bool.
        /// </summary>
        public int Success { get; set; }

        /// <summary>
        /// The invoice this collection refers to.
        /// </summary>
        public int InvoiceParentId { get; set; }

        /// <summary>
        /// Seller, Part or settings are not processed, as described above.
        /// </summary>
        public ContactResponse Seller { get; set; }
        /// <summary>
        /// Reference, Only Id or Id and ReferenceType are processed, "all other" data should be specified inside - Part
        /// </summary>
        public ContactResponse Reference { get; set; }

        /// <summary>
        /// Each collection invoice is only sendable by one of the different parameters:
        /// If null then SendCollectionMethod.Email is used.
        /// </summary>
        public SendCollectionMethod SendCollectionMethod { get; set; }
    }
}
