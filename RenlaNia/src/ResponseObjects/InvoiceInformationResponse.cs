/*
 * Gives an invoice's comment and number along with rows of JournalResponse entries, each a logged
 * user action with its parameters and date.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects {
	/// <summary>
	/// Faktura inforesponse
	/// </summary>
    [Serializable]
    public class InvoiceInformationResponse {
        public int id { get; set; }
        public string Comment { get; set; }
        public string InvoiceNumber { get; set; }
        public List<JournalResponse> Rows { get; set; }
    }
}
