using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects
{
    [Serializable]
    public class PriceListResponse
    {
        /// <summary>
        /// PriceListID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Price List Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Currency, if Auto; companys default will be used (PriceListResponse)
        /// </summary>
        public string Currency { get; set; }
    }
}
