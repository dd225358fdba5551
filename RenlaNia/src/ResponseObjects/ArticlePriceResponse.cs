using System;

namespace RenlaNia.ResponseObjects
{
    [Serializable]
    public class ArticlePriceResponse
    {
        /// <summary>
        /// Prislistans ID (om det ska vara en annan prislista än standardprislistan)
        /// </summary>
        public int PriceListId { get; set; }

        /// <summary>
        /// Pris
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Valuta, om ej angedd sätts till standardvalutan i bolaget
        /// </summary>
        public string Currency { get; set; }
    }
}
