/*
 * Holds an address as returned by the service, both as one whole text and split into two lines,
 * zip code, city, and the country's code and name.
 */
using System;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// Adressresponse
    /// </summary>
    [Serializable]
    public class AddressResponse {
        public string Address { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
    }
}
