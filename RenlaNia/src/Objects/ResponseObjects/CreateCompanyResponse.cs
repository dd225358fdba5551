using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenlaNia.Objects.ResponseObjects
{
    /// <summary>
    /// Describes the choices for creating a company.
    /// </summary>
    [Serializable]
    public class CreateCompanyResponse
    {
        /// <summary>
        /// EN, SV and so on
        /// </summary>
        public Dictionary<string, string> PossibleLanguages { get; set; }

        /// <summary>
        /// Legal Form
        /// </summary>
        public Dictionary<string, Dictionary<int, string>> PossibleTypes { get; set; }
    }
}
