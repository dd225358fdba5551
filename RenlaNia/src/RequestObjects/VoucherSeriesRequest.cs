/*
 * Carries one voucher series' fields as a Serializable data object with no logic; unset strings
 * stay null and Id stays 0.
 */
using System;

namespace RenlaNia.RequestObjects
{
    [Serializable]
    public class VoucherSeriesRequest
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Discription { get; set; }
        public string AddressRequest { get; set; }
        public string SelectCompanyRequest { get; set; }
        public string RegistrationUserRequest { get; set; }
    }
}
