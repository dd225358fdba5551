/*
 * Sets an invoice's status by id, with the status given as text rather than an enum.
 */
using System;

namespace RenlaNia.RequestObjects
{
	/// <summary>
	/// Fakturastatus förfrågan
	/// </summary>
    [Serializable]
    public class InvoiceStatusRequest {
        public int Id { get; set; }
        public string Status { get; set; }
    }
}
