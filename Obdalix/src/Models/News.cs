/*
 * Pairs a NewsResponse item with its display Grid; the constructor sets only the item.
 */
using Obdalix.Utilities;
using RenlaNia.ResponseObjects;
using System;
using System.Windows.Controls;

namespace Obdalix.Models
{
    [Serializable]
    class News
    {
        public Grid myGrid { get; set; }
        public NewsResponse myItem { get; set; }

        public News(NewsResponse item)
        {
            this.myItem = item;
        }
    }
}
