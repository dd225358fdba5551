using System;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// An accounting year; Type 0 is an ordinary year.
    /// </summary>
    [Serializable]
    public class AccountingResponse {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
    }
}
