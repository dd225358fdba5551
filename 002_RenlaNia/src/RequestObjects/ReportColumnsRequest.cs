using System;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Inställning för grid på bokföringsverifikatsida
	/// </summary>
    [Serializable]
    public class ReportColumnsRequest {
        /// <summary>
        /// The grid column setup is sent back as a request for the voucher page.
        /// </summary>
        public ReportColumnsRequest Columns { get; set; }
    }
}
