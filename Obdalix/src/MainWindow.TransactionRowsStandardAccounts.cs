/*
 * Wires up and drives the new-voucher form for one main window: its transaction rows, its
 * standard-accounts picker popup and its per-row dimension pickers.
 * NewVoucher_SetTransactionGridEvents attaches every handler a transaction row grid needs, and the
 * handlers below react to those events. They share window state such as myStopFromTabbing,
 * myCurrentSelectedStandardAccount and the focus flags for the date picker and series combo box.
 * The standard-accounts popup is filled by FillStandardAccounts, which loads the chart once, then
 * builds striped rows that StandardAccounts_Select_MouseUp marks and SelectCurrentStandardAccount
 * commits to the caller that opened it. Dimension text boxes, combo boxes and overlay labels hand
 * focus and filtered lists to each other, detaching their own handlers while they set values
 * programmatically.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;
using Obdalix.Utilities;
using static Obdalix.Utilities.CurrentSession;
using Obdalix.Windows.Main.Tabs;
using Newtonsoft.Json;
using RenlaNia;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;

namespace Obdalix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region TransactionRow functions
        /// <summary>
        /// Subscribes one transaction row grid to all of its handlers and fills its account and
        /// dimension lists. The grid must already be in NewVoucherTab.myTransactionRowsGrids,
        /// because GetSelectedElement and GetElement look it up there and an index of -1 would
        /// throw. Most named children are dereferenced without a null check, so the row template
        /// must contain them; only Minus_Image and TransactionDocumentRemove_Image may be absent.
        /// </summary>
        private void NewVoucherTab_SetTransactionGridEvents(Grid aGrid)
        {
            ObservableCollection<Grid> TransactionRows =
                NewVoucherTab.myTransactionRowsGrids;
            aGrid.Drop +=
                new DragEventHandler(TransactionRow_Drop);
            aGrid.DragEnter +=
                new DragEventHandler(TransactionRow_DragEnter);
            aGrid.DragLeave +=
                new DragEventHandler(TransactionRow_DragLeave);

            // ToList takes a snapshot of the current bookkeeping accounts, so accounts added later
            // only appear in this row's combo box when ItemsSource is assigned again.
            ComboBox accountComboBox =
                FindChild<ComboBox>(aGrid, "NewVoucher_Account_ComboBox", false);
            accountComboBox.ItemsSource =
                myCurrentBookKeepingAccounts.ToList();
            accountComboBox.SelectionChanged +=
                new SelectionChangedEventHandler(NewVoucher_Account_ComboBox_SelectionChanged);

            FindChild<Label>(aGrid, "NewVoucher_TransactionRow_AccountOverlay", false).
                MouseLeftButtonUp += new MouseButtonEventHandler(
                    NewVoucher_TransactionRow_AccountOverlay_MouseLeftButtonUp);

            FindChild<Label>(aGrid, "NewVoucher_TransactionRow_AccountDescriptionOverlay", false).
                MouseLeftButtonUp += new MouseButtonEventHandler(
                    NewVoucher_TransactionRow_AccountDescriptionOverlay_MouseLeftButtonUp);

            TextBox accountTitle_TextBox =
                FindChild<TextBox>(aGrid, "AccountTitle_TextBox", false);
            accountTitle_TextBox.TextChanged +=
                new TextChangedEventHandler(AccountTitle_TextBox_TextChanged);
            // The title box shares the account-number KeyUp handler, so Return and other keys
            // behave the same in both boxes.
            accountTitle_TextBox.KeyUp += new KeyEventHandler(AccountNumber_TextBox_KeyUp);

            FindChild<Button>(aGrid, "NewVoucher_AddTRow_Button", false).Click +=
                    new RoutedEventHandler(NewVoucher_AddTRow_Button_Click);

            FindChild<Image>(aGrid, "NewVoucher_Plus_Image", false).MouseLeftButtonUp +=
                    new MouseButtonEventHandler(NewVoucher_Plus_Image_Click);

            // Unlike the other lookups, this one passes true and is null-checked, so a row without
            // a minus image is still wired without error.
            Image Minus_Image = FindChild<Image>(aGrid, "Minus_Image", true);
            if (Minus_Image != null)
                Minus_Image.MouseLeftButtonUp +=
                    new MouseButtonEventHandler(NewVoucherTab_Minus_Image_Click);

            Image transactionDocumentRemove_Image =
                FindChild<Image>(aGrid, "TransactionDocumentRemove_Image", false);
            if (transactionDocumentRemove_Image != null)
                transactionDocumentRemove_Image.MouseLeftButtonUp +=
                    new MouseButtonEventHandler(TransactionDocumentRemove_Image_MouseLeftButtonUp);


            // Each row has three dimension slots, named with suffixes _1, _2 and _3; count runs 1,
            // 2, 3 and builds names such as NewVoucher_DimensionPrimary_ComboBox_2. The same
            // suffix is later parsed back out of the names to pair a text box with its combo box
            // and label.
            for (int count = 1; count < 4; count++)
            {
                ComboBox pDimension_ComboBox =
                    FindChild<ComboBox>(aGrid,
                    "NewVoucher_DimensionPrimary_ComboBox_" + count, false);
                // All three primary combo boxes start with the full shared dimension list; typing
                // in a slot's text box later replaces that slot's source with a filtered list.
                pDimension_ComboBox.ItemsSource =
                    NewVoucherTab.myDimensions;
                pDimension_ComboBox.SelectionChanged +=
                    new SelectionChangedEventHandler(NewVoucher_DimensionPrimary_ComboBox_SelectionChanged);

                TextBox pDimension_TextBox =
                    FindChild<TextBox>(aGrid,
                    "NewVoucher_DimensionPrimary_TextBox_" + count, false);
                pDimension_TextBox.TextChanged +=
                    new TextChangedEventHandler(NewVoucher_DimensionPrimary_TextBox_TextChanged);
                pDimension_TextBox.LostFocus +=
                    new RoutedEventHandler(NewVoucher_DimensionPrimary_TextBox_LostFocus);
                pDimension_TextBox.KeyUp +=
                    new KeyEventHandler(NewVoucher_DimensionPrimary_TextBox_KeyUp);

                FindChild<Label>(aGrid,
                    "NewVoucher_DimensionPrimary_Label_" + count, false).
                    MouseLeftButtonUp +=
                    new MouseButtonEventHandler(NewVoucher_DimensionPrimaryOverlay_Label_MouseLeftButtonUp);

                ComboBox sDimension_ComboBox =
                    FindChild<ComboBox>(aGrid,
                    "NewVoucher_DimensionSecondary_ComboBox_" + count, false);
                // The secondary combo box gets no ItemsSource here; SelectDimension expects one to
                // be present once a primary dimension has been chosen.
                sDimension_ComboBox.SelectionChanged +=
                    new SelectionChangedEventHandler(NewVoucher_DimensionSecondary_ComboBox_SelectionChanged);
                sDimension_ComboBox.KeyDown +=
                    new KeyEventHandler(NewVoucher_DimensionSecondary_ComboBox_KeyDown);

                TextBox sDimension_TextBox =
                    FindChild<TextBox>(aGrid,
                    "NewVoucher_DimensionSecondary_TextBox_" + count, false);
                sDimension_TextBox.TextChanged +=
                    new TextChangedEventHandler(NewVoucher_DimensionSecondary_TextBox_TextChanged);
                sDimension_TextBox.LostFocus +=
                    new RoutedEventHandler(NewVoucher_DimensionSecondary_TextBox_LostFocus);
                sDimension_TextBox.KeyUp +=
                    new KeyEventHandler(NewVoucher_DimensionSecondary_TextBox_KeyUp);

                FindChild<Label>(aGrid,
                    "NewVoucher_DimensionSecondary_Label_" + count, false).
                    MouseLeftButtonUp +=
                    new MouseButtonEventHandler(NewVoucher_DimensionSecondaryOverlay_Label_MouseLeftButtonUp);
            }

            // IsChecked is nullable: the dimension area is hidden only when the box is explicitly
            // unchecked, so a checked or indeterminate box leaves it visible.
            if (NewVoucher_Dimension_CheckBox.IsChecked.HasValue)
            {
                if (!NewVoucher_Dimension_CheckBox.IsChecked.Value)
                {
                    FindChild<Grid>(aGrid, "NewVoucher_Dimension_Grid", false).
                        Visibility = Visibility.Hidden;
                }
            }

            // Only the direct children of the row grid are scanned, and names are matched with
            // Contains, so one element can satisfy several of the blocks below and collect
            // handlers from each.
            foreach (object item in aGrid.Children)
            {
                FrameworkElement element = item as FrameworkElement;

                if (element != null)
                {
                    if (element.Name.Contains("AccountNumber_TextBox"))
                    {
                        TextBox AccountNumberTextBox = GetSelectedElement(aGrid, element, TransactionRows) as TextBox;

                        AccountNumberTextBox.TextChanged +=
                            new TextChangedEventHandler(AccountNumber_TextBox_TextChanged);
                        AccountNumberTextBox.LostFocus +=
                            new RoutedEventHandler(AccountNumber_TextBox_LostFocus);

                        // Only when the account-number box is the row's first child does it get
                        // TabIndex 4, placing it in the tab order after the voucher header fields.
                        if (aGrid.Children.IndexOf(element) == 0)
                            AccountNumberTextBox.TabIndex = 4;
                    }
                    if (element.Name.Contains("Debet_TextBox") ||
                                element.Name.Contains("Credit_TextBox"))
                    {
                        TextBox DebetCredit_TextBox =
                            GetSelectedElement(aGrid, element, TransactionRows) as TextBox;

                        DebetCredit_TextBox.TextChanged +=
                                new TextChangedEventHandler(DebetCredit_TextBox_TextChanged);
                        DebetCredit_TextBox.GotFocus +=
                                new RoutedEventHandler(DebetCredit_TextBox_GotFocus);
                    }
                    if (element.Name.Contains("TransactionDocumentPath_Label"))
                    {
                        Label label =
                            GetSelectedElement(aGrid, element, TransactionRows) as Label;
                        label.MouseLeftButtonUp +=
                            new MouseButtonEventHandler(TransactionDocumentPath_Label_MouseLeftButtonUp);
                    }
                    // The document image reuses the path label's click handler, so clicking either
                    // one triggers the same action.
                    if (element.Name.Contains("TransactionDocument_Image"))
                    {
                        Image image =
                            GetSelectedElement(aGrid, element, TransactionRows) as Image;
                        image.MouseLeftButtonUp +=
                            new MouseButtonEventHandler(TransactionDocumentPath_Label_MouseLeftButtonUp);
                    }
                    if (element.Name.Contains("TransactionText_Label"))
                    {
                        Label label =
                            GetSelectedElement(aGrid, element, TransactionRows) as Label;
                        label.MouseLeftButtonUp +=
                            new MouseButtonEventHandler(TransactionText_Label_MouseLeftButtonUp);
                    }
                    if (element.Name.Contains("TransactionText_TextBox"))
                    {
                        TextBox textBox =
                            GetSelectedElement(aGrid, element, TransactionRows) as TextBox;
                        textBox.LostFocus +=
                            new RoutedEventHandler(TransactionText_TextBox_LostFocus);
                        textBox.GotFocus +=
                            new RoutedEventHandler(TransactionText_TextBox_GotFocus);
                    }
                    // This second account-number block adds KeyUp and GotFocus to the same box
                    // that received TextChanged and LostFocus above.
                    if (element.Name.Contains("AccountNumber_TextBox"))
                    {
                        TextBox textBox =
                            GetSelectedElement(aGrid, element, TransactionRows) as TextBox;
                        textBox.KeyUp += new KeyEventHandler(AccountNumber_TextBox_KeyUp);
                        textBox.GotFocus += new RoutedEventHandler(AccountNumber_TextBox_GotFocus);
                    }
                    if (element.Name.Contains("Debet_TextBox"))
                    {
                        TextBox textBox =
                            GetSelectedElement(aGrid, element, TransactionRows) as TextBox;
                        textBox.KeyUp += new KeyEventHandler(Debet_TextBox_KeyUp);
                    }
                    if (element.Name.Contains("Credit_TextBox"))
                    {
                        TextBox textBox =
                            GetElement<TextBox>(aGrid, element, TransactionRows);
                        textBox.KeyUp += new KeyEventHandler(Credit_TextBox_KeyUp);
                    }
                }
            }
        }

        /// <summary>
        /// Looks parent up in the row collection and anElement up in that row's children, then
        /// returns the child cast to T, or null when the cast fails. If parent is not in the
        /// collection IndexOf gives -1 and the indexer throws; if anElement is not a child of it,
        /// the same happens on Children.
        /// </summary>
        public static T GetElement<T>(Grid parent,
            UIElement anElement, ObservableCollection<Grid> someTransactionRows)
            where T : DependencyObject
        {
            return someTransactionRows[someTransactionRows.IndexOf(parent)].
                Children[someTransactionRows[someTransactionRows.IndexOf(parent)].
                         Children.IndexOf(anElement)] as T;
        }

        /// <summary>
        /// Same lookup as GetElement but untyped, so callers cast the result with as and get null
        /// on a type mismatch.
        /// </summary>
        private object GetSelectedElement(Grid aGrid,
            UIElement anElement, ObservableCollection<Grid> someTransactionRows)
        {
            return someTransactionRows[someTransactionRows.IndexOf(aGrid)].
                   Children[someTransactionRows[someTransactionRows.IndexOf(aGrid)].
                            Children.IndexOf(anElement)];
        }

        #endregion

        #region NewVoucher tab functions and eventmethods

        /// <summary>
        /// Return moves focus to the next control; Wrapped lets it continue from the first control
        /// when the last one is reached.
        /// </summary>
        private void VoucherText_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textbox = sender as TextBox;
                textbox.MoveFocus(
                    new TraversalRequest(FocusNavigationDirection.Next)
                    { Wrapped = true });
            }
        }

        /// <summary>
        /// myNewVoucherDatePickerGotFocus stops the drop-down from being reopened by focus events
        /// while it is open or closing; it stays true until CalendarClosed resets it.
        /// </summary>
        private void NewVoucher_BookkeepDate_DatePicker_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!myNewVoucherDatePickerGotFocus && !NewVoucher_BookkeepDate_DatePicker.IsDropDownOpen)
            {
                myNewVoucherDatePickerGotFocus = true;
                NewVoucher_BookkeepDate_DatePicker.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// Return in the date field moves focus on to the voucher text box.
        /// </summary>
        private void NewVoucher_BookkeepDate_DatePicker_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                VoucherText_TextBox.Focus();
        }

        private void NewVoucher_BookkeepDate_DatePicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            myNewVoucherDatePickerGotFocus = false;
            // The GotFocus subscription is taken off before it is added, so it stays single.
            NewVoucher_BookkeepDate_DatePicker.GotFocus -= new RoutedEventHandler(NewVoucher_BookkeepDate_DatePicker_GotFocus);
            NewVoucher_BookkeepDate_DatePicker.GotFocus += new RoutedEventHandler(NewVoucher_BookkeepDate_DatePicker_GotFocus);
        }

        /// <summary>
        /// Opens the series list on the first focus; the flag stays set until Return is pressed, so
        /// later focus events do not reopen it.
        /// </summary>
        private void NewVoucher_VoucherSeries_ComboBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!myNewVoucherVoucherSeriesComboBoxFocus && !NewVoucher_VoucherSeries_ComboBox.IsDropDownOpen)
            {
                myNewVoucherVoucherSeriesComboBoxFocus = true;
                NewVoucher_VoucherSeries_ComboBox.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// Return only counts while the flag set on focus is true, and it then clears the flag and
        /// moves focus on to the bookkeeping date.
        /// </summary>
        private void NewVoucher_VoucherSeries_ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (myNewVoucherVoucherSeriesComboBoxFocus && e.Key == Key.Return)
            {
                myNewVoucherVoucherSeriesComboBoxFocus = false;
                NewVoucher_BookkeepDate_DatePicker.Focus();
            }
        }

        /// <summary>
        /// Loads the standard chart of accounts once while a loader is shown, then fills the popup
        /// with the accounts matching aSearchString and shows it. StandardAccountsLoaded is only
        /// set by FillStandardAccountsGrid, so the fetch repeats on each call until a grid fill has
        /// completed. As an async void method, an exception from the fetch is not returned to the
        /// caller.
        /// </summary>
        private async void FillStandardAccounts(string aSearchString = "")
        {
            if(!StandardAccountsLoaded)
            {
                ShowLoader(true, "Läser in kontoplanen");
                await NewVoucherTab.FetchStandardAccounts();
                ShowLoader(false, "");
            }

            // Setting the search box text here does not refilter by itself, because the search
            // runs on KeyUp rather than TextChanged; the list is built explicitly below.
            Standard_Accounts_Popup_Search_TextBox.Text = aSearchString;
            List<ObjectResponse> list = NewVoucherTab.GetStandardAccounts(aSearchString);
            FillStandardAccountsGrid(list);
            ShowHidePopup("Standard_Accounts_Grid", true, true);
        }

        /// <summary>
        /// Every key release in the search box refilters the full list from the current text and
        /// rebuilds all popup rows.
        /// </summary>
        private void StandardAccounts_Popup_Search_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            List<ObjectResponse> list = NewVoucherTab.GetStandardAccounts(
                Standard_Accounts_Popup_Search_TextBox.Text);
            FillStandardAccountsGrid(list);
        }

        /// <summary>
        /// Replaces the popup rows with fresh clones of myStandardAccountRowTemplate, one per item,
        /// named StandardAccountsPopupRow_0, _1, _2 and so on. Odd-indexed rows get a WhiteSmoke
        /// background and even rows keep the template's own, so for three items rows 0 and 2 keep
        /// the template background and row 1 is shaded. The check image shows when the account name
        /// is already among the current bookkeeping accounts.
        /// </summary>
        private void FillStandardAccountsGrid(List<ObjectResponse> items)
        {
            myStandardAccounts = new ObservableCollection<Grid>();
            int count = 0;
            foreach (ObjectResponse item in items)
            {
                Grid newRow = CurrentSession.Clone<Grid>(myStandardAccountRowTemplate);

                newRow.Visibility = Visibility.Visible;
                // The selection handler is attached to MouseLeftButtonDown despite its name, so
                // e.ClickCount in it counts presses.
                newRow.MouseLeftButtonDown +=
                    new MouseButtonEventHandler(StandardAccounts_Select_MouseUp);
                newRow.Name = "StandardAccountsPopupRow_" + count;
                if (count % 2 != 0)
                    newRow.Background = Brushes.WhiteSmoke;

                Image checkImage = FindChild<Image>(newRow, "Standard_Accounts_Popup_Row_Check_Image", false);
                if (CurrentSession.myCurrentBookKeepingAccounts.ContainsKey(item.Name))
                {
                    checkImage.Visibility = Visibility.Visible;
                }
                else
                {
                    checkImage.Visibility = Visibility.Hidden;
                }

                FindChild<Label>(
                  newRow, "Standard_Accounts_Popup_Row_Name", false).Content =
                    item.Name;
                FindChild<Label>(
                 newRow, "Standard_Accounts_Popup_Description", false).Content =
                 item.Description;

                myStandardAccounts.Add(newRow);
                count++;
            }

            // A new collection is created on each call and then assigned, so the items control
            // always shows the latest search result rather than appending to the previous one.
            StandardAccountsLoaded = true;
            Standard_Accounts_Popup_ItemControl.ItemsSource = myStandardAccounts;
        }

        /// <summary>
        /// Clears any earlier selection first, then marks this row by appending
        /// _SelectedStandardAccountRow to its name, so at most one row carries the marker for
        /// UnSelectStandardAccountRow to find. A row whose name is a known standard account becomes
        /// the current selection and enables the choose button; a second press (ClickCount 2)
        /// commits it at once. An unknown name only disables the button and leaves
        /// myCurrentSelectedStandardAccount as it was.
        /// </summary>
        void StandardAccounts_Select_MouseUp(object sender, MouseButtonEventArgs e)
        {
            UnSelectStandardAccountRow();
            (sender as Grid).Name = (sender as Grid).Name + "_SelectedStandardAccountRow";

            Grid SelectedRow = sender as Grid;
            string name = (FindChild<Label>(
                SelectedRow, "Standard_Accounts_Popup_Row_Name", false).Content as string);
            SolidColorBrush SelectedBrush = new SolidColorBrush()
            {
                Color = Color.FromRgb(153, 153, 255)
            };
            SelectedRow.Background = SelectedBrush;

            if (CurrentSession.myCurrentStandardAccounts.ContainsKey(name))
            {
                myCurrentSelectedStandardAccount =
                    CurrentSession.myCurrentStandardAccounts[name];
                Standard_Accounts_Popup_ChooseAccount_Button.IsEnabled = true;

                if (e.ClickCount == 2)
                {
                    SelectCurrentStandardAccount();
                }
                return;
            }
            else
            {
                Standard_Accounts_Popup_ChooseAccount_Button.IsEnabled = false;
            }
        }

        /// <summary>
        /// Finds the row carrying the selection marker, removes the marker from its name and
        /// restores its stripe colour. Nothing happens when no row is marked. rowIndex is read from
        /// the restored name: row 3 is odd and gets WhiteSmoke, row 2 is even and gets #DDDDDD.
        /// </summary>
        private void UnSelectStandardAccountRow()
        {
            Grid grid =
                FindChild<Grid>(
                    Standard_Accounts_Popup_ItemControl,
                        "_SelectedStandardAccountRow",
                    true);
            if (grid == null)
                return;
            grid.Name =
                grid.Name.Replace("_SelectedStandardAccountRow", "");

            int rowIndex = FindIdFromName(grid.Name);

            SolidColorBrush color = Brushes.WhiteSmoke;
            if (rowIndex % 2 == 0)
            {
                color = new SolidColorBrush()
                {
                    Color = (Color)ColorConverter.ConvertFromString("#DDDDDD")
                };

            }
            grid.Background = color;
        }

        private void StandardAccounts_Popup_ChooseAccount_Button_Click(object sender, RoutedEventArgs e)
        {
            SelectCurrentStandardAccount();
        }

        /// <summary>
        /// Adds the chosen account to the bookkeeping accounts, then hands it to whichever form
        /// opened the popup: "Voucher" sets the account on myCurrentTransactionRow and "Article"
        /// passes it to the article form. Any other caller value only adds the account before the
        /// popup is closed.
        /// </summary>
        private void SelectCurrentStandardAccount()
        {
            if (myCurrentSelectedStandardAccount == null)
                return;
            NewVoucherTab.AddBookKeepingAccount(myCurrentSelectedStandardAccount);
            if(MyCurrentStandardAccountsPopupCaller == "Voucher")
            {
                SelectTransactionRowAccount(
                    myCurrentTransactionRow, myCurrentSelectedStandardAccount);
            }
            else if(MyCurrentStandardAccountsPopupCaller == "Article")
            {
                AddArticleSelectAccount(myCurrentSelectedStandardAccount);
            }
            ShowHidePopup("", false, true);
        }

        private void NewVoucher_DimensionPrimary_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox aComboBox = sender as ComboBox;
            SelectDimension(aComboBox);
        }

        /// <summary>
        /// Runs only for a real selection; clearing to -1 elsewhere also raises SelectionChanged
        /// and is ignored here. The combo box's own handler is detached for the whole method,
        /// including the awaited lookup, so changes made while it runs do not re-enter it. The
        /// transaction row is the combo box's grandparent, and both ids come from the combo box and
        /// row names.
        /// </summary>
        private async void SelectDimension(ComboBox aComboBox)
        {
            if (aComboBox.SelectedIndex != -1)
            {
                aComboBox.SelectionChanged -=
                    new SelectionChangedEventHandler(NewVoucher_DimensionPrimary_ComboBox_SelectionChanged);
                Grid transactionRow = aComboBox.Parent as Grid;
                transactionRow = transactionRow.Parent as Grid;

                int comboboxId =
                    FindIdFromName(aComboBox.Name);
                int transactionId =
                    FindIdFromName(transactionRow.Name);

                TextBox textBox =
                    FindChild<TextBox>(
                        transactionRow,
                        "NewVoucher_DimensionPrimary_TextBox_" + comboboxId, false);

                DimensionResponse SelectedDimensionResponse =
                    aComboBox.SelectedItem as DimensionResponse;

                // TextChanged is detached while the chosen name is written, because that handler
                // would otherwise remove the dimension just chosen, replace this combo box's list
                // and hide the secondary combo box.
                textBox.TextChanged -=
                    new TextChangedEventHandler(NewVoucher_DimensionPrimary_TextBox_TextChanged);
                textBox.Text =
                    SelectedDimensionResponse.Name;
                textBox.TextChanged +=
                    new TextChangedEventHandler(NewVoucher_DimensionPrimary_TextBox_TextChanged);

                await NewVoucherTab.FindDimensionComboBox(
                    SelectedDimensionResponse.Id.ToString(),
                    comboboxId,
                    transactionId, true);

                textBox.BorderBrush =
                    (Brush)FindResource("TextBoxBorderBrush");
                textBox.BorderThickness =
                    new Thickness(1);
                aComboBox.IsDropDownOpen =
                    false;

                ComboBox SecondaryComboBox =
                    FindChild<ComboBox>(
                        transactionRow, "NewVoucher_DimensionSecondary_ComboBox_" + comboboxId, false);

                // When the chosen dimension has secondary values, the secondary list is opened
                // with no selection. Its handler is detached around SelectedIndex = -1 so the
                // clearing is not taken for a user choice. The cast expects a List<ObjectResponse>
                // source; any other type would make the Count access throw.
                if ((SecondaryComboBox.ItemsSource as List<ObjectResponse>).Count > 0)
                {
                    SecondaryComboBox.IsDropDownOpen = true;
                    SecondaryComboBox.SelectionChanged -=
                        new SelectionChangedEventHandler(NewVoucher_DimensionSecondary_ComboBox_SelectionChanged);
                    SecondaryComboBox.SelectedIndex = -1;

                    SecondaryComboBox.SelectionChanged +=
                        new SelectionChangedEventHandler(NewVoucher_DimensionSecondary_ComboBox_SelectionChanged);
                }

                // HideShowDimensionComboBox shows the secondary combo box and returns the
                // secondary text box, which then receives focus.
                TextBox SecondaryTextBox =
                    NewVoucherTab.HideShowDimensionComboBox(
                        Visibility.Visible, transactionRow, comboboxId, false);
                // myStopFromTabbing keeps the Return key still pending from this selection from
                // running FindDimension in the next KeyUp handler, which clears it. A pick with the
                // mouse leaves no key pending.
                myStopFromTabbing = Keyboard.IsKeyDown(Key.Return);
                SecondaryTextBox.Focus();

                aComboBox.SelectionChanged +=
                    new SelectionChangedEventHandler(NewVoucher_DimensionPrimary_ComboBox_SelectionChanged);
            }
        }

        /// <summary>
        /// The suffix after the last underscore (e.g. "2" from
        /// NewVoucher_DimensionPrimary_TextBox_2) picks the matching combo box; text is selected
        /// only when that combo box exists.
        /// </summary>
        private void NewVoucher_DimensionPrimary_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox aTextBox = sender as TextBox;
            string[] ParseName = aTextBox.Name.Split(new Char[] { '_' });
            string id = ParseName[ParseName.Length - 1];

            ComboBox aComboBox =
                FindChild<ComboBox>(
                    aTextBox.Parent,
                                "NewVoucher_DimensionPrimary_ComboBox_" + id,
                            false);
            if (aComboBox != null)
            {
                aTextBox.SelectAll();
            }
        }

        /// <summary>
        /// Each edit of a primary dimension text box drops that slot's stored dimension, refilters
        /// the slot's combo box by the typed text and clears its selection. The drop-down opens
        /// only when there are matches. Focus is then returned to the text box so typing can go on,
        /// and the secondary combo box is hidden until a new primary choice is made.
        /// </summary>
        private void NewVoucher_DimensionPrimary_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            SetCursorPos(0, 0);

            int comboboxId =
                    FindIdFromName(textBox.Name);
            int transactionId =
                    FindIdFromName(((textBox.Parent as Grid).Parent as Grid).Name);

            ComboBox comboBox =
                FindChild<ComboBox>(
                    textBox.Parent,
                        "NewVoucher_DimensionPrimary_ComboBox_" + comboboxId,
                    false);

            RemoveDimension(transactionId, Convert.ToString(comboboxId));

            comboBox.ItemsSource =
                SearchDimensions(textBox.Text, NewVoucherTab.myDimensions);
            // SelectedIndex -1 raises SelectionChanged, but SelectDimension ignores -1, so this
            // clearing does not apply any dimension.
            comboBox.SelectedIndex = -1;

            if ((comboBox.ItemsSource as List<DimensionResponse>).Count > 0)
            {
                comboBox.IsDropDownOpen = true;
            }

            textBox.Focus();
            NewVoucherTab.HideShowDimensionComboBox(
                Visibility.Hidden, textBox.Parent as Grid, comboboxId, false);
        }

        /// <summary>
        /// Removes the dimension stored under a slot id such as "2" from one transaction row; a
        /// missing key leaves the row unchanged. aTransactionId must be a valid index into
        /// NewVoucherTab.myTransactionRows.
        /// </summary>
        private void RemoveDimension(int aTransactionId, string aDimensionId)
        {
            Dictionary<string, ObjectRequest> dimensions =
                        NewVoucherTab.myTransactionRows[aTransactionId].myDimensions;
            if (dimensions.ContainsKey(aDimensionId))
            {
                dimensions.Remove(aDimensionId);
                NewVoucherTab.myTransactionRows[aTransactionId].myDimensions = dimensions;
            }
        }

        /// <summary>
        /// Clicking the overlay label hides it and exposes the text box beneath: the slot's
        /// selection is cleared, its list opens when there are entries, and the text is focused and
        /// fully selected for replacement.
        /// </summary>
        private void NewVoucher_DimensionPrimaryOverlay_Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Label label = sender as Label;
            string[] ParseName = label.Name.Split(new Char[] { '_' });
            string id = ParseName[ParseName.Length - 1];

            ComboBox comboBox =
                FindChild<ComboBox>(
                    label.Parent,
                        "NewVoucher_DimensionPrimary_ComboBox_" + id,
                    false);

            TextBox textBox =
                FindChild<TextBox>(
                    label.Parent,
                        "NewVoucher_DimensionPrimary_TextBox_" + id,
                    false);

            if (comboBox != null)
            {
                comboBox.SelectedIndex = -1;
                if ((comboBox.ItemsSource as List<DimensionResponse>).Count > 0)
                {
                    comboBox.IsDropDownOpen = true;
                }

                textBox.Focus();
                textBox.SelectAll();

                label.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// When focus leaves, the list closes unless the mouse is captured inside the combo box, so
        /// a click on a list entry can still land and select it. The overlay label is shown again
        /// either way.
        /// </summary>
        private void NewVoucher_DimensionPrimary_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            string[] ParseName = textBox.Name.Split(new Char[] { '_' });
            string id = ParseName[ParseName.Length - 1];

            ComboBox comboBox =
                FindChild<ComboBox>(
                    textBox.Parent,
                        "NewVoucher_DimensionPrimary_ComboBox_" + id,
                    false);

            Label label =
                FindChild<Label>(
                    textBox.Parent,
                        "NewVoucher_DimensionPrimary_Label_" + id,
                    false);

            if (comboBox != null)
            {
                if (!comboBox.IsMouseCaptureWithin)
                {
                    comboBox.IsDropDownOpen = false;
                }
                label.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Return looks up the typed dimension unless myStopFromTabbing is set. Down moves focus
        /// into the slot's combo box with no selection, detaching its handler so the clearing does
        /// not reach SelectDimension. myStopFromTabbing is reset at the end of every key release,
        /// whatever the key.
        /// </summary>
        private void NewVoucher_DimensionPrimary_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && !myStopFromTabbing)
            {
                NewVoucherTab.FindDimension(sender as TextBox);
            }

            if (e.Key == Key.Down)
            {
                TextBox textBox = sender as TextBox;
                string[] ParseName = textBox.Name.Split(new Char[] { '_' });
                string id = ParseName[ParseName.Length - 1];

                ComboBox comboBox =
                   FindChild<ComboBox>(
                       textBox.Parent,
                           "NewVoucher_DimensionPrimary_ComboBox_" + id,
                       false);
                List<DimensionResponse> result = comboBox.ItemsSource as List<DimensionResponse>;

                if (result != null && result.Count > 0)
                {
                    comboBox.SelectionChanged -=
                        new SelectionChangedEventHandler(NewVoucher_DimensionPrimary_ComboBox_SelectionChanged);
                    comboBox.Focus();
                    comboBox.SelectedIndex = -1;

                    comboBox.SelectionChanged +=
                        new SelectionChangedEventHandler(NewVoucher_DimensionPrimary_ComboBox_SelectionChanged);
                }
            }
            myStopFromTabbing = false;
        }

        #endregion
    }
}
