/*
 * Builds the settings tab's application categories as WPF rows from two template Grids. Initialize
 * defines a fixed list of categories with checkbox settings, stores both templates as XAML strings
 * and calls DrawSettings, which loads one category Grid per category and one setting Grid per
 * setting from those strings. Each category's setting grids are gathered in its mySettingsOC and
 * bound to that category's Settings_ItemControl, and the category grids are collected in
 * myApplicationSettingsOC. myCompanySettings is only created empty here.
 */
using Obdalix.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Obdalix.Utilities;
using System.IO;
using System;
using System.Xml;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Obdalix.Windows.Main.Tabs
{
   internal static class SettingsTab
    {
        /// <summary>
        /// Categories defined in Initialize; their order sets each category grid's name suffix,
        /// e.g. "_1" for the second.
        /// </summary>
        public static List<SettingsCategory> myApplicationSettings { get; set; }
        /// <summary>
        /// Category grids in myApplicationSettings order; each Initialize call creates a new
        /// collection, so repeated calls do not add duplicates.
        /// </summary>
        public static ObservableCollection<Grid> myApplicationSettingsOC { get; set; }
        public static List<SettingsCategory> myCompanySettings { get; set; }
        public static bool myIsInitializedFlag { get; set; }

        public static string myCategorySettingsTemplate { get; set; }
        public static string mySettingTemplate { get; set; }

        /// <summary>
        /// Both templates are serialized before DrawSettings runs, since DrawSettings reads only
        /// the strings.
        /// </summary>
        public static void Initialize(Grid aSettingCategoryTemplate, Grid aSettingTemplate)
        {
            myApplicationSettings = new List<SettingsCategory>
            {
                new SettingsCategory ("Verifikation")
                {
                    mySettings = new List<Setting>
                    {
                        new Setting("Göm Dimensioner", new CheckBox())
                    }
                },
                new SettingsCategory ("Lista verifikationer")
                {
                    mySettings = new List<Setting>
                    {
                        new Setting("Någon inställning", new CheckBox()),
                        new Setting("Någon inställning", new CheckBox()),
                        new Setting("Någon inställning", new CheckBox()),
                        new Setting("Någon inställning", new CheckBox())
                    }
                }
            };

            myApplicationSettingsOC = new ObservableCollection<Grid>();

            myCompanySettings = new List<SettingsCategory>();

            myCategorySettingsTemplate = System.Windows.Markup.XamlWriter.Save(aSettingCategoryTemplate);
            mySettingTemplate = System.Windows.Markup.XamlWriter.Save(aSettingTemplate);

            DrawSettings();
        }

        private static void DrawSettings()
        {
            foreach (SettingsCategory xCategory in myApplicationSettings)
            {
                // A new reader is needed for each copy because XamlReader.Load consumes it, and
                // each load gives an independent Grid tree with its own controls.
                XmlReader xReader = XmlReader.Create(new StringReader(myCategorySettingsTemplate));
                xCategory.myGrid = (Grid)XamlReader.Load(xReader);
                // The template is hidden once saved (MainWindow.InitializeSettingsTab), and a change
                // of company saves it again, so each copy is shown like the setting rows below.
                xCategory.myGrid.Visibility = Visibility.Visible;

                // Name
                xCategory.myGrid.Name += "_" + myApplicationSettings.IndexOf(xCategory);

                // Fyll i data
                var xSettingCategory_Title_Label = CurrentSession.FindChild<Label>(xCategory.myGrid, "SettingCategory_Title_Label");
                if (xSettingCategory_Title_Label != null) xSettingCategory_Title_Label.Content = xCategory.myTitle;

                // Setting grids go into a per-category collection so that each category's
                // ItemsControl shows only its own settings.
                xCategory.mySettingsOC = new ObservableCollection<Grid>();

                foreach (var xSetting in xCategory.mySettings)
                {
                    XmlReader xSettingReader = XmlReader.Create(new StringReader(mySettingTemplate));
                    xSetting.myGrid = (Grid)XamlReader.Load(xSettingReader);
                    xSetting.myGrid.Visibility = Visibility.Visible;

                    // Name
                    xSetting.myGrid.Name += "_" + xCategory.mySettings.IndexOf(xSetting);

                    // Fyll i data
                    var xSetting_Title_Label = CurrentSession.FindChild<Label>(xSetting.myGrid, "Setting_Title_Label");
                    if (xSetting_Title_Label != null) xSetting_Title_Label.Content = xSetting.myTitle;

                    xCategory.mySettingsOC.Add(xSetting.myGrid);
                }

                // If the category template has no Settings_ItemControl, the setting grids are
                // still built but not shown inside the category.
                ItemsControl xSettings_ItemControl = CurrentSession.FindChild<ItemsControl>(xCategory.myGrid, "Settings_ItemControl");
                if (xSettings_ItemControl != null) xSettings_ItemControl.ItemsSource = xCategory.mySettingsOC;

                myApplicationSettingsOC.Add(xCategory.myGrid);
            }
        }
    }
}
