/*
 * Pairs a settings title with the WPF control that edits it. The setting type is derived from the
 * control's class whenever the control is assigned.
 */
using Obdalix.Models.Enums;
using System.Windows;
using System.Windows.Controls;

namespace Obdalix.Models
{
    class Setting
    {
        public string myTitle { get; set; }

        private FrameworkElement _myElement;
        public FrameworkElement myElement
        {
            get
            {
                return _myElement;
            }
            set
            {
                _myElement = value;

                // Matching uses the exact runtime type. A subclass of CheckBox, ComboBox or
                // TextBox, or any other element, leaves mySettingType at its previous value, which
                // is the enum default on the first assignment.
                if (myElement.GetType() == typeof(CheckBox))
                {
                    mySettingType = SettingTypes.CheckBox;
                }
                else if (myElement.GetType() == typeof(ComboBox))
                {
                    mySettingType = SettingTypes.ComboBox;
                }
                else if (myElement.GetType() == typeof(TextBox))
                {
                    mySettingType = SettingTypes.TextBox;
                }
            }
        }

        public SettingTypes mySettingType { get; set; }

        public Grid myGrid { get; set; }

        public Setting(string aTitle, FrameworkElement anElement)
        {
            myTitle = aTitle;
            // Assigning through the property rather than the field runs the type detection above.
            myElement = anElement;
        }
    }
}
