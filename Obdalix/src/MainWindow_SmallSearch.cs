/*
 * Partial code of the main window that drives its small popups and menu buttons. A generic search
 * popup is placed at the right edge of whichever text box asked for it, and its list is cleared
 * when the requesting box changes. The outgoing-invoice article popup works on the article that
 * mySelectedArticleRowIndex points at, in both InvoiceOutTab.myNewInvoice.Articles and
 * InvoiceOutTab.myArticlesOC, which must stay index-aligned. Its price and price-with-tax boxes
 * recompute each other on every edit. The menu handlers prepare a tab where needed and then focus
 * it.
 */
using RenlaNia;
using RenlaNia.RequestObjects;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RenlaNia.ResponseObjects;
using RenlaNia.Objects;
using System.Windows.Controls.Primitives;
using Obdalix.Utilities;
using Obdalix.Windows.Main.Tabs.Invoice;
using Obdalix.Windows.Main.Tabs;

namespace Obdalix
{
    public partial class MainWindow : Window
    {
        #region Show/hide Generic Search Popup Box funcs
        /// <summary>
        /// Makes the search popup grid visible and, given a target box, moves it so it ends near
        /// that box's right edge. For example, a box at window X 300 and width 150 gives a left
        /// margin of 300 + 150 - 205 = 245, with its top edge at the box's Y. A null target keeps
        /// the previous position. A target different from myGenericSearchTBTarget empties the
        /// result list and shows the loader image, so results for another box are not shown.
        /// </summary>
        private void ShowGenericSearchBox(TextBox aTargetTextBox)
        {
            //Show the whole popup grid
            GenericSearchPopup_Grid.Visibility = Visibility.Visible;

            //Keep track of where the popup box needs to be placed
            if (aTargetTextBox != null)
            {
                // Converts the box's top-left corner into window coordinates, because the margin
                // below is relative to the window.
                Point location = aTargetTextBox.TranslatePoint(new Point(0,0), this);
                double newX = location.X + aTargetTextBox.RenderSize.Width;
                newX -= 205; //Width of search popup(220) - some px

                GenericSearchPopup_Grid.Margin = new Thickness(newX, location.Y, 0, 0);
            }

            //Check if this search is called by a different textbox than the last time, in that case clear it
            if (aTargetTextBox != myGenericSearchTBTarget)
            {
                GenericSearchPopup_ItemControl.ItemsSource = null;
                GenericSearch_Loader_Image.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the popup with Hidden rather than Collapsed, so it keeps its layout space, and
        /// leaves the item list as it is.
        /// </summary>
        private void HideGenericSearchBox()
        {
            //Hide the whole popup grid
            GenericSearchPopup_Grid.Visibility = Visibility.Hidden;
        }
        #endregion
        #region Generic Search Popup Box events

        /// <summary>
        /// Hover highlight for a search result label: a 1 px border on enter, removed again on
        /// leave. The sender is assumed to be a Label.
        /// </summary>
        private void SearchItem_Name_Label_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Label).BorderThickness = new Thickness(1);
        }

        private void SearchItem_Name_Label_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Label).BorderThickness = new Thickness(0);
        }

        /// <summary>
        /// Cancel only hides the popup; the results stay, so reopening it for the same text box
        /// shows them again.
        /// </summary>
        private void GenericSearchPopup_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            HideGenericSearchBox();
        }
        #endregion
        #region Large and small contact popup event handlers

        #region Large Contact
        /// <summary>
        /// Popups are addressed by name string, so the name passed here must match the one
        /// ShowHidePopup knows.
        /// </summary>
        private void LargeContactPopup_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("LargeContactPopup", false, true);
        }
        #endregion

        #region Small Contact
        private void SmallContactPopup_ClearFields() {}

        private void SmallContactPopup_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("SmallContactPopup", false, true);
        }
        #endregion


        #endregion

        #region InvoiceOut Article popup event handlers
        /// <summary>
        /// Save and Remove share one routine; the flag picks between writing the popup values back
        /// and deleting the article.
        /// </summary>
        private void InvoiceOut_ArticleDetailPopup_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            InvoiceOut_ArticleDetailPopup_Save(true);
        }

        private void InvoiceOut_ArticleDetailPopup_Remove_Button_Click(object sender, RoutedEventArgs e)
        {
            InvoiceOut_ArticleDetailPopup_Save(false);
        }

        /// <summary>
        /// Acts only when a row is selected and InvoiceOut_ExistingArticleCheck confirms it is an
        /// article. Otherwise the popup just closes. The popup closes in every case.
        /// </summary>
        private void InvoiceOut_ArticleDetailPopup_Save(bool saveArticle = true) 
        {
            if (mySelectedArticleRowIndex.HasValue)
            {
                if (InvoiceOut_ExistingArticleCheck(mySelectedArticleRowIndex.Value))
                {
                    ArticleRequest lArticle = InvoiceOutTab.myNewInvoice.Articles[mySelectedArticleRowIndex.Value];

                    if (saveArticle)
                    {
                        // Price, quantity and discount go through decimal.Parse. The Save button
                        // is enabled only after InvoiceOut_ArticleDetailPopup_ValidateForSave has
                        // parsed all four numeric boxes.
                        lArticle.Price = decimal.Parse(InvoiceOut_ArticleDetailPopup_Price_TextBox.Text);
                        lArticle.Quantity = decimal.Parse(InvoiceOut_ArticleDetailPopup_Quantity_TextBox.Text);
                        lArticle.Unit = InvoiceOut_ArticleDetailPopup_Unit_TextBox.Text;
                        lArticle.Description = InvoiceOut_ArticleDetailPopup_Description_TextBox.Text;
                        lArticle.Discount = decimal.Parse(InvoiceOut_ArticleDetailPopup_Discount_TextBox.Text);
                        // Stores the edited article back at the same index, then redraws the
                        // matching row object in myArticlesOC from it.
                        InvoiceOutTab.myNewInvoice.Articles[mySelectedArticleRowIndex.Value] = lArticle;
                        InvoiceOut_FillArticleRow(InvoiceOutTab.myNewInvoice.Articles[mySelectedArticleRowIndex.Value], InvoiceOutTab.myArticlesOC[mySelectedArticleRowIndex.Value]);
                    }
                    else 
                    {
                        // After removal the invoice totals are recalculated so they no longer
                        // include the deleted article.
                        InvoiceOutTab.RemoveArticle(mySelectedArticleRowIndex.Value);
                        InvoiceOut_CalculateInvoiceValues();
                    }
                }
            }

            ShowHidePopup("InvoiceOutArticleDetailPopup", false, true);
        }

        /// <summary>
        /// Recomputes the price-with-tax box from the net price. The other box's TextChanged
        /// handler is detached while its text is set. Otherwise that handler would run and
        /// recompute this box from the rounded value, overwriting what the user is typing.
        /// </summary>
        private void InvoiceOut_ArticleDetailPopup_Price_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            InvoiceOut_ArticleDetailPopup_Save_Button.IsEnabled = InvoiceOut_ArticleDetailPopup_ValidateForSave();

            if (mySelectedArticleRowIndex.HasValue) {
                if (InvoiceOut_ExistingArticleCheck(mySelectedArticleRowIndex.Value))
                {
                    //Temp unsubscribe to events
                    InvoiceOut_ArticleDetailPopup_PriceTax_TextBox.TextChanged -= InvoiceOut_ArticleDetailPopup_PriceTax_TextBox_TextChanged;

                    InvoiceOut_ArticleDetailPopup_CalculateAndSetPrices(InvoiceOut_ArticleDetailPopup_Price_TextBox, InvoiceOut_ArticleDetailPopup_PriceTax_TextBox, true);

                    //Resubscribe to events
                    InvoiceOut_ArticleDetailPopup_PriceTax_TextBox.TextChanged += InvoiceOut_ArticleDetailPopup_PriceTax_TextBox_TextChanged;
                }
            }
        }

        /// <summary>
        /// Mirror of the price handler: strips the tax to rebuild the net price, with the price
        /// box's handler detached for the same reason.
        /// </summary>
        private void InvoiceOut_ArticleDetailPopup_PriceTax_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            InvoiceOut_ArticleDetailPopup_Save_Button.IsEnabled = InvoiceOut_ArticleDetailPopup_ValidateForSave();

            if (mySelectedArticleRowIndex.HasValue) {
                if (InvoiceOut_ExistingArticleCheck(mySelectedArticleRowIndex.Value)) {
                    //Temp unsubscribe to events
                    InvoiceOut_ArticleDetailPopup_Price_TextBox.TextChanged -= InvoiceOut_ArticleDetailPopup_Price_TextBox_TextChanged;

                    InvoiceOut_ArticleDetailPopup_CalculateAndSetPrices(InvoiceOut_ArticleDetailPopup_PriceTax_TextBox, InvoiceOut_ArticleDetailPopup_Price_TextBox, false);

                    //Resubscribe to events
                    InvoiceOut_ArticleDetailPopup_Price_TextBox.TextChanged += InvoiceOut_ArticleDetailPopup_Price_TextBox_TextChanged;
                }
            }
        }

        /// <summary>
        /// Discount and quantity do not affect the other boxes, so they only re-validate.
        /// </summary>
        private void InvoiceOut_ArticleDetailPopup_Discount_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            InvoiceOut_ArticleDetailPopup_Save_Button.IsEnabled = InvoiceOut_ArticleDetailPopup_ValidateForSave();
        }

        private void InvoiceOut_ArticleDetailPopup_Quantity_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            InvoiceOut_ArticleDetailPopup_Save_Button.IsEnabled = InvoiceOut_ArticleDetailPopup_ValidateForSave();
        }

        /// <summary>
        /// Every box is checked, with no early exit, so each one is marked invalid or cleared on
        /// each call. The result is true only when all four parse as decimals.
        /// </summary>
        private bool InvoiceOut_ArticleDetailPopup_ValidateForSave() 
        {
            bool ret = true;
            decimal lNum;

            if (!decimal.TryParse(InvoiceOut_ArticleDetailPopup_Price_TextBox.Text, out lNum)) { InvalidTextBox(InvoiceOut_ArticleDetailPopup_Price_TextBox); ret = false; } 
            else { ClearInvalidTextBox(InvoiceOut_ArticleDetailPopup_Price_TextBox); }
            if (!decimal.TryParse(InvoiceOut_ArticleDetailPopup_PriceTax_TextBox.Text, out lNum)) { InvalidTextBox(InvoiceOut_ArticleDetailPopup_PriceTax_TextBox); ret = false; }
            else { ClearInvalidTextBox(InvoiceOut_ArticleDetailPopup_PriceTax_TextBox); }
            if (!decimal.TryParse(InvoiceOut_ArticleDetailPopup_Discount_TextBox.Text, out lNum)) { InvalidTextBox(InvoiceOut_ArticleDetailPopup_Discount_TextBox); ret = false; }
            else { ClearInvalidTextBox(InvoiceOut_ArticleDetailPopup_Discount_TextBox); }
            if (!decimal.TryParse(InvoiceOut_ArticleDetailPopup_Quantity_TextBox.Text, out lNum)) { InvalidTextBox(InvoiceOut_ArticleDetailPopup_Quantity_TextBox); ret = false; }
            else { ClearInvalidTextBox(InvoiceOut_ArticleDetailPopup_Quantity_TextBox); }

            return ret;
        }

        /// <summary>
        /// Parses the edited box and writes the converted value, with two decimals, into the other
        /// box, using the selected article's TaxPercentage. Example at 25 %: adding tax to 10 gives
        /// 10 + 10 × 0.25 = 12.50, and removing it from 12.5 gives 12.5 / 1.25 = 10.00. Text that
        /// does not parse only marks the edited box invalid and leaves the other box unchanged.
        /// </summary>
        private void InvoiceOut_ArticleDetailPopup_CalculateAndSetPrices(TextBox aChangedTB, TextBox aTBToChange, bool addTax)
        {
            decimal lNum;
            if (decimal.TryParse(aChangedTB.Text, out lNum) )
            {
                //Check that the selected row is indeed an article
                if (mySelectedArticleRowIndex.HasValue) {
                    if (InvoiceOut_ExistingArticleCheck(mySelectedArticleRowIndex.Value))
                    {
                        ArticleRequest lArticle = InvoiceOutTab.myNewInvoice.Articles[mySelectedArticleRowIndex.Value];

                        // The 100m literal keeps the percentage division in decimal arithmetic.
                        if (addTax) //Add the article tax to the lNum
                            lNum = lNum + (lNum * (lArticle.TaxPercentage / 100m));
                        else   //Remove the article tax from the lNum
                            lNum = lNum / (1 + (lArticle.TaxPercentage / 100m));

                        //Lastly set the opposite textbox's value
                        aTBToChange.Text = lNum.ToString("0.00");
                    }
                }
            }
            else { InvalidTextBox(aChangedTB); }
        }
        #endregion

        #region Customers_Menu_Buttons
        /// <summary>
        /// The list buttons only focus their tab; the add buttons first reset their tab so it opens
        /// in a fresh state.
        /// </summary>
        private void Customers_List_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            ListCustomers_Tab.Focus();
        }

        private void Customers_Add_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            // Initialization runs before the focus so the tab is never shown with leftover input.
            InitializeAddCustomerTab();
            CreateCustomer_Tab.Focus();
        }
        #endregion

        #region Suppliers_Menu_Buttons
        private void Suppliers_List_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            ListSuppliers_Tab.Focus();
        }

        private void Suppliers_Add_Menu_Button_Click(object sender, RoutedEventArgs e)
        { 
            InitializeAddSupplierTab();
            CreateSupplier_Tab.Focus();
        }
        #endregion

        #region Articles_Menu_Buttons
        private void Articles_List_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            ListArticles_Tab.Focus();
        }

        private void Articles_Add_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            InitializeAddArticleTab();
            CreateArticle_Tab.Focus();
        }
        #endregion

        #region Vouchers_Menu_Buttons
        private void Vouchers_List_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            // The voucher list is reloaded on each visit, with a status text and false passed to
            // ReInitializeListVoucherTab.
            ReInitializeListVoucherTab("Läser verifikationer...", false);
            ListVouchers_Tab.Focus();
        }

        private void Vouchers_Add_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            InitializeNewVoucherTab();
            NewVoucher_Tab.Focus();
        }
        #endregion

        #region InvoicesOut_Menu_Buttons
        private void InvoicesOut_List_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            ListInvoicesOut_Tab.Focus();
        }

        private void InvoicesOut_Add_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes null to InitializeNewInvoicesOutTab before showing the new-invoice tab.
            InitializeNewInvoicesOutTab(null);
            NewInvoice_Tab.Focus();
        }
        #endregion

        #region InvoicesIn_Menu_Buttons
        private void InvoicesIn_List_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            ListInvoicesIn_Tab.Focus();
        }

        private void InvoicesIn_Add_Menu_Button_Click(object sender, RoutedEventArgs e)
        {
            // The placeholder tab is shared; its label text is set for this menu entry before the
            // tab is focused.
            UnderConstructionTextLabel.Content = "- Här kommer ni kunna ladda upp fakturor -";
            UnderConstructionTab.Focus();
        }
        #endregion

        #region BottomRight
        /// <summary>
        /// The logo in the bottom-right corner returns to the start page.
        /// </summary>
        private void DorleNor_Logo_Click(object sender, RoutedEventArgs e)
        {
            StartPage_Tab.Focus();
        }

        #endregion
    }
}
