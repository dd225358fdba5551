/*
 * Fills the article list from ArticlesTab, filters it by the search text, and loads further chunks
 * while the list is scrolled. It also opens an action popup for a row, whose Edit button opens the
 * article form. ArticlesTab holds the shared state: the rows in myItemsOC, the filtered count,
 * whether all items are shown, and the selected row id, which the popup's Edit button reads. The
 * action handlers are attached to the rows after each initialise or reload.
 */
using Obdalix.Windows.Main.Tabs;
using RenlaNia.Objects.ResponseObjects;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obdalix
{
    public partial class MainWindow
    {
        private async Task InitializeListArticlesTab()
        {
            // The item template is hidden and handed to ArticlesTab to build the rows.
            this.ArticleListItem.Visibility = Visibility.Hidden;
            await ArticlesTab.InitializeListArticles(ArticleListItem);

            // Clearing ItemsSource first makes the control rebuild its items even when the same
            // collection comes back.
            this.ListArticles_ItemControl.ItemsSource = null;
            this.ListArticles_ItemControl.ItemsSource = ArticlesTab.FindArticles("");
            this.ArticlesFoundCount_Label.Content = ArticlesTab.myFilteredItemsCount;

            ListArticlesTab_SetListArticleActions();
        }

        private void ListArticlesTab_SetListArticleActions()
        {
            // Each row's action image gets the click handler that opens the popup.
            foreach (Grid aRow in ArticlesTab.myItemsOC)
            {
                this.ListArticlesTab_SetListArticleAction(aRow);
            }
        }

        private void ListArticlesTab_SetListArticleAction(Grid aGrid)
        {
            Image articleListItemActionButton = Utilities.CurrentSession.FindChild<Image>(aGrid, "ArticleListItem_Action_Button");
            articleListItemActionButton.MouseLeftButtonUp += new MouseButtonEventHandler(ArticleListItem_Action_Button_Click);
        }

        private void ListArticles_Search_Button_Click(object sender, RoutedEventArgs e)
        {
            this.ListArticlesSearchArticles();
        }

        private void ListArticles_Search_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return searches the same way as the search button.
            if (e.Key == Key.Return)
            {
                this.ListArticlesSearchArticles();
            }
        }

        private async void ListArticles_Reload_Button_Click(object sender, RoutedEventArgs e)
        {
            this.ShowLoader(true, "Uppdaterar listan...");
            // The data is reloaded first. The search then reapplies the current text, and the row
            // actions are set again on the rows that now exist.
            await ArticlesTab.Reinitialize(true);
            ListArticlesSearchArticles();

            this.ShowLoader(false);
            this.ListArticlesTab_SetListArticleActions();
        }

        private void ListArticlesSearchArticles()
        {
            // Scrolls to the top so the new results start from their first row.
            ListArticles_ScrollViewer.ScrollToTop();
            this.ListArticles_ItemControl.ItemsSource = ArticlesTab.FindArticles(ListArticles_Search_TextBox.Text);
            this.ArticlesFoundCount_Label.Content = ArticlesTab.myFilteredItemsCount;
        }

        private void ArticleListItem_Action_Button_Click(object sender, RoutedEventArgs e)
        {
            Image senderButton = sender as Image;

            Label articleNumberLabel = Utilities.CurrentSession.FindChild<Label>(senderButton.Parent, "ArticleListItem_Number_Label");
            Label articleNameLabel = Utilities.CurrentSession.FindChild<Label>(senderButton.Parent, "ArticleListItem_Name_Label");
            // The RowId label's Content must be a boxed int, or the cast throws. The id is stored
            // for the Edit button.
            ArticlesTab.mySelectedRowId = (int)Utilities.CurrentSession.FindChild<Label>(senderButton.Parent, "ArticleListItem_RowId").Content;
            
            Label headerLabel = Utilities.CurrentSession.FindChild<Label>(this.ListArticles_ArticleActions_Grid, "ListArticles_ArticleActions_Title_Label");
            // Header text is "number:name" from the row's labels.
            headerLabel.Content = $"{articleNumberLabel.Content}:{articleNameLabel.Content}";

            this.ShowHidePopup("ArticleAction", true);
        }

        private void ListArticles_ArticleActions_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            this.ShowHidePopup("ArticleAction", false);
        }

        private void ListArticles_ArticleActions_Edit_Button_Click(object sender, RoutedEventArgs e)
        {
            // The id is read before the popup closes.
            int articleId = ArticlesTab.mySelectedRowId;
            this.ShowHidePopup("ArticleAction", false);
            this.EditArticle(articleId);
        }

        private void EditArticle(int id)
        {
            // InitializeAddArticleTab is async void, so the tab takes focus while the form is
            // still loading.
            this.InitializeAddArticleTab(id);
            this.CreateArticle_Tab.Focus();
        }

        private void ListArticles_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Once every item is shown, scrolling loads nothing more.
            if (ArticlesTab.myIsShowingAllItems) return;

            // Example: with ExtentHeight 4000, an offset of 2001 loads the next chunk; an offset
            // of 2000 does not.
            if (this.ListArticles_ScrollViewer.VerticalOffset > (this.ListArticles_ScrollViewer.ExtentHeight / 2))
            {
                this.ListArticles_ItemControl.ItemsSource = null;
                this.ListArticles_ItemControl.ItemsSource = ArticlesTab.GetNextArticlesChunk();
            }
        }
    }
}
