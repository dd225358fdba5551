/*
 * Pairs an AppNewsResponse item with the Grid that displays it. The constructor stores only the
 * item, so myGrid stays null until a caller assigns it.
 */
using Obdalix.Utilities;
using RenlaNia.ResponseObjects;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows;


namespace Obdalix.Models
{
    [Serializable]
    class AppNews
    {
        public Grid myGrid { get; set; }
        public AppNewsResponse myItem { get; set; }

        public AppNews(AppNewsResponse item)
        {
            this.myItem = item;
        }
    }
}
