/*
 * Returns an invoice's status as text together with two dictionaries keyed by int: the vouchers
 * connected to the invoice and the statuses it may take.
 */
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects
{
	/// <summary>
	/// Fakturastatusresponse
	/// </summary>
    [Serializable]
    public class InvoiceStatusResponse {
        public int Id { get; set; }
        public string Status { get; set; }
        public Dictionary<int, string> VouchersConnected { get; set; }
        public Dictionary<int,string> PossibleStatuses { get; set; }
    }
}
