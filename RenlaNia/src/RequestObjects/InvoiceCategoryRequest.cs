using System;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Faktura kategori förfrågningsklass
	/// </summary>
    [Serializable]
    public class InvoiceCategoryRequest {
        /// <summary>
        /// Id is an int here, while the response sends it as a string.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
