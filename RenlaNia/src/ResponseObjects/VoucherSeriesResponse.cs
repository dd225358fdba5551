using System;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// A voucher series, whose vouchers are numbered in sequence.
    /// </summary>
    [Serializable]
    public class VoucherSeriesResponse {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Discription { get; set; }

        public override string ToString() {
            return Name;
        }
    }
}
