using System;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// Företagsresponse: a company and the key and Basic login its keyed calls use.
    /// </summary>
    [Serializable]
    public class CompanyResponse {
        public string Id { get; set; }
        public string Name { get; set; }
        public string OrgNumber { get; set; }
        public AddressResponse Address { get; set; }
        public bool Activated { get; set; }
        public string APIKey { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public override string ToString() {
            return Name;
        }
    }
}
