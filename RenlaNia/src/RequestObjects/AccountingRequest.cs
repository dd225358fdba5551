using System;

namespace RenlaNia.RequestObjects {
    /// <summary>
    /// The accounting year to set up with a company.
    /// </summary>
    [Serializable]
    public class AccountingRequest {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
    }
}
