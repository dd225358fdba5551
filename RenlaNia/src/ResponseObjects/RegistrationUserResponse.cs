using System;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// The account that was created.
    /// </summary>
    [Serializable]
    public class RegistrationUserResponse {
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
