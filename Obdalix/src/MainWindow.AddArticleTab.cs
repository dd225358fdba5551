/*
 * Runs the article form of the main window. It loads an article into the form through ArticlesTab,
 * saves it through the API on a worker thread and then reloads it, and keeps the account number
 * and name boxes in step with an account search and a dropdown. MyCurrentAddArticleSkipEvents is
 * shared state: while the form is being filled or prices are recalculated it is true, and each
 * handler here that checks it returns at once, so text written by code does not start searches or
 * recalculations. Around their own writes to the boxes, the account search paths also detach and
 * reattach the two TextChanged handlers. Price boxes get their TextChanged handler after each
 * load, found through the rows of AddArticle_ArticlePricesControl.
 */
using Obdalix.Utilities;
using Obdalix.Windows.Main.Tabs;
using RenlaNia;
using RenlaNia.Objects.ResponseObjects;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obdalix
{
    public partial class MainWindow
    {
        /// <summary>
        /// The id is passed straight to ArticlesTab.InitializeAddArticleTab. SaveUpdateArticle
        /// passes 0 after a save-and-new. The method is async void, so callers cannot await it and
        /// go on while the form is still loading.
        /// </summary>
        private async void InitializeAddArticleTab(int articleId = 0)
        {
            this.ShowLoader(true, "Vänta...");
            // Set before filling so that the change events raised while fields are written return
            // early. It is cleared only after the price rows have their handlers.
            this.MyCurrentAddArticleSkipEvents = true;
            await Obdalix.Windows.Main.Tabs.ArticlesTab.InitializeAddArticleTab(this.CreateArticle_FieldHolder, this.CreateArticle_Title_Label, articleId);
            // The price rows are looked up after the load, so the handlers go on the rows the
            // control holds at that point.
            this.AddArticle_BindArticlePriceRowEvents();
            this.MyCurrentAddArticleSkipEvents = false;
            this.ShowLoader(false);
        }

        private void AddArticle_BindArticlePriceRowEvents()
        {
            // Each item is cast to a Grid. Both price boxes of a row are found by name inside it
            // and share one handler.
            foreach (object anItem in this.AddArticle_ArticlePricesControl.Items)
            {
                Grid aGrid = anItem as Grid;
                // The cast result is used without a null check, so every item in the list must be
                // a Grid that holds both named boxes.
                Utilities.CurrentSession.FindChild<TextBox>(aGrid, "AddArticle_ArticlePrice_Price1_TextBox").TextChanged += new TextChangedEventHandler(AddArticle_ArticlePrice_TextChanged);
                Utilities.CurrentSession.FindChild<TextBox>(aGrid, "AddArticle_ArticlePrice_Price2_TextBox").TextChanged += new TextChangedEventHandler(AddArticle_ArticlePrice_TextChanged);
            }
        }

        private async void SaveUpdateArticle_Click(object sender, RoutedEventArgs e)
        {
            // Both save buttons read the form the same way; the only difference is the isNew flag
            // passed on.
            ArticleRequest request = Obdalix.Windows.Main.Tabs.ArticlesTab.GetArticle();
            await this.SaveUpdateArticle(request);
        }

        private async void SaveUpdateArticleNew_Click(object sender, RoutedEventArgs e)
        {
            ArticleRequest request = Obdalix.Windows.Main.Tabs.ArticlesTab.GetArticle();
            await this.SaveUpdateArticle(request, true);
        }

        /// <summary>
        /// Runs the API call with Task.Run so the window keeps responding. The awaiting caller
        /// resumes on the UI thread, where the controls are touched.
        /// </summary>
        private static Task<APIResponse<ArticleResponse>> DoSaveUpdateArticle(ArticleRequest request)
        {
            return Task.Run(() =>
            {
                return Obdalix.Windows.Main.Tabs.ArticlesTab.SaveUpdateArticle(request);
            });
        }
        private async Task SaveUpdateArticle(ArticleRequest request, bool isNew=false)
        {
            this.ShowLoader(true, "Sparar artikeln...");
            // The save buttons are hidden while the request runs and shown again whatever the
            // result.
            this.CreateArticle_SaveButtons.Visibility = Visibility.Hidden;
            
            APIResponse<ArticleResponse> result = await DoSaveUpdateArticle(request);

            this.CreateArticle_SaveButtons.Visibility = Visibility.Visible;
            // Success means a non-null, empty error list. A null list counts as a failure and
            // shows the generic message below.
            if (result.Errors != null && result.Errors.Count == 0)
            {
                // Re-download article
                int articleId = isNew ? 0 : result.Data.Id;
                // The cached article is cleared by the saved id in both cases. The fetch and the
                // form then use articleId. Example: save-and-new of article 42 clears 42, then
                // fetches with 0 and opens the form with 0.
                Obdalix.Handlers.RegisterHandler.ClearArticle(result.Data.Id);
                await Obdalix.Handlers.RegisterHandler.GetArticle(articleId,true,true);
                // This call is not awaited, so the green notification shows while the form is
                // still reloading.
                this.InitializeAddArticleTab(articleId);
                this.Notification(Notification_DockPanel, System.Windows.Media.Color.FromArgb(255, 0, 153, 51), Notification_Label, new List<string>() { "Artikeln har sparats!" }, this.CreateArticleGrid);
            }
            else
            {
                List<string> errors = new List<string>();
                if (result.Errors != null)
                {
                    foreach (ErrorResponse error in result.Errors)
                    {
                        errors.Add(error.Message);
                    }
                }
                else
                {
                    errors.Add("OBS! Något gick fel..");
                }
                // Each error message from the API becomes one line of the red notification.
                this.Notification(Notification_DockPanel, System.Windows.Media.Color.FromArgb(255, 230, 46, 0), Notification_Label, errors, this.CreateArticleGrid);
            }
            this.ShowLoader(false);
        }

        /// <summary>
        /// The number box and the name box share one search; only the isDescriptionSearch flag
        /// differs.
        /// </summary>
        private void AddArticle_AccountNumber_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;
            AddArticleAccountSearch(sender);
        }

        private void AddArticle_AccountTitle_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;
            AddArticleAccountSearch(sender, true);
        }

        private void AddArticle_AccountNumber_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selects all of the box's text. When the box holds text, the account list under the
            // same parent is cleared of its selection and dropped open.
            if (this.MyCurrentAddArticleSkipEvents) return;
            this.GotFocusSelectAllTB(sender);

            TextBox senderTB = sender as TextBox;
            if (string.IsNullOrEmpty(senderTB.Text)) return;

            ComboBox accountList = Utilities.CurrentSession.FindChild<ComboBox>(senderTB.Parent, "AddArticle_ArticleAccount_ComboBox");
            accountList.SelectedIndex = -1;
            accountList.IsDropDownOpen = true;
        }

        private void AddArticle_AccountTitle_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty name box shows its placeholder label again; any text hides it.
            if (this.MyCurrentAddArticleSkipEvents) return;

            TextBox senderTb = sender as TextBox;
            Label overlayLabel = CurrentSession.FindChild<Label>(senderTb.Parent, "AddArticle_ArticleAccount_AccountDescriptionOverlay");
            if (string.IsNullOrEmpty(senderTb.Text))
            {
                overlayLabel.Visibility = Visibility.Visible;
            }
            else
            {
                overlayLabel.Visibility = Visibility.Hidden;
            }
        }

        private void AddArticle_AccountNumber_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            TextBox senderTb = sender as TextBox;
            // Works the same as the name box's overlay. The number box then also tries to fill the
            // name from the standard accounts.
            Label overlayLabel = CurrentSession.FindChild<Label>(senderTb.Parent, "AddArticle_ArticleAccount_AccountOverlay");
            if (string.IsNullOrEmpty(senderTb.Text))
            {
                overlayLabel.Visibility = Visibility.Visible;
            }
            else
            {
                overlayLabel.Visibility = Visibility.Hidden;
            }
            TextBox accountDescriptionTB = CurrentSession.FindChild<TextBox>(senderTb.Parent, "AddArticle_ArticleAccountTitle_TextBox");
            AddArticle_FillAccountTextBox(senderTb, accountDescriptionTB);
        }
        /// <summary>
        /// Checks the skip flag itself, because it is reached from a LostFocus handler and not only
        /// from events.
        /// </summary>
        private async void AddArticle_FillAccountTextBox(TextBox accountTB, TextBox accountDS)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            // Only a four-character number with an empty name is looked up. Example: "1930" with a
            // blank name triggers the fill; "193", or any number with a name already set, does
            // nothing.
            if (accountTB.Text.Length == 4 && string.IsNullOrEmpty(accountDS.Text))
            {
                // Detached so that the fill's writes to either box do not start
                // AddArticleAccountSearch.
                accountTB.TextChanged -= new TextChangedEventHandler(AddArticle_AccountNumber_TextBox_TextChanged);
                accountDS.TextChanged -= new TextChangedEventHandler(AddArticle_AccountTitle_TextBox_TextChanged);

                await Obdalix.Windows.Main.Tabs.NewVoucherTab.FillFromStandardAccounts(accountTB, accountDS);
                // Called directly with a null argument, which that handler never reads, so the
                // name placeholder follows the filled text.
                AddArticle_AccountTitle_TextBox_LostFocus(accountDS, null);

                accountTB.TextChanged += new TextChangedEventHandler(AddArticle_AccountNumber_TextBox_TextChanged);
                accountDS.TextChanged += new TextChangedEventHandler(AddArticle_AccountTitle_TextBox_TextChanged);
            }
        }
        private void AddArticle_AccountNumber_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            if (e.Key == Key.Return)
            {
                // Move focus to next
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                // Wrapped lets focus go back to the first control after the last one.
                tRequest.Wrapped = true;
                (sender as TextBox).MoveFocus(tRequest);
            }
            if (e.Key == Key.Down)
            {
                ComboBox accountListCB = Utilities.CurrentSession.FindChild<ComboBox>((sender as TextBox).Parent,"AddArticle_ArticleAccount_ComboBox");
                // Only a list whose ItemsSource is a non-empty List<ObjectResponse> takes focus.
                // Any other source leaves focus where it is.
                List<ObjectResponse> accounts = accountListCB?.ItemsSource as List<ObjectResponse>;
                if (accounts != null && accounts.Count>0)
                { 
                    // Detached while focus moves and the selection is cleared, so neither step
                    // picks an account.
                    accountListCB.SelectionChanged -= new SelectionChangedEventHandler(AddArticleAccount_ComboBox_SelectionChanged);

                    accountListCB.Focus();
                    accountListCB.SelectedIndex = -1;
                    
                    accountListCB.SelectionChanged += new SelectionChangedEventHandler(AddArticleAccount_ComboBox_SelectionChanged);
                }
            }
        }

        private void AddArticleAccount_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            ComboBox accountCB = sender as ComboBox;
            ObjectResponse selectedItem = accountCB.SelectedItem as ObjectResponse;
            if (selectedItem != null)
            {
                // The row's grid is kept in myCurrentTransactionRow before either branch runs.
                Grid senderGrid = accountCB.Parent as Grid;
                this.myCurrentTransactionRow = senderGrid;
                // An item with Id "-1" and Name "BAS" is a marker row. It opens the standard
                // accounts list, searched with the row's text, instead of filling the boxes.
                if (selectedItem.Id == "-1" && selectedItem.Name == "BAS")
                {
                    // Show BAS overlay
                    this.MyCurrentStandardAccountsPopupCaller = "Article";
                    this.FillStandardAccounts(this.GetAddArticleAccountSearchString(senderGrid));
                    return;
                }
                else
                {
                    AddArticleSelectAccount(selectedItem);
                }
            }
        }

        /// <summary>
        /// The number wins over the name. Example: number "19" and name "Bank" give "19"; an empty
        /// number gives "Bank".
        /// </summary>
        private string GetAddArticleAccountSearchString(Grid aRow)
        {
            TextBox accountNumberTB = CurrentSession.FindChild<TextBox>(aRow, "AddArticle_ArticleAccountNumber_TextBox");
            if (!string.IsNullOrEmpty(accountNumberTB.Text))
            {
                return accountNumberTB.Text;
            }
            else
            {
                TextBox accountTitleTB = CurrentSession.FindChild<TextBox>(aRow, "AddArticle_ArticleAccountTitle_TextBox");
                return accountTitleTB.Text;
            }
        }

        private void AddArticle_Account_ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only the skip check; the key is not used.
            if (this.MyCurrentAddArticleSkipEvents) return;
        }

        private void AddArticle_AccountOverlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            // Clicking a placeholder focuses the box under it, selects its text and hides the
            // label.
            Label senderLabel = sender as Label;
            TextBox senderTextBox = Utilities.CurrentSession.FindChild<TextBox>(senderLabel.Parent, "AddArticle_ArticleAccountNumber_TextBox");
            senderTextBox.Focus();
            senderTextBox.SelectAll();
            senderLabel.Visibility = Visibility.Hidden;
        }

        private void AddArticle_AccountDescriptionOverlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            // The same as the number overlay, for the name box.
            Label senderLabel = sender as Label;
            TextBox senderTextBox = Utilities.CurrentSession.FindChild<TextBox>(senderLabel.Parent, "AddArticle_ArticleAccountTitle_TextBox");
            senderTextBox.Focus();
            senderTextBox.SelectAll();
            senderLabel.Visibility = Visibility.Hidden;
        }

        private void AddArticleAccountSearch(object sender, bool isDescriptionSearch = false)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            TextBox inputText = sender as TextBox;
            Grid accountRow = inputText.Parent as Grid;
            // The row grid's name is split on '_' and each part is tried as an integer, stopping
            // at the first that parses. Example: "Row_3" stops at 3.
            string[] elementNameParts = accountRow.Name.Split(new char[] { '_' });
            int indexNumber = -1;
            foreach (string part in elementNameParts)
            {
                if (int.TryParse(part, out indexNumber))
                {
                    break;
                }
            }
            if (indexNumber == -1)
            {
                MessageBox.Show(inputText.Name + " is not a valid element name. Missing an index.");
                return;
            }

            // Both boxes are found under the typed box's parent. Their handlers are detached so
            // that matches written by FindBookKeepingAccount do not re-enter this search.
            TextBox destinationDescriptionTB = Utilities.CurrentSession.FindChild<TextBox>(inputText.Parent, "AddArticle_ArticleAccountTitle_TextBox");
            TextBox destinationAccountTB = Utilities.CurrentSession.FindChild<TextBox>(inputText.Parent, "AddArticle_ArticleAccountNumber_TextBox");

            destinationAccountTB.TextChanged -= new TextChangedEventHandler(AddArticle_AccountNumber_TextBox_TextChanged);
            destinationDescriptionTB.TextChanged -= new TextChangedEventHandler(AddArticle_AccountTitle_TextBox_TextChanged);

            // The typed box is recorded in myLastSelectedTB before the lookup.
            this.myLastSelectedTB = inputText;

            // On a match, focus moves on from the number box in both cases. A name search moves
            // from the row's number box, so both kinds of search land on the same next control.
            if (Obdalix.Windows.Main.Tabs.ArticlesTab.FindBookKeepingAccount(inputText.Text, isDescriptionSearch))
            {
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                tRequest.Wrapped = true;
                if (!isDescriptionSearch)
                    (sender as TextBox).MoveFocus(tRequest);
                else
                {
                    TextBox nextTextBox = Utilities.CurrentSession.FindChild<TextBox>(accountRow, "AddArticle_ArticleAccountNumber_TextBox");
                    nextTextBox.MoveFocus(tRequest);
                }
            }
            // Reattached after the lookup whether or not an account matched.
            destinationAccountTB.TextChanged += new TextChangedEventHandler(AddArticle_AccountNumber_TextBox_TextChanged);
            destinationDescriptionTB.TextChanged += new TextChangedEventHandler(AddArticle_AccountTitle_TextBox_TextChanged);
        }

        /// <summary>
        /// Writes the account's Description into the name box and its Name into the number box,
        /// with the search handlers detached during the writes.
        /// </summary>
        private void AddArticleSelectAccount(ObjectResponse selectedItem)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            TextBox destinationAccountTB = this.AddArticle_ArticleAccountNumber_TextBox;
            TextBox destinationDescriptionTB = this.AddArticle_ArticleAccountTitle_TextBox;

            destinationAccountTB.TextChanged -= new TextChangedEventHandler(AddArticle_AccountNumber_TextBox_TextChanged);
            destinationDescriptionTB.TextChanged -= new TextChangedEventHandler(AddArticle_AccountTitle_TextBox_TextChanged);

            destinationDescriptionTB.Text = selectedItem.Description;
            destinationAccountTB.Text = selectedItem.Name;

            destinationAccountTB.TextChanged += new TextChangedEventHandler(AddArticle_AccountNumber_TextBox_TextChanged);
            destinationDescriptionTB.TextChanged += new TextChangedEventHandler(AddArticle_AccountTitle_TextBox_TextChanged);
        }
        
        private void AddArticle_ArticlePrice_TextChanged(object sender, RoutedEventArgs e)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            TextBox senderTB = sender as TextBox;
            if (senderTB == null) return;

            // A price change does nothing until a tax is selected.
            TaxResponse selectedTax = this.AddArticle_ArticleVAT_ComboBox.SelectedItem as TaxResponse;
            if (selectedTax == null) return;

            // The flag stays set during ChangeArticlePrice, so text it writes into price boxes
            // does not re-enter this handler.
            this.MyCurrentAddArticleSkipEvents = true;
            Obdalix.Windows.Main.Tabs.ArticlesTab.ChangeArticlePrice(senderTB, selectedTax, true);
            this.MyCurrentAddArticleSkipEvents = false;
        }

        private void AddArticle_ArticleVat_SelectionChange(object sender, RoutedEventArgs e)
        {
            if (this.MyCurrentAddArticleSkipEvents) return;

            TaxResponse selectedTax = this.AddArticle_ArticleVAT_ComboBox.SelectedItem as TaxResponse;
            if (selectedTax == null) return;

            // Every price is recalculated for the new tax under the flag. The shared
            // ComboBox_SelectionChange then runs after the flag is cleared.
            this.MyCurrentAddArticleSkipEvents = true;
            Obdalix.Windows.Main.Tabs.ArticlesTab.RecalcArticlePrices(selectedTax);
            this.MyCurrentAddArticleSkipEvents = false;
            this.ComboBox_SelectionChange(sender, e);
        }
    }
}
