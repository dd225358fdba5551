/*
 * Carries one scanned document as image data held in a string, with an id and an email address.
 */
using System;
namespace RenlaNia.RequestObjects {

	/// <summary>
	/// Scannad dokumentförfrågan
	/// </summary>
    [Serializable]
    public class ScannedDocumentRequest {
        public String Id { get; set; }
        public String ImageData { get; set; }
        public String Email { get; set; }
    }
}
