/*
 * Holds a contact, such as a seller, customer or reference, for requests, either filled directly
 * or copied from a contact response. The copying constructor builds a new address object from the
 * response address and a new SettingsRequest for each response setting, so the nested request data
 * are separate objects from the response's nested data. Invoice, collection and reminder requests
 * all embed it.
 */
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Kontakt förfrågningsklass
	/// </summary>
    [Serializable]
    public class ContactRequest {
        public string Id { get; set; }
        public string Orgnumber { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Status { get; set; }
        public string ParentId { get; set; }
        public AddressRequest Address { get; set; }
        public List<SettingsRequest> Settings { get; set; }




        public ContactRequest() {
        }
        public ContactRequest(ContactResponse aResponse) {
            // A missing address stays null instead of becoming an empty address object.
            if (aResponse.Address != null) {
                this.Address = new AddressRequest { Address = aResponse.Address.Address, City = aResponse.Address.City,
                CountryCode = aResponse.Address.CountryCode, CountryName = aResponse.Address.CountryName, Line1 = aResponse.Address.Line1,
                Line2 = aResponse.Address.Line2, ZipCode = aResponse.Address.ZipCode};
            }
            this.Email = aResponse.Email;
            this.Id = aResponse.Id;
            this.Name = aResponse.Name;
            this.Number = aResponse.Number;
            this.Orgnumber = aResponse.OrgNumber;
            this.ParentId = aResponse.ParentId;
            this.Phone = aResponse.Phone;
            // Null settings stay null; an empty list gives an empty list.
            if (aResponse.Settings!=null) {
                this.Settings = new List<SettingsRequest>();
                foreach (SettingsResponse settings in aResponse.Settings) {
                    this.Settings.Add(new SettingsRequest(settings));
                }
            }
            this.Status = aResponse.Status;
        }

        /// <summary>
        /// Returns Name alone, which is null when no name was set.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
