using System;
using System.Collections.Generic;
using RenlaNia.ResponseObjects;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Inställning för grid på bokföringsverifikatsida
	/// </summary>
    [Serializable]
    public class ReportColumnsRequest {
        /// <summary>
        /// The grid column setup is sent back as a request for the voucher page, in the journal
        /// row shape that ReportColumnsResponse gives it.
        /// </summary>
        public List<JournalResponse> Columns { get; set; }
    }
}
