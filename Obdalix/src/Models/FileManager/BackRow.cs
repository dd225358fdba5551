/*
 * Plain holder that pairs a name and a parent id with the WPF grid that displays them.
 */
using System.Windows.Controls;

namespace Obdalix.Models.FileManager
{
    public class BackRow
    {
        public string Name { get; set; }

        public string ParentId { get; set; }

        public Grid myGrid { get; set; }

        public BackRow()
        {

        }

        }
}
