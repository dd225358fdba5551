/*
 * Keeps the received-invoice list tab's data and rows in shared static state, and builds and pages
 * those rows. InitializeListInvoice must run first: it creates the collections and stores the row
 * template as a XAML string. Reinitialize then loads invoices through InvoiceHandler and builds
 * one cloned Grid per item in myItemsOC, at the same index as in myItems. FindItems and
 * GetNextItemsChunk show part of that list in myItemsSearchOC, at most 50 rows per call,
 * restriping each row. GetInvoiceInformation separately loads the journal of one invoice.
 */
using Obdalix.Models;
using Obdalix.Models.Invoice;
using Obdalix.Utilities;
using Newtonsoft.Json;
using RenlaNia;
using RenlaNia.Enums;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.IO.Path;
using System.IO;
using OutputParams = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>;
using RenlaNia.Methods;
using Obdalix.Handlers;

namespace Obdalix.Windows.Main.Tabs.Invoice
{
    static class InvoiceInTab
    {
        public static bool myIsInitializedFlag = false;
        /// <summary>
        /// Positions in myItems that matched the last non-empty search, in list order; empty when
        /// there is no filter or no hit.
        /// </summary>
        public static List<int> myLatestFoundIndexes;
        public static List<InvoiceItem> myItems { get; set; }
        /// <summary>
        /// Holds one row Grid per entry of myItems at the same index, so an index into myItems also
        /// selects its row here.
        /// </summary>
        public static ObservableCollection<Grid> myItemsOC { get; set; }
        /// <summary>
        /// Holds the rows currently handed to the view. These are the same Grid instances as in
        /// myItemsOC, added in pages.
        /// </summary>
        public static ObservableCollection<Grid> myItemsSearchOC { get; set; }
        /// <summary>
        /// Holds the row template serialized as XAML, which DrawItem parses again to get a fresh
        /// copy for each row.
        /// </summary>
        public static string myItemTemplate { get; set; }
        public static bool myIsShowingAllItems { get; set; } // indicating whether all items are shown or just part of them
        public static int myFilteredItemsCount { get; set; } // number of matching items, for search options
        public static int mySelectedRowId { get; set; }
        public static List<JournalItem> myCurrentItemInfo { get; set; }  // journal of the selected invoice
        public static string myCurrentItemInfoTitle { get; set; } // journal title - invoice number
        private static int myMaxNumberOfNextItems = 50; // how many invoices are loaded at once


        public static async Task InitializeListInvoice(Grid anItemTemplate)
        {
            myItems = new List<InvoiceItem>();
            myItemsOC = new ObservableCollection<Grid>();
            myItemsSearchOC = new ObservableCollection<Grid>();
            myLatestFoundIndexes = new List<int>();
            // Serializing the template lets every row be rebuilt as an independent copy later.
            myItemTemplate = XamlWriter.Save(anItemTemplate);
            myIsInitializedFlag = true;
            // Reinitialize clears the collections created above, so it cannot run before this
            // method.
            await Reinitialize();

        }

        public static async Task Reinitialize(bool forceFetch = false) // forceFetch = get items from server
        {
            // Every row is rebuilt below even when items are not fetched again, so the old grids
            // are dropped first.
            myItemsOC.Clear();
            myItemsSearchOC.Clear();
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;
            if (myItems == null)
            {
                myItems = new List<InvoiceItem>();
            }
            // With an empty list, the server is asked even without forceFetch. A fetch that
            // returns no invoices is therefore requested again on each call.
            if (myItems.Count == 0 | forceFetch) // fetch new items only if forced or if it's the first time items are loaded
            {
                myItems = new List<InvoiceItem>();
                List<ReceivedInvoiceResponse> newItems = await InvoiceHandler.GetInvoicesInList(forceFetch);
                // The list is reversed before the items are added, so myItems and the rows keep
                // the opposite of the handler's order.
                newItems.Reverse();
                foreach (ReceivedInvoiceResponse newItem in newItems)
                {
                    myItems.Add(new InvoiceItem(newItem));
                }
            }
            myFilteredItemsCount = myItems.Count();
            // All rows are built here, but none are added to the displayed collection; FindItems
            // or GetNextItemsChunk fill it.
            DrawItemsList();
        }



        /// <summary>
        /// Appends rows in myItems order, which keeps index i of myItems and myItemsOC pointing at
        /// the same invoice.
        /// </summary>
        private static void DrawItemsList()
        {
            int index = 0;
            foreach (InvoiceItem item in myItems)
            {
                myItemsOC.Add(DrawItem(item, index));
                index++;
            }
        }

        /// <summary>
        /// Fills a fresh copy of the template from anItem and stores it on the item. Labels that
        /// the template lacks are skipped, except the row-id label.
        /// </summary>
        private static Grid DrawItem(InvoiceItem anItem, int anIndex)
        {
            anItem.myGrid = CurrentSession.Clone<Grid>(myItemTemplate);
            // The suffix makes each copy's name differ, for example a template named Row gives
            // Row_0, Row_1 and so on.
            anItem.myGrid.Name += "_" + anIndex;
            anItem.myGrid.Visibility = Visibility.Visible;

            SolidColorBrush brushRed = Brushes.Red;
            Boolean showDueDateWarning = false;


            Label statusLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceInListItem_StatusTitle_Label");
            if (statusLabel != null)
            {
                String status = anItem.GetInvoiceStatusString();
                // The branches test the highest status first, so these comparisons depend on the
                // order of the enumerator's values. Anything between Received and PartlyPaid falls
                // through to red.
                if (anItem.ReceivedStatus >= ReceivedInvoiceStatus.Paid)
                {
                    statusLabel.Foreground = Brushes.Green;
                }
                else if (anItem.ReceivedStatus >= ReceivedInvoiceStatus.PartlyPaid)
                {
                    statusLabel.Foreground = new SolidColorBrush()
                    {
                        Color = Color.FromRgb(254, 128, 13)
                    };
                }
                else if (anItem.ReceivedStatus <= ReceivedInvoiceStatus.Received)
                {
                    statusLabel.Foreground = new SolidColorBrush(Color.FromRgb(170, 170, 170));
                }
                else
                {
                    statusLabel.Foreground = Brushes.Red;
                }
                // An overdue warning needs a status below Paid and a due date already past, e.g.
                // PartlyPaid and due yesterday. The flag is only set when the status label exists,
                // so without that label no text turns red.
                if (anItem.ReceivedStatus < ReceivedInvoiceStatus.Paid && anItem.DueDate < DateTime.Now)
                {
                    showDueDateWarning = true; // calculated based on status and current date and time
                }
                statusLabel.Content = status;
                statusLabel.ToolTip = status;
            }

            Label rowIdLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceInListItem_RowId");
            // The invoice Id is stored in the row itself, so a selected row can be traced back to
            // its item through FindById.
            rowIdLabel.Content = anItem.Id;

            Label invoiceNumberLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceInListItem_InvoiceNumberTitle_Label");
            if (invoiceNumberLabel != null)
            {
                invoiceNumberLabel.Content = anItem.InvoiceNumber;
                if (showDueDateWarning)
                {
                    invoiceNumberLabel.Foreground = brushRed;
                }
            }

            Label numberLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceInListItem_NumberTitle_Label");
            if (numberLabel != null)
            {
                numberLabel.Content = anItem.Number;
                if (showDueDateWarning)
                {
                    numberLabel.Foreground = brushRed;
                }
            }

            Label nameLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceInListItem_NameTitle_Label");
            if (nameLabel != null)
            {
                nameLabel.Content = anItem.Name;
                if (showDueDateWarning)
                {
                    nameLabel.Foreground = brushRed;
                }
            }

            Label amountLabel = CurrentSession.FindChild<Label>(anItem.myGrid, "InvoiceInListItem_AmountTitle_Label");
            if (amountLabel != null)
            {
                // "C" formats the amount as currency using the current culture.
                amountLabel.Content = anItem.Amount.ToString("C");
                if (showDueDateWarning)
                {
                    amountLabel.Foreground = brushRed;
                }
            }

            SolidColorBrush brush = new SolidColorBrush();
            // Stripes rows by position: odd indexes get the lighter grey and even ones the darker.
            // RedrawItemRow uses the same rule.
            if (anIndex % 2 != 0)
            {
                brush.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                brush.Color = Color.FromRgb(204, 204, 204);
            }
            anItem.myGrid.Background = brush;
            return anItem.myGrid;
        }

        /// <summary>
        /// A non-empty search records all matches but shows only the first 50 of them; an empty
        /// search shows the first 50 of all items. In both cases myFilteredItemsCount receives the
        /// full count.
        /// </summary>
        public static ObservableCollection<Grid> FindItems(String aSearchString)
        {
            myItemsSearchOC.Clear();
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;
            if (!String.IsNullOrEmpty(aSearchString))
            {
                int indexOfItem = -1;
                foreach (InvoiceItem item in myItems)
                {
                    indexOfItem++;
                    if (item.SearchMe(aSearchString))
                    {
                        myLatestFoundIndexes.Add(indexOfItem);
                    }
                }
                int counter = -1;
                foreach (int index in myLatestFoundIndexes)
                {
                    counter++;
                    if (counter >= myMaxNumberOfNextItems)
                    {
                        break;
                    }
                    // The counter, not the item's list position, picks the stripe colour, so the
                    // shown rows alternate even when the matches are scattered.
                    RedrawItemRow(index, counter);
                    myItemsSearchOC.Add(myItemsOC[index]);
                }
                myFilteredItemsCount = myLatestFoundIndexes.Count();
                // A search with no hits has no further chunks to page in.
                myIsShowingAllItems = myLatestFoundIndexes.Count == 0;
            }
            else
            {
                int counter = -1;
                foreach (InvoiceItem item in myItems)
                {
                    counter++;
                    if (counter >= myMaxNumberOfNextItems)
                    {
                        break;
                    }
                    // Without a filter, list position and display position are the same.
                    RedrawItemRow(counter, counter);
                    myItemsSearchOC.Add(myItemsOC[counter]);
                }
                myFilteredItemsCount = myItems.Count;
            }
            return myItemsSearchOC;
        }

        /// <summary>
        /// Recolours the stored grid of myItems[itemIndex] for display slot newIndex; that grid is
        /// the one held in myItemsOC.
        /// </summary>
        private static void RedrawItemRow(int itemIndex, int newIndex)
        {
            SolidColorBrush brush = new SolidColorBrush();
            if (newIndex % 2 != 0)
            {
                brush.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                brush.Color = Color.FromRgb(204, 204, 204);
            }
            myItems[itemIndex].myGrid.Background = brush;
        }

        /// <summary>
        /// Appends the next page after the rows already shown, and sets myIsShowingAllItems once
        /// the source runs out. For example, with 120 matches the first page shows 0 to 49, and
        /// later calls show 50 to 99, then 100 to 119. The call that reaches position 120 sets the
        /// flag.
        /// </summary>
        public static ObservableCollection<Grid> GetNextItemsChunk()
        {
            int counter = -1;
            // The unfiltered branch runs whenever no match positions are stored, which includes a
            // search that found nothing.
            if (myLatestFoundIndexes.Count == 0) // return all items
            {
                // The loop bound grows as rows are appended, so the counter test is what stops a
                // page at 50 rows.
                for (int i = myItemsSearchOC.Count; i < myItemsSearchOC.Count + myMaxNumberOfNextItems; i++)
                {
                    counter++;
                    if (i < myItemsOC.Count)
                    {
                        if (counter >= myMaxNumberOfNextItems)
                        {
                            break;
                        }
                        // The counter restarts at 0 on each page. Because a page holds an even
                        // number of rows, the stripes still continue without a break across pages.
                        RedrawItemRow(i, counter);
                        myItemsSearchOC.Add(myItemsOC[i]);
                    }
                    else
                    {
                        myIsShowingAllItems = true;
                        break;
                    }
                }
            }
            else // return only items matching the current search
            {
                for (int i = myItemsSearchOC.Count; i < myItemsSearchOC.Count + myMaxNumberOfNextItems; i++)
                {
                    counter++;
                    if (i < myLatestFoundIndexes.Count)
                    {
                        if (counter >= myMaxNumberOfNextItems)
                        {
                            break;
                        }
                        RedrawItemRow(myLatestFoundIndexes[i], counter);
                        // Here i counts positions in the match list, and the stored match position
                        // then selects the row.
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
        /// Returns the first item whose Id matches, by a linear scan, or null if there is none.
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


        public static async Task GetInvoiceInformation(int invoiceId)
        {
            // The results are reset before the request, so a null response or missing data leaves
            // an empty journal and an empty title.
            myCurrentItemInfo = new List<JournalItem>();
            myCurrentItemInfoTitle = "";
            var invoiceInfoResponse = await RenlaNia.Methods.Utilities.DoGetByIdAsync<InvoiceInformationResponse>(RenlaNia.Invoice.GetInvoiceInformation, invoiceId);
            if (invoiceInfoResponse != null && invoiceInfoResponse.Data != null)
            {
                myCurrentItemInfoTitle = invoiceInfoResponse.Data.InvoiceNumber;
                // Journal rows are kept in the order of the response.
                foreach (JournalResponse journalRow in invoiceInfoResponse.Data.Rows)
                {
                    JournalItem journalItem = new JournalItem()
                    {
                        Action = journalRow.ActionString,
                        User = journalRow.UserEmail,
                        Date = journalRow.Date
                    };
                    myCurrentItemInfo.Add(journalItem);
                }

            }
        }
    }
}
