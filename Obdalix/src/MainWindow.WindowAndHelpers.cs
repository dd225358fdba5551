/*
 * Partial code-behind for the main window covering invoice-in actions, first-time tab setup,
 * window resize and close, transient notifications, popup and loader visibility, placeholder
 * labels on input fields, the journal history popup, and the shared search popup. Popups are
 * toggled through ShowHidePopup, which by default also shows or hides ViewBlocker; clicking the
 * blocker or changing tab hides every popup at once. Notifications run as a chain of three opacity
 * animations linked by Completed handlers, sharing the current dock panel, item count and showing
 * flag in fields. Input helpers pair each control with a sibling label by swapping the name
 * suffix, such as "_TextBox" for "_Label". The search popup keeps its target text box in a field,
 * so item lists are rebuilt only when that target changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Obdalix.Handlers;
using Obdalix.Models.Graph;
using Obdalix.Utilities;
using Obdalix.Windows;
using Obdalix.Windows.Main.Tabs;
using Obdalix.Windows.Main.Tabs.Invoice;
using Obdalix.Windows.SelectCompany;

namespace Obdalix
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Loads and shows the journal history of the selected incoming invoice, with the loader
        /// covering the window while the request is awaited.
        /// </summary>
        private async void ListInvoicesIn_InvoiceActions_ShowInvoiceInformation_Button_Click(object sender, RoutedEventArgs e)
        {
            // Hiding the action popup also hides ViewBlocker, because affectBlock defaults to
            // true; DrawStandardInfoList turns the blocker back on when it shows the history
            // popup.
            ShowHidePopup("InvoiceInAction", false);
            ShowLoader(true, "Läser fakturahistoriken...");
            // The invoice tab stores the fetched entries and their title in its own fields, so
            // they are read only after this await completes.
            await InvoiceInTab.GetInvoiceInformation(InvoiceInTab.mySelectedRowId);
            DrawStandardInfoList(InvoiceInTab.myCurrentItemInfo, "Historiken för faktura " + InvoiceInTab.myCurrentItemInfoTitle);
            ShowLoader(false, "");
        }

        /// <summary>
        /// Opens the selected incoming invoice through OpenInvoiceLink, using the "in" and "pdf"
        /// selectors.
        /// </summary>
        private void ListInvoicesIn_InvoiceActions_ViewInvoiceWeb_Button_Click(object sender, RoutedEventArgs e)
        {
            OpenInvoiceLink("in", "pdf");
        }

        /// <summary>
        /// Fetches the selected incoming invoice, wraps it in an InvoiceItem and shows it in the
        /// shared invoice details popup.
        /// </summary>
        private async void ListInvoicesIn_InvoiceActions_ViewDetails_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("InvoiceInAction", false);
            ShowLoader(true);
            var response = await InvoiceHandler.GetInvoiceIn(InvoiceInTab.mySelectedRowId, false, false);
            var item = new Models.Invoice.InvoiceItem(response);
            FillListInvoiceDetailsPopup(item, false);
            // The loader is hidden before the details popup is shown, so the full-window blocker
            // never covers the popup.
            ShowLoader(false);
            ShowHidePopup("ListInvoiceDetails", true);
        }

        private void ListInvoice_InvoiceDetails_Popup_Close_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("ListInvoiceDetails", false);
        }

        #region Initialization
        /// <summary>
        /// Called in other places
        /// </summary>
        private void InitializeSettingsTab()
        {
            // Setup runs only while the settings tab's initialized flag is false, so later calls
            // leave the existing binding in place.
            if (!SettingsTab.myIsInitializedFlag)
            {
                // Aggressive initializing whilst hiding to solve a bug
                SettingsRow.Visibility = Visibility.Hidden;
                // The category and row elements are handed to the tab first and hidden afterwards;
                // the row is already hidden before this call.
                SettingsTab.Initialize(SettingsCategory, SettingsRow);
                // The categories list is bound to the tab's settings collection only after
                // Initialize has run.
                Categories_ItemControl.ItemsSource = SettingsTab.myApplicationSettingsOC;
                SettingsCategory.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Called in other places, fills the news tab with news listitems.
        /// </summary>
        private async Task InitializeNewsTab()
        {
            // The news row element is hidden first and then handed to the start page tab, which
            // loads the news with it.
            NewsListItem.Visibility = Visibility.Hidden;
            await StartPageTab.InitializeNews(NewsListItem);
            // Binding waits for the awaited load, so GetNews returns what that load produced.
            StartPage_NewsItemControl.ItemsSource = StartPageTab.GetNews();
        }

        /// <summary>
        /// Fills the app news list, or shows the no-news label when there is none.
        /// </summary>
        private async Task InitializeAppNewsTab()
        {
            AppNewsListItem.Visibility = Visibility.Hidden;
            await StartPageTab.InitializeAppNews(AppNewsListItem);
            var appNews = StartPageTab.GetAppNews();
            // A null or empty list leaves the current ItemsSource untouched and shows the no-news
            // label instead.
            if (appNews != null && appNews.Count > 0)
            {
                StartPage_AppNewsItemControl.ItemsSource = appNews;
            }
            else
            {
                No_AppNews_Label.Visibility = Visibility.Visible;
            }
        }

        #endregion

        /// <summary>
        /// Right on the starttab, there is a graph that needed to be initialized.
        /// </summary>
        private void InitializeGraph()
        {
            ObservableCollection<GraphItem> items = new ObservableCollection<GraphItem>();
            items.Add(new GraphItem { text = "field1", value = 10 });
            items.Add(new GraphItem { text = "field2", value = 20 });
            items.Add(new GraphItem { text = "field3", value = 5 });
        }

        #region Window functions

        /// <summary>
        /// Chooses between ending the application and going back to login, based on the flag that
        /// Logout_Button_Click sets before it closes the window.
        /// </summary>
        public void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!myLoggingOutFlag)
            {
                // The shutting-down flag is raised before Shutdown is called, so code that checks
                // it during shutdown sees it set.
                myShuttingDownFlag = true;
                Application.Current.Shutdown();
            }
            else
            {
                // During logout a new login window is opened rather than ending the process.
                LoginWindow loginWindow = new LoginWindow(true);
                loginWindow.Show();
            }          
        }

        /// <summary>
        /// Hides the search popup on any resize and, while the customers tab is selected, shows or
        /// hides the phone and email columns by window width, then right-pads every name label to
        /// match.
        /// </summary>
        public void OnWindowSizeChange(object sender, SizeChangedEventArgs e)
        {
            // A maximized window reports its restored Width, so the primary screen width is used
            // in its place.
            double theWidth = Width;
            if (WindowState == WindowState.Maximized)
            {
                theWidth = SystemParameters.PrimaryScreenWidth;
            }

            // Only the search popup's grid is hidden here; ViewBlocker keeps its current
            // visibility.
            if (GenericSearchPopup_Grid.Visibility == Visibility.Visible)
            {
                GenericSearchPopup_Grid.Visibility = Visibility.Hidden;
            }

            if(tabControl.SelectedItem == ListCustomers_Tab)
            {
                int rowItemPadding = 0;
                List<Label> rowItemNames = new List<Label>();
                // Name labels are gathered on every call, because their right margin is reset at
                // the end whatever the columns do.
                CurrentSession.FindChildren<Label>(ref rowItemNames, ListCustomers_ItemControl, "CustomerListItem_Name_Label", true);
                // The showing flags make each block run only when the width crosses a threshold,
                // so the label search runs once per crossing rather than on every resize event.
                if (theWidth >= 1400 && Is_CustomerPhoneShowing == false)
                {
                    Is_CustomerPhoneShowing = true;
                    ListCustomers_PhoneColumn_Label.Visibility = Visibility.Visible;
                    List<Label> rowItemPhones = new List<Label>();
                    CurrentSession.FindChildren<Label>(ref rowItemPhones, ListCustomers_ItemControl, "CustomerListItem_Phone_Label", true);
                    foreach (Label phoneLabel in rowItemPhones)
                    {
                        phoneLabel.Visibility = Visibility.Visible;
                    }
                }
                // Email shows at 1650 or more but hides only below 1600, so between 1600 and 1649
                // the column keeps whatever state it already had; for example, shrinking from 1700
                // to 1620 leaves it visible.
                if (theWidth >= 1650 && Is_CustomerEmailShowing == false)
                {                   
                    Is_CustomerEmailShowing = true;
                    ListCustomers_EmailColumn_Label.Visibility = Visibility.Visible;
                    List<Label> rowItemEmails = new List<Label>();
                    CurrentSession.FindChildren<Label>(ref rowItemEmails, ListCustomers_ItemControl, "CustomerListItem_Email_Label", true);
                    foreach (Label emailLabel in rowItemEmails)
                    {
                        emailLabel.Visibility = Visibility.Visible;
                    }
                }
                // Phone uses a single threshold of 1400 for both showing and hiding.
                if (theWidth < 1400 && Is_CustomerPhoneShowing == true)
                {
                    Is_CustomerPhoneShowing = false;
                    ListCustomers_PhoneColumn_Label.Visibility = Visibility.Hidden;
                    List<Label> rowItemPhones = new List<Label>();
                    CurrentSession.FindChildren<Label>(ref rowItemPhones, ListCustomers_ItemControl, "CustomerListItem_Phone_Label", true);
                    foreach (Label phoneLabel in rowItemPhones)
                    {
                        phoneLabel.Visibility = Visibility.Hidden;
                    }
                }
                if (theWidth < 1600 && Is_CustomerEmailShowing == true)
                {
                    Is_CustomerEmailShowing = false;
                    ListCustomers_EmailColumn_Label.Visibility = Visibility.Hidden;
                    List<Label> rowItemEmails = new List<Label>();
                    CurrentSession.FindChildren<Label>(ref rowItemEmails, ListCustomers_ItemControl, "CustomerListItem_Email_Label", true);
                    foreach (Label emailLabel in rowItemEmails)
                    {
                        emailLabel.Visibility = Visibility.Hidden;
                    }
                }
                // The right margin follows the widest column set that is visible: 645 with email,
                // 395 with phone only, 215 with neither; at a width of 1500 the phone column shows
                // and names get 395.
                if (Is_CustomerEmailShowing)
                {
                    rowItemPadding = 645;
                }
                else if (Is_CustomerPhoneShowing)
                {
                    rowItemPadding = 395;
                }
                else
                {
                    rowItemPadding = 215;
                }
                foreach (Label rowItemName in rowItemNames)
                {
                    // Thickness is a struct, so the copy is changed and then assigned back for the
                    // new margin to take effect.
                    var theMargin = rowItemName.Margin;
                    theMargin.Right = rowItemPadding;
                    rowItemName.Margin = theMargin;
                }
            }

        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo boxes and lists in the tabs bubble their SelectionChanged up to here; only a
            // change of tab hides the popups, or a choice that opens one would close it again.
            if (e.OriginalSource != tabControl)
            {
                return;
            }

            // Hide popups
            ShowHidePopup("", false);

            // Resizes made while another tab was selected skip the column logic, so the layout is
            // brought up to date when the customers tab is chosen; the handler uses neither
            // argument, which is why nulls are passed.
            if (tabControl.SelectedItem == ListCustomers_Tab)
            {
                OnWindowSizeChange(null, null);
            }

            // A form reached by its tab header before anything has set it up is set up blank, as
            // its "+" menu button does; once set up, it shows as it was left.
            if (tabControl.SelectedItem == CreateCustomer_Tab && CustomersTab.myAddCustomerGrid == null) InitializeAddCustomerTab();
            else if (tabControl.SelectedItem == CreateSupplier_Tab && SuppliersTab.myAddSupplierGrid == null) InitializeAddSupplierTab();
            else if (tabControl.SelectedItem == CreateArticle_Tab && ArticlesTab.myAddArticleGrid == null) InitializeAddArticleTab();
            else if (tabControl.SelectedItem == NewInvoice_Tab && InvoiceOutTab.myArticlesOC == null) InitializeNewInvoicesOutTab(null);
        }

        /// <summary>
        /// Measuring against an empty Size and then calling UpdateLayout forces the window to run a
        /// layout pass right away when an accordion item changes size.
        /// </summary>
        private void AccordionItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Measure(new Size());
            UpdateLayout();
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// The sender must be a TextBox; any other type gives a null reference on SelectAll.
        /// </summary>
        private void GotFocusSelectAllTB(object sender)
        {
            var senderTB = sender as TextBox;
            senderTB.SelectAll();
        }

        /// <summary>
        /// Shows a list of messages in a coloured dock panel and pushes the tab control down by 35
        /// units per message; the fade-in, stay and fade-out that follow are chained through the
        /// Completed handlers below.
        /// </summary>
        private void Notification(DockPanel aNotificationArea, Color aColor, Label aNotificationTextLabel, List<string> aNotificationList, Grid aGridToLower)
        {
            // The panel and grid are kept in fields, because the stay and fade-out handlers run
            // later without parameters and act on the stored panel.
            myCurrentNotificationDockPanel = aNotificationArea;
            myCurrentNotificationGrid = aGridToLower;
            aNotificationTextLabel.Content = "";
            int i = 0;
            // Messages are joined with a newline between each pair and none after the last, so
            // ["A", "B"] gives "A" then "B" on the next line.
            foreach (var notification in aNotificationList)
            {
                aNotificationTextLabel.Content += notification;
                i += 1;
                if (i < aNotificationList.Count())
                {
                    aNotificationTextLabel.Content += "\n";
                }
            }
            // If a notification is already showing, the earlier fade-out handler is detached from
            // the running stay animation before a new fade starts.
            if (Is_Showing_Notification)
            {
                // Detaching stops the earlier stay animation's completion from fading out the new
                // notification partway through its own stay.
                Notification_Stay_Animation.Completed -= NotificationFadeOut;
            }
            aNotificationArea.Background = new SolidColorBrush(aColor);
            // The count is stored for NotificationStay, which scales the stay time by it.
            My_Number_Of_Notification_Items = aNotificationList.Count();
            aNotificationArea.Visibility = Visibility.Visible;
            var fadeIn = new DoubleAnimation(1, TimeSpan.FromSeconds(0.2));
            fadeIn.Completed += NotificationStay;
            // Starting an animation on Opacity replaces any animation already running on that
            // property of this panel.
            aNotificationArea.BeginAnimation(OpacityProperty, fadeIn);
            // For example, three messages give a top margin of 105, clearing room for three
            // 35-unit lines.
            var notificationheight = aNotificationList.Count() * 35;
            tabControl.Margin = new Thickness(20, notificationheight, 20, 20);
        }

        /// <summary>
        /// Runs when the fade-in finishes; it holds opacity at 1 for a time proportional to the
        /// message count, then hands over to NotificationFadeOut.
        /// </summary>
        private void NotificationStay(object sender, EventArgs e)
        {
            Is_Showing_Notification = true;
            // With two messages and a stay time of 3, the notification stays for 6 seconds.
            int time = My_Number_Of_Notification_Items * Notification_Animation_StayTime;
            // The stay animation is kept in a field so that a later Notification call can detach
            // its fade-out handler.
            Notification_Stay_Animation = new DoubleAnimation(1, TimeSpan.FromSeconds(time));
            Notification_Stay_Animation.Completed += NotificationFadeOut;
            myCurrentNotificationDockPanel.BeginAnimation(OpacityProperty, Notification_Stay_Animation);
        }

        /// <summary>
        /// Fades the stored panel to transparent, puts the tab control's top margin back to 0 and
        /// clears the showing flag.
        /// </summary>
        private void NotificationFadeOut(object sender, System.EventArgs e)
        {
            var fadeOut = new DoubleAnimation(0, TimeSpan.FromSeconds(0.2));
            myCurrentNotificationDockPanel.BeginAnimation(OpacityProperty, fadeOut);
            tabControl.Margin = new Thickness(20, 0, 20, 20);
            Is_Showing_Notification = false;
        }

        /// <summary>
        /// Shows a file picker and returns the chosen paths; a cancelled dialog returns an empty
        /// list rather than null.
        /// </summary>
        private List<string> OpenFileDialog(bool multipleFiles = false)
        {
            List<string> newFiles = new List<string>();
            var dialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog();
            dialog.IsFolderPicker = false;
            dialog.EnsurePathExists = true;
            dialog.EnsureFileExists = false;
            dialog.AllowNonFileSystemItems = false;
            // Several files can be picked only when the caller asks for it; otherwise FileNames
            // holds at most one path.
            dialog.Multiselect = multipleFiles;
            dialog.DefaultFileName = "Select Folder";

            if (dialog.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
            {
                foreach (string file in dialog.FileNames)
                {
                    newFiles.Add(file);
                }
            }
            return newFiles;
        }

        #endregion

        #region Company and Account settings

        /// <summary>
        /// Clears the voucher tabs' initialized flags so that they are set up again for the next
        /// session, then closes the window with the logging-out flag raised.
        /// </summary>
        private void Logout_Button_Click(object sender, RoutedEventArgs e)
        {
            NewVoucherTab.myIsInitializedFlag = false;
            ListVoucherTab.myIsInitializedFlag = false;
            myLoggingOutFlag = true;
            Close();
        }


        private void ChangeCompany_Button_Click(object sender, RoutedEventArgs e)
        {
            // The window is hidden, not closed, so it stays alive for the company window that
            // receives it as its owner argument.
            myChangingCompanyFlag = true;
            NewVoucherTab.myIsInitializedFlag = false;
            ListVoucherTab.myIsInitializedFlag = false;
            // The file manager's tree is the company's, so it is fetched again when next opened.
            myIsFileSystemLoadedFlag = false;
            SelectCompanyWindow selectCompanyWindow = new SelectCompanyWindow(this);
            selectCompanyWindow.Show();
            Hide();
        }

        private void Accountings_Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The chosen year becomes the session's current accounting; the title label reads its
            // Name straight after, so a selection that yields null would throw on that read.
            CurrentSession.myCurrentAccounting = Accountings_Combobox.SelectedItem as RenlaNia.ResponseObjects.AccountingResponse;
            ListVouchers_Title_Label.Content = "Visar verifikationer för år " + CurrentSession.myCurrentAccounting.Name;
            ListVoucher_Search_TextBox.Text = "";
            // Vouchers are reloaded right away only when their tab is the one on screen and has
            // already been set up.
            if (tabControl.SelectedItem == ListVouchers_Tab && ListVoucherTab.myIsInitializedFlag)
            {
                ReInitializeListVoucherTab("Läser verifikationer...", false);
            }
        }

        #endregion

        #region ViewBlocker

        /// <summary>
        /// A click on the blocker behind a popup hides all popups and the blocker itself.
        /// </summary>
        private void ViewBlocker_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ShowHidePopup("", false);
        }

        /// <summary>
        /// Shows or hides one popup by its key; an empty key hides every popup, and any unknown key
        /// throws.
        /// </summary>
        public void ShowHidePopup(string popupName, bool showPopup, bool affectBlock = true)
        {
            var visibility = Visibility.Hidden;
            if (showPopup)
            {
                visibility = Visibility.Visible;
            }

            // Each key maps to exactly one grid; a new popup needs its own case here and also a
            // line in the empty-key case so that blocker clicks and tab changes hide it.
            switch (popupName)
            {
                case "GenericSearchPopup":
                    GenericSearchPopup_Grid.Visibility = visibility;
                    break;
                case "VoucherAction":
                    ListVouchers_VoucherActions_Grid.Visibility = visibility;
                    break;
                case "CustomerAction":
                    ListCustomers_CustomerActions_Grid.Visibility = visibility;
                    break;
                case "SupplierAction":
                    ListSuppliers_SupplierActions_Grid.Visibility = visibility;
                    break;
                case "ArticleAction":
                    ListArticles_ArticleActions_Grid.Visibility = visibility;
                    break;
                case "Standard_Accounts_Grid":
                    Standard_Accounts_Popup_Grid.Visibility = visibility;
                    break;
                case "StandardInfoPopup":
                    Standard_Info_Popup.Visibility = visibility;
                    break;
                case "InvoiceOutAction":
                    ListInvoicesOut_InvoiceActions_Grid.Visibility = visibility;
                    break;
                case "InvoiceInAction":
                    ListInvoicesIn_InvoiceActions_Grid.Visibility = visibility;
                    break;
                case "InvoiceDetailsPopup":
                    NewInvoice_InvoiceDetails_Grid.Visibility = visibility;
                    break;
                case "SmallContactPopup":
                    SmallContactPopup_Grid.Visibility = visibility;
                    break;
                case "LargeContactPopup":
                    LargeContactPopup_Grid.Visibility = visibility;
                    break;
                case "InvoiceOutArticleDetailPopup":
                    InvoiceOut_ArticleDetailPopup_Grid.Visibility = visibility;
                    break;
                case "InvoiceOutConfirmEmailPopup":
                    InvoiceOut_ConfirmEmailPopup.Visibility = visibility;
                    break;
                case "ListInvoiceDetails":
                    ListInvoice_InvoiceDetails_Grid.Visibility = visibility;
                    break;
                case "InvoiceOutConfirmPostenPopup":
                    InvoiceOut_ConfirmPostenPopup.Visibility = visibility;
                    break;
                case "InvoiceOutConfirmInternalCompanyPopup":
                    InvoiceOut_ConfirmInternalCompanyPopup.Visibility = visibility;
                    break;
                case "FileManager":
                    FileManager_Popup_Grid.Visibility = visibility;
                    break;
                // This branch always hides, whatever showPopup says, and it does not touch
                // Standard_Accounts_Popup_Grid's neighbours outside this list.
                case "":
                    ListVouchers_VoucherActions_Grid.Visibility = Visibility.Hidden;
                    FileManager_Popup_Grid.Visibility = Visibility.Hidden;
                    Standard_Accounts_Popup_Grid.Visibility = Visibility.Hidden;
                    ListCustomers_CustomerActions_Grid.Visibility = Visibility.Hidden;
                    ListInvoicesIn_InvoiceActions_Grid.Visibility = Visibility.Hidden;
                    ListInvoicesOut_InvoiceActions_Grid.Visibility = Visibility.Hidden;
                    Standard_Info_Popup.Visibility = Visibility.Hidden;
                    ListArticles_ArticleActions_Grid.Visibility = Visibility.Hidden;
                    ListSuppliers_SupplierActions_Grid.Visibility = Visibility.Hidden;
                    NewInvoice_InvoiceDetails_Grid.Visibility = Visibility.Hidden;
                    GenericSearchPopup_Grid.Visibility = Visibility.Hidden;
                    SmallContactPopup_Grid.Visibility = Visibility.Hidden;
                    LargeContactPopup_Grid.Visibility = Visibility.Hidden;
                    InvoiceOut_ArticleDetailPopup_Grid.Visibility = Visibility.Hidden;
                    InvoiceOut_ConfirmEmailPopup.Visibility = Visibility.Hidden;
                    ListInvoice_InvoiceDetails_Grid.Visibility = Visibility.Hidden;
                    InvoiceOut_ConfirmPostenPopup.Visibility = Visibility.Hidden;
                    InvoiceOut_ConfirmInternalCompanyPopup.Visibility = Visibility.Hidden;
                    break;
                default:
                    throw new Exception("No Popup '" + popupName + "' FOUND!");
            }
            // By default the blocker follows the popup, so hiding any single popup also removes
            // the blocker even if another popup is still open; passing false leaves the blocker as
            // it is.
            if (affectBlock)
            {
                ViewBlocker.Visibility = visibility;
            }
        }

        /// <summary>
        /// Shows or hides the spinner together with FullViewBlocker, which covers the whole window;
        /// the text label appears only when a non-empty text is given.
        /// </summary>
        private void ShowLoader(bool showLoader, string aText = "")
        {
            var visibility = Visibility.Hidden;
            if (showLoader)
            {
                visibility = Visibility.Visible;
            }
            Loader_Image.Visibility = visibility;
            FullViewBlocker.Visibility = visibility;
            Loader_Text.Visibility = visibility;
            Loader_Text.Content = aText;
            // An empty or null text keeps the label hidden even while the loader is showing.
            if (string.IsNullOrEmpty(aText))
            {
                Loader_Text.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region Input fields functions

        /// <summary>
        /// Sets the visibility only on labels whose content is a non-empty string, unless showEmpty
        /// is set; content that is not a string counts as empty.
        /// </summary>
        private void ToggleLabels(List<Label> labels, Visibility visibility, bool showEmpty = false)
        {
            foreach (var label in labels)
            {
                // The single | evaluates both sides, which gives the same result as || here.
                if (!string.IsNullOrEmpty(label.Content as string) | showEmpty)
                {
                    label.Visibility = visibility;
                }
            }
        }

        /// <summary>
        /// Marks a box as invalid with a red 2-unit border; a notification is also raised, but only
        /// when both a grid and a message are given.
        /// </summary>
        private void InvalidTextBox(TextBox aTextBox, Grid aNotificationGrid = null, string anErrorMessage = "")
        {
            aTextBox.BorderBrush = Brushes.Red;
            aTextBox.BorderThickness = new Thickness(2);
            if(aNotificationGrid != null && !string.IsNullOrEmpty(anErrorMessage))
            {
                // The error uses the shared notification panel and label in a fixed red-orange
                // colour.
                Notification(Notification_DockPanel, Color.FromArgb(255, 230, 46, 0), Notification_Label, new List<string>() { anErrorMessage }, aNotificationGrid);
            }
        }

        /// <summary>
        /// Clearing the local values lets the border fall back to the style or default values
        /// instead of setting new ones.
        /// </summary>
        private void ClearInvalidTextBox(TextBox aTextBox)
        {
            aTextBox.ClearValue(BorderBrushProperty);
            aTextBox.ClearValue(BorderThicknessProperty);
        }

        /// <summary>
        /// Clicking a placeholder label focuses the text box that shares its parent and whose name
        /// has "_Label" replaced by "_TextBox"; a missing match throws on the textBox access.
        /// </summary>
        private void TextBoxPlaceHolder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var label = sender as Label;
            var textBox = CurrentSession.FindChild<TextBox>(label.Parent, label.Name.Replace("_Label", "_TextBox"), false);
            // Focus is read before Focus() is called, so the text is selected only when the box
            // was not already focused, and a click inside a focused box does not reselect it.
            var focus = textBox.IsFocused;
            textBox.Focus();
            if (!focus)
            {
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Shows the placeholder label again when the box is left empty, then lets the session set
        /// the box colour from its state.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            // The parent is cast to Grid here, so a box whose parent is not a Grid passes null to
            // the lookup.
            var label = CurrentSession.FindChild<Label>(textBox.Parent as Grid, textBox.Name.Replace("_TextBox", "_Label"), false);
            if (label != null)
            {
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    label.Visibility = Visibility.Visible;
                }
            }
            CurrentSession.SetTextBoxColor(textBox);
        }

        /// <summary>
        /// Hides the placeholder label as soon as the box takes focus and selects its text, so
        /// typing replaces it.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            var label = CurrentSession.FindChild<Label>(textBox.Parent, textBox.Name.Replace("_TextBox", "_Label"), false);
            if (label != null)
            {
                label.Visibility = Visibility.Hidden;
            }
            textBox.SelectAll();
        }

        /// <summary>
        /// A click on the placeholder opens the matching combo box, found by swapping "_Label" for
        /// "_ComboBox"; only an editable box is given focus first.
        /// </summary>
        private void ComboBoxPlaceHolder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var label = sender as Label;
            var comboBox = CurrentSession.FindChild<ComboBox>(label.Parent, label.Name.Replace("_Label", "_ComboBox"), false);
            if(comboBox.IsEditable)
            {
                comboBox.Focus();
            }
            comboBox.IsDropDownOpen = true;
        }

        /// <summary>
        /// The placeholder comes back only when nothing is selected, and the session then sets the
        /// combo box colour.
        /// </summary>
        private void ComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            var label = CurrentSession.FindChild<Label>(comboBox.Parent as Grid, comboBox.Name.Replace("_ComboBox", "_Label"), false);
            if (label != null)
            {
                if (comboBox.SelectedItem == null)
                {
                    label.Visibility = Visibility.Visible;
                }
            }
            CurrentSession.SetComboBoxColor(comboBox);
        }

        /// <summary>
        /// Taking focus hides the placeholder and opens the drop-down at once.
        /// </summary>
        private void ComboBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            var label = CurrentSession.FindChild<Label>(comboBox.Parent, comboBox.Name.Replace("_ComboBox", "_Label"), false);
            if (label != null)
            {
                label.Visibility = Visibility.Hidden;
            }
            comboBox.IsDropDownOpen = true;
        }

        /// <summary>
        /// Closes the drop-down after a choice; senders that are not combo boxes are ignored.
        /// </summary>
        private void ComboBox_SelectionChange(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null)
            {
                return;
            }
            comboBox.IsDropDownOpen = false;
        }

        #endregion

        #region StandardInfoList

        /// <summary>
        /// Builds one row per journal entry, shows them in the info popup with the given title and
        /// opens the popup with its blocker.
        /// </summary>
        private void DrawStandardInfoList(List<Models.JournalItem> items, string title)
        {
            Standard_Info_Popup_Title.Content = title;

            ObservableCollection<Grid> gridReturnList = new ObservableCollection<Grid>();
            int count = 0;
            // The running count numbers the rows from 0, which both names each clone and picks its
            // background shade.
            foreach (var item in items)
            {
                gridReturnList.Add(DrawStandardInfoRow(item, count));
                count += 1;
            }

            // The list is scrolled to the top before the new rows are bound, so a second opening
            // does not start where the last one was left.
            Standard_Info_Popup_ScrollViewer.ScrollToTop();
            Standard_Info_Popup_ItemControl.ItemsSource = gridReturnList;
            ShowHidePopup("StandardInfoPopup", true);
        }

        /// <summary>
        /// Clones the hidden row template, names the clone by index, fills its date, action and
        /// user labels, and gives it an alternating grey background.
        /// </summary>
        private Grid DrawStandardInfoRow(Models.JournalItem item, int index)
        {
            // Clone
            var newGrid = CurrentSession.Clone<Grid>(myStandardInfoRowTemplate);

            // Update ID
            newGrid.Name += "_" + index;
            // The clone is made visible because the template it comes from is kept hidden; a
            // template named "X" gives "X_3" for index 3.
            newGrid.Visibility = Visibility.Visible;

            // Update values
            CurrentSession.FindChild<Label>(newGrid, "Standard_Info_Popup_Date", false).Content = item.Date;
            // The child labels are found by the names they carry in the template, so renaming them
            // there breaks these lookups.
            CurrentSession.FindChild<Label>(newGrid, "Standard_Info_Popup_Action", false).Content = item.Action;
            CurrentSession.FindChild<Label>(newGrid, "Standard_Info_Popup_User", false).Content = item.User;

            // Update background
            SolidColorBrush newBrush = new SolidColorBrush();
            // Even rows are 204 grey and odd rows 219, so rows 0, 1 and 2 go dark, light, dark.
            if (index % 2 != 0)
            {
                newBrush.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                newBrush.Color = Color.FromRgb(204, 204, 204);
            }

            newGrid.Background = newBrush;

            return newGrid;
        }

        private void Standard_Info_Popup_Close_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("StandardInfoPopup", false);
        }

        #endregion

        #region Generic search functions

        /// <summary>
        /// Points the search popup at a text box and loads its items; the item list is rebuilt only
        /// when the target differs from the previous one, so repeated calls for the same box keep
        /// the earlier items.
        /// </summary>
        public void StartSearch<T>(List<T> aNewItemSource, TextBox aTargetTextBox, bool fillOnComplete = false)
        {
            // The completion flag and selected id are reset on every call, even when the target is
            // unchanged.
            myGenericSearchIsComplete = false;
            myGenericSearchSelectedId = null;
            if (myGenericSearchTBTarget != aTargetTextBox)
            {
                // Show items on new target
                myGenericSearchTBTarget = aTargetTextBox;
                // Before the handler loads anything, the loader is hidden and "no items" is shown;
                // that label is hidden again only if items are found.
                GenericSearch_Loader_Image.Visibility = Visibility.Hidden;
                GenericSearch_NoItemsFound_Label.Visibility = Visibility.Visible;
                GenericSearchHandler.InitializeNewSearch(aNewItemSource, SearchItemTemplate);
                if (GenericSearchHandler.myItemsOC != null && GenericSearchHandler.myItemsOC.Count > 0)
                {
                    GenericSearch_NoItemsFound_Label.Visibility = Visibility.Hidden;
                    foreach (var item in GenericSearchHandler.myItemsOC)
                    {
                        // Each cloned item gets click and hover handlers here, since the clones
                        // come from a template and carry no handlers of their own.
                        item.MouseUp += GenericSearchItem_MouseUp;
                        var nameLabel = CurrentSession.FindChild<Label>(item, "SearchItem_Name_Label", false);
                        if (nameLabel != null)
                        {
                            nameLabel.MouseEnter += SearchItem_Name_Label_MouseEnter;
                            nameLabel.MouseLeave += SearchItem_Name_Label_MouseLeave;
                        }
                    }
                }
                // Set also when the new source is empty, so the previous target's items go.
                GenericSearchPopup_ItemControl.ItemsSource = GenericSearchHandler.myItemsOC;
            }
        }

        /// <summary>
        /// Filters the items by the target box's current text and shows the result; with no target,
        /// whatever filtered list the handler already holds is shown.
        /// </summary>
        private void GenericSearch()
        {
            if (myGenericSearchTBTarget != null)
            {
                GenericSearchHandler.Search(myGenericSearchTBTarget.Text);
            }
            GenericSearchPopup_ItemControl.ItemsSource = GenericSearchHandler.mySearchedItemsOC;
        }

        /// <summary>
        /// Takes the clicked item's id from its element name, writes its name label into the target
        /// box and closes the search box.
        /// </summary>
        private void GenericSearchItem_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var senderGrid = sender as Grid;
            myGenericSearchSelectedId = CurrentSession.FindIdFromName(senderGrid.Name);
            var nameLabel = CurrentSession.FindChild<Label>(senderGrid, "SearchItem_Name_Label", false);
            // The flag is true only while the name is written into the box; in WPF, setting Text
            // raises TextChanged synchronously, so any handler reading the flag during that write
            // sees true.
            myGenericSearchIsComplete = true;
            if (myGenericSearchTBTarget != null)
            {
                myGenericSearchTBTarget.Text = (string)nameLabel.Content;
            };
            myGenericSearchIsComplete = false;
            // The selected id stays set after the popup closes, so the caller can read it until
            // the next StartSearch clears it.
            HideGenericSearchBox();
        }

        #endregion
    }
}
