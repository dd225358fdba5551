/*
 * Holds one article line for a request, built either empty for the caller to fill or from an
 * article response. The copying constructor turns the response's text fields into typed values:
 * the discount is parsed as a decimal, and the two flags become true only when their text reads
 * true in any letter case. Nested prices are copied one by one through ArticlePriceRequest, and
 * InvoiceRequest uses this constructor for every article of an invoice.
 */
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Artikel förfrågningsklass
	/// </summary>
    [Serializable]
    public class ArticleRequest {
        public int Id { get; set; }
        public string AccountName { get; set; }
        public string AccountNumber { get; set; }
        public string Barcode { get; set; }
        public string BarcodeType { get; set; }
        public string InternalDescription { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal TaxPercentage { get; set; }
        public string Unit { get; set; }
        public string Currency { get; set; }
        public decimal Saldo { get; set; }
        public string Key { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public decimal Discount { get; set; }
        public bool ShouldUpdate { get; set; }
        public bool UseExisting { get; set; }
        public List<ArticlePriceRequest> ArticlePrices { get; set; }

        public ArticleRequest() {

        }

        public ArticleRequest(ArticleResponse anArticle) { 
            this.AccountName = anArticle.AccountName;
            this.AccountNumber = anArticle.AccountNumber;
            // Left null, not empty, when the source article had no prices; an empty source list
            // gives an empty list here.
            if (anArticle.ArticlePrices != null) {
                this.ArticlePrices = new List<ArticlePriceRequest>();
                foreach (ArticlePriceResponse articlePrice in anArticle.ArticlePrices) {
                    this.ArticlePrices.Add(new ArticlePriceRequest(articlePrice));
                }
            }
            this.Barcode = anArticle.BarCode;
            this.BarcodeType = anArticle.BarCodeType;
            this.Currency = anArticle.Currency;
            this.Description = anArticle.Description;
            decimal discountParsed;

            // A discount text that is null or not a number, such as "abc", leaves Discount at its
            // default 0 instead of throwing; "10" gives 10. Parsing follows the current culture's
            // number format.
            if (decimal.TryParse(anArticle.Discount, out discountParsed)) {
                this.Discount = discountParsed;
            }
            this.Id = anArticle.Id;
            this.InternalDescription = anArticle.InternalDescription;
            this.Key = anArticle.Key;
            this.Name = anArticle.Name;
            this.Number = anArticle.Number;
            this.Price = anArticle.Price;
            this.Quantity = anArticle.Quantity;
            this.Saldo = anArticle.Saldo;
            // Null or empty text leaves the flag false; "TRUE" and "True" give true, while any
            // other text such as "yes" or "1" gives false.
            if (!string.IsNullOrEmpty(anArticle.ShouldUpdate)) {
                this.ShouldUpdate = anArticle.ShouldUpdate.ToLower() == "true";
            }
            this.Status = anArticle.Status;
            this.TaxPercentage = anArticle.TaxPercentage;
            this.Type = anArticle.Type;
            this.Unit = anArticle.Unit;
            // Same rule as ShouldUpdate: only text equal to "true", ignoring case, sets
            // UseExisting.
            if (!string.IsNullOrEmpty(anArticle.UseExisting)) {
                this.UseExisting = anArticle.UseExisting.ToLower() == "true";
            }
        }
    }
}
