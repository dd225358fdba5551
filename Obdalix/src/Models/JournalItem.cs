/*
 * Plain holder for one journal entry: date, action and user, all kept as strings.
 */
using System;

namespace Obdalix.Models
{
    public class JournalItem
    {
        public string Date { get; set; }
        public string Action { get; set; }
        public string User { get; set; }
    }
}
