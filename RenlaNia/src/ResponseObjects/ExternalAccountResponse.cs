using RenlaNia.ResponseObjects;
using System;

namespace RenlaNia.ResponseObjects
{
    /// <summary>
    /// Links an external account to an account in the customer's chart of accounts.
    /// </summary>
    [Serializable]
    public class ExternalAccountResponse
    {
        /// <summary>
        /// ExternalAccountID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Name of external account
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// KontoID (Kontoplansnummer) på motsvarande konto i kundens kontoplan
        /// </summary>
        public ObjectResponse Account { get; set; }
    }
}
