/*
 * Drives a voucher entry tab: it loads a new or existing voucher into WPF controls, keeps the
 * transaction rows in step with their models, and turns the tab back into a request that is booked
 * or updated. InitializeAddVoucherTab must run first; it binds the row and document collections
 * and, once, loads series, dimensions, accounts and the row template. Row, account and dimension
 * handlers then edit the rows through the shared static collections, which must stay at equal
 * length and order. To save, GetVoucher runs on the UI thread to build the request and note local
 * files, and SaveUpdateVoucher then validates, uploads and sends it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Obdalix.Handlers;
using Obdalix.Models;
using Obdalix.Utilities;
using RenlaNia;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;

namespace Obdalix.Windows.Main.Tabs
{
    #region Notes

    //OBS! Do not call this class from worker threads update the Collections to throw exceptions
    //Only SaveUpdateVoucher is meant to run on a worker thread; it reads the request, not the view.

    #endregion

    internal static class NewVoucherTab
    {
        #region Properties

        /// <summary>
        /// Becomes true after the once-only loads in InitializeAddVoucherTab; while it stays true,
        /// later calls reuse the cached series, dimensions, accounts and row template.
        /// </summary>
        public static bool myIsInitializedFlag = false;
        // A voucher is updated while one is loaded.
        public static bool myIsUpdatingVoucher { get { return myLoadedVoucher != null; } }
        /// <summary>
        /// The row grids shown in the tab. Entry i belongs to the model at index i of
        /// myTransactionRows, and both lists are always added to and removed from together.
        /// </summary>
        public static ObservableCollection<Grid> myTransactionRowsGrids { get; set; }
        /// <summary>
        /// The row models that GetVoucher reads. Index i matches grid i in myTransactionRowsGrids,
        /// and the handlers use that index to find a row.
        /// </summary>
        public static List<TransactionRow> myTransactionRows { get; set; }
        /// <summary>
        /// Starts as an empty list, so lookups and dimension searches find nothing rather than
        /// failing before the dimensions are loaded.
        /// </summary>
        public static List<DimensionResponse> myDimensions { get; set; } = new List<DimensionResponse>();

        // Documents of the whole voucher. A document from the file manager has its document id as
        // Id; a file from the computer has Id null and its full path as Description.
        public static ObservableCollection<FileManagerRow> myMainDocuments { get; set; }
        // The one main document, sent as the voucher's DocumentId; null when none is marked.
        public static FileManagerRow myMainDocument { get; set; }

        /// <summary>
        /// The tab's root grid. FindControl searches under it, so it is set first in
        /// InitializeAddVoucherTab.
        /// </summary>
        private static Grid myNewVoucherGrid;
        /// <summary>
        /// Markup of the hidden template row that every new row is cloned from.
        /// </summary>
        private static string myTransactionRowTemplate;
        /// <summary>
        /// The voucher series shown in the series box. FillVoucherFields selects an entry from it
        /// by name.
        /// </summary>
        private static List<VoucherSeriesResponse> myVoucherSeries;
        /// <summary>
        /// The voucher being edited. Null means a new voucher; it decides both the title and
        /// whether SaveUpdateVoucher updates or adds.
        /// </summary>
        private static VoucherResponse myLoadedVoucher;

        // Files from the computer found by GetVoucher; SaveUpdateVoucher uploads them and puts their
        // document ids in the request.
        private static Dictionary<TransactionRequest, string> myLocalTransactionFiles;
        /// <summary>
        /// Full paths of the voucher-level files taken from the computer, in list order.
        /// </summary>
        private static List<string> myLocalMainFiles;
        /// <summary>
        /// Path of the local file marked as the main document, or null when the main document is
        /// not a local file.
        /// </summary>
        private static string myLocalMainFile;
        /// <summary>
        /// Reads the lists that GetVoucher fills, so it is meaningful only after GetVoucher has
        /// run.
        /// </summary>
        public static bool myHasLocalFilesFlag => myLocalMainFiles.Count > 0 || myLocalTransactionFiles.Count > 0;

        #endregion

        #region Initialize

        public static async Task InitializeAddVoucherTab(Grid aContentGrid, Label aTitleLabel, int aVoucherId)
        {
            // Kept so that FindControl and the other members can reach this tab's controls later.
            myNewVoucherGrid = aContentGrid;

            // Series, dimensions, accounts and the row template are loaded once per company. The
            // template is saved hidden, and each copy is made visible.
            if (!myIsInitializedFlag)
            {
                // Filled only on the first call; later calls reuse these series.
                myVoucherSeries = await BookKeepingHandler.LoadVoucherSeries();
                FindControl<ComboBox>("NewVoucher_VoucherSeries_ComboBox").ItemsSource = myVoucherSeries;

                Dictionary<int, DimensionResponse> dimensions = await BookKeepingHandler.GetDimensions();
                // A missing result gives an empty list, so slot lookups and searches still work
                // with no dimensions.
                myDimensions = dimensions != null ? dimensions.Values.ToList() : new List<DimensionResponse>();

                // Loads the company's chart into CurrentSession before any row can look an account
                // up.
                await InitializeBookKeepingAccounts();

                Grid rowTemplate = FindControl<Grid>("TransactionRowTemplate");
                rowTemplate.Visibility = Visibility.Hidden;
                // XamlWriter keeps the layout and names but no event handlers, so cloned rows
                // start with no handlers.
                myTransactionRowTemplate = XamlWriter.Save(rowTemplate);

                myIsInitializedFlag = true;
            }

            // No event handlers are attached here; the caller attaches them to every row afterwards.
            myTransactionRows = new List<TransactionRow>();
            // A fresh collection per call. Binding it to the ItemsControl makes every Add and
            // RemoveAt show in the tab, which is why rows must only change on the UI thread.
            myTransactionRowsGrids = new ObservableCollection<Grid>();
            FindControl<ItemsControl>("Transactions_ItemControl").ItemsSource = myTransactionRowsGrids;

            // Replaced on each call, so documents of an earlier voucher do not carry over to the
            // next one.
            myMainDocuments = new ObservableCollection<FileManagerRow>();
            myMainDocument = null;
            ListBox mainDocuments = FindControl<ListBox>("NewVoucher_MainDocuments");
            mainDocuments.DisplayMemberPath = "Name";
            mainDocuments.ItemsSource = myMainDocuments;

            // The same grid is reused for each voucher, so earlier values are cleared before new
            // ones are filled.
            ClearVoucherFields();

            VoucherResponse voucher = null;
            if (aVoucherId > 0)
            {
                // A null response or null Data leaves voucher null, and the tab then opens as a
                // new voucher.
                APIResponse<VoucherResponse> response = await RenlaNia.Methods.Utilities.DoGetByIdAsync(BookKeeping.GetVouchers, aVoucherId);
                voucher = response?.Data;
            }

            // It counts as an update only if the returned voucher has the requested id. Otherwise
            // the tab shows a new voucher, and booking calls AddVoucher.
            if (voucher != null && voucher.Id == aVoucherId)
            {
                myLoadedVoucher = voucher;
                // The title shows series and number joined by a colon, for example A:12.
                aTitleLabel.Content = voucher.VoucherSeries + ":" + voucher.VoucherNumber;
                await FillVoucherFields(voucher);
            }
            else
            {
                myLoadedVoucher = null;
                aTitleLabel.Content = "Ny verifikation";
                // A new voucher starts with one empty row to enter into.
                AddTransactionRow();
            }
        }

        private static void ClearVoucherFields()
        {
            ComboBox seriesBox = FindControl<ComboBox>("NewVoucher_VoucherSeries_ComboBox");
            // SelectedIndex -1 leaves the series box with no selection.
            seriesBox.SelectedIndex = -1;
            FillField("VoucherSerie_TextBox", "");
            FillField("VoucherNumber_TextBox", "");

            FindControl<DatePicker>("NewVoucher_BookkeepDate_DatePicker").SelectedDate = null;
            FindControl<TextBox>("BookkeepDate_TextBox").Text = "";
            // With the date cleared, the placeholder label is shown again.
            FindControl<Label>("NewVoucher_BookkeepDate_Label").Visibility = Visibility.Visible;

            FillField("VoucherText_TextBox", "");
        }

        /// <summary>
        /// Finds a control of the tab by name in the logical tree, which also holds the controls
        /// inside a ScrollViewer whose template is not applied yet (before the tab is first shown).
        /// </summary>
        private static T FindControl<T>(string aName) where T : DependencyObject
        {
            // Returns null when nothing has that name or the found node is not a T. The callers
            // use the result directly, so the names must exist in the tab.
            return LogicalTreeHelper.FindLogicalNode(myNewVoucherGrid, aName) as T;
        }

        private static void FillField(string aName, string aValue)
        {
            TextBox textBox = FindControl<TextBox>(aName);
            // The box is filled through CurrentSession.FillTextBox together with its parent.
            CurrentSession.FillTextBox(textBox.Parent, textBox, aValue);
        }

        private static async Task FillVoucherFields(VoucherResponse aVoucher)
        {
            ComboBox seriesBox = FindControl<ComboBox>("NewVoucher_VoucherSeries_ComboBox");
            // Series are matched by name. If there is no match, or no series have been loaded, the
            // box is left with no selection.
            seriesBox.SelectedItem = myVoucherSeries?.FirstOrDefault(s => s.Name == aVoucher.VoucherSeries);
            FillField("VoucherSerie_TextBox", aVoucher.VoucherSeries);
            FillField("VoucherNumber_TextBox", aVoucher.VoucherNumber);

            // Its SelectedDateChanged writes the date box and hides the date placeholder.
            FindControl<DatePicker>("NewVoucher_BookkeepDate_DatePicker").SelectedDate = aVoucher.Date;

            FillField("VoucherText_TextBox", aVoucher.Description);

            if (aVoucher.Transactions != null)
            {
                foreach (TransactionResponse aTransaction in aVoucher.Transactions)
                {
                    AddTransactionRow();
                    // AddTransactionRow appends, so the new row is the last model in the list.
                    TransactionRow row = myTransactionRows[myTransactionRows.Count - 1];
                    // The model is filled first, because FillTransactionRow reads the row's fields
                    // from it to fill the controls.
                    row.FillTransaction(aTransaction);
                    await FillTransactionRow(row, aTransaction);
                }
            }
            // A voucher without rows still gets one row to enter into.
            if (myTransactionRowsGrids.Count == 0)
            {
                AddTransactionRow();
            }

            // The main document comes first and is marked; the list may repeat it.
            List<int> documentIds = new List<int>();
            if (aVoucher.DocumentId.HasValue && aVoucher.DocumentId.Value > 0)
            {
                documentIds.Add(aVoucher.DocumentId.Value);
            }
            if (aVoucher.DocumentIds != null)
            {
                // Ids of 0 or less are dropped. Ids already collected are skipped, so the main
                // document is not listed twice.
                documentIds.AddRange(aVoucher.DocumentIds.Where(id => id > 0 && !documentIds.Contains(id)));
            }
            if (documentIds.Count > 0)
            {
                // The file system is fetched once here and used to name every document in the
                // loop.
                FileSystemResponse fileSystem = await FileSystemHandler.GetFileSystem();
                foreach (int documentId in documentIds)
                {
                    FileManagerRow document = new FileManagerRow() { Id = documentId.ToString(), Name = FindDocumentName(fileSystem, documentId) };
                    myMainDocuments.Add(document);
                    // The comparison is against a nullable id, so when the voucher has no
                    // DocumentId no entry becomes the main document.
                    if (documentId == aVoucher.DocumentId)
                    {
                        myMainDocument = document;
                    }
                }
            }
        }

        private static async Task FillTransactionRow(TransactionRow aRow, TransactionResponse aTransaction)
        {
            Grid rowGrid = aRow.myGrid;

            TextBox accountNumber = CurrentSession.FindChild<TextBox>(rowGrid, "AccountNumber_TextBox");
            TextBox accountTitle = CurrentSession.FindChild<TextBox>(rowGrid, "AccountTitle_TextBox");
            // The number is always shown. The title is filled only when the number is in the
            // company chart loaded by InitializeBookKeepingAccounts.
            accountNumber.Text = aRow.myAccountNumber;
            if (aRow.myAccountNumber != null && CurrentSession.myCurrentBookKeepingAccounts.ContainsKey(aRow.myAccountNumber))
            {
                accountTitle.Text = CurrentSession.myCurrentBookKeepingAccounts[aRow.myAccountNumber].Description;
            }
            // The overlays are set from the text just written, so a filled account hides its
            // placeholders.
            SetAccountOverlays(rowGrid);

            // Debit is a positive amount, credit a negative one.
            if (aRow.myPrice > 0)
            {
                // "0.00" writes two decimals with the current culture's separator; a price of
                // 1234.5 is shown as 1234.50. A price of 0 fills neither box.
                CurrentSession.FindChild<TextBox>(rowGrid, "Debet_TextBox").Text = aRow.myPrice.ToString("0.00");
            }
            else if (aRow.myPrice < 0)
            {
                CurrentSession.FindChild<TextBox>(rowGrid, "Credit_TextBox").Text = (-aRow.myPrice).ToString("0.00");
            }

            // The row's own text is written through CurrentSession.FillTextBox with the row grid
            // as parent.
            CurrentSession.FillTextBox(rowGrid, CurrentSession.FindChild<TextBox>(rowGrid, "TransactionText_TextBox"), aRow.myTransactionText);

            if (aRow.myDocumentId > 0)
            {
                // The file system is fetched for each row that has a document, and the name falls
                // back to the id when the document is not found.
                FileSystemResponse fileSystem = await FileSystemHandler.GetFileSystem();
                SetTransactionDocument(rowGrid, FindDocumentName(fileSystem, aRow.myDocumentId));
            }

            if (!aRow.myShouldBeAccountedForFlag)
            {
                // Rows the server holds as not counted are shown struck when loaded.
                ShowStruckRow(rowGrid);
            }

            // Dimensions fill the slots 1 to 3 in the order they come.
            int slot = 0;
            foreach (ObjectResponse aDimensionObject in aTransaction.Dimensions ?? new List<ObjectResponse>())
            {
                int dimensionId;
                // Non-numeric dimension ids are skipped and use no slot. Once three slots are
                // filled, the rest are skipped.
                if (slot == 3 || !int.TryParse(aDimensionObject.Dimension, out dimensionId))
                {
                    continue;
                }
                slot++;

                // The cached dimension is used first, and a single dimension is fetched only when
                // it is not in the cache.
                DimensionResponse dimension = myDimensions.FirstOrDefault(d => d.Id == dimensionId) ?? await BookKeepingHandler.GetDimension(dimensionId);
                // When the object cannot be fetched, the object given in the transaction is used
                // instead.
                ObjectResponse anObject = await BookKeepingHandler.GetObject(dimensionId, aDimensionObject.Id) ?? aDimensionObject;

                ComboBox primaryBox = CurrentSession.FindChild<ComboBox>(rowGrid, "NewVoucher_DimensionPrimary_ComboBox_" + slot);
                primaryBox.ItemsSource = myDimensions;
                primaryBox.SelectedItem = dimension;
                CurrentSession.FindChild<TextBox>(rowGrid, "NewVoucher_DimensionPrimary_TextBox_" + slot).Text = dimension.Name;

                ComboBox secondaryBox = CurrentSession.FindChild<ComboBox>(rowGrid, "NewVoucher_DimensionSecondary_ComboBox_" + slot);
                // A copy of the list is given, so the box does not share the list that GetObjects
                // returned.
                secondaryBox.ItemsSource = new List<ObjectResponse>(await BookKeepingHandler.GetObjects(dimensionId));
                secondaryBox.SelectedItem = anObject;
                CurrentSession.FindChild<TextBox>(rowGrid, "NewVoucher_DimensionSecondary_TextBox_" + slot).Text = anObject.Name + " - " + anObject.Description;

                // Both boxes of this slot are shown, and the primary box of the next slot is shown
                // so another dimension can be added. For example, dimensions "1", "x" and "2" fill
                // slots 1 and 2 and show the primary box of slot 3.
                HideShowDimensionComboBox(Visibility.Visible, rowGrid, slot, true);
                HideShowDimensionComboBox(Visibility.Visible, rowGrid, slot, false);
                if (slot < 3)
                {
                    HideShowDimensionComboBox(Visibility.Visible, rowGrid, slot + 1, true);
                }

                // The key is the slot number as a string, for example "2". GetVoucher sends these
                // values as the row's dimensions, and FindDimensionComboBox removes the key when
                // the slot's dimension changes.
                aRow.myDimensions[slot.ToString()] = new ObjectRequest(anObject);
            }
        }

        private static string FindDocumentName(FileSystemResponse aFileSystem, int aDocumentId)
        {
            // Documents are looked up by id as a string. Company documents are checked before user
            // documents, and an id found in neither is returned as the name.
            string key = aDocumentId.ToString();
            if (aFileSystem?.CompanyDocuments != null && aFileSystem.CompanyDocuments.ContainsKey(key))
            {
                return aFileSystem.CompanyDocuments[key].Name;
            }
            if (aFileSystem?.UserDocuments != null && aFileSystem.UserDocuments.ContainsKey(key))
            {
                return aFileSystem.UserDocuments[key].Name;
            }
            return key;
        }

        #endregion

        #region Transaction rows

        public static Grid AddTransactionRow()
        {
            // Each row is a new copy parsed from the saved template markup, with no handlers
            // attached.
            Grid rowGrid = CurrentSession.Clone<Grid>(myTransactionRowTemplate);
            // Count is read before the row is added, so it is the new row's index; the index in the
            // name is what FindIdFromName gives back to the handlers.
            int index = myTransactionRowsGrids.Count;
            // The index is added to the template's name; the third row, for example, ends in "_2".
            rowGrid.Name = rowGrid.Name + "_" + index;
            rowGrid.Visibility = Visibility.Visible;
            // Even indexes get the darker gray and odd ones the lighter, which gives the striped
            // rows.
            SetRowBackground(rowGrid, index);

            myTransactionRows.Add(new TransactionRow() { myGrid = rowGrid });
            myTransactionRowsGrids.Add(rowGrid);
            return rowGrid;
        }

        public static void RemoveTransactionRow(int anIndex)
        {
            // anIndex must be a valid row index, the same one used for both lists.
            TransactionRow row = myTransactionRows[anIndex];
            // A booked row is struck and sent with a negative status instead, so the server keeps
            // it as not counted.
            if (row.myId > 0)
            {
                row.myShouldBeAccountedForFlag = false;
                ShowStruckRow(row.myGrid);
                return;
            }

            // Rows and models are removed at the same index; the remaining rows are renamed and
            // restriped to keep the indexes continuous.
            myTransactionRowsGrids.RemoveAt(anIndex);
            myTransactionRows.RemoveAt(anIndex);
            for (int i = 0; i < myTransactionRowsGrids.Count; i++)
            {
                Grid rowGrid = myTransactionRowsGrids[i];
                // Only the part after the last underscore is replaced. After removing row 1 of
                // rows named ..._0, ..._1 and ..._2, the last row is renamed ..._1 and restriped
                // as odd.
                rowGrid.Name = rowGrid.Name.Substring(0, rowGrid.Name.LastIndexOf('_') + 1) + i;
                SetRowBackground(rowGrid, i);
            }
        }

        /// <summary>
        /// The account overlays show only over an empty number or name box.
        /// </summary>
        public static void SetAccountOverlays(Grid aRow)
        {
            TextBox accountNumber = CurrentSession.FindChild<TextBox>(aRow, "AccountNumber_TextBox");
            TextBox accountTitle = CurrentSession.FindChild<TextBox>(aRow, "AccountTitle_TextBox");
            // The overlay is visible while the box is empty or null and hidden once it has any
            // text.
            CurrentSession.FindChild<Label>(aRow, "NewVoucher_TransactionRow_AccountOverlay").Visibility =
                string.IsNullOrEmpty(accountNumber.Text) ? Visibility.Visible : Visibility.Hidden;
            CurrentSession.FindChild<Label>(aRow, "NewVoucher_TransactionRow_AccountDescriptionOverlay").Visibility =
                string.IsNullOrEmpty(accountTitle.Text) ? Visibility.Visible : Visibility.Hidden;
        }

        public static void SetRowBackground(Grid aRow, int anIndex)
        {
            SolidColorBrush rowColor = new SolidColorBrush();
            // Odd indexes get the light gray and even ones the darker gray.
            if (anIndex % 2 != 0)
            {
                rowColor.Color = Color.FromRgb(219, 219, 219);//Light gray
            }
            else
            {
                rowColor.Color = Color.FromRgb(204, 204, 204);//gray
            }
            aRow.Background = rowColor;
        }

        private static void ShowStruckRow(Grid aRow)
        {
            // Each part is looked up by name and skipped if the row does not have it.
            System.Windows.Shapes.Rectangle blocker = CurrentSession.FindChild<System.Windows.Shapes.Rectangle>(aRow, "NewVoucher_BlockerStriked_Rectangle");
            if (blocker != null)
            {
                blocker.Visibility = Visibility.Visible;
            }
            Separator strike = CurrentSession.FindChild<Separator>(aRow, "NewVoucher_RemovedTransaction_Separator");
            if (strike != null)
            {
                strike.Visibility = Visibility.Visible;
            }
        }

        public static void SetTransactionDocument(Grid aRow, string aName)
        {
            // An empty or null name clears the label and hides the remove image.
            CurrentSession.FindChild<Label>(aRow, "TransactionDocumentPath_Label").Content = aName;
            Image removeImage = CurrentSession.FindChild<Image>(aRow, "TransactionDocumentRemove_Image");
            if (removeImage != null)
            {
                removeImage.Visibility = string.IsNullOrEmpty(aName) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        public static void AddLocalMainDocuments(IEnumerable<string> somePaths)
        {
            foreach (string aPath in somePaths)
            {
                // Paths are not checked here. An unreadable file is reported by UploadLocalFile
                // when the voucher is saved.
                myMainDocuments.Add(new FileManagerRow() { Id = null, Name = Path.GetFileName(aPath), Description = aPath });
            }
        }

        /// <summary>
        /// Debit is the sum of the positive amounts and credit that of the negative ones, given as
        /// a positive number. Struck rows are not counted.
        /// </summary>
        public static (decimal TotalDebet, decimal TotalCredit) CalculateTotalDebetCredit()
        {
            decimal totalDebet = 0M;
            decimal totalCredit = 0M;
            // Before InitializeAddVoucherTab has run there are no rows, and both totals are 0.
            if (myTransactionRows == null)
            {
                return (totalDebet, totalCredit);
            }
            foreach (TransactionRow row in myTransactionRows)
            {
                if (!row.myShouldBeAccountedForFlag)
                {
                    continue;
                }
                // A price of 0 goes to the credit branch and adds nothing. Rows of 100, -60 and
                // -40 give (100, 100).
                if (row.myPrice > 0)
                {
                    totalDebet += row.myPrice;
                }
                else
                {
                    totalCredit -= row.myPrice;
                }
            }
            return (totalDebet, totalCredit);
        }

        #endregion

        #region BookKeepingAccount accounting

        public static async Task InitializeBookKeepingAccounts()
        {
            // Replaces the whole company chart in CurrentSession with the accounts just fetched.
            CurrentSession.myCurrentBookKeepingAccounts = ToAccountDictionary(await RenlaNia.Methods.Utilities.DoGetAsync(BookKeeping.GetAccounts, "", "", ""));
        }

        public static async Task FetchStandardAccounts()
        {
            // After this call the standard accounts are never null, because a failed fetch still
            // yields an empty dictionary.
            CurrentSession.myCurrentStandardAccounts = ToAccountDictionary(await RenlaNia.Methods.Utilities.DoGetAsync(BookKeeping.GetStandardAccounts));
        }

        /// <summary>
        /// Accounts are keyed by their number (Name); for a duplicate the first one is kept. A
        /// failed fetch leaves an empty dictionary, never null.
        /// </summary>
        private static Dictionary<string, ObjectResponse> ToAccountDictionary(APIResponse<List<ObjectResponse>> aResponse)
        {
            Dictionary<string, ObjectResponse> accounts = new Dictionary<string, ObjectResponse>();
            if (aResponse != null && aResponse.Data != null)
            {
                foreach (ObjectResponse account in aResponse.Data)
                {
                    // Accounts without a number are skipped, since a null key cannot be stored.
                    if (account.Name != null && !accounts.ContainsKey(account.Name))
                    {
                        accounts.Add(account.Name, account);
                    }
                }
            }
            return accounts;
        }

        public static List<ObjectResponse> GetStandardAccounts(string aSearchString)
        {
            List<ObjectResponse> aNewList = new List<ObjectResponse>();
            if (CurrentSession.myCurrentStandardAccounts == null)
            {
                return aNewList;
            }
            // Matching ignores case: the number must start with the search and the description
            // must contain it. A search of 19 finds 1930, and an empty search matches every
            // account.
            string search = (aSearchString ?? "").ToUpper();
            foreach (ObjectResponse account in CurrentSession.myCurrentStandardAccounts.Values)
            {
                if ((account.Name ?? "").ToUpper().StartsWith(search) || (account.Description ?? "").ToUpper().Contains(search))
                {
                    aNewList.Add(account);
                }
            }
            return aNewList;
        }

        /// <summary>
        /// Adds a standard account to the company's accounts in this client only; the server adds
        /// it to the chart when a voucher uses it.
        /// </summary>
        public static void AddBookKeepingAccount(ObjectResponse anAccount)
        {
            // A number already in the chart is left as it was, so adding it twice changes nothing.
            if (!CurrentSession.myCurrentBookKeepingAccounts.ContainsKey(anAccount.Name))
            {
                CurrentSession.myCurrentBookKeepingAccounts.Add(anAccount.Name, anAccount);
            }
        }

        public static async Task FillFromStandardAccounts(TextBox anAccountNumberTextBox, TextBox anAccountTitleTextBox)
        {
            if (CurrentSession.myCurrentStandardAccounts == null)
            {
                // Fetched only on first use. ToAccountDictionary never returns null, so the lookup
                // below is valid even when the fetch fails.
                await FetchStandardAccounts();
            }
            // The title is filled only for an exact number match. With no match, the title box
            // keeps its text.
            if (CurrentSession.myCurrentStandardAccounts.ContainsKey(anAccountNumberTextBox.Text))
            {
                anAccountTitleTextBox.Text = CurrentSession.myCurrentStandardAccounts[anAccountNumberTextBox.Text].Description;
            }
        }

        public static bool FindBookKeepingAccount(Grid aRow, string aSearchString, bool isDescriptionSearch = false)
        {
            // The search runs on the company accounts through CurrentSession.
            List<ObjectResponse> accounts = CurrentSession.FindBookKeepingAccounts(aSearchString, isDescriptionSearch);

            ComboBox accountCB = CurrentSession.FindChild<ComboBox>(aRow, "NewVoucher_Account_ComboBox");
            // The drop-down is filled and opened only for 1 to 200 matches. With none or more than
            // 200, it stays closed and keeps its previous items.
            if (accounts.Count <= 200 && accounts.Count > 0)
            {
                accountCB.ItemsSource = accounts;
                accountCB.IsDropDownOpen = true;
                accountCB.SelectedIndex = -1;
            }
            else
            {
                accountCB.IsDropDownOpen = false;
            }

            TextBox accountDescription = CurrentSession.FindChild<TextBox>(aRow, "AccountTitle_TextBox");
            TextBox account = CurrentSession.FindChild<TextBox>(aRow, "AccountNumber_TextBox");
            // Two results are one account and the "BAS" row, so the account is filled in. A number
            // search must also be exactly four characters long.
            if (accounts.Count == 2)
            {
                // For example, 1930 with two results fills the row and returns true, while 193
                // with two results does neither and clears nothing.
                if (aSearchString.Length == 4 || isDescriptionSearch)
                {
                    accountCB.IsDropDownOpen = false;
                    account.Text = accounts[0].Name;
                    accountDescription.Text = accounts[0].Description;
                    return true;
                }
            }
            else if (isDescriptionSearch)
            {
                // A failed description search clears the number, and a failed number search clears
                // the title, so the row never pairs a number with a name from another account.
                account.Text = "";
            }
            else
            {
                accountDescription.Text = "";
            }

            return false;
        }

        #endregion

        #region Dimensions

        public static TextBox HideShowDimensionComboBox(Visibility aVisibility, Grid aParent, int aSlot, bool isPrimary)
        {
            string kind = isPrimary ? "Primary" : "Secondary";
            // Control names are built from kind and slot, for example
            // NewVoucher_DimensionSecondary_ComboBox_2.
            ComboBox comboBox = CurrentSession.FindChild<ComboBox>(aParent, "NewVoucher_Dimension" + kind + "_ComboBox_" + aSlot);
            TextBox textBox = CurrentSession.FindChild<TextBox>(aParent, "NewVoucher_Dimension" + kind + "_TextBox_" + aSlot);
            Label label = CurrentSession.FindChild<Label>(aParent, "NewVoucher_Dimension" + kind + "_Label_" + aSlot);
            // Any control the row lacks is skipped. The returned text box may be null.
            if (comboBox != null)
            {
                comboBox.Visibility = aVisibility;
            }
            if (textBox != null)
            {
                textBox.Visibility = aVisibility;
            }
            if (label != null)
            {
                label.Visibility = aVisibility;
            }
            return textBox;
        }

        /// <summary>
        /// With isDimensionId, the secondary box of the slot gets the objects of the chosen
        /// dimension and any object chosen earlier in the slot is dropped. An object choice
        /// (isDimensionId false) needs nothing more here.
        /// </summary>
        public static async Task FindDimensionComboBox(string anId, int aSlot, int aTransactionId, bool isDimensionId)
        {
            if (!isDimensionId)
            {
                return;
            }
            // aTransactionId is the row index shared by the grid and model lists.
            Grid rowGrid = myTransactionRowsGrids[aTransactionId];
            List<ObjectResponse> objects = await BookKeepingHandler.GetObjects(anId);

            ComboBox secondaryBox = CurrentSession.FindChild<ComboBox>(rowGrid, "NewVoucher_DimensionSecondary_ComboBox_" + aSlot);
            // A null result leaves the secondary box with an empty list.
            secondaryBox.ItemsSource = objects != null ? new List<ObjectResponse>(objects) : new List<ObjectResponse>();
            CurrentSession.FindChild<TextBox>(rowGrid, "NewVoucher_DimensionSecondary_TextBox_" + aSlot).Text = "";
            // Removing the slot's object keeps GetVoucher from sending an object that belongs to
            // the dimension chosen before.
            myTransactionRows[aTransactionId].myDimensions.Remove(aSlot.ToString());
        }

        public static void FindDimension(TextBox aPrimaryTextBox)
        {
            // The slot number is read from the box's name.
            int slot = CurrentSession.FindIdFromName(aPrimaryTextBox.Name);
            ComboBox primaryBox = CurrentSession.FindChild<ComboBox>(aPrimaryTextBox.Parent, "NewVoucher_DimensionPrimary_ComboBox_" + slot);
            List<DimensionResponse> found = CurrentSession.SearchDimensions(aPrimaryTextBox.Text, myDimensions);
            primaryBox.ItemsSource = found;
            // A single match is selected, and its SelectionChanged handler does the rest.
            if (found.Count == 1)
            {
                primaryBox.SelectedIndex = 0;
            }
            else if (found.Count > 0)
            {
                // With several matches the list is opened for a choice. With none, the box gets
                // the empty list and stays closed.
                primaryBox.IsDropDownOpen = true;
            }
        }

        public static async void FindSecondaryDimension(TextBox aSecondaryTextBox, bool selectSingleMatch)
        {
            int slot = CurrentSession.FindIdFromName(aSecondaryTextBox.Name);
            ComboBox primaryBox = CurrentSession.FindChild<ComboBox>(aSecondaryTextBox.Parent, "NewVoucher_DimensionPrimary_ComboBox_" + slot);
            ComboBox secondaryBox = CurrentSession.FindChild<ComboBox>(aSecondaryTextBox.Parent, "NewVoucher_DimensionSecondary_ComboBox_" + slot);
            // Objects can only be searched once a dimension is chosen in the same slot; otherwise
            // nothing happens.
            DimensionResponse dimension = primaryBox.SelectedItem as DimensionResponse;
            if (dimension == null)
            {
                return;
            }

            List<ObjectResponse> objects = await BookKeepingHandler.GetObjects(dimension.Id);
            List<ObjectResponse> found = CurrentSession.SearchDimensions(aSecondaryTextBox.Text, objects ?? new List<ObjectResponse>());
            secondaryBox.ItemsSource = found;
            // When selectSingleMatch is false, even a single match only opens the list and is not
            // selected.
            if (found.Count == 1 && selectSingleMatch)
            {
                secondaryBox.SelectedIndex = 0;
            }
            else if (found.Count > 0)
            {
                secondaryBox.IsDropDownOpen = true;
            }
        }

        #endregion

        #region Book/Update

        public static VoucherRequest GetVoucher()
        {
            VoucherRequest aRequest = new VoucherRequest();
            // The local file notes are reset on each call, so they always match the request
            // returned last. SaveUpdateVoucher must be given that request.
            myLocalTransactionFiles = new Dictionary<TransactionRequest, string>();
            myLocalMainFiles = new List<string>();
            myLocalMainFile = null;

            // An update keeps the series and number of the loaded voucher.
            if (myIsUpdatingVoucher)
            {
                // InitializeAddVoucherTab loads a voucher only when its id equals the positive id
                // asked for, so Id has a value here.
                aRequest.Id = myLoadedVoucher.Id.Value;
                aRequest.VoucherSeries = myLoadedVoucher.VoucherSeries;
                int number = 0;
                // A voucher number that is not numeric is sent as 0.
                int.TryParse(myLoadedVoucher.VoucherNumber, out number);
                aRequest.VoucherNumber = number;
            }
            else
            {
                // For a new voucher the series comes from the box; with none selected it stays
                // empty, and validation reports it.
                VoucherSeriesResponse series = FindControl<ComboBox>("NewVoucher_VoucherSeries_ComboBox").SelectedItem as VoucherSeriesResponse;
                if (series != null)
                {
                    aRequest.VoucherSeries = series.Name;
                }
            }

            DatePicker datePicker = FindControl<DatePicker>("NewVoucher_BookkeepDate_DatePicker");
            if (datePicker.SelectedDate.HasValue)
            {
                // With no date picked the request keeps its default date, and ValidateVoucher
                // reports it as missing.
                aRequest.Date = datePicker.SelectedDate.Value;
            }

            aRequest.Description = FindControl<TextBox>("VoucherText_TextBox").Text;

            // Rows with neither account nor amount are left out. Struck rows are only sent if they
            // were booked before, with a negative status.
            aRequest.Transactions = new List<TransactionRequest>();
            foreach (TransactionRow row in myTransactionRows)
            {
                // A struck row never booked is only removed from the voucher, so it is not sent.
                if (!row.myShouldBeAccountedForFlag && row.myId == 0)
                {
                    continue;
                }
                // A row that was booked before is always sent, even when it is empty.
                if (string.IsNullOrEmpty(row.myAccountNumber) && row.myPrice == 0 && row.myId == 0)
                {
                    continue;
                }

                TransactionRequest transaction = new TransactionRequest()
                {
                    Id = row.myId,
                    AccountNumber = row.myAccountNumber,
                    Description = row.myTransactionText,
                    Dimensions = row.myDimensions.Values.ToList(),
                    Amount = row.myPrice,
                    Status = row.myShouldBeAccountedForFlag ? 0 : -1
                };
                // A stored document wins over a local file, and a local file is only noted here,
                // to be uploaded when saving.
                if (row.myDocumentId > 0)
                {
                    transaction.DocumentId = row.myDocumentId;
                }
                else if (!string.IsNullOrEmpty(row.myFile))
                {
                    // The transaction object itself is the key, so UploadLocalFiles sets
                    // DocumentId on the same object that is in the request.
                    myLocalTransactionFiles.Add(transaction, row.myFile);
                }
                aRequest.Transactions.Add(transaction);
            }

            aRequest.DocumentIds = new List<int>();
            foreach (FileManagerRow document in myMainDocuments)
            {
                // A null Id marks a file from the computer, whose path is in Description.
                if (document.Id == null)
                {
                    myLocalMainFiles.Add(document.Description);
                    if (document == myMainDocument)
                    {
                        myLocalMainFile = document.Description;
                    }
                    continue;
                }
                // Ids are parsed as integers; documents loaded from a voucher carry the numeric id
                // as a string.
                int documentId = int.Parse(document.Id);
                aRequest.DocumentIds.Add(documentId);
                if (document == myMainDocument)
                {
                    aRequest.DocumentId = documentId;
                }
            }

            return aRequest;
        }

        private static bool ValidateVoucher(ref VoucherRequest request, ref List<string> someErrors)
        {
            bool isValid = true;

            if (String.IsNullOrEmpty(request.VoucherSeries))
            {
                isValid = false;
                // Each failed check adds its own message and keeps checking, so the user sees
                // every problem at once.
                someErrors.Add("Välj en verifikationsserie");
            }

            // A date equal to DateTime.MinValue counts as not entered.
            if (request.Date == DateTime.MinValue)
            {
                isValid = false;
                someErrors.Add("Ange ett bokföringsdatum");
            }

            // Only rows with a status of 0 or more are checked; struck rows sent with -1 are
            // ignored.
            List<TransactionRequest> counted = request.Transactions.Where(t => t.Status >= 0).ToList();
            if (counted.Any(t => String.IsNullOrEmpty(t.AccountNumber)))
            {
                isValid = false;
                someErrors.Add("Ange ett konto på varje rad med belopp");
            }
            // At least one counted row must have both an account and an amount other than 0.
            if (!counted.Any(t => !String.IsNullOrEmpty(t.AccountNumber) && t.Amount != 0))
            {
                isValid = false;
                someErrors.Add("Ange minst en rad med konto och belopp");
            }

            // Debit is positive and credit negative, so a balanced voucher sums to 0.
            decimal debet = counted.Where(t => t.Amount > 0).Sum(t => t.Amount);
            decimal credit = -counted.Where(t => t.Amount < 0).Sum(t => t.Amount);
            // Amounts 100 and -60 give debit 100 and credit 60 and fail. A voucher of only zero
            // amounts fails because debit is 0.
            if (debet != credit || debet == 0)
            {
                isValid = false;
                someErrors.Add("Debet och kredit måste vara lika och större än 0");
            }

            return isValid;
        }

        /// <summary>
        /// Files from the computer are uploaded to the voucher documents folder, and their document
        /// ids go into the request: a row's file as its DocumentId, the voucher's files in
        /// DocumentIds (and DocumentId for the main one).
        /// </summary>
        private static bool UploadLocalFiles(VoucherRequest request, ref List<string> someErrors)
        {
            foreach (KeyValuePair<TransactionRequest, string> pair in myLocalTransactionFiles)
            {
                // Any failed upload stops at once with its error, and the request is then not
                // sent.
                int? documentId = UploadLocalFile(pair.Value, ref someErrors);
                if (documentId == null)
                {
                    return false;
                }
                pair.Key.DocumentId = documentId;
            }
            foreach (string aPath in myLocalMainFiles)
            {
                int? documentId = UploadLocalFile(aPath, ref someErrors);
                if (documentId == null)
                {
                    return false;
                }
                // Uploaded ids are added after those of stored documents, in the order the files
                // were listed.
                request.DocumentIds.Add(documentId.Value);
                // The main file is matched by its full path.
                if (aPath == myLocalMainFile)
                {
                    request.DocumentId = documentId.Value;
                }
            }
            return true;
        }

        private static int? UploadLocalFile(string aPath, ref List<string> someErrors)
        {
            FileRequest file = new FileRequest() { Name = Path.GetFileName(aPath) };
            try
            {
                // The whole file is read into memory and sent as Base64. A read failure reported
                // as IOException adds an error and returns null.
                file.Data = Convert.ToBase64String(File.ReadAllBytes(aPath));
            }
            catch (IOException)
            {
                someErrors.Add("Filen " + aPath + " kunde inte läsas");
                return null;
            }

            // Every file goes to the voucher documents folder in a separate request for just that
            // one file.
            FileUploadRequests uploadRequest = new FileUploadRequests()
            {
                Files = new List<FileRequest>() { file },
                ParentDocument = DocumentType.VoucherDocumentsFolder,
                Login = CurrentSession.myLoginRequest
            };
            APIResponse<FileUploadResponse> response = FileSystem.UploadFiles(uploadRequest, CurrentSession.myCurrentUserEmail);
            // The upload counts as failed when there is no response, no errors list, any error, or
            // no file returned. The server's messages are then added after this one.
            if (response == null || response.Errors == null || response.Errors.Count > 0 || response.Data?.Files == null || response.Data.Files.Count == 0)
            {
                someErrors.Add("Filen " + file.Name + " kunde inte laddas upp");
                if (response?.Errors != null)
                {
                    someErrors.AddRange(response.Errors.Select(e => e.Message));
                }
                return null;
            }
            // The id of the one uploaded file is the document id put in the request.
            return response.Data.Files[0].Id;
        }

        /// <summary>
        /// Runs on a worker thread: it validates the request, uploads files from the computer and
        /// then books it (AddVoucher) or, for a loaded voucher, updates it (UpdateVoucher).
        /// </summary>
        public static APIResponse<VoucherResponse> SaveUpdateVoucher(VoucherRequest request)
        {
            List<string> someErrors = new List<string>();
            APIResponse<VoucherResponse> voucherResponse = new APIResponse<VoucherResponse>();
            // The && makes uploading happen only after validation succeeds, so no file is uploaded
            // for a voucher that will not be sent.
            if (ValidateVoucher(ref request, ref someErrors) && UploadLocalFiles(request, ref someErrors))
            {
                // The choice rests on the voucher loaded by InitializeAddVoucherTab, which
                // GetVoucher also used to set the request's id.
                if (myIsUpdatingVoucher)
                {
                    voucherResponse = BookKeeping.UpdateVoucher(request, CurrentSession.myCurrentUserEmail);
                }
                else
                {
                    voucherResponse = BookKeeping.AddVoucher(request, CurrentSession.myCurrentUserEmail);
                }
            }
            else if (someErrors.Count > 0 && voucherResponse.Errors == null)
            {
                // On a failed check or upload, the returned response carries only the collected
                // messages, each as one error.
                voucherResponse.Errors = new List<ErrorResponse>();
                foreach (string someError in someErrors)
                {
                    ErrorResponse error = new ErrorResponse();
                    error.Message = someError;
                    voucherResponse.Errors.Add(error);
                }
            }

            return voucherResponse;
        }

        #endregion
    }
}
