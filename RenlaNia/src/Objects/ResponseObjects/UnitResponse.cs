using System;

namespace RenlaNia.Objects.ResponseObjects {
    /// <summary>
    /// An article unit, such as st.
    /// </summary>
    [Serializable]
    public class UnitResponse {
        public string Name { get; set; }

        public override string ToString() {
            return Name;
        }
    }
}
