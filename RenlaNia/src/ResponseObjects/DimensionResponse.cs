using System;

namespace RenlaNia.ResponseObjects
{
    /// <summary>
    /// A dimension with a name, a type and a status.
    /// </summary>
    [Serializable]
    public class DimensionResponse
    {
        /// <summary>
        /// Den dimensionens Globala ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Dimensionens namn
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Dimensionens beskrivning
        /// </summary>
        public string Description { get; set; }
        public int Type { get; set; }
        public int Status { get; set; }
        public string StatusAsString { get; set; }

        /// <summary>
        /// Reflects if or how many objects are visible in Leonard or not
        /// </summary>
        public int ObjectCount { get; set; }

        /// <summary>
        /// Example: Name "Sales" and Description "EU" give "Sales - EU". A null part shows as empty
        /// text.
        /// </summary>
        public override string ToString()
        {
            return Name + " - " + Description;
        }

        /// <summary>
        /// Equality compares Id alone. GetHashCode is not overridden, so equal objects can hash
        /// differently in dictionaries and sets.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // A non-DimensionResponse object gives null here and so compares unequal.
            DimensionResponse other = obj as DimensionResponse;
            if (other == null)
            {
                return false;
            }
            if (other.Id == Id)
            {
                return true;
            }
            return false;
        }
    }
}
