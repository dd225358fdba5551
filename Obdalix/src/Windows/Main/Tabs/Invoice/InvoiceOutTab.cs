/*
 * Keeps the outgoing-invoice list, the invoice journal and the new-invoice form as static state
 * behind a WPF tab. InitializeListInvoice saves the row template and must run first, since
 * Reinitialize clears collections that it creates. Reinitialize then loads invoices and draws one
 * cloned Grid per invoice into myItemsOC, in the same order as myItems. FindItems and
 * GetNextItemsChunk copy those grids into myItemsSearchOC, up to fifty at a time, and restripe the
 * backgrounds by displayed position. InitializeInvoiceOut fills the form from an existing Created
 * invoice or a fresh one, and draws article rows from a second template; SendInvoice then submits
 * myNewInvoice.
 */
using Obdalix.Handlers;
using Obdalix.Models;
using Obdalix.Models.Invoice;
using Obdalix.Utilities;
using Newtonsoft.Json;
using RenlaNia.Enums;
using RenlaNia.Methods;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace Obdalix.Windows.Main.Tabs.Invoice
{
    static class InvoiceOutTab
    {
        #region Properties
        /// <summary>
        /// Set only after the row template has been saved and the list collections created.
        /// </summary>
        public static bool myIsInitializedFlag = false;
        /// <summary>
        /// Invoices in list order; positions in this list are shared with myItemsOC and
        /// myLatestFoundIndexes.
        /// </summary>
        public static List<Models.Invoice.InvoiceItem> myItems { get; set; }
        /// <summary>
        /// Holds one drawn Grid per invoice, index-parallel to myItems. FindItems and
        /// GetNextItemsChunk look rows up here by myItems index, so both lists have to be rebuilt
        /// together.
        /// </summary>
        public static ObservableCollection<Grid> myItemsOC { get; set; }
        /// <summary>
        /// The rows handed back to callers: a prefix of either the full list or the search hits,
        /// grown chunk by chunk.
        /// </summary>
        public static ObservableCollection<Grid> myItemsSearchOC { get; set; }

        public static string myItemTemplate { get; set; }
        public static bool myIsShowingAllItems { get; set; }
        /// <summary>
        /// Total number of rows the current filter matches, not the number already in
        /// myItemsSearchOC.
        /// </summary>
        public static int myFilteredItemsCount { get; set; }
        /// <summary>
        /// Chunk size for both the first page of a search and each later page.
        /// </summary>
        private static int myMaxNumberOfNextItems = 50;
        /// <summary>
        /// Positions in myItems of the latest search hits, in list order; empty means no filter is
        /// in effect.
        /// </summary>
        public static List<int> myLatestFoundIndexes;

        /// <summary>
        /// Id of the invoice that DownloadSentInvoicePDF acts on, so it has to be set before that
        /// call.
        /// </summary>
        public static int mySelectedRowId { get; set; }
        #endregion

        public static async Task InitializeListInvoice(Grid anItemTemplate)
        {
            myItems = new List<Models.Invoice.InvoiceItem>();
            myItemsOC = new ObservableCollection<Grid>();
            myItemsSearchOC = new ObservableCollection<Grid>();
            myLatestFoundIndexes = new List<int>();

            // The template is kept as a XAML string so that CurrentSession.Clone can make each row
            // an independent copy.
            myItemTemplate = XamlWriter.Save(anItemTemplate);
            myIsInitializedFlag = true;

            await Reinitialize();
        }

        /// <summary>
        /// Clears every displayed collection before drawing, so old grids cannot sit beside new
        /// ones and break the index pairing with myItems. The server is queried only when nothing
        /// is cached or forceFetch is set; otherwise the cached items are redrawn.
        /// </summary>
        public static async Task Reinitialize(bool forceFetch = false)
        {
            myItemsOC.Clear();
            myItemsSearchOC.Clear();
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;

            if (myItems == null)
            {
                myItems = new List<Models.Invoice.InvoiceItem>();
            }
            if (myItems.Count == 0 | forceFetch)
            {
                myItems = new List<Models.Invoice.InvoiceItem>();
                var erInvoices = await InvoiceHandler.GetInvoicesOutList(forceFetch);
                erInvoices.Reverse();
                foreach (InvoiceResponse response in erInvoices)
                {
                    myItems.Add(new Models.Invoice.InvoiceItem(response));
                }
            }
            // Reset here so the count covers the whole list until a search narrows it.
            myFilteredItemsCount = myItems.Count();
            // Only myItemsOC is filled; myItemsSearchOC stays empty until FindItems or
            // GetNextItemsChunk adds rows.
            DrawItemsList();
        }

        private static void DrawItemsList()
        {
            int erIndex = 0;
            foreach (Models.Invoice.InvoiceItem item in myItems)
            {
                myItemsOC.Add(DrawItem(item, erIndex));
                erIndex++;
            }
        }

        private static Grid DrawItem(Models.Invoice.InvoiceItem anItem, int anIndex)
        {
            // The grid is also stored on the item, so RedrawItemRow can reach it through myItems.
            anItem.myGrid = CurrentSession.Clone<Grid>(myItemTemplate);
            // The index suffix gives each clone of the template a distinct name.
            anItem.myGrid.Name = anItem.myGrid.Name + "_" + anIndex;
            anItem.myGrid.Visibility = System.Windows.Visibility.Visible;

            SolidColorBrush erRed = Brushes.Red;
            bool erIsOverdue = false;
            Label erLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceOutListItem_StatusTitle_Label", false);
            if(erLabel != null)
            {
                string erText = anItem.GetInvoiceStatusString();
                // These comparisons rely on the enum order. Paid and every later status are green,
                // and statuses from PartlyPaid up to Paid are orange. Created is grey, and anything
                // else is red.
                if(anItem.SentStatus >= SentInvoiceStatus.Paid)
                {
                    erLabel.Foreground = Brushes.Green;
                }
                else if(anItem.SentStatus >= SentInvoiceStatus.PartlyPaid)
                {
                    erLabel.Foreground = new SolidColorBrush { Color = Color.FromRgb(254, 128, 13) };
                }
                else if (anItem.SentStatus == SentInvoiceStatus.Created)
                {
                    erLabel.Foreground = new SolidColorBrush(Color.FromRgb(170, 170, 170));
                }
                else
                {
                    erLabel.Foreground = Brushes.Red;
                }
                erLabel.Content = erText;
                erLabel.ToolTip = erText;
                // An item counts as overdue when it is before Paid in the enum order and due
                // before the current local time. This is only worked out when the status label
                // exists.
                if(anItem.SentStatus < SentInvoiceStatus.Paid && anItem.DueDate < DateTime.Now)
                {
                    erIsOverdue = true;
                }
            }
            CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceOutListItem_RowId", false).Content = anItem.Id;
            // Overdue rows paint the invoice number, number, name and amount labels red; any label
            // that is not found is skipped.
            Label erItem = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceOutListItem_InvoiceNumberTitle_Label", false);
            if (erItem != null)
            {
                erItem.Content = anItem.InvoiceNumber;
                if(erIsOverdue)
                {
                    erItem.Foreground = erRed;
                }
            }
            erItem = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceOutListItem_NumberTitle_Label", false);
            if (erItem != null)
            {
                erItem.Content = anItem.Number;
                if (erIsOverdue)
                {
                    erItem.Foreground = erRed;
                }
            }
            erItem = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceOutListItem_NameTitle_Label", false);
            if (erItem != null)
            {
                erItem.Content = anItem.Name;
                if (erIsOverdue)
                {
                    erItem.Foreground = erRed;
                }
            }
            erItem = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceOutListItem_AmountTitle_Label", false);
            if (erItem != null)
            {
                // "C" formats with the current culture's currency symbol and separators.
                erItem.Content = anItem.Amount.ToString("C");
                if (erIsOverdue)
                {
                    erItem.Foreground = erRed;
                }
            }

            // Even indexes get the darker grey 204 and odd ones the lighter 219, which gives
            // striped rows; RedrawItemRow and the article rows use the same pair.
            SolidColorBrush erSColor = new SolidColorBrush();
            if (anIndex % 2 != 0)
            {
                erSColor.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                erSColor.Color = Color.FromRgb(204, 204, 204);
            }
            anItem.myGrid.Background = erSColor;

            return anItem.myGrid;
        }

        /// <summary>
        /// Rebuilds the returned collection from scratch. With text, only items whose SearchMe
        /// matches are used; without text, the full list is used. Either way at most the first 50
        /// rows are added, and the rest wait for GetNextItemsChunk.
        /// </summary>
        public static ObservableCollection<Grid> FindItems(string aSearchString)
        {
            myItemsSearchOC.Clear();
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;
            if (!String.IsNullOrEmpty(aSearchString))
            {
                int erFoundIndex = -1;
                // erFoundIndex counts every item, matched or not, so it is the item's position in
                // both myItems and myItemsOC.
                foreach(var erItem in myItems)
                {
                    erFoundIndex++;
                    if(erItem.SearchMe(aSearchString))
                    {
                        myLatestFoundIndexes.Add(erFoundIndex);
                    }
                }
                int erNewFoundIndex = -1;
                foreach(var erItemIndex in myLatestFoundIndexes)
                {
                    erNewFoundIndex++;
                    if(erNewFoundIndex >= myMaxNumberOfNextItems)
                    {
                        break;
                    }
                    // Stripes follow the position among the hits, not in the full list: a hit at
                    // myItems index 7 that is shown first gets index 0 and the darker grey.
                    RedrawItemRow(erItemIndex, erNewFoundIndex);
                    myItemsSearchOC.Add(myItemsOC[erItemIndex]);
                }
                myFilteredItemsCount = myLatestFoundIndexes.Count();
                // A search with no hits has no further chunks to page in.
                myIsShowingAllItems = myLatestFoundIndexes.Count == 0;

            }
            else
            {
                // An empty search leaves myLatestFoundIndexes empty, so later chunks come from the
                // unfiltered list.
                int erNewFoundIndex = -1;
                foreach (var erItem in myItems)
                {
                    erNewFoundIndex++;
                    if (erNewFoundIndex >= myMaxNumberOfNextItems)
                    {
                        break;
                    }
                    RedrawItemRow(erNewFoundIndex, erNewFoundIndex);
                    myItemsSearchOC.Add(myItemsOC[erNewFoundIndex]);
                }
                myFilteredItemsCount = myItems.Count;
            }
            return myItemsSearchOC;
        }

        /// <summary>
        /// Repaints a row's stripe for its new displayed position. The grid is the same object held
        /// in myItemsOC, so the change shows wherever that grid is used.
        /// </summary>
        private static void RedrawItemRow(int itemIndex, int newIndex)
        {
            SolidColorBrush erSColor = new SolidColorBrush();
            if (newIndex % 2 != 0)
            {
                erSColor.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                erSColor.Color = Color.FromRgb(204, 204, 204);
            }
            myItems[itemIndex].myGrid.Background = erSColor;
        }

        /// <summary>
        /// Appends the next chunk of up to 50 rows after those already returned. The rows come from
        /// the hits if a search found any, otherwise from the full list.
        /// </summary>
        public static ObservableCollection<Grid> GetNextItemsChunk()
        {
            int erNewIndex = -1;
            // The list is also empty after a search with no hits, which FindItems marks by setting
            // myIsShowingAllItems.
            if (myLatestFoundIndexes.Count == 0)
            {
                // The bound rereads myItemsSearchOC.Count on each pass while rows are being added,
                // so it keeps moving; the erNewIndex check is what stops the chunk at 50.
                for (int i = myItemsSearchOC.Count; i < myItemsSearchOC.Count + myMaxNumberOfNextItems; i++)
                {
                    erNewIndex++;
                    if (i < myItemsOC.Count)
                    {
                        if (erNewIndex >= myMaxNumberOfNextItems)
                        {
                            break;
                        }
                        // erNewIndex restarts at 0 for each chunk, but because 50 is even its
                        // parity matches i, so the stripes continue unbroken: row 50 gets 0 and
                        // the darker grey, like row 0.
                        RedrawItemRow(i, erNewIndex);
                        myItemsSearchOC.Add(myItemsOC[i]);
                    }
                    else
                    {
                        // With 100 items and 50 shown, rows 50 to 99 are added, then i reaches 100
                        // and the flag is set in the same call. With 120 items, the loop breaks at
                        // the chunk limit first and the flag stays false.
                        myIsShowingAllItems = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = myItemsSearchOC.Count; i < myItemsSearchOC.Count + myMaxNumberOfNextItems; i++)
                {
                    erNewIndex++;
                    // Here i is a position in the hit list, which is translated to a myItems index
                    // for the lookup.
                    if (i < myLatestFoundIndexes.Count)
                    {
                        if (erNewIndex >= myMaxNumberOfNextItems)
                        {
                            break;
                        }
                        RedrawItemRow(myLatestFoundIndexes[i], erNewIndex);
                        myItemsSearchOC.Add(myItemsOC[myLatestFoundIndexes[i]]);
                    }
                    else
                    {
                        myIsShowingAllItems = true;
                        break;
                    }
                }
            }

            return myItemsSearchOC;
        }

        /// <summary>
        /// Linear scan that returns the first item with that id, or null when none matches.
        /// </summary>
        public static InvoiceItem FindById(int id)
        {
            foreach (InvoiceItem item in myItems)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
            return null;
        }

        #region Invoice information
        public static List<JournalItem> myCurrentItemInfo { get; set; }
        public static string myCurrentItemInfoTitle { get; set; }

        public static async Task GetInvoiceInformation(int invoiceId)
        {
            // Reset before the request, so after a failed or empty response the title is "" and
            // the list is empty, rather than holding the previous invoice.
            myCurrentItemInfo = new List<JournalItem>();
            myCurrentItemInfoTitle = "";
            var erResult = await RenlaNia.Methods.Utilities.DoGetByIdAsync<InvoiceInformationResponse>(RenlaNia.Invoice.GetInvoiceInformation, invoiceId);
            if (erResult != null && erResult.Data != null)
            {
                myCurrentItemInfoTitle = erResult.Data.InvoiceNumber;
                // Each journal row becomes one JournalItem, in the order the response lists them.
                foreach(JournalResponse erItem in erResult.Data.Rows)
                {
                    JournalItem erJournalItem = new JournalItem
                    {
                        Action = erItem.ActionString,
                        User = erItem.UserEmail,
                        Date = erItem.Date,
                    };
                    myCurrentItemInfo.Add(erJournalItem);
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs the fetch and save on a thread-pool task and reports problems as a list of
        /// messages; an empty list means the file was saved and opened.
        /// </summary>
        public static Task<List<string>> DownloadSentInvoicePDF(string aFilePath)
        {
            return Task.Run(() => 
            {
                List<string> erSaveResult = new List<string>();
                var erFetchResult = RenlaNia.Invoice.DownloadSentInvoicePDF(mySelectedRowId, CurrentSession.myCurrentUserEmail);
                if (erFetchResult.Errors.Count == 0)
                {
                    List<string> erErrors;
                    // aFilePath is passed by ref, so the path that gets opened is whatever
                    // SaveFile leaves in it.
                    if (RenlaNia.FileSystem.SaveFile(erFetchResult.Data, ref aFilePath, out erErrors, true))
                    {
                        // UseShellExecute lets Windows open the file with the application
                        // associated with its type.
                        Process.Start(new ProcessStartInfo(aFilePath) { UseShellExecute = true });
                    }
                    else
                    {
                        erSaveResult.AddRange(erErrors);
                    }
                }
                else
                {
                    // On fetch errors, only their messages are returned and no file is written.
                    foreach(var erError in erFetchResult.Errors)
                    {
                        erSaveResult.Add(erError.Message);
                    }
                }
                
                return erSaveResult;
            }
            );
        }


        #region Generate New
		private static bool CreateCustomer_IsEdit = false;
        public static string myInvoiceNumber { get; set; }
        public static InvoiceRequest myNewInvoice { get; set; }
        /// <summary>
        /// Send type passed by SendInvoice; Manually unless changed.
        /// </summary>
        public static InvoiceSendType mySendType { get; set; } = InvoiceSendType.Manually;

        /// <summary>
        /// The article collection is reset first, because FillInvoiceOutGrid adds rows to it. An
        /// existing invoice is reused only when its status is Created. With no id, a failed fetch
        /// or any other status, a new invoice is requested from GetAddInvoice instead.
        /// </summary>
        public static async Task InitializeInvoiceOut(Grid aGrid, Label aLabel, int? anInvoiceOutId, Grid anArticleRowTemplate)
        {
            InitializeArticles(anArticleRowTemplate);
            bool fetchEmpty = true;
            InvoiceResponse erResult = new InvoiceResponse();
            if (anInvoiceOutId.HasValue)
            {
                erResult = await InvoiceHandler.GetInvoiceOut((int)anInvoiceOutId, true, true);
                if (erResult != null)
                {
                    var erStatus = erResult.Status;
                    if(erStatus != null)
                    {
                        if(erStatus == SentInvoiceStatus.Created)
                        {
                            fetchEmpty = false;
                        }
                    }
                }
            }

            if(fetchEmpty)
            {
                erResult = await InvoiceHandler.GetAddInvoice();
            }

            // Falling back to an empty response means the form is still built, with blank fields.
            if (erResult == null)
            {
                erResult = new InvoiceResponse();
            }

            //Create New Invoice model
            myNewInvoice = new InvoiceRequest(erResult);
            myInvoiceNumber = erResult.InvoiceNumber;
            // myNewInvoice has to be set before this call, because FillInvoiceOutGrid reads names
            // and dates through it rather than through its argument.
            FillInvoiceOutGrid(aGrid, myNewInvoice);
        }

        private static void FillInvoiceOutGrid(Grid aGrid, InvoiceRequest anInvoice)
        {
            if (anInvoice != null)
            {

                // All five fields are emptied first, so values from a previous invoice do not
                // remain when the new one lacks them.
                TextBox erFromReference = CurrentSession.FindChild<TextBox>(aGrid, "NewInvoice_FromReference_TextBox", false);
                erFromReference.Text = "";

                TextBox erTo = CurrentSession.FindChild<TextBox>(aGrid, "NewInvoice_To_TextBox", false);
                erTo.Text = "";

                TextBox erToReference = CurrentSession.FindChild<TextBox>(aGrid, "NewInvoice_ToReference_TextBox", false);
                erToReference.Text = "";

                TextBox erInvoiceDate = CurrentSession.FindChild<TextBox>(aGrid, "NewInvoice_InvoiceDate_TextBox", false);
                erInvoiceDate.Text = "";

                TextBox erInvoiceExpirationDate = CurrentSession.FindChild<TextBox>(aGrid, "NewInvoice_InvoiceExpirationDate_TextBox", false);
                erInvoiceExpirationDate.Text = "";

                //Internal Reference
                if (anInvoice.ReferenceInternal != null)
                {
                    erFromReference.Text = myNewInvoice.ReferenceInternal.Name;
                }
                //Customer
                if (anInvoice.Customer != null)
                {
                    erTo.Text = myNewInvoice.Customer.Name;
                    Image erImage = CurrentSession.FindChild<Image>(aGrid, "NewInvoice_ToInfo_Image", false);
                    erImage.Visibility = Visibility.Visible;
                    erToReference.IsEnabled = true;
                }
                else
                {
                    // A form used before for an invoice with a customer hides its info image again.
                    CurrentSession.FindChild<Image>(aGrid, "NewInvoice_ToInfo_Image", false).Visibility = Visibility.Hidden;
                }
                //External Reference
                if (anInvoice.ReferenceExternal != null)
                {
                    erToReference.Text = myNewInvoice.ReferenceExternal.Name;
                    Image erImage = CurrentSession.FindChild<Image>(aGrid, "NewInvoice_ToReferenceInfo_Image", false);
                    erImage.Visibility = Visibility.Visible;
                }
                else
                {
                    CurrentSession.FindChild<Image>(aGrid, "NewInvoice_ToReferenceInfo_Image", false).Visibility = Visibility.Hidden;
                }
                //Invoice Date
                if (anInvoice.InvoiceDate != DateTime.MinValue)
                {
                    // A date equal to DateTime.MinValue leaves its box empty.
                    erInvoiceDate.Text = myNewInvoice.InvoiceDate.ToShortDateString();
                }
                //Invoice Expiration Date
                if (anInvoice.DueDate != DateTime.MinValue)
                {
                    erInvoiceExpirationDate.Text = myNewInvoice.DueDate.ToShortDateString();
                }

                // An empty list is put in place so that RemoveArticle can remove from it at the
                // same index as the row.
                if (anInvoice.Articles == null)
                {
                    anInvoice.Articles = new List<ArticleRequest>();
                }

                // Each article gets a row at the same position in myArticlesOC, and then one blank
                // row is appended for new input.
                foreach (ArticleRequest erArticle in anInvoice.Articles)
                {
                    AddNewArticleRow(erArticle);
                }

                AddNewArticleRow();
            }
        }

        private static void InitializeArticles(Grid anArticleTemplate)
        {
            myArticleTemplate = XamlWriter.Save(anArticleTemplate);
            myArticlesOC = new ObservableCollection<Grid>();
        }

        public static ObservableCollection<Grid> myArticlesOC;
        private static Grid myInvoiceOutGrid;
        private static string myArticleTemplate;

        /// <summary>
        /// The returned grid is the one just added, read back as the last element.
        /// </summary>
        public static Grid AddNewArticleRow()
        {
            myArticlesOC.Add(DrawArticleRow());
            return myArticlesOC[myArticlesOC.Count - 1];
        }

        public static Grid AddNewArticleRow(ArticleRequest anArticle)
        {
            myArticlesOC.Add(DrawArticleRow(anArticle));
            return myArticlesOC[myArticlesOC.Count - 1];
        }

        private static Grid DrawArticleRow()
        {
            Grid erRow = CurrentSession.Clone<Grid>(myArticleTemplate);
            // myArticlesOC.Count is read before the row is added, so it equals the row's future
            // index. With 3 rows, the new one gets the suffix _3 and, being odd, the lighter grey.
            erRow.Name = erRow.Name + "_" + myArticlesOC.Count;
            erRow.Visibility = Visibility.Visible;

            //Color
            SolidColorBrush erSColor = new SolidColorBrush();
            if (myArticlesOC.Count % 2 != 0)
            {
                erSColor.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                erSColor.Color = Color.FromRgb(204, 204, 204);
            }
            erRow.Background = erSColor;

            return erRow;
        }

        private static Grid DrawArticleRow(ArticleRequest anArticle)
        {
            Grid erRow = DrawArticleRow();

            TextBox erNumber = CurrentSession.FindChild<TextBox>(erRow, "ArticleRow_ArticleNumber_TextBox", false);
            erNumber.Text = anArticle.Number;

            TextBox erName = CurrentSession.FindChild<TextBox>(erRow, "ArticleRow_ArticleName_TextBox", false);
            erName.Text = anArticle.Name;

            TextBox erQuantity = CurrentSession.FindChild<TextBox>(erRow, "ArticleRow_ArticleQuantity_TextBox", false);
            decimal erQuan = 1;
            // A zero quantity is shown and priced as 1.
            if (anArticle.Quantity != 0)
            {
                erQuan = anArticle.Quantity;
            }

            erQuantity.Text = "";
            erQuantity.Text = erQuan.ToString();

            //Calculate and fetch sum
            TextBox erSum = CurrentSession.FindChild<TextBox>(erRow, "ArticleRow_ArticleSum_TextBox", false);
            // The sum is quantity times price, reduced by Discount taken as a percentage. With
            // quantity 0 and price 150 and no discount, the sum is 1 × 150, shown as 150.00.
            decimal erAmount = erQuan * anArticle.Price;
            Label erLabel = CurrentSession.FindChild<Label>(erRow, "ArticleRow_ArticleSum_Label", false);
            erLabel.ToolTip = "Summa";
            // Clearing the foreground leaves red only for discounted rows.
            erLabel.ClearValue(Label.ForegroundProperty);
            //Handle discount
            if (anArticle.Discount != 0)
            {
                decimal erDiscount = erAmount * (anArticle.Discount / 100);
                erAmount = erAmount - erDiscount;
                erLabel.Foreground = Brushes.Red;
                erLabel.ToolTip += " (" + anArticle.Discount +"% rabatt)";
            }

            // "0.00" always shows two decimals, using the current culture's decimal separator.
            erSum.Text = erAmount.ToString("0.00");
            erLabel.Content = erAmount.ToString("0.00");

            Image erDetailImage = CurrentSession.FindChild<Image>(erRow, "ArticleRow_Detail_Image", false);
            erDetailImage.Visibility = Visibility.Visible;

            return erRow;
        }

        /// <summary>
        /// Removes the row and the article at the same index, then renames and restripes every
        /// remaining row so names and colours match their new positions. For example, removing
        /// index 1 of 4 turns the old row 2 into ArticleRowTemplate_1 with the lighter grey.
        /// </summary>
        public static void RemoveArticle(int anIndex)
        {
            myArticlesOC.RemoveAt(anIndex);
            myNewInvoice.Articles.RemoveAt(anIndex);

            for (int i = 0; i < myArticlesOC.Count; i++)
            {
                SetNewIndex(myArticlesOC[i], i);
            }
        }

        private static Grid SetNewIndex(Grid aRow, int aNewIndex)
        {
            aRow.Name = "ArticleRowTemplate_" + aNewIndex;

            //Color
            SolidColorBrush erSColor = new SolidColorBrush();
            if (aNewIndex % 2 != 0)
            {
                erSColor.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                erSColor.Color = Color.FromRgb(204, 204, 204);
            }
            aRow.Background = erSColor;

            return aRow;
        }

        /// <summary>
        /// Submits the current myNewInvoice with the current user's email and mySendType, and
        /// passes the send flag through to InvoiceHandler.
        /// </summary>
        public static async Task<RenlaNia.APIResponse<InvoiceResponse>> SendInvoice(bool send = false)
        {
            return await InvoiceHandler.SendInvoice(myNewInvoice, CurrentSession.myCurrentUserEmail, mySendType, send);
        }
        #endregion
    }
}
