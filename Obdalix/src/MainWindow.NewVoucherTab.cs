using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenlaNia;
using Obdalix.Handlers;
using Obdalix.Models;
using Obdalix.Windows.Main.Tabs;
using Obdalix.Utilities;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;

namespace Obdalix
{
    public partial class MainWindow
    {
        private Dictionary<string,object> myTransactionRowElementNames { get; set; }
        private TextBox myLastSelectedTB { get; set; }
        private bool myStopFromTabbing { get; set; }
       
        private async void InitializeNewVoucherTab(int id=0)
        {
            this.ShowLoader(true, "Vänta...");

            await Obdalix.Windows.Main.Tabs.NewVoucherTab.InitializeAddVoucherTab(this.NewVoucher_ContentGrid, this.NewVoucher_Title_Label, id);
            // Rebuilt on every initialisation so nothing carries over from an earlier voucher.
            this.myTransactionRowElementNames = new Dictionary<string, object>();
            this.myTransactionRowElementNames.Add("AccountNumber_TextBox", new TextBox());
            this.myStopFromTabbing = false;

            // Set events
            foreach (Grid transactionRow in Obdalix.Windows.Main.Tabs.NewVoucherTab.myTransactionRowsGrids)
            {
                this.NewVoucherTab_SetTransactionGridEvents(transactionRow);
            }

            // The voucher fields are editable only when a new voucher is being created, not when
            // one is being updated.
            this.NewVoucher_EnableVoucherFields(!NewVoucherTab.myIsUpdatingVoucher);
            // The balance is checked once on load, so a loaded voucher shows its debit/credit
            // state straight away.
            this.CheckTransactionBalance(Obdalix.Windows.Main.Tabs.NewVoucherTab.CalculateTotalDebetCredit());
            this.ShowLoader(false);
        }

        #region NewVoucher helpers

        /// <summary>
        /// The transaction row a control belongs to: the nearest parent grid that is one of
        /// NewVoucherTab.myTransactionRowsGrids. It is null for the hidden template, whose
        /// controls are wired in InitializeComponent too.
        /// </summary>
        private Grid NewVoucher_FindTransactionRow(object sender)
        {
            FrameworkElement element = sender as FrameworkElement;
            while (element != null)
            {
                Grid grid = element as Grid;
                if (grid != null && NewVoucherTab.myTransactionRowsGrids != null && NewVoucherTab.myTransactionRowsGrids.Contains(grid))
                {
                    return grid;
                }
                element = element.Parent as FrameworkElement;
            }
            return null;
        }

        private void NewVoucher_AddTransactionRow()
        {
            if (NewVoucherTab.myTransactionRowsGrids == null)
            {
                return;
            }
            // The row is in myTransactionRowsGrids before its events are set, as
            // NewVoucherTab_SetTransactionGridEvents requires.
            Grid newRow = NewVoucherTab.AddTransactionRow();
            NewVoucherTab_SetTransactionGridEvents(newRow);
            CurrentSession.FindChild<TextBox>(newRow, "AccountNumber_TextBox").Focus();
        }

        /// <summary>
        /// Series and date identify a booked voucher, so they are locked while one is updated; its
        /// text and rows stay editable.
        /// </summary>
        private void NewVoucher_EnableVoucherFields(bool isEnabled)
        {
            NewVoucher_VoucherSeries_ComboBox.IsEnabled = isEnabled;
            VoucherSerie_TextBox.IsEnabled = isEnabled;
            VoucherSerie_Label.IsEnabled = isEnabled;
            NewVoucher_BookkeepDate_DatePicker.IsEnabled = isEnabled;
            BookkeepDate_TextBox.IsEnabled = isEnabled;
            NewVoucher_BookkeepDate_Label.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Shows the totals in the result row, and the difference in green when the voucher
        /// balances and in red when it does not.
        /// </summary>
        private void CheckTransactionBalance((decimal TotalDebet, decimal TotalCredit) someTotals)
        {
            decimal difference = someTotals.TotalDebet - someTotals.TotalCredit;
            DebetColumn_TextBox.Text = someTotals.TotalDebet.ToString("0.00");
            CreditColumn_TextBox.Text = someTotals.TotalCredit.ToString("0.00");
            ResultRowSum_Label.Content = difference.ToString("0.00");
            if (difference == 0 && someTotals.TotalDebet > 0)
            {
                ResultRowSum_Label.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 153, 51));
            }
            else
            {
                ResultRowSum_Label.Foreground = new SolidColorBrush(Color.FromArgb(255, 230, 46, 0));
            }
        }

        /// <summary>
        /// Writes the chosen account into the row, with the search handlers detached, and moves on
        /// to the row's debit box.
        /// </summary>
        private void SelectTransactionRowAccount(Grid aTransactionRow, ObjectResponse anAccount)
        {
            if (aTransactionRow == null || anAccount == null)
            {
                return;
            }
            TextBox accountNumberTB = CurrentSession.FindChild<TextBox>(aTransactionRow, "AccountNumber_TextBox");
            TextBox accountTitleTB = CurrentSession.FindChild<TextBox>(aTransactionRow, "AccountTitle_TextBox");

            accountNumberTB.TextChanged -= new TextChangedEventHandler(AccountNumber_TextBox_TextChanged);
            accountTitleTB.TextChanged -= new TextChangedEventHandler(AccountTitle_TextBox_TextChanged);
            accountNumberTB.Text = anAccount.Name;
            accountTitleTB.Text = anAccount.Description;
            accountNumberTB.TextChanged += new TextChangedEventHandler(AccountNumber_TextBox_TextChanged);
            accountTitleTB.TextChanged += new TextChangedEventHandler(AccountTitle_TextBox_TextChanged);

            CurrentSession.FindChild<Label>(aTransactionRow, "NewVoucher_TransactionRow_AccountOverlay").Visibility = Visibility.Hidden;
            CurrentSession.FindChild<Label>(aTransactionRow, "NewVoucher_TransactionRow_AccountDescriptionOverlay").Visibility = Visibility.Hidden;
            CurrentSession.FindChild<ComboBox>(aTransactionRow, "NewVoucher_Account_ComboBox").IsDropDownOpen = false;

            NewVoucherTab.myTransactionRows[CurrentSession.FindIdFromName(aTransactionRow.Name)].myAccountNumber = anAccount.Name;
            CurrentSession.FindChild<TextBox>(aTransactionRow, "Debet_TextBox").Focus();
        }

        /// <summary>
        /// Searches the accounts from the number box or the name box of a row. An exact match fills
        /// both boxes and moves focus on from the number box.
        /// </summary>
        private void NewVoucher_AccountSearch(object sender, bool isDescriptionSearch)
        {
            TextBox inputText = sender as TextBox;
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            TextBox accountNumberTB = CurrentSession.FindChild<TextBox>(transactionRow, "AccountNumber_TextBox");
            TextBox accountTitleTB = CurrentSession.FindChild<TextBox>(transactionRow, "AccountTitle_TextBox");

            // Unhooked so that filling in the matching account does not start this search again.
            accountNumberTB.TextChanged -= new TextChangedEventHandler(AccountNumber_TextBox_TextChanged);
            accountTitleTB.TextChanged -= new TextChangedEventHandler(AccountTitle_TextBox_TextChanged);

            this.myLastSelectedTB = inputText;

            if (NewVoucherTab.FindBookKeepingAccount(transactionRow, inputText.Text, isDescriptionSearch))
            {
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                tRequest.Wrapped = true;
                accountNumberTB.MoveFocus(tRequest);
            }
            NewVoucherTab.myTransactionRows[CurrentSession.FindIdFromName(transactionRow.Name)].myAccountNumber = accountNumberTB.Text;

            accountNumberTB.TextChanged += new TextChangedEventHandler(AccountNumber_TextBox_TextChanged);
            accountTitleTB.TextChanged += new TextChangedEventHandler(AccountTitle_TextBox_TextChanged);
        }

        #endregion

        #region NewVoucher tab and header events

        /// <summary>
        /// The tab is initialised by whoever opens it; focus only starts the keyboard order at the
        /// series of a new voucher.
        /// </summary>
        private void NewVoucher_Tab_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == NewVoucher_Tab && !NewVoucherTab.myIsUpdatingVoucher && NewVoucher_VoucherSeries_ComboBox.SelectedItem == null)
            {
                NewVoucher_VoucherSeries_ComboBox.Focus();
            }
        }

        private void NewVoucher_VoucherSeries_ComboBox_SelectItem(object sender, SelectionChangedEventArgs e)
        {
            VoucherSeriesResponse series = NewVoucher_VoucherSeries_ComboBox.SelectedItem as VoucherSeriesResponse;
            if (series == null)
            {
                return;
            }
            VoucherSerie_TextBox.Text = series.Name;
            VoucherSerie_Label.Visibility = Visibility.Hidden;
            NewVoucher_VoucherSeries_ComboBox.IsDropDownOpen = false;
        }

        private void VoucherSerie_Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            VoucherSerie_Label.Visibility = Visibility.Hidden;
            NewVoucher_VoucherSeries_ComboBox.Focus();
            NewVoucher_VoucherSeries_ComboBox.IsDropDownOpen = true;
        }

        private void NewVoucher_BookkeepDate_DatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (NewVoucher_BookkeepDate_DatePicker.SelectedDate != null)
            {
                BookkeepDate_TextBox.Text = NewVoucher_BookkeepDate_DatePicker.SelectedDate.Value.ToShortDateString();
                NewVoucher_BookkeepDate_Label.Visibility = Visibility.Hidden;
            }
        }

        private void NewVoucher_BookkeepDate_Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            NewVoucher_BookkeepDate_Label.Visibility = Visibility.Hidden;
            // Its GotKeyboardFocus opens the calendar.
            NewVoucher_BookkeepDate_DatePicker.Focus();
        }

        /// <summary>
        /// The text box has no GotFocus handler, so typed text hides the placeholder here. The text
        /// itself is read when the voucher is booked.
        /// </summary>
        private void VoucherText_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(VoucherText_TextBox.Text))
            {
                VoucherText_Label.Visibility = Visibility.Hidden;
            }
        }

        private void VoucherText_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        private void VoucherText_Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            VoucherText_Label.Visibility = Visibility.Hidden;
            TextBoxPlaceHolder_MouseUp(sender, e);
        }

        /// <summary>
        /// Tabbing onto the button comes after the last field has lost focus, so the balance shown
        /// is current before the voucher is booked.
        /// </summary>
        private void BookkeepButton_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CheckTransactionBalance(NewVoucherTab.CalculateTotalDebetCredit());
        }

        /// <summary>
        /// Books the voucher (AddVoucher) or, for a loaded voucher, updates it (UpdateVoucher). A
        /// booked voucher is added to the voucher list; an updated one reloads the list.
        /// </summary>
        private async void BookkeepButton_Click(object sender, RoutedEventArgs e)
        {
            if (NewVoucherTab.myTransactionRowsGrids == null)
            {
                return;
            }
            this.ShowLoader(true, "Bokför verifikationen...");
            bool isUpdate = NewVoucherTab.myIsUpdatingVoucher;
            VoucherRequest request = NewVoucherTab.GetVoucher();

            // The request runs on a worker thread so the window keeps responding.
            APIResponse<VoucherResponse> result = await Task.Run(() => NewVoucherTab.SaveUpdateVoucher(request));

            if (result.Errors != null && result.Errors.Count == 0)
            {
                if (NewVoucherTab.myHasLocalFilesFlag)
                {
                    // The uploaded files are new in the company's file tree, so it is fetched again.
                    FileSystemHandler.Clear();
                    myIsFileSystemLoadedFlag = false;
                }
                // The list holds the vouchers of the current accounting year once it is initialised;
                // otherwise it fetches them, this one included, when it is.
                if (!isUpdate)
                {
                    if (ListVoucherTab.myIsInitializedFlag)
                    {
                        ListVoucherTab.AddVoucher(result.Data);
                        ListVoucherTab_SetListVoucherAction(ListVoucherTab.myVoucherOC[ListVoucherTab.myVoucherOC.Count - 1]);
                        // AddVoucher fills only the full list; the shown rows are found again.
                        ListVoucherSearchVouchers();
                    }
                    InitializeNewVoucherTab();
                }
                else
                {
                    if (ListVoucherTab.myIsInitializedFlag)
                    {
                        ReInitializeListVoucherTab("Uppdaterar listan...", true);
                    }
                    InitializeNewVoucherTab(request.Id);
                }
                this.Notification(Notification_DockPanel, Color.FromArgb(255, 0, 153, 51), Notification_Label,
                    new List<string>() { "Verifikation " + result.Data.VoucherSeries + ":" + result.Data.VoucherNumber + (isUpdate ? " har uppdaterats." : " har bokförts.") }, NewVoucher_ContentGrid);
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
                this.Notification(Notification_DockPanel, Color.FromArgb(255, 230, 46, 0), Notification_Label, errors, NewVoucher_ContentGrid);
            }
            this.ShowLoader(false);
        }

        private void NewVoucher_Clear_Button_Click(object sender, RoutedEventArgs e)
        {
            // A blank new voucher, which also leaves an update.
            InitializeNewVoucherTab();
        }

        #endregion

        #region NewVoucher account events

        private void AccountNumber_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            NewVoucher_AccountSearch(sender, false);
        }

        private void AccountTitle_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            NewVoucher_AccountSearch(sender, true);
        }

        private void AccountNumber_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GotFocusSelectAllTB(sender);

            TextBox senderTB = sender as TextBox;
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            // The dropdown only opens when the box already has text to match.
            if (transactionRow == null || string.IsNullOrEmpty(senderTB.Text))
            {
                return;
            }
            ComboBox accountList = CurrentSession.FindChild<ComboBox>(transactionRow, "NewVoucher_Account_ComboBox");
            accountList.SelectedIndex = -1;
            accountList.IsDropDownOpen = true;
        }

        private async void AccountNumber_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox accountNumberTB = sender as TextBox;
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            ComboBox accountList = CurrentSession.FindChild<ComboBox>(transactionRow, "NewVoucher_Account_ComboBox");
            // The dropdown stays open while the mouse works in it, so a click can still choose.
            if (!accountList.IsMouseCaptureWithin)
            {
                accountList.IsDropDownOpen = false;
            }

            // A four-digit number with no name takes the name from the standard accounts.
            TextBox accountTitleTB = CurrentSession.FindChild<TextBox>(transactionRow, "AccountTitle_TextBox");
            if (accountNumberTB.Text.Length == 4 && string.IsNullOrEmpty(accountTitleTB.Text))
            {
                accountNumberTB.TextChanged -= new TextChangedEventHandler(AccountNumber_TextBox_TextChanged);
                accountTitleTB.TextChanged -= new TextChangedEventHandler(AccountTitle_TextBox_TextChanged);
                await NewVoucherTab.FillFromStandardAccounts(accountNumberTB, accountTitleTB);
                accountNumberTB.TextChanged += new TextChangedEventHandler(AccountNumber_TextBox_TextChanged);
                accountTitleTB.TextChanged += new TextChangedEventHandler(AccountTitle_TextBox_TextChanged);
            }
            NewVoucherTab.SetAccountOverlays(transactionRow);
        }

        private void AccountTitle_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            NewVoucherTab.SetAccountOverlays(transactionRow);
        }

        /// <summary>
        /// Wired to both the number box and the name box of a row.
        /// </summary>
        private void AccountNumber_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            VoucherText_TextBox_KeyUp(sender, e);
            if (e.Key == Key.Down)
            {
                Grid transactionRow = NewVoucher_FindTransactionRow(sender);
                if (transactionRow == null)
                {
                    return;
                }
                ComboBox accountList = CurrentSession.FindChild<ComboBox>(transactionRow, "NewVoucher_Account_ComboBox");
                if (accountList.Items.Count > 0)
                {
                    // Moving focus and clearing the selection would otherwise choose an account.
                    accountList.SelectionChanged -= new SelectionChangedEventHandler(NewVoucher_Account_ComboBox_SelectionChanged);
                    accountList.Focus();
                    accountList.SelectedIndex = -1;
                    accountList.SelectionChanged += new SelectionChangedEventHandler(NewVoucher_Account_ComboBox_SelectionChanged);
                }
            }
        }

        private void NewVoucher_Account_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox accountList = sender as ComboBox;
            // Before any search the list holds the account dictionary's pairs.
            object selected = accountList.SelectedItem;
            if (selected is KeyValuePair<string, ObjectResponse>)
            {
                selected = ((KeyValuePair<string, ObjectResponse>)selected).Value;
            }
            ObjectResponse selectedItem = selected as ObjectResponse;
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (selectedItem == null || transactionRow == null)
            {
                return;
            }

            this.myCurrentTransactionRow = transactionRow;
            // The "BAS" row opens the standard accounts popup, searched by the number, or else the
            // name, in the row.
            if (selectedItem.Id == "-1" && selectedItem.Name == "BAS")
            {
                this.MyCurrentStandardAccountsPopupCaller = "Voucher";
                TextBox accountNumberTB = CurrentSession.FindChild<TextBox>(transactionRow, "AccountNumber_TextBox");
                TextBox accountTitleTB = CurrentSession.FindChild<TextBox>(transactionRow, "AccountTitle_TextBox");
                this.FillStandardAccounts(!string.IsNullOrEmpty(accountNumberTB.Text) ? accountNumberTB.Text : accountTitleTB.Text);
                return;
            }
            SelectTransactionRowAccount(transactionRow, selectedItem);
        }

        /// <summary>
        /// Wired to the template only, as the article form's account list is; nothing to do.
        /// </summary>
        private void NewVoucher_Account_ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void NewVoucher_TransactionRow_AccountOverlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            TextBox accountNumberTB = CurrentSession.FindChild<TextBox>(transactionRow, "AccountNumber_TextBox");
            accountNumberTB.Focus();
            accountNumberTB.SelectAll();
            (sender as Label).Visibility = Visibility.Hidden;
        }

        private void NewVoucher_TransactionRow_AccountDescriptionOverlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            TextBox accountTitleTB = CurrentSession.FindChild<TextBox>(transactionRow, "AccountTitle_TextBox");
            accountTitleTB.Focus();
            accountTitleTB.SelectAll();
            (sender as Label).Visibility = Visibility.Hidden;
        }

        #endregion

        #region NewVoucher amount and text events

        /// <summary>
        /// The row's amount is its debit less its credit, so debit is positive and credit
        /// negative. An empty box counts as 0; one that does not parse is marked and leaves the
        /// amount as it was.
        /// </summary>
        private void DebetCredit_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            TextBox debetTB = CurrentSession.FindChild<TextBox>(transactionRow, "Debet_TextBox");
            TextBox creditTB = CurrentSession.FindChild<TextBox>(transactionRow, "Credit_TextBox");
            decimal debet = 0M;
            decimal credit = 0M;
            bool isDebetValid = string.IsNullOrEmpty(debetTB.Text) || decimal.TryParse(debetTB.Text, out debet);
            bool isCreditValid = string.IsNullOrEmpty(creditTB.Text) || decimal.TryParse(creditTB.Text, out credit);

            if (isDebetValid) ClearInvalidTextBox(debetTB); else InvalidTextBox(debetTB);
            if (isCreditValid) ClearInvalidTextBox(creditTB); else InvalidTextBox(creditTB);
            if (!isDebetValid || !isCreditValid)
            {
                return;
            }

            NewVoucherTab.myTransactionRows[CurrentSession.FindIdFromName(transactionRow.Name)].myPrice = debet - credit;
            CheckTransactionBalance(NewVoucherTab.CalculateTotalDebetCredit());
        }

        private void DebetCredit_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GotFocusSelectAllTB(sender);
        }

        /// <summary>
        /// Return moves focus on, as in the voucher text box; the credit box does the same.
        /// </summary>
        private void Debet_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            VoucherText_TextBox_KeyUp(sender, e);
        }

        private void Credit_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            VoucherText_TextBox_KeyUp(sender, e);
        }

        private void TransactionText_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox_GotFocus(sender, e);
        }

        private void TransactionText_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow != null)
            {
                NewVoucherTab.myTransactionRows[CurrentSession.FindIdFromName(transactionRow.Name)].myTransactionText = (sender as TextBox).Text;
            }
            TextBox_LostFocus(sender, e);
        }

        private void TransactionText_Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBoxPlaceHolder_MouseUp(sender, e);
        }

        #endregion

        #region NewVoucher row events

        private void NewVoucher_AddTRow_Button_Click(object sender, RoutedEventArgs e)
        {
            NewVoucher_AddTransactionRow();
        }

        private void NewVoucher_Plus_Image_Click(object sender, MouseButtonEventArgs e)
        {
            NewVoucher_AddTransactionRow();
        }

        /// <summary>
        /// Removes a new row, or strikes a booked one. The voucher always keeps a row to enter into.
        /// </summary>
        private void NewVoucherTab_Minus_Image_Click(object sender, MouseButtonEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            NewVoucherTab.RemoveTransactionRow(CurrentSession.FindIdFromName(transactionRow.Name));
            if (NewVoucherTab.myTransactionRowsGrids.Count == 0)
            {
                NewVoucher_AddTransactionRow();
            }
            CheckTransactionBalance(NewVoucherTab.CalculateTotalDebetCredit());
        }

        /// <summary>
        /// Checked and Unchecked both come here; an unset state shows the dimensions, as on new rows.
        /// </summary>
        private void NewVoucher_Dimension_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (NewVoucherTab.myTransactionRowsGrids == null)
            {
                return;
            }
            Visibility visibility = NewVoucher_Dimension_CheckBox.IsChecked == false ? Visibility.Hidden : Visibility.Visible;
            foreach (Grid transactionRow in NewVoucherTab.myTransactionRowsGrids)
            {
                CurrentSession.FindChild<Grid>(transactionRow, "NewVoucher_Dimension_Grid").Visibility = visibility;
            }
        }

        /// <summary>
        /// A choice in the list, by mouse or Return, is handled by its SelectionChanged handler;
        /// nothing else is asked of a key here.
        /// </summary>
        private void NewVoucher_DimensionSecondary_ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

        #endregion

        #region NewVoucher document events

        private void TransactionRow_DragEnter(object sender, DragEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.Copy;
                transactionRow.Background = new SolidColorBrush(Color.FromRgb(153, 153, 255));
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        private void TransactionRow_DragLeave(object sender, DragEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow != null)
            {
                NewVoucherTab.SetRowBackground(transactionRow, CurrentSession.FindIdFromName(transactionRow.Name));
            }
        }

        /// <summary>
        /// A file dropped on a row becomes that row's document; files dropped on the documents
        /// panel become documents of the voucher.
        /// </summary>
        private void TransactionRow_Drop(object sender, DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null || files.Length == 0)
            {
                return;
            }
            Grid transactionRow = sender as Grid;
            if (transactionRow != null && NewVoucherTab.myTransactionRowsGrids != null && NewVoucherTab.myTransactionRowsGrids.Contains(transactionRow))
            {
                int index = CurrentSession.FindIdFromName(transactionRow.Name);
                NewVoucherTab.myTransactionRows[index].myFile = files[0];
                NewVoucherTab.myTransactionRows[index].myDocumentId = 0;
                NewVoucherTab.SetTransactionDocument(transactionRow, Path.GetFileName(files[0]));
                NewVoucherTab.SetRowBackground(transactionRow, index);
            }
            else if (!(sender is Grid) && NewVoucherTab.myMainDocuments != null)
            {
                NewVoucherTab.AddLocalMainDocuments(files);
            }
            e.Handled = true;
        }

        private async void TransactionDocumentPath_Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            await OpenFileManagerPopup(transactionRow);
        }

        private void TransactionDocument_Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TransactionDocumentPath_Label_MouseLeftButtonUp(sender, e);
        }

        private void TransactionDocumentRemove_Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid transactionRow = NewVoucher_FindTransactionRow(sender);
            if (transactionRow == null)
            {
                return;
            }
            int index = CurrentSession.FindIdFromName(transactionRow.Name);
            NewVoucherTab.myTransactionRows[index].myFile = null;
            NewVoucherTab.myTransactionRows[index].myDocumentId = 0;
            NewVoucherTab.SetTransactionDocument(transactionRow, "");
        }

        private void NewVoucher_MainDocuments_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.Copy;
                NewVoucher_MainDocuments.Background = new SolidColorBrush(Color.FromRgb(153, 153, 255));
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        private void NewVoucher_MainDocuments_DragLeave(object sender, DragEventArgs e)
        {
            NewVoucher_MainDocuments.ClearValue(Control.BackgroundProperty);
        }

        private void NewVoucher_MainDocuments_Drop(object sender, DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files != null && NewVoucherTab.myMainDocuments != null)
            {
                NewVoucherTab.AddLocalMainDocuments(files);
            }
            NewVoucher_MainDocuments.ClearValue(Control.BackgroundProperty);
            // The panel around the list also takes drops; this one is done.
            e.Handled = true;
        }

        /// <summary>
        /// The document buttons work on the selected document. The main-document box is set from
        /// code here, which does not raise its Click.
        /// </summary>
        private void NewVoucher_MainDocuments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FileManagerRow selectedDocument = NewVoucher_MainDocuments.SelectedItem as FileManagerRow;
            bool isSelected = selectedDocument != null;
            NewVoucher_RemoveMainFile_Button.IsEnabled = isSelected;
            NewVoucher_ShowMainFile_Button.IsEnabled = isSelected;
            NewVoucher_MainDocument_Checkbox.IsEnabled = isSelected;
            NewVoucher_MainDocument_Checkbox.IsChecked = isSelected && selectedDocument == NewVoucherTab.myMainDocument;
        }

        /// <summary>
        /// The voucher has at most one main document, sent as its DocumentId.
        /// </summary>
        private void NewVoucher_MainDocument_Checkbox_Click(object sender, RoutedEventArgs e)
        {
            FileManagerRow selectedDocument = NewVoucher_MainDocuments.SelectedItem as FileManagerRow;
            if (selectedDocument == null)
            {
                return;
            }
            if (NewVoucher_MainDocument_Checkbox.IsChecked == true)
            {
                NewVoucherTab.myMainDocument = selectedDocument;
            }
            else if (NewVoucherTab.myMainDocument == selectedDocument)
            {
                NewVoucherTab.myMainDocument = null;
            }
        }

        private async void NewVoucher_AddMainFile_Button_Click(object sender, RoutedEventArgs e)
        {
            // No row opens it, so the chosen documents go to the voucher itself; Välj and Från
            // datorn need the tab set up.
            if (NewVoucherTab.myMainDocuments == null)
            {
                return;
            }
            await OpenFileManagerPopup(null);
        }

        private void NewVoucher_RemoveMainFile_Button_Click(object sender, RoutedEventArgs e)
        {
            FileManagerRow selectedDocument = NewVoucher_MainDocuments.SelectedItem as FileManagerRow;
            if (selectedDocument == null)
            {
                return;
            }
            if (NewVoucherTab.myMainDocument == selectedDocument)
            {
                NewVoucherTab.myMainDocument = null;
            }
            NewVoucherTab.myMainDocuments.Remove(selectedDocument);
        }

        /// <summary>
        /// A file from the computer is opened where it is; a document of the file system is
        /// downloaded first.
        /// </summary>
        private async void NewVoucher_ShowMainFile_Button_Click(object sender, RoutedEventArgs e)
        {
            FileManagerRow selectedDocument = NewVoucher_MainDocuments.SelectedItem as FileManagerRow;
            if (selectedDocument == null)
            {
                return;
            }
            if (selectedDocument.Id == null)
            {
                Process.Start(new ProcessStartInfo(selectedDocument.Description) { UseShellExecute = true });
                return;
            }
            await ShowFileManagerDocument(int.Parse(selectedDocument.Id));
        }

        #endregion
    }
}
