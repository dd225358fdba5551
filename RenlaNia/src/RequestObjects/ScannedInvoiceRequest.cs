/*
 * Carries one scanned invoice as image data held in a string, with an id and an email address.
 */
using System;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Scannad faktura förfrågan
	/// </summary>
    [Serializable]
    public class ScannedInvoiceRequest {
        public String Id { get; set; }
        public String ImageData { get; set; }
        public String Email { get; set; }
    }
}
