/*
 * Pairs a label text with a decimal value as one graph point.
 */
using Newtonsoft.Json;

namespace Obdalix.Models.Graph
{
    public class GraphItem
    {
        public string text { get; set; }
        public decimal value { get; set; }

        public GraphItem()
        {

        }
    }
}
