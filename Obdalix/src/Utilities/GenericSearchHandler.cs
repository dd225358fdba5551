/*
 * Builds a searchable list of rows from any list of items. InitializeNewSearch saves a template
 * Grid as XAML once, then clones it for each item, labelled with the item's ToString text. Search
 * fills mySearchedItemsOC with the rows whose text contains the query. All state is static, so a
 * new search replaces the previous one, and Search needs InitializeNewSearch to have run first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Obdalix.Utilities
{
    static class GenericSearchHandler
    {
        public static ObservableCollection<Grid> myItemsOC;
        public static ObservableCollection<Grid> mySearchedItemsOC;
        private static List<string> myItemNameList;
        private static string myItemTemplate;
        public static string myCurrentlyMarkedRow;

        public static void InitializeNewSearch<T>(List<T> aNewItemSource, Grid anItemTemplate)
        {
            myItemTemplate = XamlWriter.Save(anItemTemplate);
            myItemsOC = new ObservableCollection<Grid>();
            mySearchedItemsOC = new ObservableCollection<Grid>();
            myItemNameList = new List<string>();
            myCurrentlyMarkedRow = "";
            DrawItemsList(aNewItemSource);
        }

        private static void DrawItemsList<T>(List<T> aNewItemSource)
        {
            int i = 0;
            foreach (var item in aNewItemSource)
            {
                myItemsOC.Add(DrawItem(item.ToString(), i));
                i++;
            }
        }

        private static Grid DrawItem(string aText, int anIndex)
        {
            var grid = CurrentSession.Clone<Grid>(myItemTemplate);
            // The index suffix keeps clone names distinct and numbered: a template named "Item"
            // gives "Item_0", "Item_1" and so on.
            grid.Name = grid.Name + "_" + anIndex;
            grid.Visibility = Visibility.Visible;

            // The template must contain a Label named "SearchItem_Name_Label".
            var label = CurrentSession.FindChild<Label>(grid, "SearchItem_Name_Label");
            label.Content = aText;
            label.ToolTip = aText;

            SolidColorBrush color = new SolidColorBrush();
            if (anIndex % 2 != 0)
            {
                color.Color = Color.FromRgb(0xDB, 0xDB, 0xDB);
            }
            else
            {
                color.Color = Color.FromRgb(0xCC, 0xCC, 0xCC);
            }

            grid.Background = color;

            // myItemNameList grows in the same order as myItemsOC, so index i in one matches index
            // i in the other. Search depends on that alignment.
            myItemNameList.Add(aText.ToLower());

            return grid;
        }

        public static void Search(string aSearchText)
        {
            if (mySearchedItemsOC == null)
            {
                mySearchedItemsOC = new ObservableCollection<Grid>();
            }
            // Results hold the same Grid instances as myItemsOC, not copies. Matching is a
            // lowercase substring test, so an empty query returns every row.
            mySearchedItemsOC.Clear();
            aSearchText = aSearchText.ToLower();

            int count = 0;
            foreach (var itemName in myItemNameList)
            {
                if (itemName.Contains(aSearchText))
                {
                    mySearchedItemsOC.Add(myItemsOC[count]);
                }
                count++;
            }
        }
    }
}
