using System;

namespace RenlaNia.RequestObjects {
    /// <summary>
    /// A new user account.
    /// </summary>
    [Serializable]
    public class RegistrationUserRequest {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
