using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects
{
	/// <summary>
	/// Inställning för grid på bokföringsverifikatsida
	/// </summary>
    [Serializable]
    public class ReportColumnsResponse {
        /// <summary>
        /// Grid column setup for the voucher page, reusing the journal row shape.
        /// </summary>
        public List<JournalResponse> Columns { get; set; }
    }
}
