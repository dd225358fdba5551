/*
 * Keeps a paged, searchable list of voucher rows for a WPF tab, all in static state. Initialize
 * serializes a template Grid to XAML and calls Reinitialize, which fetches a year's vouchers once
 * (or when forced), caches them in myVouchers and builds one cloned Grid per voucher in
 * myVoucherOC. FindVouchers and GetNextVoucherChunk then put those same Grid instances, at most 50
 * per call, into myVoucherSearchOC, the collection actually shown, restriping rows by display
 * position. Initialize must run first, since the collections that Reinitialize clears are created
 * only there. Apart from Reinitialize's load, every lookup uses
 * CurrentSession.myCurrentAccounting.Id.
 */
using Obdalix.Models;
using Obdalix.Models.Enums;
using Obdalix.Models.Vouchers;
using Obdalix.Utilities;
using RenlaNia;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Obdalix.Windows.Main.Tabs
{
    internal static class ListVoucherTab
    {
        /// <summary>
        /// Set just before the first load in Initialize; nothing here resets it.
        /// </summary>
        public static bool myIsInitializedFlag = false;

        // Infinite list vars
        private static int myMaxNumberOfNextVouchers = 50;
        /// <summary>
        /// Positions in the current voucher list that matched the last non-empty search, in list
        /// order; chunks of these are paged in 50 at a time. An empty list makes
        /// GetNextVoucherChunk page through every voucher instead.
        /// </summary>
        public static List<int> myLatestFoundIndexes;
        /// <summary>
        /// Voucher cache keyed by the id passed to Reinitialize; other methods look it up with
        /// CurrentSession.myCurrentAccounting.Id, so both must name the same entry or the lookup
        /// throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, List<Voucher>> myVouchers { get; set; }
        /// <summary>
        /// One row Grid per cached voucher, at the same position as its voucher, which lets
        /// positions from myVouchers and myLatestFoundIndexes index this collection directly.
        /// </summary>
        public static ObservableCollection<Grid> myVoucherOC { get; set; }
        /// <summary>
        /// The rows on screen; holds references to Grids from myVoucherOC rather than copies, and
        /// grows by one chunk per paging call.
        /// </summary>
        public static ObservableCollection<Grid> myVoucherSearchOC { get; set; }

        // Voucher info dialog
        public static List<JournalItem> myCurrentVoucherInfo { get; set; }
        /// <summary>
        /// Set to series:number, e.g. "A:12", by GetVoucherInformation; left empty when the lookup
        /// returns no data.
        /// </summary>
        public static string myCurrentVoucherInfoTitle { get; set; }

        // Mappings
        public static string myVoucherTemplate { get; set; }
        /// <summary>
        /// Becomes true once paging runs past the last row or a search finds nothing; each reload
        /// and search resets it to false first.
        /// </summary>
        public static bool myIsShowingAllVouchers { get; set; }
        /// <summary>
        /// Total rows available under the current filter, not the number currently on screen.
        /// </summary>
        public static int myFilteredVouchersCount { get; set; }
        /// <summary>
        /// Read by DownloadVoucherPDF when its background task runs.
        /// </summary>
        public static int mySelectedRowId { get; set; }

        #region Interaction methods

        /// <summary>
        /// Called on program start to initialize the voucher list
        /// </summary>
        public static async Task Initialize(Grid aVoucherTemplate, int aYearId)
        {
            // New instances here drop every cached year, so calling Initialize again refetches
            // from the API.
            myVouchers = new Dictionary<int, List<Voucher>>();
            myVoucherOC = new ObservableCollection<Grid>();
            myVoucherSearchOC = new ObservableCollection<Grid>();
            myLatestFoundIndexes = new List<int>();

            // Stored as a XAML string so DrawVoucher can parse a fresh, independent Grid for each
            // row; a WPF element can have only one parent, so the template Grid itself cannot be
            // reused.
            myVoucherTemplate = XamlWriter.Save(aVoucherTemplate);

            myIsInitializedFlag = true;
            await Reinitialize(aYearId);
        }

        /// <summary>
        /// Called after switching accounting years to update the voucher lists
        /// </summary>
        public static async Task Reinitialize(int aYearId, bool forceFetch = false)
        {
            // The displayed rows are rebuilt from scratch on each call, even when that year's
            // vouchers are already cached.
            myVoucherOC.Clear();
            myVoucherSearchOC.Clear();
            myLatestFoundIndexes.Clear();

            myIsShowingAllVouchers = false;

            if (myVouchers == null)
            {
                myVouchers = new Dictionary<int, List<Voucher>>();
            }

            // A cached year is reused without a request unless forceFetch asks for fresh data.
            if (!myVouchers.ContainsKey(aYearId) || forceFetch)
            {
                if (!myVouchers.ContainsKey(aYearId))
                {
                    myVouchers.Add(aYearId, new List<Voucher>());
                }
                else
                {
                    // A forced fetch replaces the list before the request, so a failed call leaves
                    // the year with zero vouchers rather than the old ones.
                    myVouchers[aYearId] = new List<Voucher>();
                }

                var apiResult = await RenlaNia.Methods.Utilities.DoGetAsync(BookKeeping.GetVouchers, aYearId + "", "", null, null, true);

                // A null response or null data just leaves the list empty; no error is raised.
                if (apiResult != null && apiResult.Data != null)
                {
                    foreach (VoucherResponse vr in apiResult.Data)
                    {
                        myVouchers[aYearId].Add(new Voucher(vr));
                    }
                }
            }

            // The unfiltered count starts at the full list size.
            myFilteredVouchersCount = myVouchers[aYearId].Count();

            DrawVoucherList();
        }

        /// <summary>
        /// Adds a voucher to the voucher lists
        /// </summary>
        public static void AddVoucher(VoucherResponse aVoucher)
        {
            int accountingId = CurrentSession.myCurrentAccounting.Id;

            // The count before the add is the new voucher's position, so its stripe and Grid name
            // suffix match where it lands in both lists; e.g. with 7 vouchers the row gets index
            // 7, odd, and the lighter 219 grey.
            int voucherListCountBeforeAdd = myVouchers[accountingId].Count;
            Voucher voucher = new Voucher(aVoucher);
            Grid newRow = DrawVoucher(voucher, voucherListCountBeforeAdd);

            voucher.myGrid = newRow;

            myVouchers[accountingId].Add(voucher);
            // Appended only to myVoucherOC, so it appears on screen only after a later search or
            // chunk adds it to myVoucherSearchOC.
            myVoucherOC.Add(newRow);
        }

        /// <summary>
        /// Draws rows in list order from index 0 so each Grid's position in myVoucherOC equals its
        /// voucher's position in myVouchers.
        /// </summary>
        private static void DrawVoucherList()
        {
            int index = 0;
            foreach (Voucher voucher in myVouchers[CurrentSession.myCurrentAccounting.Id])
            {
                myVoucherOC.Add(DrawVoucher(voucher, index));
                index++;
            }
        }

        private static Grid DrawVoucher(Voucher aVoucher, int anIndex)
        {
            // Each call parses a new Grid from the XAML template and stores it on the voucher,
            // replacing any earlier row for that voucher.
            aVoucher.myGrid = CurrentSession.Clone<Grid>(myVoucherTemplate);

            // Assigns each voucher for a find_child, otherwise everything would be child grid 1 in the observable collection hehe.
            aVoucher.myGrid.Name = aVoucher.myGrid.Name + "_" + anIndex;
            aVoucher.myGrid.Visibility = System.Windows.Visibility.Visible;

            // InnerItems
            CurrentSession.FindChild<Label>(aVoucher.myGrid, "VoucherListItem_RowId").Content = aVoucher.myId;

            // Optional labels are filled only when the template contains them; the row id label
            // above is looked up without a check.
            Label seriesLabel = CurrentSession.FindChild<Label>(aVoucher.myGrid, "VoucherListItem_SeriesTitle_Label");
            if (seriesLabel != null)
            {
                seriesLabel.Content = aVoucher.myVoucherSeries;
            }

            Label numberLabel = CurrentSession.FindChild<Label>(aVoucher.myGrid, "VoucherListItem_NumberTitle_Label");
            if (numberLabel != null)
            {
                numberLabel.Content = aVoucher.myVoucherNumber;
            }

            Label dateLabel = CurrentSession.FindChild<Label>(aVoucher.myGrid, "VoucherListItem_DateTitle_Label");
            if (dateLabel != null)
            {
                dateLabel.Content = aVoucher.myDate.ToShortDateString();
            }

            Label descriptionLabel = CurrentSession.FindChild<Label>(aVoucher.myGrid, "VoucherListItem_TextTitle_Label");
            if (descriptionLabel != null)
            {
                descriptionLabel.Content = aVoucher.myDescription;
            }

            Label statusLabel = CurrentSession.FindChild<Label>(aVoucher.myGrid, "VoucherListItem_StatusTitle_Label");
            if (statusLabel != null)
            {
                // The text comes from the VoucherTypes mapping, while the colour check below
                // compares the same integer against VoucherStatusTypes values.
                string statusString = EnumLogic.GetStringValue((VoucherTypes)aVoucher.myStatus);
                statusLabel.Content = statusString;
                statusLabel.ToolTip = statusString;

                // Setting red/green text since normal and status will never be both.
                statusLabel.Foreground = System.Windows.Media.Brushes.Red;
                // Statuses listed here turn green; any other value keeps the red set just above.
                switch (aVoucher.myStatus)
                {
                    case (int)VoucherStatusTypes.UnbalancedEntry:
                    case (int)VoucherStatusTypes.CheckForMissingItems:
                    case (int)VoucherStatusTypes.CheckForMissingChildItems:
                    case (int)VoucherStatusTypes.NormalVoucher:
                    case (int)VoucherStatusTypes.CheckForDraft:
                    case (int)VoucherStatusTypes.Draft:
                    case (int)VoucherStatusTypes.Final:
                    case (int)VoucherStatusTypes.Tentative:
                        statusLabel.Foreground = System.Windows.Media.Brushes.Green;
                        break;
                }
            }

            SolidColorBrush rowColor = new SolidColorBrush();

            // Stripes alternate by position: odd indexes get (219,219,219) and even ones
            // (204,204,204), so index 0 is the darker grey.
            if (anIndex % 2 != 0)
            {
                rowColor.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                rowColor.Color = Color.FromRgb(204, 204, 204);
            }

            aVoucher.myGrid.Background = rowColor;

            return aVoucher.myGrid;
        }

        /// <summary>
        /// Validates the search box input and executes a voucher search
        /// </summary>
        public static ObservableCollection<Grid> FindVouchers(string aSearchString)
        {
            // Each search starts over, discarding the previous hits and shown rows.
            myVoucherSearchOC.Clear();
            myLatestFoundIndexes.Clear();

            myIsShowingAllVouchers = false;

            if (!string.IsNullOrEmpty(aSearchString))
            {
                // Uppercasing both sides makes every comparison below case-insensitive.
                aSearchString = aSearchString.ToUpper();

                // Find indexes
                int voucherIndex = -1;
                foreach (Voucher v in myVouchers[CurrentSession.myCurrentAccounting.Id])
                {
                    // voucherIndex is the voucher's position in the list, which is also its row's
                    // position in myVoucherOC.
                    voucherIndex++;

                    string fraction = v.myVoucherSeries.ToUpper() + ":" + v.myVoucherNumber.ToUpper();
                    string fractionNoSep = v.myVoucherSeries.ToUpper() + v.myVoucherNumber.ToUpper();

                    // Tests run in order and stop at the first hit, so each voucher's index is
                    // added at most once. Containment in "SERIES:NUMBER" covers partial input;
                    // e.g. series "A" and number "12" give "A:12", which matches "A:1", while
                    // "A12" matches only as the exact no-separator form.
                    if (aSearchString == fraction || fraction.Contains(aSearchString) || aSearchString == fractionNoSep)
                    {
                        myLatestFoundIndexes.Add(voucherIndex);
                    }
                    else
                    if (v.myVoucherSeries.ToUpper() == aSearchString || v.myVoucherSeries.ToUpper().Contains(aSearchString) || aSearchString == v.myVoucherSeries.ToUpper() + ":")
                    {
                        myLatestFoundIndexes.Add(voucherIndex);
                    }
                    else
                    if (v.myVoucherNumber.ToUpper() == aSearchString || v.myVoucherNumber.ToUpper().Contains(aSearchString))
                    {
                        myLatestFoundIndexes.Add(voucherIndex);
                    }
                    else
                    if (v.myDescription.ToUpper() == aSearchString || v.myDescription.ToUpper().Contains(aSearchString))
                    {
                        myLatestFoundIndexes.Add(voucherIndex);
                    }
                    else
                    if (v.myDate.ToShortDateString().ToUpper() == aSearchString || v.myDate.ToShortDateString().ToUpper().Contains(aSearchString))
                    {
                        // Date text uses the current culture's short date format, so which
                        // vouchers match a date search depends on locale.
                        myLatestFoundIndexes.Add(voucherIndex);
                    }
                }

                // Add the matched vouchers to OC
                var newIndex = -1;
                // Only the first 50 hits are shown now; later hits stay in myLatestFoundIndexes
                // for GetNextVoucherChunk.
                foreach (int foundIndex in myLatestFoundIndexes)
                {
                    newIndex++;

                    if (newIndex >= myMaxNumberOfNextVouchers)
                    {
                        // This means that there are more vouchers to fetch.
                        break;
                    }

                    // Stripes follow display position newIndex, not list position, so filtered
                    // rows still alternate.
                    RedrawVoucherRow(foundIndex, newIndex);
                    // The hit's list position picks the same Grid object from myVoucherOC.
                    myVoucherSearchOC.Add(myVoucherOC[foundIndex]);
                }

                myFilteredVouchersCount = myLatestFoundIndexes.Count();
                // A search with no hits has no further chunks to page in.
                myIsShowingAllVouchers = myLatestFoundIndexes.Count == 0;
            }
            else
            {
                // An empty search shows the first 50 vouchers unfiltered; myLatestFoundIndexes
                // stays empty, so later chunks page through the full list.
                var index = -1;
                foreach (Voucher v in myVouchers[CurrentSession.myCurrentAccounting.Id])
                {
                    index++;

                    if (index >= myMaxNumberOfNextVouchers)
                    {
                        break;
                    }

                    RedrawVoucherRow(index, index);
                    myVoucherSearchOC.Add(myVoucherOC[index]);
                }
                myFilteredVouchersCount = myVouchers[CurrentSession.myCurrentAccounting.Id].Count();
            }

            return myVoucherSearchOC;
        }

        /// <summary>
        /// Only the background changes; the Grid keeps the name suffix from the position it was
        /// drawn at.
        /// </summary>
        private static void RedrawVoucherRow(int voucherIndex, int newIndex)
        {
            SolidColorBrush rowColor = new SolidColorBrush();
            if (newIndex % 2 != 0)
            {
                rowColor.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                rowColor.Color = Color.FromRgb(204, 204, 204);
            }

            // This changes the color instance within myVoucherOC aswell, since it references the object.
            myVouchers[CurrentSession.myCurrentAccounting.Id][voucherIndex].myGrid.Background = rowColor;
        }

        /// <summary>
        /// Returns the next chunk of vouchers, defined by myMaxNumberOfNextVouchers
        /// </summary>
        public static ObservableCollection<Grid> GetNextVoucherChunk()
        {
            // index counts rows added in this call and doubles as the stripe position; restarting
            // at 0 keeps stripes continuous because each earlier chunk holds an even 50 rows.
            int index = -1;

            if (myLatestFoundIndexes.Count == 0)
            {
                // The loop bound re-reads myVoucherSearchOC.Count, which grows as rows are added,
                // so the index check below is what ends a full chunk at 50. E.g. with 50 shown and
                // 120 in total, one call adds rows 50 to 99; the next adds 100 to 119, then sets
                // the flag on reaching 120.
                for (int i = myVoucherSearchOC.Count; i < myVoucherSearchOC.Count + myMaxNumberOfNextVouchers; i++)
                {
                    index++;
                    if (i < myVoucherOC.Count)
                    {
                        if (index >= myMaxNumberOfNextVouchers)
                        {
                            // This means that there are more vouchers to fetch.
                            break;
                        }

                        RedrawVoucherRow(i, index);
                        myVoucherSearchOC.Add(myVoucherOC[i]);
                    }
                    else
                    {
                        // When a chunk ends exactly on the last row, the flag is set only by the
                        // next call, which adds nothing.
                        myIsShowingAllVouchers = true;
                        break;
                    }
                }
            }
            else
            {
                // Same paging, but i walks myLatestFoundIndexes and each entry picks the row to
                // add.
                for (int i = myVoucherSearchOC.Count; i < myVoucherSearchOC.Count + myMaxNumberOfNextVouchers; i++)
                {
                    index++;
                    if (i < myLatestFoundIndexes.Count)
                    {
                        if (index >= myMaxNumberOfNextVouchers)
                        {
                            // This means that there are more vouchers to fetch.
                            break;
                        }

                        RedrawVoucherRow(myLatestFoundIndexes[i], index);
                        myVoucherSearchOC.Add(myVoucherOC[myLatestFoundIndexes[i]]);
                    }
                    else
                    {
                        myIsShowingAllVouchers = true;
                        break;
                    }
                }
            }

            return myVoucherSearchOC;
        }

        public static async Task GetVoucherInformation(int voucherId)
        {
            // Reset before the request so a failed or empty response leaves no details from a
            // previously viewed voucher.
            myCurrentVoucherInfo = new List<JournalItem>();
            myCurrentVoucherInfoTitle = "";

            var response = await RenlaNia.Methods.Utilities.DoGetByIdAsync(BookKeeping.GetVoucherInformation, voucherId);
            if (response != null && response.Data != null)
            {
                VoucherInformationResponse data = response.Data;
                myCurrentVoucherInfoTitle = data.VoucherSeries + ":" + data.VoucherNumber;
                foreach (JournalResponse r in data.Rows)
                {
                    JournalItem item = new JournalItem
                    {
                        Action = r.ActionString,
                        User = r.UserEmail,
                        Date = r.Date
                    };
                    myCurrentVoucherInfo.Add(item);
                }
            }
        }

        public static Task<List<string>> DownloadVoucherPDF(string aFilePath)
        {
            return Task.Run(() =>
            { // To avoid blocking the gui while the expensive file download happens.
                List<string> errors = new List<string>();
                // A blocking API call, run on the pool thread; mySelectedRowId is read here, when
                // the task runs, not when it was started.
                APIResponse<FileResponse> response = BookKeeping.DownloadVoucherPDF(mySelectedRowId, CurrentSession.myCurrentUserEmail);

                // Only an error-free response is saved; otherwise each API error message is
                // returned.
                if (response.Errors.Count == 0)
                {
                    // Try save file before open.
                    List<string> customErrorMessages;
                    // aFilePath is passed by ref, so the file opened is the one at whatever path
                    // SaveFile ends with.
                    if (RenlaNia.FileSystem.SaveFile(response.Data, ref aFilePath, out customErrorMessages))
                    {
                        // UseShellExecute hands the path to the shell, which opens the PDF in the
                        // program registered for that file type.
                        Process.Start(new ProcessStartInfo(aFilePath) { UseShellExecute = true });
                    }
                    else
                    {
                        errors.AddRange(customErrorMessages);
                    }
                }
                else
                {
                    foreach (ErrorResponse r in response.Errors)
                    {
                        errors.Add(r.Message);
                    }
                }

                // An empty list means the file was saved and opened.
                return errors;
            });
        }

        #endregion Interaction methods
    }
}
