/*
 * Carries a company's identity and registration data together with nested address, login and
 * accounting requests, so one object bundles the company with its credentials and accounting
 * setup.
 */
using System;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Företags förfrågan klass
	/// </summary>
    [Serializable]
    public class CompanyRequest {
        public string Name { get; set; }
        public int ID { get; set; }
        public string Location { get; set; }
        public String OrgNumber { get; set; }
        public String CountryCode { get; set; }
        public int Type { get; set; }
        public int CompanyType { get; set; }
        public AddressRequest Address { get; set; }
        public LoginRequest Login { get; set; }
        public AccountingRequest Accounting { get; set; }
    }
}
