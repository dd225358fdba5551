using System;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// A news item; Text holds HTML.
    /// </summary>
    [Serializable]
    public class NewsResponse {
        public DateTime Date { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
