/*
 * One logged entry: the user by email, the action as a number and as text, its parameters and the
 * date, both kept as strings.
 */
using System;

namespace RenlaNia.ResponseObjects {
	/// <summary>
	/// Journal respons klass
	/// </summary>
    [Serializable]
    public class JournalResponse {
        public string UserEmail { get; set; }
        public int Action { get; set; }
        public string ActionString { get; set; }
        public string Parameters { get; set; }
        public string Date { get; set; }
    }
}
