/*
 * Drives the new outgoing invoice form: article rows, invoice totals, picking a customer and an
 * internal reference through a shared search box, and the send or save confirm popups. All of it
 * reads and writes the invoice object held by
 * Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice. Each visual row maps to an element of its
 * Articles list through the index that FindIdFromName reads from the row grid's name. A GotFocus
 * handler opens the search box and starts a search over a fetched list. The matching TextChanged
 * handler keeps searching until the search is complete, then copies the selected entry into the
 * invoice and refreshes the row and totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using System.Windows.Threading;
using RenlaNia.ResponseObjects;
using RenlaNia;
using RenlaNia.Objects;

namespace Obdalix
{
    public partial class MainWindow : Window
    {
        #region Confirm Popups
        /// <summary>
        /// Func for opening the different confirm popups for sending or saving invoices
        /// </summary>
        /// <param name="onClickEvent">The CurrentSender event</param>
        /// <param name="send">bool to check if we intend to send with the popup or only want to save</param>
        /// <returns>Was a confirm popup opened?</returns>
        private bool InvoiceOut_SendInvoice_OpenConfirmPopups(RoutedEventHandler onClickEvent, bool send)
        {
            // Only Email and SwedishPost open a popup and return true; any other send type changes
            // nothing and returns false.
            switch ( Windows.Main.Tabs.Invoice.InvoiceOutTab.mySendType )
            {
                case InvoiceSendType.Email:
                    // Each send type has a single popup for both sending and saving, so its
                    // question and button texts are set on every call before the popup opens.
                    if( send )
                    {
                        InvoiceOut_ConfirmEmailPopup_Email_Label.Content = "Vill ni skicka till denna E-post?";
                        InvoiceOut_ConfirmEmailPopup_Send_Button.Content = "Skicka";
                    } else
                    {
                        InvoiceOut_ConfirmEmailPopup_Email_Label.Content = "Vill ni spara fakturan med denna e-post?";
                        InvoiceOut_ConfirmEmailPopup_Send_Button.Content = "Spara";
                    }

                    InvoiceOut_OpenConfirmEmail(onClickEvent);
                    return true;

                case InvoiceSendType.SwedishPost:
                    if( send )
                    {
                        InvoiceOut_ConfirmPostenPopup_Question.Content = "Vill ni fortsätta?";
                        InvoiceOut_ConfirmPostenPopup_Send_Button.Content = "Skicka";
                    } else
                    {
                        InvoiceOut_ConfirmPostenPopup_Question.Content = "Vill ni spara?";
                        InvoiceOut_ConfirmPostenPopup_Send_Button.Content = "Spara";
                    }

                    InvoiceOut_OpenConfirmPosten(onClickEvent);
                    return true;
            }

            return false;
        }
        #endregion

        #region Articles
        /// <summary>
        /// Row index of the article shown in the article detail popup; null until a row's detail
        /// image is first clicked.
        /// </summary>
        private int? mySelectedArticleRowIndex { get; set; }

        /// <summary>
        /// Every row added through here gets its event handlers bound, so new rows behave like the
        /// existing ones.
        /// </summary>
        private void InvoiceOut_AddArticleRow()
        {
            NewInvoice_BindArticleRowMethods(Windows.Main.Tabs.Invoice.InvoiceOutTab.AddNewArticleRow());
        }

        /// <summary>
        /// Finds the row's controls by their fixed child names, so the names must match the row
        /// template. The article number box gets both the handler that opens the search box and the
        /// handler that applies a selection. Each call adds new subscriptions, so a row must pass
        /// through here only once.
        /// </summary>
        private void NewInvoice_BindArticleRowMethods(Grid aRow)
        {
            TextBox tb = Utilities.CurrentSession.FindChild<TextBox>(aRow, "ArticleRow_ArticleNumber_TextBox");
            tb.GotFocus += new RoutedEventHandler(NewInvoice_Article_ArticleNumberAndName_TextBox_GotFocus);
            tb.TextChanged += new TextChangedEventHandler(NewInvoice_ArticleNumber_TextBox_TextChanged);
            Utilities.CurrentSession.FindChild<TextBox>(aRow, "ArticleRow_ArticleName_TextBox").TextChanged += new TextChangedEventHandler(ArticleRow_ArticleName_TextBox_TextChanged);
            Utilities.CurrentSession.FindChild<TextBox>(aRow, "ArticleRow_ArticleQuantity_TextBox").TextChanged += new TextChangedEventHandler(ArticleRow_ArticleQuantity_TextBox_TextChanged);
            Utilities.CurrentSession.FindChild<TextBox>(aRow, "ArticleRow_ArticleSum_TextBox").TextChanged += new TextChangedEventHandler(ArticleRow_ArticleSum_TextBox_TextChanged);
            Utilities.CurrentSession.FindChild<Image>(aRow, "ArticleRow_Detail_Image").MouseUp += new MouseButtonEventHandler(ArticleRow_Detail_Image_MouseUp);
        }

        private void InvoiceOut_FillArticleRow(ArticleRequest anArticle, Grid anArticleRow)
        {
            TextBox articleNumberTextBox = Utilities.CurrentSession.FindChild<TextBox>(anArticleRow, "ArticleRow_ArticleNumber_TextBox");
            // The number handler is detached while the text is set, so this assignment does not
            // run the search or selection logic again. Removing a fresh delegate works because
            // delegates with the same target and method compare equal.
            articleNumberTextBox.TextChanged -= new TextChangedEventHandler(NewInvoice_ArticleNumber_TextBox_TextChanged);
            articleNumberTextBox.Text = anArticle.Number;
            articleNumberTextBox.TextChanged += new TextChangedEventHandler(NewInvoice_ArticleNumber_TextBox_TextChanged);

            // Setting the name fires the name handler, which writes the text into the Articles
            // element at this row's index when one exists.
            Utilities.CurrentSession.FindChild<TextBox>(anArticleRow, "ArticleRow_ArticleName_TextBox").Text = anArticle.Name;

            TextBox quantityTextBox = Utilities.CurrentSession.FindChild<TextBox>(anArticleRow, "ArticleRow_ArticleQuantity_TextBox");
            // A quantity of 0 is shown as 1. Clearing the box first makes the next assignment a
            // real change, so the quantity handler always runs. It first runs on the empty text
            // and then on the number, which stores the quantity in the list element and writes the
            // row sum.
            decimal quantity = 1;
            if( anArticle.Quantity != 0 ) quantity = anArticle.Quantity;
            quantityTextBox.Text = "";
            quantityTextBox.Text = quantity.ToString();

            TextBox sumTextBox = Utilities.CurrentSession.FindChild<TextBox>(anArticleRow, "ArticleRow_ArticleSum_TextBox");

            // The sum box is only written here when the article has price entries. Example:
            // quantity 2, price 100, discount 10 gives 200 − 20 = 180, shown as "180.00" in red
            // with the discount in the tooltip.
            if( anArticle.ArticlePrices != null && anArticle.ArticlePrices.Count > 0 )
            {
                decimal articleRowSum = quantity * anArticle.Price;
                Label articleRowSumLabel = Utilities.CurrentSession.FindChild<Label>(anArticleRow, "ArticleRow_ArticleSum_Label");
                articleRowSumLabel.ToolTip = "Summa";
                articleRowSumLabel.ClearValue(Label.ForegroundProperty);
                if( anArticle.Discount != 0 )
                {
                    decimal discountSum = articleRowSum * (anArticle.Discount / 100M);
                    articleRowSum -= discountSum;
                    articleRowSumLabel.Foreground = Brushes.Red;
                    articleRowSumLabel.ToolTip += " (" + anArticle.Discount + "% rabatt)";
                };
                // Writing the sum box fires its handler, which copies the text to the row label
                // and recalculates the totals.
                sumTextBox.Text = articleRowSum.ToString( "0.00" );
            }

            // The detail image is only made visible once the row holds an article.
            Utilities.CurrentSession.FindChild<Image>(anArticleRow, "ArticleRow_Detail_Image").Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Totals come only from the Articles list, never from the row text boxes. Each article is
        /// price × quantity minus its discount percent, and VAT is charged on that discounted
        /// amount.
        /// </summary>
        private void InvoiceOut_CalculateInvoiceValues()
        {
            List<ArticleRequest> invoiceArticles = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles;

            decimal partSum = 0M;
            decimal vatSum = 0M;

            foreach( ArticleRequest article in invoiceArticles )
            {
                // Example: price 100, quantity 2, discount 10, tax 25 gives 200 − 20 = 180 net and
                // 45 VAT.
                decimal articleSum = (article.Price * article.Quantity);
                articleSum = (articleSum - (articleSum * (article.Discount / 100M)));
                partSum += articleSum;
                vatSum += (articleSum * ( article.TaxPercentage / 100M ));
            }

            decimal sum = ( partSum + vatSum );
            // The total is rounded to whole kronor and the difference is shown as rounding.
            // Example: 125.30 rounds to 125, so rounding is −0.30. Math.Round on a decimal rounds
            // midpoints to even by default, so 100.50 becomes 100 and 101.50 becomes 102.
            decimal rounding = (Math.Round( sum ) - sum );
            sum += rounding;

            NewInvoice_PartSumValue_Label.Content = (partSum.ToString( "0.00" ) + " kr");
            NewInvoice_VatValue_Label.Content = (vatSum.ToString( "0.00" ) + " kr");
            NewInvoice_RoundingValue_Label.Content = (rounding.ToString( "0.00" ) + " kr");
            NewInvoice_SumValue_Label.Content = (sum.ToString( "0.00" ) + " kr");
        }

        private void InvoiceOut_ClearArticleRow(Grid aRow, bool removeRow = false)
        {
        }

        /// <summary>
        /// True when the index falls inside the current Articles count. Example: with 3 articles,
        /// index 2 gives true and index 3 gives false.
        /// </summary>
        private bool InvoiceOut_ExistingArticleCheck( int anArticleIndex )
        {
            bool alreadyExistsInList = false;
            if( anArticleIndex < Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles.Count )
            {
                alreadyExistsInList = true;
            }

            return alreadyExistsInList;
        }
        #endregion

        #region Events

        #region Articles
        #region ArticleRow Events
        /// <summary>
        /// Keeps the list element's name in step with the row's name box. The null and range checks
        /// let rows without an article, such as the trailing empty row, be edited without effect.
        /// </summary>
        private void ArticleRow_ArticleName_TextBox_TextChanged( object sender, TextChangedEventArgs e )
        {
            TextBox currentSender = (sender as TextBox);
            Grid currentArticleRow = (currentSender.Parent as Grid);
            int currentArticleRowNumber = Utilities.CurrentSession.FindIdFromName( currentArticleRow.Name );

            if( (Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice != null)              && 
                (Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles != null)     &&
                (Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles.Count > currentArticleRowNumber) )
            {
                Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Name = currentSender.Text;
            }
        }

        /// <summary>
        /// Remembers which row was opened in mySelectedArticleRowIndex and fills the detail popup
        /// from that row's list element. The row must already have an article, or the index lookup
        /// fails.
        /// </summary>
        private void ArticleRow_Detail_Image_MouseUp( Object sender, MouseButtonEventArgs e )
        {
            var currentSender = (sender as Image);
            mySelectedArticleRowIndex = Utilities.CurrentSession.FindIdFromName((currentSender.Parent as Grid).Name);
            var submittedArticle = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[mySelectedArticleRowIndex.GetValueOrDefault()];

            InvoiceOut_ArticleDetailPopup_Title_Label.Content = submittedArticle.Number + " - " + submittedArticle.Name;
            InvoiceOut_ArticleDetailPopup_Quantity_TextBox.Text = submittedArticle.Quantity.ToString();
            InvoiceOut_ArticleDetailPopup_Unit_TextBox.Text = submittedArticle.Unit;
            InvoiceOut_ArticleDetailPopup_Description_TextBox.Text = submittedArticle.Description;
            // The price and price-with-tax boxes have their TextChanged handlers detached while
            // being filled, so these assignments do not run them.
            InvoiceOut_ArticleDetailPopup_Price_TextBox.TextChanged -= new TextChangedEventHandler( InvoiceOut_ArticleDetailPopup_Price_TextBox_TextChanged );
            InvoiceOut_ArticleDetailPopup_Price_TextBox.Text = (submittedArticle.Price).ToString( "0.00" );
            InvoiceOut_ArticleDetailPopup_Price_TextBox.TextChanged += new TextChangedEventHandler( InvoiceOut_ArticleDetailPopup_Price_TextBox_TextChanged );
            InvoiceOut_ArticleDetailPopup_Tax_Label.Content = submittedArticle.TaxPercentage.ToString( "0.00" ) + "% moms";
            InvoiceOut_ArticleDetailPopup_PriceTax_TextBox.TextChanged -= new TextChangedEventHandler( InvoiceOut_ArticleDetailPopup_PriceTax_TextBox_TextChanged );
            // Price including tax is price plus price × tax / 100. Example: price 100 at 25 %
            // gives "125.00".
            InvoiceOut_ArticleDetailPopup_PriceTax_TextBox.Text = ((submittedArticle.Price + (submittedArticle.Price * ( submittedArticle.TaxPercentage / 100 ))).ToString( "0.00" ));
            InvoiceOut_ArticleDetailPopup_PriceTax_TextBox.TextChanged += new TextChangedEventHandler( InvoiceOut_ArticleDetailPopup_PriceTax_TextBox_TextChanged );
            InvoiceOut_ArticleDetailPopup_Discount_TextBox.Text = submittedArticle.Discount.ToString();

            ShowHidePopup( "InvoiceOutArticleDetailPopup", true, true );
        }

        /// <summary>
        /// The search box is shown at once, and the search starts only after the awaited article
        /// list arrives. As an async void handler, any exception is not returned to the caller.
        /// </summary>
        private async void NewInvoice_Article_ArticleNumberAndName_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (sender as TextBox);
            ShowGenericSearchBox(tb);
            var articles = await Handlers.RegisterHandler.GetArticlesList(false);
            StartSearch(articles, tb);
        }

        /// <summary>
        /// Until the search is complete, each edit only runs GenericSearch. After a selection the
        /// list is fetched again and indexed by the selected id, so that id must match a position
        /// in this list.
        /// </summary>
        private async void NewInvoice_ArticleNumber_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if( !myGenericSearchIsComplete )
            {
                GenericSearch();
            }
            else
            {
                if (myGenericSearchSelectedId != null) {
                    var articles = await Handlers.RegisterHandler.GetArticlesList(false);
                    var submittedArticle = articles[(int)myGenericSearchSelectedId];

                    // An article without a price takes its first price entry's price. This change
                    // is made on the fetched object before it is copied.
                    if( submittedArticle.Price == 0 && submittedArticle.ArticlePrices != null && submittedArticle.ArticlePrices.Count > 0 )
                    {
                        submittedArticle.Price = submittedArticle.ArticlePrices[0].Price;
                    }

                    int articleId = Utilities.CurrentSession.FindIdFromName(((sender as TextBox).Parent as Grid).Name);
                    // The list is 0-indexed. Example: with 2 articles, a row with id 2 is new (2 <
                    // 3), so the article is appended and a fresh empty row is added. A row with id
                    // 1 replaces the article in place.
                    if ((Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles.Count < (articleId + 1)) ) //list is 0 indexed, count start at 1
                    {
                        Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles.Add(new ArticleRequest(submittedArticle));
                        InvoiceOut_AddArticleRow();
                    } else
                    {
                        Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[articleId] = new ArticleRequest(submittedArticle);
                    }
                    // The list is updated before the row is filled, because the name and quantity
                    // handlers that fire during filling write into the list element at this row's
                    // index. The row filled is the one holding the search target box.
                    InvoiceOut_FillArticleRow(new ArticleRequest(submittedArticle), (myGenericSearchTBTarget.Parent as Grid));
                    InvoiceOut_CalculateInvoiceValues();
                }
            }
        }

        /// <summary>
        /// Unlike the number handler, a completed selection is always appended to Articles, never
        /// replacing an existing element. The row is then filled and a new empty row added.
        /// </summary>
        private async void NewInvoice_ArticleName_TextBox_TextChanged( object sender, TextChangedEventArgs e )
        {
            if( !myGenericSearchIsComplete )
            {
                GenericSearch();
            } else if( myGenericSearchSelectedId != null )
            {
                var articles = await Handlers.RegisterHandler.GetArticlesList(false);
                var submittedArticle = articles[(int)myGenericSearchSelectedId];
                if( submittedArticle.Price == 0 && submittedArticle.ArticlePrices != null && submittedArticle.ArticlePrices.Count > 0 )
                {
                    submittedArticle.Price = submittedArticle.ArticlePrices[0].Price;
                }

                Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles.Add( new ArticleRequest( submittedArticle ) );
                InvoiceOut_FillArticleRow( new ArticleRequest( submittedArticle ), (myGenericSearchTBTarget.Parent as Grid) );
                InvoiceOut_AddArticleRow();
                InvoiceOut_CalculateInvoiceValues();
            }
        }

        /// <summary>
        /// Mirrors the sum text into the row label. The totals are recalculated from the Articles
        /// list, so the typed sum itself does not change them.
        /// </summary>
        private void ArticleRow_ArticleSum_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox currentSender = sender as TextBox;
            int currentIndex = Utilities.CurrentSession.FindIdFromName((currentSender.Parent as Grid).Name);
            Utilities.CurrentSession.FindChild<Label>(currentSender.Parent, "ArticleRow_ArticleSum_Label").Content = currentSender.Text;
            InvoiceOut_CalculateInvoiceValues();
        }

        /// <summary>
        /// Parsed quantities are stored in the list element, and the row sum is rebuilt with the
        /// discount. Example: price 50, quantity "3", discount 20 gives 150 − 30 = "120.00".
        /// Writing the sum box triggers the sum handler, which also recalculates totals.
        /// decimal.TryParse uses the current culture's number format.
        /// </summary>
        private void ArticleRow_ArticleQuantity_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox currentSender = sender as TextBox;
            Grid currentArticleRow = (currentSender.Parent as Grid);
            int currentArticleRowNumber = Utilities.CurrentSession.FindIdFromName(currentArticleRow.Name);

            try
            {
                // Non-numeric, non-empty text matches neither branch, so the list and sum stay
                // unchanged.
                if( decimal.TryParse( currentSender.Text, out decimal decimalQuantity ) )
                {
                    Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Quantity = decimalQuantity;
                    decimal articleRowSum = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Price * decimalQuantity;
                    Label articleRowSumLabel = Utilities.CurrentSession.FindChild<Label>( currentArticleRow, "ArticleRow_ArticleSum_Label" );
                    articleRowSumLabel.ToolTip = "Summa";
                    articleRowSumLabel.ClearValue( Label.ForegroundProperty );
                    if( Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Discount != 0 )
                    {
                        decimal discountSum = articleRowSum * ( Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Discount / 100M );
                        articleRowSum -= discountSum;
                        articleRowSumLabel.Foreground = Brushes.Red;
                        articleRowSumLabel.ToolTip += " (" + Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Discount + "% rabatt)";
                    }
                    Utilities.CurrentSession.FindChild<TextBox>( currentArticleRow, "ArticleRow_ArticleSum_TextBox" ).Text = articleRowSum.ToString( "0.00" );
                    InvoiceOut_CalculateInvoiceValues();

                } else if( String.IsNullOrEmpty( currentSender.Text ) )
                {
                    // For empty text the failed TryParse has set decimalQuantity to 0, so the row
                    // shows "0.00". The list element keeps its old quantity, so the totals still
                    // count it.
                    decimal articleRowSum = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Price * decimalQuantity;
                    Label articleRowSumLabel = Utilities.CurrentSession.FindChild<Label>( currentArticleRow, "ArticleRow_ArticleSum_Label" );
                    articleRowSumLabel.ToolTip = "Summa";
                    articleRowSumLabel.ClearValue( Label.ForegroundProperty );
                    if( Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Discount != 0 )
                    {
                        decimal discountSum = articleRowSum * ( Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Discount / 100M );
                        articleRowSum -= discountSum;
                        articleRowSumLabel.Foreground = Brushes.Red;
                        articleRowSumLabel.ToolTip += " (" + Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Articles[currentArticleRowNumber].Discount + "% rabatt)";
                    }
                    Utilities.CurrentSession.FindChild<TextBox>( currentArticleRow, "ArticleRow_ArticleSum_TextBox" ).Text = articleRowSum.ToString( "0.00" );
                    InvoiceOut_CalculateInvoiceValues();

                }
            } catch( Exception )
            {
            };
        }
        #endregion
        #endregion

        #region ToCustomer
        /// <summary>
        /// Opens the search box on the customer field. The extended flag is true only when, after
        /// the box is shown, the search target is a different text box.
        /// </summary>
        private async void NewInvoice_To_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ShowGenericSearchBox(NewInvoice_To_TextBox);
            bool ExtendedSearch = false;
            if( NewInvoice_To_TextBox != myGenericSearchTBTarget )
            {
                ExtendedSearch = true;
            }
            List<ContactResponse> customers = await Handlers.RegisterHandler.GetCustomersList(ExtendedSearch);
            StartSearch( customers, NewInvoice_To_TextBox );
        }

        private async void NewInvoice_To_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every edit first clears the invalid marking and locks and clears the external
            // reference, so a later selection is needed to unlock them again.
            ClearInvalidTextBox(NewInvoice_To_TextBox);
            NewInvoice_LockAndClearExternalReference();
            if( !myGenericSearchIsComplete )
            {
                GenericSearch();
            } else if( myGenericSearchSelectedId != null )
            {
                // A completed selection copies the customer into the invoice and unlocks the
                // customer details image and the external reference. The selected id indexes this
                // freshly fetched list.
                var customers = await Handlers.RegisterHandler.GetCustomersList(false);
                var submittedCustomer = customers[(int)myGenericSearchSelectedId];
                Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer = new ContactRequest( submittedCustomer );
                NewInvoice_Customer_UnlockDetails();
                NewInvoice_UnlockExternalReference();
            }
        }

        /// <summary>
        /// All fields default to empty strings, so the popup shows blanks when there is no customer
        /// or no address instead of values from an earlier opening.
        /// </summary>
        private void NewInvoice_ToInfo_Image_MouseUp( Object sender, MouseButtonEventArgs e )
        {
            LargeContactPopup_Title_Label.Content = "";
            string TitleName = "";
            string OrgNumber = "";
            string Email = "";
            string Phone = "";
            string Address = "";
            string Address2 = "";
            string Address3 = "";
            string Zipcode = "";
            string City = "";
            string Country = "";

            if( Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer != null )
            {
                TitleName = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Name;
                OrgNumber = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Orgnumber;
                Email = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Email;
                Phone = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Phone;
                if( Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address != null)
                {
                    Address = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.Address;
                    Address2 = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.Line1;
                    Address3 = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.Line2;
                    Zipcode = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.ZipCode;
                    City = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.City;
                    Country = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.CountryName;
                }
            }

            LargeContactPopup_Title_Label.Content = TitleName;
            LargeContactPopup_Orgnumber_TextBox.Text = OrgNumber;
            LargeContactPopup_Email_TextBox.Text = Email;
            LargeContactPopup_Phone_TextBox.Text = Phone;
            LargeContactPopup_Address_TextBox.Text = Address;
            LargeContactPopup_Address2_TextBox.Text = Address2;
            LargeContactPopup_Address3_TextBox.Text = Address3;
            LargeContactPopup_Zipcode_TextBox.Text = Zipcode;
            LargeContactPopup_City_TextBox.Text = City;
            LargeContactPopup_Country_TextBox.Text = Country;

            ShowHidePopup( "LargeContactPopup", true, true );
            // Activate save basedstuff
            LargeContactPopup_Save_Button.Click += new RoutedEventHandler(NewInvoice_ToInfo_Save_Button_Click);
        }

        /// <summary>
        /// The customer and its address are created on demand, so saving works even before a
        /// customer was picked. The name is not written back, because the popup shows it only as a
        /// title label.
        /// </summary>
        private void NewInvoice_ToInfo_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            // Orgnr
            if( Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer == null ) Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer = new ContactRequest();
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Orgnumber = LargeContactPopup_Orgnumber_TextBox.Text;
            // Email
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Email = LargeContactPopup_Email_TextBox.Text;
            // Phone
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Phone = LargeContactPopup_Phone_TextBox.Text;
            // Address
            if( Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address == null ) Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address = new AddressRequest();
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.Address = LargeContactPopup_Address_TextBox.Text;
            // Address 2
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.Line1 = LargeContactPopup_Address2_TextBox.Text;
            // Address 3
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.Line2 = LargeContactPopup_Address3_TextBox.Text;
            // Zipcode
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.ZipCode = LargeContactPopup_Zipcode_TextBox.Text;
            // City
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.City = LargeContactPopup_City_TextBox.Text;
            // Country
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer.Address.CountryName = LargeContactPopup_Country_TextBox.Text;

            // Deactivate save basedstuff
            LargeContactPopup_Save_Button.Click -= new RoutedEventHandler(NewInvoice_ToInfo_Save_Button_Click);
        }

        /// <summary>
        /// Locking discards the selected customer and swaps the info image for the blocked one.
        /// Unlocking only swaps the images back and does not restore a customer.
        /// </summary>
        private void NewInvoice_Customer_LockDetails()
        {
            Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.Customer = null;
            NewInvoice_ToInfo_Image.Visibility = Visibility.Hidden;
            NewInvoice_ToInfo_Blocked_Image.Visibility = Visibility.Visible;
        }

        private void NewInvoice_Customer_UnlockDetails()
        {
            NewInvoice_ToInfo_Image.Visibility = Visibility.Visible;
            NewInvoice_ToInfo_Blocked_Image.Visibility = Visibility.Hidden;
        }
        #endregion

        #region FromReference
        /// <summary>
        /// Same search flow as the customer field, using the internal references list.
        /// </summary>
        private async void NewInvoice_FromReference_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ShowGenericSearchBox(NewInvoice_FromReference_TextBox);
            List<ContactResponse> internalContacts = await Handlers.RegisterHandler.GetInternalReferencesList(false);
            StartSearch( internalContacts, NewInvoice_FromReference_TextBox );
        }

        /// <summary>
        /// A completed selection stores the chosen internal contact as the invoice's internal
        /// reference, indexing the freshly fetched list by the selected id.
        /// </summary>
        private async void NewInvoice_FromReference_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if( !myGenericSearchIsComplete )
            {
                GenericSearch();
            } else if( myGenericSearchSelectedId != null )
            {
                var internalContacts = await Handlers.RegisterHandler.GetInternalReferencesList(false);
                var submittedInternalContact = internalContacts[(int)myGenericSearchSelectedId];
                Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.ReferenceInternal = new ContactRequest( submittedInternalContact );
            }
        }

        /// <summary>
        /// The fields are cleared first, so the popup is blank when no internal reference has been
        /// chosen. The save handler is attached on each opening.
        /// </summary>
        private void NewInvoice_FromReferenceInfo_Image_MouseUp( Object sender, MouseButtonEventArgs e )
        {
            SmallContactPopup_Title_Label.Content = "";
            SmallContactPopup_Email_TextBox.Text = "";
            SmallContactPopup_Phone_TextBox.Text = "";

            if( Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.ReferenceInternal != null )
            {
                SmallContactPopup_Title_Label.Content = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.ReferenceInternal.Name;
                SmallContactPopup_Email_TextBox.Text = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.ReferenceInternal.Email;
                SmallContactPopup_Phone_TextBox.Text = Windows.Main.Tabs.Invoice.InvoiceOutTab.myNewInvoice.ReferenceInternal.Phone;
            }
            ShowHidePopup( "SmallContactPopup", true, true );
            SmallContactPopup_Save_Button.Click += new RoutedEventHandler(NewInvoice_FromReferenceInfo_Save_Button_Click);
        }
        #endregion
        #endregion
    }
}
