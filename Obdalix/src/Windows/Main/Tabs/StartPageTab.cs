/*
 * Builds the start page's two feeds, app news and company news, as lists of WPF Grids. Each
 * Initialize method saves an item template as a XAML string and then calls its Reinitialize
 * method, which fetches items from the server when the list is empty or a fetch is forced, and
 * then redraws them. Drawing fills a display collection whose positions match the item list, and
 * the Get methods hand out at most ten of those Grids. The Initialize call must come first, since
 * the draw step clears a display collection that only Initialize creates.
 */
using Obdalix.Handlers;
using Obdalix.Models;
using Obdalix.Utilities;
using RenlaNia;
using RenlaNia.Methods;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using TheArtOfDev.HtmlRenderer.WPF;

namespace Obdalix.Windows.Main.Tabs
{
    static class StartPageTab
    {
        /// <summary>
        /// Set by either Initialize method, so it is true once either feed has been set up.
        /// </summary>
        public static Boolean myIsInitializedFlag = false;

        public static List<int> myLatestFoundIndexes;
        public static bool myIsShowingAllItems { get; set; }
        public static int myFilteredItemsCount { get; set; }
        public static string mySelectedRowId { get; set; }

        public static List<AppNews> myAppNews { get; set; }
        public static ObservableCollection<Grid> myAppNewsOC { get; set; }
        public static string myAppNewsTemplate { get; set; }
        /// <summary>
        /// Upper bound on how many Grids GetAppNews returns.
        /// </summary>
        private static int myMaxNumberOfNextAppNews = 10;

        /// <summary>
        /// Saving the template as a XAML string lets each item get its own Grid from it later
        /// instead of reusing the one template element. The false argument means the server is
        /// asked only if no items are held yet.
        /// </summary>
        public static async Task InitializeAppNews(Grid anItemTemplate)
        {
            myAppNews = new List<AppNews>();
            myAppNewsOC = new ObservableCollection<Grid>();
            myAppNewsTemplate = XamlWriter.Save(anItemTemplate);
            myIsInitializedFlag = true;

            await ReinitializeAppNews(false);
        }

        public static async Task ReinitializeAppNews(Boolean forceFetch = false)
        {
            if (myAppNews == null)
            {
                myAppNews = new List<AppNews>();
            }

            // The | evaluates both sides, and either an empty list or forceFetch starts a fetch. A
            // null result or null Data leaves the list empty, so the next unforced call asks the
            // server again.
            if (myAppNews.Count == 0 | forceFetch == true)
            {
                myAppNews = new List<AppNews>();
                var result = await RenlaNia.Methods.Utilities.DoGetByIdAsync<List<AppNewsResponse>>(RenlaNia.App.GetAppNews, CurrentSession.CurrentSystemVersion);

                if (result != null && result.Data != null)
                {
                    foreach (AppNewsResponse item in result.Data)
                    {
                        myAppNews.Add(new AppNews(item));
                    }
                }
            }
            // DrawAppNews empties myAppNewsOC before drawing, so positions in myAppNewsOC line up
            // with myAppNews after every reinitialize.
            DrawAppNews();
        }

        private static void DrawAppNews()
        {
            int index = 0;
            myAppNewsOC.Clear();
            foreach (AppNews a in myAppNews)
            {
                myAppNewsOC.Add(DrawAppNewsItem(a, index));
                index++;
            }
        }

        private static Grid DrawAppNewsItem(AppNews anItem, int anIndex)
        {
            // Each item gets a Grid from Clone on the saved template, so items do not share one
            // element, and the Grid is also kept on the item.
            anItem.myGrid = Utilities.CurrentSession.Clone<System.Windows.Controls.Grid>(myAppNewsTemplate);

            // Suffixing the index keeps names apart: a template named X becomes X_0, X_1, and so
            // on.
            anItem.myGrid.Name += "_" + anIndex;

            anItem.myGrid.Visibility = Visibility.Visible;

            // Each lookup can come back null when the template lacks that child, and the field is
            // then left as the template had it.
            Label dateLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "AppNewsListItem_Date_Label");
            if (dateLabel != null)
            {
                dateLabel.Content = anItem.myItem.Date;
            }

            Label versionLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "AppNewsListItem_Version_Label");
            if (versionLabel != null)
            {
                versionLabel.Content = anItem.myItem.Version;
            }

            HtmlPanel textContent = CurrentSession.FindChild<HtmlPanel>(anItem.myGrid, "AppNewListItem_Text_Content");
            if (textContent != null)
            {
                textContent.Text = anItem.myItem.Text;
            }

            return anItem.myGrid;
        }

        /// <summary>
        /// Walks myAppNews only to count rows and returns the Grids at the same positions in
        /// myAppNewsOC, which DrawAppNews keeps aligned. With 15 items, rows 0 to 9 are added and
        /// the loop stops at row 10; with 4 items, all 4 are returned. The returned collection is
        /// new, but its Grids are the ones held in myAppNewsOC.
        /// </summary>
        public static ObservableCollection<Grid> GetAppNews()
        {
            ObservableCollection<Grid> result = new ObservableCollection<Grid>();

            int currentRowIndex = -1;

            foreach (AppNews a in myAppNews)
            {
                currentRowIndex++;

                if (currentRowIndex >= myMaxNumberOfNextAppNews)
                {
                    break;
                }
                RedrawAppNewsRow(currentRowIndex, currentRowIndex);

                result.Add(myAppNewsOC[currentRowIndex]);
            }

            return result;
        }

        private static void RedrawAppNewsRow(int Index, int newIndex)
        {
        }

        public static List<News> myNews { get; set; }
        public static ObservableCollection<Grid> myNewsOC { get; set; }
        public static string myNewsTemplate { get; set; }
        private static int myMaxNumberOfNextNews = 10;

        /// <summary>
        /// Mirrors InitializeAppNews for company news, with its own template and collections, and
        /// sets the same shared flag.
        /// </summary>
        public static async Task InitializeNews(Grid anItemTemplate)
        {
            myNews = new List<News>();
            myNewsOC = new ObservableCollection<Grid>();
            myNewsTemplate = XamlWriter.Save(anItemTemplate);
            myIsInitializedFlag = true;

            await Reinitialize(false);
        }

        public static async Task Reinitialize(Boolean forceFetch = false)
        {
            if (myNews == null)
            {
                myNews = new List<News>();
            }

            // Same fetch rule as ReinitializeAppNews: an empty list or forceFetch triggers a
            // request, and a null response or null Data leaves the list empty.
            if (myNews.Count == 0 | forceFetch == true)
            {
                myNews = new List<News>();
                var result = await RenlaNia.Methods.Utilities.DoGetAsync<List<NewsResponse>>(RenlaNia.Company.GetNews, 5);

                if (result != null && result.Data != null)
                {
                    foreach (NewsResponse item in result.Data)
                    {
                        myNews.Add(new News(item));
                    }
                }
            }
            // Like DrawAppNews, this empties myNewsOC before drawing.
            DrawNews();
        }

        private static void DrawNews()
        {
            int index = 0;
            myNewsOC.Clear();
            foreach (News n in myNews)
            {
                myNewsOC.Add(DrawNewsItem(n, index));
                index++;
            }
        }

        private static Grid DrawNewsItem(News anItem, int anIndex)
        {
            anItem.myGrid = Utilities.CurrentSession.Clone<System.Windows.Controls.Grid>(myNewsTemplate);

            anItem.myGrid.Name += "_" + anIndex;

            anItem.myGrid.Visibility = Visibility.Visible;

            Label dateLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "NewsListItem_Date_Label");
            if (dateLabel != null)
            {
                // ToShortDateString formats the date with the current culture's short date
                // pattern.
                dateLabel.Content = anItem.myItem.Date.ToShortDateString();
            }

            Label titleLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "NewsListItem_Title_Label");
            if (titleLabel != null)
            {
                titleLabel.Content = anItem.myItem.Title;
            }

            HtmlPanel textContent = CurrentSession.FindChild<HtmlPanel>(anItem.myGrid, "NewListItem_HTML_Content");
            if (textContent != null)
            {
                textContent.Text = anItem.myItem.Text;
            }

            return anItem.myGrid;
        }

        /// <summary>
        /// Same ten-item cap and position matching as GetAppNews, here over myNews and myNewsOC.
        /// </summary>
        public static ObservableCollection<Grid> GetNews()
        {
            ObservableCollection<Grid> result = new ObservableCollection<Grid>();

            int currentRowIndex = -1;

            foreach (News n in myNews)
            {
                currentRowIndex++;

                if (currentRowIndex >= myMaxNumberOfNextNews)
                {
                    break;
                }
                RedrawNewsRow(currentRowIndex, currentRowIndex);

                result.Add(myNewsOC[currentRowIndex]);
            }

            return result;
        }

        private static void RedrawNewsRow(int Index, int newIndex)
        {
        }

        private static void InitGraphs()
        {
        }
    }
}
