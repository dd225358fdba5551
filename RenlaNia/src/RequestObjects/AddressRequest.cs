/*
 * Carries an address sent to the service, both as one whole text and split into two lines, zip
 * code, city, and the country's code and name.
 */
using System;

namespace RenlaNia.RequestObjects {
    /// <summary>
    /// Adressförfrågan
    /// </summary>
    [Serializable]
    public class AddressRequest {
        public string Address { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
    }
}
