/*
 * Runs the voucher list tab for the current accounting year: loading, searching, loading more rows
 * on scroll, and a popup of actions for one voucher. ListVoucherTab holds the vouchers and the row
 * grids, and this code only shows what FindVouchers or GetNextVoucherChunk returns. A click on a
 * row's action image stores the voucher's id in ListVoucherTab.mySelectedRowId, and the popup's
 * buttons read it from there. The first load goes through Initialize and later loads through
 * Reinitialize, and after either one the click handlers must be attached to the new row grids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obdalix.Utilities;
using Obdalix.Windows.Main.Tabs;
using Microsoft.WindowsAPICodePack.Shell;

namespace Obdalix
{
    public partial class MainWindow : Window
    {
        #region List Vouchers
        private async Task InitializeListVoucherTab()
        {
            // The VoucherListItem grid is handed to Initialize and kept hidden.
            VoucherListItem.Visibility = Visibility.Hidden;

            // The vouchers listed are those of the accounting year chosen in Accountings_Combobox.
            await ListVoucherTab.Initialize(VoucherListItem, CurrentSession.myCurrentAccounting.Id);

            // ItemsSource is cleared first because assigning the same collection again would not
            // make the ItemsControl redraw its rows.
            ListVouchers_ItemControl.ItemsSource = null;
            ListVouchers_ItemControl.ItemsSource = ListVoucherTab.FindVouchers("");

            VouchersFoundCount_Label.Content = ListVoucherTab.myFilteredVouchersCount;

            // The handlers are attached only once the rows in myVoucherOC have been drawn.
            ListVoucherTab_SetListVoucherActions();
        }

        /// <summary>
        /// Reloads the list for the current accounting year, from the service when forceFetch is set.
        /// </summary>
        private async void ReInitializeListVoucherTab(string aLoaderText, bool forceFetch)
        {
            ShowLoader(true, aLoaderText);

            // Until the tab has been initialized, every call takes the full first load and
            // forceFetch is ignored.
            if (!ListVoucherTab.myIsInitializedFlag)
            {
                await InitializeListVoucherTab();
            }
            else
            {
                await ListVoucherTab.Reinitialize(CurrentSession.myCurrentAccounting.Id, forceFetch);
                // The search is rerun with the text in the search box, so the filter stays in
                // place after the reload.
                ListVoucherSearchVouchers();
                // Reinitialize draws new row grids, so their click handlers are attached again.
                ListVoucherTab_SetListVoucherActions();
            }

            ShowLoader(false, "");
        }

        /// <summary>
        /// Each call adds another handler to every row's image, so call it only once for each newly
        /// drawn grid.
        /// </summary>
        private void ListVoucherTab_SetListVoucherActions()
        {
            foreach (Grid grid in ListVoucherTab.myVoucherOC)
            {
                ListVoucherTab_SetListVoucherAction(grid);
            }
        }

        private void ListVoucherTab_SetListVoucherAction(Grid aGrid)
        {
            CurrentSession.FindChild<Image>(aGrid, "VoucherListItem_Action_Button").MouseLeftButtonUp += VoucherListItem_Action_Button_Click;
        }

        private void ListVoucher_Reload_Button_Click(object sender, RoutedEventArgs e)
        {
            // The reload button sets forceFetch, so the vouchers are fetched from the service
            // again rather than reused.
            ReInitializeListVoucherTab("Uppdaterar listan...", true);
        }

        private void ListVoucher_Search_Button_Click(object sender, RoutedEventArgs e)
        {
            ListVoucherSearchVouchers();
        }

        private void ListVoucher_Search_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key starts a search, and all other keys just type.
            if (e.Key == Key.Return)
            {
                ListVoucherSearchVouchers();
            }
        }

        private void ListVoucherSearchVouchers()
        {
            // Scrolling to the top first keeps the old scroll offset from counting against the new
            // list when ScrollChanged checks it against half the height.
            ListVouchers_ScrollViewer.ScrollToTop();

            ListVouchers_ItemControl.ItemsSource = ListVoucherTab.FindVouchers(ListVoucher_Search_TextBox.Text);

            VouchersFoundCount_Label.Content = ListVoucherTab.myFilteredVouchersCount;
        }

        private void ListVouchers_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // When every voucher is already shown, scrolling loads nothing more.
            if (!ListVoucherTab.myIsShowingAllVouchers)
            {
                // The next chunk is added once the view is scrolled past half of the content.
                if (ListVouchers_ScrollViewer.VerticalOffset > (ListVouchers_ScrollViewer.ExtentHeight / 2))
                {
                    // For example, with an ExtentHeight of 2000, an offset of 1001 adds the next
                    // chunk and an offset of 1000 does not.
                    ListVouchers_ItemControl.ItemsSource = null;
                    ListVouchers_ItemControl.ItemsSource = ListVoucherTab.GetNextVoucherChunk();
                }
            }
        }

        /// <summary>
        /// Opens the actions of the voucher row. The sender is the row's image, or the template's button.
        /// </summary>
        private void VoucherListItem_Action_Button_Click(object sender, RoutedEventArgs e)
        {
            // The sender's parent is the row grid, and the row's labels are looked up inside it.
            DependencyObject voucherRow = ((FrameworkElement)sender).Parent;

            Label seriesLabel = CurrentSession.FindChild<Label>(voucherRow, "VoucherListItem_SeriesTitle_Label");
            Label numberLabel = CurrentSession.FindChild<Label>(voucherRow, "VoucherListItem_NumberTitle_Label");

            // The row id label holds the voucher's id as a boxed int.
            ListVoucherTab.mySelectedRowId = (int)CurrentSession.FindChild<Label>(voucherRow, "VoucherListItem_RowId").Content;

            // The popup title is "series:number", as vouchers are named elsewhere.
            ListVouchers_VoucherActions_Title_Label.Content = seriesLabel.Content + ":" + numberLabel.Content;

            // mySelectedRowId keeps this voucher until the next row click, so every action button
            // works on it.
            ShowHidePopup("VoucherAction", true, true);
        }

        private void ListVouchers_ShowVoucher_Button_Click(object sender, RoutedEventArgs e)
        {
            int id = ListVoucherTab.mySelectedRowId;
            // Every popup is closed, since the invoices-in actions popup uses this button handler too.
            ShowHidePopup("", false, true);

            // The voucher opens in the new voucher tab, and focusing that tab item makes WPF
            // select it.
            InitializeNewVoucherTab(id);

            NewVoucher_Tab.Focus();
        }

        private async void ListVouchers_ShowVoucherInformation_Button_Click(object sender, RoutedEventArgs e)
        {
            // Only the VoucherAction popup is hidden here, and then the history is drawn in the
            // standard info list.
            ShowHidePopup("VoucherAction", false, true);
            ShowLoader(true, "Läser verifikationshistoriken...");
            await ListVoucherTab.GetVoucherInformation(ListVoucherTab.mySelectedRowId);
            DrawStandardInfoList(ListVoucherTab.myCurrentVoucherInfo, "Historiken för verifikation " + ListVoucherTab.myCurrentVoucherInfoTitle);
            ShowLoader(false, "");
        }

        private async void ListVouchers_DownloadVoucherPDF_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowLoader(true, "Hämtar pdf...");
            // An empty list means the PDF was fetched and saved to the Downloads folder.
            List<string> someErrors = await ListVoucherTab.DownloadVoucherPDF(KnownFolders.Downloads.Path);
            if (someErrors.Count > 0)
            {
                string errors = "";
                // The errors are joined one to a line, so ["a", "b"] becomes "a\nb\n".
                foreach (string error in someErrors)
                {
                    errors = errors + error + "\n";
                }
                MessageBox.Show(errors);
            }
            ShowLoader(false, "");
        }
        #endregion
    }
}
