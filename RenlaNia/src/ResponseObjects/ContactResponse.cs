/*
 * Holds a contact's settings, ids, name, contact details and address, built empty or from a
 * company; ToString gives a display label that puts the number first when one is set.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenlaNia.ResponseObjects
{
    [Serializable]
    public class ContactResponse
    {
        /// <summary>
        /// Kontaktens inställningar
        /// </summary>
        public List<SettingsResponse> Settings { get; set; }

        /// <summary>
        /// Kontaktens Globala ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Kontaktens namn
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Kundnr/Leverantörsnr/ArtikelnrKontaktens/
        /// </summary> 
        public string Number { get; set; }

        /// <summary>
        /// E-postadress
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// OrganisationsnrKontaktens/
        /// </summary> 
        public string OrgNumber { get; set; }

        /// <summary>
        /// Telefonnummer.
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Status for kontakac
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// ContactParentId
        /// </summary> 
        public string ParentId { get; set; }

        /// <summary>
        /// Adressinformation
        /// </summary>
        public AddressResponse Address { get; set; }

        /// <summary>
        /// Starts Address as an empty AddressResponse so a new contact's Address is not null.
        /// </summary>
        public ContactResponse()
        {
            Address = new AddressResponse();
        }
        /// <summary>
        /// company must not be null, since its members are read directly.
        /// </summary>
        public ContactResponse(CompanyResponse company)
        {
            Address = company.Address;
            // Falls back to an empty address when the company has none, so Address stays non-null.
            if (Address == null)
            {
                Address = new AddressResponse();
            }
            Name = company.Name;
            OrgNumber = company.OrgNumber;
        }

        public override string ToString()
        {
            string text = "";

            // Example: Number "1001" and Name "Kund" give "1001 - Kund"; a null or empty Number
            // gives just "Kund".
            if (!string.IsNullOrEmpty(Number))
            {
                text = Number + " - ";
            }
            text += Name;

            return text;
        }
    }

}
