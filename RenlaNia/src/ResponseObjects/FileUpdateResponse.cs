using Newtonsoft.Json;
using RenlaNia.Enums;

namespace RenlaNia.ResponseObjects
{
    /// <summary>
    /// Pairs a file id with an action.
    /// </summary>
    public class FileUpdateResponse
    {
        public int Id { get; set; }

        /// <summary>
        /// The action done to the file; the API names it MyProperty.
        /// </summary>
        [JsonProperty("MyProperty")]
        public FileUpdateAction Action { get; set; }

    }
}
