/*
 * Login credentials as email and password, embedded in company and file requests.
 */
using System;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Loginförfrågningsklass
	/// </summary>
    [Serializable]
    public class LoginRequest {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
