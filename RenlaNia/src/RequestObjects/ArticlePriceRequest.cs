/*
 * Request-side copy of one article price; the second constructor copies currency, price and price
 * list id from a response price, and ArticleRequest calls it once per price.
 */
using RenlaNia.ResponseObjects;
using System;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Artikel pris förfrågan
	/// </summary>
    [Serializable]
    public class ArticlePriceRequest {
        public int PriceListId { get; set; }
        public decimal Price { get; set; }
        public string Currency { get; set; }

        public ArticlePriceRequest() { }

        public ArticlePriceRequest(ArticlePriceResponse anArticlePrice) {
            Currency = anArticlePrice.Currency;
            Price = anArticlePrice.Price;
            PriceListId = anArticlePrice.PriceListId;
        }
    }
}
