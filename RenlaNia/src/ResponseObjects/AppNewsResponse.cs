using Newtonsoft.Json;
using System;

namespace RenlaNia.ResponseObjects
{
    /// <summary>
    /// One news item returned by GetAppNews.
    /// </summary>
    [Serializable]
    public class AppNewsResponse
    {
        /// <summary>
        /// Developer ID
        /// </summary>
        public string DeveloperId { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// News text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Creation date
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// News type
        /// </summary>
        public int Type { get; set; }
    }
}
