/*
 * Sets up the main window after login and runs the customer and supplier list and edit tabs.
 * Initialize fills the accounting-year combo box and then awaits each tab's set-up in turn. After
 * each stage it updates the loading window's status label and progress. It attaches the closing
 * and resize handlers only at the end. The list tabs hand loading, searching and chunked paging to
 * CustomersTab and SuppliersTab, rebind the ItemsSource and wire a click on each row's action
 * image. The edit tabs load a contact into a field holder, save it on a background task, refresh
 * the cached record through RegisterHandler and report the result in a coloured notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.XPath;
using Obdalix.Handlers;
using Obdalix.Models;
using Obdalix.Utilities;
using Obdalix.Windows;
using Obdalix.Windows.Main;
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
        public DockPanel myCurrentNotificationDockPanel { get; set; }
        public Grid myCurrentNotificationGrid { get; set; }
        /// <summary>
        /// Initialize sets this to false, but only when the run reaches its end.
        /// </summary>
        public Boolean myChangingCompanyFlag { get; set; }
        /// <summary>
        /// Initialize resets this flag and the next one on every run, including a rerun after a
        /// change of company.
        /// </summary>
        public bool myLoggingOutFlag { get; set; }
        public bool myShuttingDownFlag { get; set; }
        public bool myIsFileSystemLoadedFlag { get; set; }
        /// <summary>
        /// Static, so one collection is shared by every MainWindow instance; the same holds for the
        /// other static members here.
        /// </summary>
        public static ObservableCollection<Grid> myCurrentVisibleFileRows { get; set; }
        public static ObservableCollection<Grid> myCurrentVisibleSearchedFileRows { get; set; }
        public static string myPreviousSearchString { get; set; }
        public Dictionary<string, List<FileManagerRow>> myFileManagerDic { get; set; }
        public FileSystemResponse myFileManager { get; set; }
        public FileManagerMainRow myCompanyFolder { get; set; }
        public FileManagerMainRow myUserFolder { get; set; }
        public List<FileManagerRow> myCurrentlySelectedFiles { get; set; }
        public Models.FileManager.BackRow myBackRow { get; set; }
        public Grid myLocationThatOpened { get; set; }
        public string myCurrentFilePath { get; set; }
        /// <summary>
        /// Holds XAML text saved from a template row in Initialize; it stays null until Initialize
        /// has run, as do the other two template strings.
        /// </summary>
        public string myFileRowTemplate { get; set; }
        public string myStandardInfoRowTemplate { get; set; }
        /// <summary>
        /// Starts empty rather than null, so it can be compared with a string before any popup has
        /// set it.
        /// </summary>
        private string MyCurrentStandardAccountsPopupCaller = "";
        public Grid myCurrentTransactionRow { get; set; }
        public static ObservableCollection<Grid> myStandardAccounts { get; set; }
        public string myStandardAccountRowTemplate { get; set; }
        public ObjectResponse myCurrentSelectedStandardAccount { get; set; }
        /// <summary>
        /// Both visibility toggles start as true.
        /// </summary>
        bool Is_CustomerEmailShowing = true;
        bool Is_CustomerPhoneShowing = true;
        private int Notification_Animation_StayTime = 5;
        private int My_Number_Of_Notification_Items = 1;


        /// <summary>
        /// Opens maximized and adds Ctrl+Enter as an input gesture of myControlEnterCommand, so
        /// that key chord fires the command as well as any gestures it already has.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            WindowState = System.Windows.WindowState.Maximized;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            myControlEnterCommand.InputGestures.Add(new KeyGesture(Key.Enter, ModifierKeys.Control));
        }
        /// <summary>
        /// Async void, so the caller cannot await it. Progress is reported only through
        /// CurrentSession.myLoadingWindow. CurrentSession.myCurrentCompany, myCurrentAccountings
        /// and myLoadingWindow must be set before this is called. After each await the work resumes
        /// on the UI thread, so the tabs load strictly one after another.
        /// </summary>
        public async void Initialize()
        {

            myLoggingOutFlag = false;
            myShuttingDownFlag = false;
            StartPage_Tab.Focus();


            // The transaction template row is only hidden; it stays in the visual tree.
            TransactionRowTemplate.Visibility = Visibility.Hidden;
            // The combo box holds the accounting objects themselves and shows each one by its Name
            // property.
            Accountings_Combobox.DisplayMemberPath = "Name";
            // For example, a company named Foo gives the title PROGRAM_NAME followed by " - Foo".
            // The start page title label repeats it.
            Title = PROGRAM_NAME + " - " + CurrentSession.myCurrentCompany.Name;
            StartPage_Title_Label.Content = Title;

            // XamlWriter.Save turns each template element into a XAML string, and this is redone
            // on every run of Initialize.
            myStandardAccountRowTemplate = XamlWriter.Save(Standard_Accounts_Popup_RowTemplate);
            myFileRowTemplate = XamlWriter.Save(FileManagerPopupRowTemplate);
            myStandardInfoRowTemplate = XamlWriter.Save(Standard_Info_Popup_RowTemplate);

            //Load accountings
            // A change of company runs Initialize again on this window, so the former company's
            // years are removed first, without the handler seeing the emptied selection.
            Accountings_Combobox.SelectionChanged -= Accountings_Combobox_SelectionChanged;
            Accountings_Combobox.Items.Clear();
            Accountings_Combobox.SelectionChanged += Accountings_Combobox_SelectionChanged;
            // Only accountings whose Type is 0 are offered. Accountings of other types stay in the
            // session but never appear in the combo box.
            foreach (var accounting in CurrentSession.myCurrentAccountings) {
                if(accounting.Value.Type == 0)
                    Accountings_Combobox.Items.Add(accounting.Value);
            }

            // The count covers accountings of every type, not only those added above. Returning
            // here skips all tab loading and leaves the closing and resize handlers unattached.
            if (CurrentSession.myCurrentAccountings.Count <= 0)
            {
                MessageBox.Show("NO ACCOUNTINGS FOUND");
                return;
            }

            // Each AddProgressStep marks one stage. The two news tabs below share a single step,
            // so steps follow the labelled stages, not the number of tabs.
            CurrentSession.myLoadingWindow.Status_Label.Content = "Synkroniserar räkenskapsår";
            CurrentSession.myLoadingWindow.AddProgressStep();

            // The SelectionChanged handler is attached again by this point, so choosing the first
            // year runs it.
            Accountings_Combobox.SelectedIndex = 0;

            CurrentSession.myLoadingWindow.Status_Label.Content = "Synkroniserar nyheter";
            await InitializeNewsTab();
            await InitializeAppNewsTab();
            CurrentSession.myLoadingWindow.AddProgressStep();

            CurrentSession.myLoadingWindow.Status_Label.Content = "Synkroniserar inställningar";
            // The settings tab is set up synchronously; every other stage is awaited.
            InitializeSettingsTab();
            CurrentSession.myLoadingWindow.AddProgressStep();

            CurrentSession.myLoadingWindow.Status_Label.Content = "Synkroniserar verifikationer";
            await InitializeListVoucherTab();
            CurrentSession.myLoadingWindow.AddProgressStep();

            CurrentSession.myLoadingWindow.Status_Label.Content = "Synkroniserar kunder";
            await InitializeListCustomersTab();
            CurrentSession.myLoadingWindow.AddProgressStep();

            CurrentSession.myLoadingWindow.Status_Label.Content = "Synkroniserar leverantörer";
            await InitializeListSuppliersTab();
            CurrentSession.myLoadingWindow.AddProgressStep();

            CurrentSession.myLoadingWindow.Status_Label.Content = "Synkroniserar artiklar";
            await InitializeListArticlesTab();
            CurrentSession.myLoadingWindow.AddProgressStep();

            CurrentSession.myLoadingWindow.Status_Label.Content = "Synkroniserar fakturor ut";
            await InitializeListInvoicesOutTab();
            CurrentSession.myLoadingWindow.AddProgressStep();

            CurrentSession.myLoadingWindow.Status_Label.Content = "Synkroniserar fakturor in";
            await InitializeListInvoicesInTab();
            CurrentSession.myLoadingWindow.AddProgressStep();

            // The closing and resize handlers are attached only after every tab has loaded, so
            // closing or resizing the window during start-up does not reach them.
            // A change of company runs this again, so the closing handler is taken off first.
            Closing -= OnWindowClosing;
            Closing += OnWindowClosing;

            myChangingCompanyFlag = false;

            this.SizeChanged += OnWindowSizeChange;
        }
        #region Company information search
        private Task<APIResponse<List<CompanyResponse>>> SearchContactInformation(string orgnumber)
        {
            return Task.Run(() => {
                return Company.SearchCompanyInformation(CurrentSession.myLoginRequest, orgnumber);
            });
        }

        #endregion

        #region List Customers
        /// <summary>
        /// The template row is hidden and passed to CustomersTab, which builds the list rows from
        /// it. Setting ItemsSource to null first makes the ItemsControl rebind even if the search
        /// returns the same collection object.
        /// </summary>
        private async Task InitializeListCustomersTab()
        {
            CustomerListItem.Visibility = Visibility.Hidden;

            await CustomersTab.InitializeListCustomers(CustomerListItem);

            ListCustomers_ItemControl.ItemsSource = null;
            ListCustomers_ItemControl.ItemsSource = CustomersTab.FindCustomers("");

            // Shows the count that CustomersTab recorded during the search just made.
            CustomersFoundCount_Label.Content = CustomersTab.myFilteredItemsCount;

            // Handlers are attached only after the rows exist, because they are found inside each
            // built row grid.
            ListCustomersTab_SetListCustomerActions();
        }

        private void ListCustomersTab_SetListCustomerActions()
        {
            // Goes through every row in myItemsOC, not only those shown by the current filter.
            foreach (var grid in CustomersTab.myItemsOC)
            {
                ListCustomersTab_SetListCustomerAction(grid);
            }
        }

        private void ListCustomersTab_SetListCustomerAction(Grid aGrid)
        {
            // Image has no Click event, so MouseLeftButtonUp is used. A handler that takes
            // RoutedEventArgs fits because MouseButtonEventArgs derives from it.
            CurrentSession.FindChild<Image>(aGrid, "CustomerListItem_Action_Button").MouseLeftButtonUp += CustomerListItem_Action_Button_Click;
        }

        private void ListCustomers_Search_Button_Click(object sender, RoutedEventArgs e)
        {
            ListCustomersSearchCustomers();
        }

        private void ListCustomers_Search_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter starts a search; other keys only edit the text.
            if (e.Key == Key.Enter)
            {
                ListCustomersSearchCustomers();
            }
        }

        /// <summary>
        /// Reloads the data, reapplies the layout by calling the resize handler with null
        /// arguments, and repeats the current search. Action handlers are attached after the loader
        /// is hidden.
        /// </summary>
        private async void ListCustomers_Reload_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowLoader(true, "Uppdaterar listan...");
            await CustomersTab.Reinitialize(true);

            OnWindowSizeChange(null, null);
            ListCustomersSearchCustomers();
            ShowLoader(false, "");
            ListCustomersTab_SetListCustomerActions();
        }

        /// <summary>
        /// Scrolling to the top first means the half-way paging check in ScrollChanged starts again
        /// from zero for the new result.
        /// </summary>
        private void ListCustomersSearchCustomers()
        {
            ListCustomers_ScrollViewer.ScrollToTop();

            ListCustomers_ItemControl.ItemsSource = CustomersTab.FindCustomers(ListCustomers_Search_TextBox.Text);

            CustomersFoundCount_Label.Content = CustomersTab.myFilteredItemsCount;
        }

        /// <summary>
        /// The row's labels are found through the image's Parent, so the image must sit directly in
        /// the grid that holds them. For example, number 17 and name Kund give the popup title
        /// "17:Kund". The row id is kept in CustomersTab.mySelectedRowId for the Edit button.
        /// </summary>
        private void CustomerListItem_Action_Button_Click(object sender, RoutedEventArgs e)
        {
            var customerAction       = sender as Image;

            var customerListItemRowId = CurrentSession.FindChild<Label>(customerAction.Parent, "CustomerListItem_Number_Label");
            var customerListItemName  = CurrentSession.FindChild<Label>(customerAction.Parent, "CustomerListItem_Name_Label");

            CustomersTab.mySelectedRowId = (string)CurrentSession.FindChild<Label>(customerAction.Parent, "CustomerListItem_RowId").Content;

            CurrentSession.FindChild<Label>(ListCustomers_CustomerActions_Grid, "ListCustomers_CustomerActions_Title_Label").Content = customerListItemRowId.Content + ":" + customerListItemName.Content;

            ShowHidePopup("CustomerAction", true, true);

        }

        private void ListCustomers_CustomerActions_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("CustomerAction", false, true);
        }

        /// <summary>
        /// Paging on scroll: once the offset passes half the content height, for example 1001 of
        /// 2000, the next chunk is fetched and bound. This repeats on every such scroll event until
        /// CustomersTab reports that all items are shown.
        /// </summary>
        private void ListCustomers_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (CustomersTab.myIsShowingAllItems == false)
            {
                if (ListCustomers_ScrollViewer.VerticalOffset > (ListCustomers_ScrollViewer.ExtentHeight / 2))
                {
                    ListCustomers_ItemControl.ItemsSource = null;
                    ListCustomers_ItemControl.ItemsSource = CustomersTab.GetNextCustomersChunk();
                }
            }
        }

        /// <summary>
        /// The id is copied into a local first and then handed to EditCustomer once the popup is
        /// closed.
        /// </summary>
        private void ListCustomers_CustomerActions_Edit_Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var id = CustomersTab.mySelectedRowId;
            ShowHidePopup("CustomerAction", false, true);
            EditCustomer(id);
        }
        #endregion

        #region Add Customers
        private void EditCustomer(string id)
        {
            // AddCustomerOrgnumberChange returns early while this flag is true, so populating the
            // org-number field for an existing customer does not start a company lookup. The
            // set-up clears it once the fields are filled.
            MyCurrentCustomerSkipTextChanged = true;
            // InitializeAddCustomerTab is async void, so the tab gets focus at once while loading
            // goes on behind the loader.
            InitializeAddCustomerTab(id);
            CreateCustomer_Tab.Focus();
        }
        /// <summary>
        /// Holds the company found by the latest org-number lookup; the autofill button copies it
        /// into the form.
        /// </summary>
        private ContactResponse MyCurrentCustomerSearchResponse { get; set; }

        /// <summary>
        /// Called with null or no argument, it opens the form for a new customer. The skip flag is
        /// cleared only after the field holder is filled, so text written while filling never
        /// starts a lookup.
        /// </summary>
        private async void InitializeAddCustomerTab(string customerId = null)
        {
            ShowLoader(true, "Vänta...");
            await CustomersTab.InitializeAddCustomerTab(CreateCustomer_FieldHolder, CreateCustomer_Title_Label, customerId);
            MyCurrentCustomerSkipTextChanged = false;
            ShowLoader(false, "");
        }
        /// <summary>
        /// This button and the one below differ only in isNew; with isNew the form is reopened with
        /// an empty id after a save instead of the saved customer.
        /// </summary>
        private async void SaveUpdateCustomer_Click(object sender, RoutedEventArgs e)
        {
            ContactRequest customer = CustomersTab.GetCustomer();
            await SaveUpdateCustomer(customer);
        }
        private async void SaveUpdateCustomerNew_Click(object sender, RoutedEventArgs e)
        {
            ContactRequest customer = CustomersTab.GetCustomer();
            await SaveUpdateCustomer(customer, true);
        }
        /// <summary>
        /// Runs the save on a thread-pool thread, so the UI thread is free while the request is
        /// pending.
        /// </summary>
        private static Task<APIResponse<ContactResponse>> DoSaveUpdateCustomer(ContactRequest request)
        {
            return Task.Run(() => {
                return CustomersTab.SaveUpdateCustomer(request);
            });
        }
        /// <summary>
        /// The save buttons are hidden while the request runs, so the form cannot be sent twice,
        /// and shown again whatever the result. A save counts as successful only when Errors is
        /// non-null and empty.
        /// </summary>
        private async Task SaveUpdateCustomer(ContactRequest request, Boolean isNew = false)
        {
            ShowLoader(true, "Sparar kund...");
            CreateCustomer_SaveButtons.Visibility = Visibility.Hidden;

            APIResponse<ContactResponse> result = await DoSaveUpdateCustomer(request);
                
            CreateCustomer_SaveButtons.Visibility = Visibility.Visible;

            if (result.Errors != null && result.Errors.Count == 0)
            {
                // The cache entry is cleared by the saved customer's id even when isNew is set.
                // Only the reload and the reopened form use the empty id.
                var id = isNew ? "" : result.Data.Id;

                RegisterHandler.ClearCustomer(result.Data.Id);

                await RegisterHandler.GetCustomer(id, true, true); //reload with this id so the next time the table loads it has the correct data.

                // This call is not awaited, so the notification appears without waiting for the
                // form to reload.
                InitializeAddCustomerTab(id);

                // Green (ARGB 255, 0, 153, 51) marks success; the failure branch uses red-orange
                // (255, 230, 46, 0). Both are shown over CreateCustomerGrid.
                Notification(Notification_DockPanel, Color.FromArgb(255, 0, 153, 51), Notification_Label, new List<string>(){ "Kunden har sparats!"}, CreateCustomerGrid);
            }
            else
            {
                // Each server error adds its own message. A null Errors list gives a single
                // generic Swedish message instead.
                List<string> errorList = new List<string>();
                if (result.Errors != null)
                {
                    foreach (ErrorResponse error in result.Errors)
                    {
                        errorList.Add(error.Message);
                    }
                }
                else
                {
                    errorList.Add("OBS! Något gick fel..");
                }

                Notification(Notification_DockPanel, Color.FromArgb(255, 230, 46, 0), Notification_Label, errorList, CreateCustomerGrid);
            }
            ShowLoader(false, "");
        }

        /// <summary>
        /// Runs on each change to the org-number text. Only lengths 10, 11, 12 and 13 start a
        /// lookup; 9 or 14 characters do nothing. A failed or empty search leaves the found labels
        /// and the autofill button as they were.
        /// </summary>
        private async void AddCustomerOrgnumberChange(object sender, RoutedEventArgs e)
        {
            if(MyCurrentCustomerSkipTextChanged == true)
            {
                return;
            }
            
            string orgnumber = AddCustomer_CustomerOrgNumber_TextBox.Text;
            if (orgnumber.Length == 10 || orgnumber.Length == 12 || orgnumber.Length == 11 || orgnumber.Length == 13)
            {
                APIResponse<List<CompanyResponse>> searchResult = await SearchContactInformation(orgnumber);
                // Only the first match is used; further matches returned by the search are
                // discarded, and so is a match for a number changed meanwhile.
                if (searchResult != null && searchResult.Status == 200 && searchResult.Data != null && searchResult.Data.Count > 0 && orgnumber == AddCustomer_CustomerOrgNumber_TextBox.Text)
                {
                    var response = new ContactResponse(searchResult.Data[0]);
                    MyCurrentCustomerSearchResponse = response;

                    // The found labels are filled here but shown only while the mouse is over the
                    // org-number field; see the mouse enter and leave handlers.
                    AddCustomer_CustomerNameFound_Label.Content = response.Name;
                    AddCustomer_CustomerAddress_AddressFound_Label.Content = response.Address.Address;
                    AddCustomer_CustomerAddress_Line1Found_Label.Content = response.Address.Line1;
                    AddCustomer_CustomerAddress_Line2Found_Label.Content = response.Address.Line2;
                    AddCustomer_CustomerAddress_CityFound_Label.Content = response.Address.City;
                    AddCustomer_CustomerAddress_ZipCodeFound_Label.Content = response.Address.ZipCode;
                    AddCustomer_CustomerFound_Button.Content = "Autofyll " + response.Name;
                    AddCustomer_CustomerFound_Button.Visibility = Visibility.Visible;

                }

            }
        }
        /// <summary>
        /// The button is hidden before filling, so each lookup result can be applied only once from
        /// this button.
        /// </summary>
        private void AddCustomerUseCompany_Button_Click(object sender, RoutedEventArgs e)
        {
            AddCustomer_CustomerFound_Button.Visibility = Visibility.Hidden;
            if (MyCurrentCustomerSearchResponse != null) {
                CustomersTab.FillContactFields(MyCurrentCustomerSearchResponse, true);
            }
        }

        /// <summary>
        /// Collects the labels matched by "Found_Label" inside the customer field holder and shows
        /// them. Mouse leave hides them again.
        /// </summary>
        private void AddCustomerOrgnumberMouseEnter(object sender, MouseEventArgs e)
        {
            List<Label> lblList = new List<Label>();
            CurrentSession.FindChildren<Label>(ref lblList, CreateCustomer_FieldHolder, "Found_Label", true);
            ToggleLabels(lblList, Visibility.Visible, false);
        }

        private void AddCustomerOrgnumberMouseLeave(object sender, MouseEventArgs e)
        {
            List<Label> lblList = new List<Label>();
            CurrentSession.FindChildren<Label>(ref lblList, CreateCustomer_FieldHolder, "Found_Label", true);
            ToggleLabels(lblList, Visibility.Hidden, false);
        }
        #endregion

        #region List Suppliers
        /// <summary>
        /// Works like the customer list set-up, using SuppliersTab and the supplier controls.
        /// </summary>
        private async Task InitializeListSuppliersTab()
        {
            SupplierListItem.Visibility = Visibility.Hidden;
            
            await SuppliersTab.InitializeListSuppliers(SupplierListItem);

            ListSuppliers_ItemControl.ItemsSource = null;
            ListSuppliers_ItemControl.ItemsSource = SuppliersTab.FindSuppliers("");

            SuppliersFoundCount_Label.Content = SuppliersTab.myFilteredItemsCount;

            // Like the customer list, handlers are attached only once the supplier rows exist.
            ListSuppliersTab_SetListSupplierActions();
        }

        private void ListSuppliersTab_SetListSupplierActions()
        {
            foreach (var grid in SuppliersTab.myItemsOC)
            {
                ListSuppliersTab_SetListSupplierAction(grid);
            }
        }

        private void ListSuppliersTab_SetListSupplierAction(Grid aGrid)
        {
            CurrentSession.FindChild<Image>(aGrid, "SupplierListItem_Action_Button").MouseLeftButtonUp += SupplierListItem_Action_Button_Click;
        }

        private void ListSuppliers_Search_Button_Click(object sender, RoutedEventArgs e)
        {
            ListSuppliersSearchSuppliers();
        }

        private void ListSuppliers_Search_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ListSuppliersSearchSuppliers();
            }
        }

        /// <summary>
        /// Unlike the customer reload, this does not call the resize handler before searching
        /// again.
        /// </summary>
        private async void ListSuppliers_Reload_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowLoader(true, "Uppdaterar listan...");
            await SuppliersTab.Reinitialize(true);

            ListSuppliersSearchSuppliers();
            ShowLoader(false, "");
            ListSuppliersTab_SetListSupplierActions();
        }

        /// <summary>
        /// Scrolls to the top before rebinding for the same reason as the customer search.
        /// </summary>
        private void ListSuppliersSearchSuppliers()
        {
            ListSuppliers_ScrollViewer.ScrollToTop();

            ListSuppliers_ItemControl.ItemsSource = SuppliersTab.FindSuppliers(ListSuppliers_Search_TextBox.Text);

            SuppliersFoundCount_Label.Content = SuppliersTab.myFilteredItemsCount;
        }

        /// <summary>
        /// Works like the customer action handler: the labels must be direct siblings of the image,
        /// and the row id is kept for the Edit button.
        /// </summary>
        private void SupplierListItem_Action_Button_Click(object sender, RoutedEventArgs e)
        {
            var supplierAction       = sender as Image;

            var supplierListItemRowId = CurrentSession.FindChild<Label>(supplierAction.Parent, "SupplierListItem_Number_Label");
            var supplierListItemName  = CurrentSession.FindChild<Label>(supplierAction.Parent, "SupplierListItem_Name_Label");

            SuppliersTab.mySelectedRowId = (string)CurrentSession.FindChild<Label>(supplierAction.Parent, "SupplierListItem_RowId").Content;

            CurrentSession.FindChild<Label>(ListSuppliers_SupplierActions_Grid, "ListSuppliers_SupplierActions_Title_Label").Content = supplierListItemRowId.Content + ":" + supplierListItemName.Content;

            ShowHidePopup("SupplierAction", true, true);

        }

        private void ListSuppliers_SupplierActions_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("SupplierAction", false, true);
        }

        /// <summary>
        /// Same half-way paging rule as the customer list, using SuppliersTab's chunks and its
        /// all-shown flag.
        /// </summary>
        private void ListSuppliers_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (SuppliersTab.myIsShowingAllItems == false)
            {
                if (ListSuppliers_ScrollViewer.VerticalOffset > (ListSuppliers_ScrollViewer.ExtentHeight / 2))
                {
                    ListSuppliers_ItemControl.ItemsSource = null;
                    ListSuppliers_ItemControl.ItemsSource = SuppliersTab.GetNextSuppliersChunk();
                }
            }
        }

        /// <summary>
        /// Captures the selected supplier id before closing the popup and opening the edit tab.
        /// </summary>
        private void ListSuppliers_SupplierActions_Edit_Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var id = SuppliersTab.mySelectedRowId;
            ShowHidePopup("SupplierAction", false, true);
            EditSupplier(id);
        }
        #endregion

        #region Add Suppliers

        private void EditSupplier(string id)
        {
            // The supplier org-number change handler is expected to respect this flag in the same
            // way as the customer handler; the set-up clears it once the fields are filled.
            MyCurrentSupplierSkipTextChanged = true;
            // Not awaited, so the supplier tab gets focus while loading continues behind the
            // loader.
            InitializeAddSupplierTab(id);
            CreateSupplier_Tab.Focus();
        }

        private ContactResponse MyCurrentSupplierSearchResponse { get; set; }

        /// <summary>
        /// The supplier skip flag is cleared only after SuppliersTab has filled the field holder.
        /// </summary>
        private async void InitializeAddSupplierTab(string supplierId = null)
        {
            ShowLoader(true, "Vänta...");
            await SuppliersTab.InitializeAddSupplierTab(CreateSupplier_FieldHolder, CreateSupplier_Title_Label, supplierId);
            MyCurrentSupplierSkipTextChanged = false;
            ShowLoader(false, "");
        }
        private async void SaveUpdateSupplier_Click(object sender, RoutedEventArgs e)
        {
            ContactRequest supplier = SuppliersTab.GetSupplier();
            await SaveUpdateSupplier(supplier);
        }
        private async void SaveUpdateSupplierNew_Click(object sender, RoutedEventArgs e)
        {
            ContactRequest supplier = SuppliersTab.GetSupplier();
            await SaveUpdateSupplier(supplier, true);
        }
        /// <summary>
        /// Runs the supplier save on a thread-pool thread, like the customer save.
        /// </summary>
        private static Task<APIResponse<ContactResponse>> DoSaveUpdateSupplier(ContactRequest request)
        {
            return Task.Run(() => {
                return SuppliersTab.SaveUpdateSupplier(request);
            });
        }
        /// <summary>
        /// Follows the customer save exactly: buttons are hidden during the request, success needs
        /// an empty non-null Errors list, and failures list each server message or the generic one.
        /// </summary>
        private async Task SaveUpdateSupplier(ContactRequest request, Boolean isNew = false)
        {
            ShowLoader(true, "Sparar leverantör...");
            CreateSupplier_SaveButtons.Visibility = Visibility.Hidden;

            APIResponse<ContactResponse> result = await DoSaveUpdateSupplier(request);

            CreateSupplier_SaveButtons.Visibility = Visibility.Visible;

            if (result.Errors != null && result.Errors.Count == 0)
            {
                // With isNew the form reopens with an empty id; the cache is still cleared by the
                // saved supplier's id.
                var id = isNew ? "" : result.Data.Id;


                RegisterHandler.ClearSupplier(result.Data.Id);

                await RegisterHandler.GetSupplier(id, true, true); //reload with this id so the next time the table loads it has the correct data.

                // Not awaited, so the success notification shows at once.
                InitializeAddSupplierTab(id);

                Notification(Notification_DockPanel, Color.FromArgb(255, 0, 153, 51), Notification_Label, new List<string>(){ "Leverantören har sparats!"}, CreateSupplierGrid);
            }
            else
            {
                List<string> errorList = new List<string>();
                if (result.Errors != null)
                {
                    foreach (ErrorResponse error in result.Errors)
                    {
                        errorList.Add(error.Message);
                    }
                }
                else
                {
                    errorList.Add("OBS! Något gick fel..");
                }

                Notification(Notification_DockPanel, Color.FromArgb(255, 230, 46, 0), Notification_Label, errorList, CreateSupplierGrid);
            }
            ShowLoader(false, "");
        }
        #endregion
    }
}
