/*
 * Wraps a contact response with its display grid. It offers a field-by-field copy constructor and
 * a case-insensitive substring search across the contact's own fields and its postal address. The
 * copy builds new response and address objects, so assigning fields on the copy does not change
 * the original. The search checks contact fields first and then, when an address exists, each
 * address field in turn.
 */
using System.Windows.Controls;
using Obdalix.Utilities;
using RenlaNia.ResponseObjects;

namespace Obdalix.Models.Register
{
    public class Contact
    {
        public Grid myGrid { get; set; }

        public ContactResponse myContact { get; set; }

        

        public Contact()
        {

        }

        /// <summary>
        /// The copy always gets an address object, left empty when the source has none, so the
        /// copy's Address is never null. Only the fields listed below are carried over. Any other
        /// response field, and the grid, keeps its default.
        /// </summary>
        public Contact(Contact aContact)
        {
            ContactResponse newContact = new ContactResponse();
            newContact.Address = new AddressResponse();
            if (aContact.myContact.Address != null)
            {
                newContact.Address.Address = aContact.myContact.Address.Address;
                newContact.Address.City = aContact.myContact.Address.City;
                newContact.Address.CountryCode = aContact.myContact.Address.CountryCode;
                newContact.Address.CountryName = aContact.myContact.Address.CountryName;
                newContact.Address.Line1 = aContact.myContact.Address.Line1;
                newContact.Address.Line2 = aContact.myContact.Address.Line2;
                newContact.Address.ZipCode = aContact.myContact.Address.ZipCode;
            }
            newContact.Email = aContact.myContact.Email;
            newContact.Id = aContact.myContact.Id;
            newContact.Name = aContact.myContact.Name;
            newContact.Number = aContact.myContact.Number;
            newContact.OrgNumber = aContact.myContact.OrgNumber;
            newContact.ParentId = aContact.myContact.ParentId;
            newContact.Phone = aContact.myContact.Phone;
            newContact.Status = aContact.myContact.Status;
            
            myContact = newContact;
        }

        public Contact(ContactResponse aContact)
        {
            myContact = aContact;
        }

        /// <summary>
        /// A null or empty query is treated as empty and matches any contact that has a non-empty
        /// searched field. CountryCode is copied by the copy constructor but is not searched.
        /// </summary>
        public bool SearchMe(string aSearchString)
        {
            if (string.IsNullOrEmpty(aSearchString)){ aSearchString = ""; }

            aSearchString = aSearchString.ToUpper();

            if (DoSearchText(myContact.Name, aSearchString))
            {
                return true;
            }
            if (DoSearchText(myContact.Number, aSearchString))
            {
                return true;
            }
            if (DoSearchText(myContact.OrgNumber, aSearchString))
            {
                return true;
            }
            if (DoSearchText(myContact.Phone, aSearchString))
            {
                return true;
            }
            if (DoSearchText(myContact.Email, aSearchString))
            {
                return true;
            }

            // Address fields are searched only when an address exists, so a contact without one is
            // matched on its own fields alone.
            if(myContact.Address != null)
            {
                if (DoSearchText(myContact.Address.Address, aSearchString))
                {
                    return true;
                }
                if (DoSearchText(myContact.Address.City, aSearchString))
                {
                    return true;
                }
                if (DoSearchText(myContact.Address.CountryName, aSearchString))
                {
                    return true;
                }
                if (DoSearchText(myContact.Address.Line1, aSearchString))
                {
                    return true;
                }
                if (DoSearchText(myContact.Address.Line2, aSearchString))
                {
                    return true;
                }
                if (DoSearchText(myContact.Address.ZipCode, aSearchString))
                {
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// Returns false for empty or null fields. Otherwise it checks whether the upper-cased
        /// field contains the upper-cased query.
        /// </summary>
        private bool DoSearchText(string item, string aSearchString)
        {
            if (string.IsNullOrEmpty(item))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(item))
            {
                if (item.ToUpper() == aSearchString || item.ToUpper().Contains(aSearchString))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
