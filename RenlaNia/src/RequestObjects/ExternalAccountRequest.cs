/*
 * Names an external account by id and name and wraps the account object itself; payment requests
 * embed it.
 */
using System;

namespace RenlaNia.RequestObjects
{
	/// <summary>
	/// Extern kontoförfrågan
	/// </summary>
	[Serializable]
    public class ExternalAccountRequest {
        public int Id { get; set; }
        public String Name { get; set; }
        public ObjectRequest Account { get; set; }
    }
}
