/*
 * Account data saved to and loaded from disk by CurrentSession: login name, password and an
 * AccountSettings holding the save-password flag. The constructor always creates the settings
 * object, and the loader relies on that.
 */
using RenlaNia.RequestObjects;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Windows.Controls;
using Obdalix.Utilities;

namespace Obdalix.Models
{
    [Serializable]
    class Account
    {
        public string myUsername { get; set; }
        public string myPassword { get; set; }

        public AccountSettings mySettings { get; set; }

        public Account()
        {
            this.mySettings = new AccountSettings();
        }

    }

    [Serializable]
    class AccountSettings
    {
        public bool mySavePasswordFlag { get; set; }

        public AccountSettings() { }

    }
}
