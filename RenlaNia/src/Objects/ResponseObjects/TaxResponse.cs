using System;

namespace RenlaNia.Objects.ResponseObjects {
    /// <summary>
    /// A tax rate in percent.
    /// </summary>
    [Serializable]
    public class TaxResponse {
        public decimal Percentage { get; set; }

        public override string ToString() {
            return Percentage.ToString("N0");
        }
    }
}
