/*
 * An extra amount with its account and description, attached to an invoice payment request.
 */
using System;

namespace RenlaNia.RequestObjects
{
	/// <summary>
	/// Extra radförfrågan
	/// </summary>
	[Serializable]
	public class ExtraRowRequest
	{
		public decimal Amount { get; set; }
		public ObjectRequest Account { get; set; }
		public string Description { get; set; }
	}
}
