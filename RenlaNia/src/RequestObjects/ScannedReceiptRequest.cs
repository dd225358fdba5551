/*
 * Carries one scanned receipt as an image held in a string, with an id and an email address.
 */
using System;

namespace RenlaNia.RequestObjects {

	/// <summary>
	/// Scannat kvittoförfrågan
	/// </summary>
    [Serializable]
    public class ScannedReceiptRequest {
        public String Id { get; set; }
        public String Image { get; set; }
        public String Email { get; set; }
    }
}
