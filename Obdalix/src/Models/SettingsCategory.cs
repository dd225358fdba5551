/*
 * Groups settings under a title. Only the settings list is created up front; the observable grid
 * collection and the category grid stay null until assigned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Obdalix.Models
{
    class SettingsCategory
    {
        public string myTitle { get; set; }
        public List<Setting> mySettings { get; set; }

        public ObservableCollection<Grid> mySettingsOC { get; set; }

        public Grid myGrid { get; set; }

        public SettingsCategory(string aTitle)
        {
            myTitle = aTitle;
            mySettings = new List<Setting>();
        }
    }
}
