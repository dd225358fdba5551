using System;

namespace RenlaNia.ResponseObjects
{
    /// <summary>
    /// A minimal customer reference with an id and a name.
    /// </summary>
    [Serializable]
    public class CustomerResponse
    {
        /// <summary>
        /// The customer's Global ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Customer's name
        /// </summary>
        public string Name { get; set; }
    }
}
