/*
 * Holds one article as read from a response, with its prices, tax, stock figures, account and bar
 * code, and gives a short label for showing it in lists.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// Artikelresponse: Discount, ShouldUpdate and UseExisting come as text, and Status "1" means active.
    /// </summary>
    [Serializable]
    public class ArticleResponse {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string InternalDescription { get; set; }
        public string Key { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Unit { get; set; }
        public decimal Price { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Stays null unless a caller or deserializer sets it, because nothing in this class
        /// creates the list.
        /// </summary>
        public List<ArticlePriceResponse> ArticlePrices { get; set; }
        public decimal TaxPercentage { get; set; }
        public string Discount { get; set; }
        public decimal Quantity { get; set; }
        public decimal Saldo { get; set; }
        public string AccountNumber { get; set; }
        public string AccountName { get; set; }
        public string BarCode { get; set; }
        public string BarCodeType { get; set; }
        public string ShouldUpdate { get; set; }
        public string UseExisting { get; set; }

        /// <summary>
        /// The empty parameterless constructor lets an object be created first and its properties
        /// filled in afterwards.
        /// </summary>
        public ArticleResponse() { }

        /// <summary>
        /// Shown in lists as "number - name".
        /// </summary>
        public override string ToString() {
            // String concatenation treats a null part as empty text, so Number "1001" with no Name
            // gives "1001 - " rather than throwing.
            return Number + " - " + Name;
        }
    }
}
