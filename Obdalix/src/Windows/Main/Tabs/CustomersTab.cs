/*
 * Keeps an in-memory customer list with one WPF row per customer for a list tab, and backs the
 * add/edit customer form. InitializeListCustomers stores the row template as XAML and calls
 * Reinitialize, which fetches contacts through RegisterHandler when needed and builds one Grid per
 * contact into myItemsOC in list order. FindCustomers and GetNextCustomersChunk copy rows from
 * myItemsOC into myItemsSearchOC, up to 50 at a time, and restripe their backgrounds by display
 * position. On the form side, InitializeAddCustomerTab loads a contact and picks edit or add mode,
 * FillContactFields and GetCustomer move data between contact objects and text boxes, and
 * SaveUpdateCustomer validates and calls Register. InitializeListCustomers must run before any
 * other list method, and CreateCustomer_IsEdit carries the chosen mode from form setup to save.
 */
using Obdalix.Handlers;
using Obdalix.Models.Register;
using Obdalix.Utilities;
using RenlaNia;
using RenlaNia.RequestObjects;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Controls;
using RenlaNia.ResponseObjects;
using System;

namespace Obdalix.Windows.Main.Tabs
{
    internal static class CustomersTab
    {
        #region Variables

        /// <summary>
        /// All contacts in fetch order; each Contact also holds its row Grid, so position i here
        /// matches row i of myItemsOC.
        /// </summary>
        public static List<Contact> myItems { get; set; }
        /// <summary>
        /// Every built row, in the same order as myItems; search and paging take rows from here by
        /// index and never build new ones.
        /// </summary>
        public static ObservableCollection<Grid> myItemsOC { get; set; }
        /// <summary>
        /// Rows currently handed to the view, growing page by page over either all rows or the
        /// search hits, so its Count also serves as the paging cursor.
        /// </summary>
        public static ObservableCollection<Grid> myItemsSearchOC { get; set; }
        /// <summary>
        /// Positions in myItems that matched the last non-empty search, in ascending order; when
        /// this is empty, GetNextCustomersChunk pages through all rows instead.
        /// </summary>
        public static List<int> myLatestFoundIndexes;
        /// <summary>
        /// Row template serialized to XAML so that every row is built as a separate copy.
        /// </summary>
        public static string myItemTemplate { get; set; }
        public static bool myIsInitializedFlag = false;
        /// <summary>
        /// Set when paging has reached the end of the current set, or when a search finds nothing.
        /// </summary>
        public static bool myIsShowingAllItems { get; set; }
        /// <summary>
        /// Size of the current filter: all items, or the number of search hits even when only the
        /// first 50 are shown.
        /// </summary>
        public static int myFilteredItemsCount { get; set; }
        public static string mySelectedRowId { get; set; }

        /// <summary>
        /// Page size for both the first page and each later chunk.
        /// </summary>
        private static int myMaxNumberOfNextItems = 50;
        #endregion

        #region Initialize

        /// <summary>
        /// The template is serialized once here, so later Reinitialize calls can rebuild rows
        /// without the template Grid.
        /// </summary>
        public async static Task InitializeListCustomers(Grid anItemTemplate)
        {
            // Inställningar
            myItems = new List<Contact>();
            myItemsOC = new ObservableCollection<Grid>();
            myItemsSearchOC = new ObservableCollection<Grid>();
            myLatestFoundIndexes = new List<int>();
            myItemTemplate = XamlWriter.Save(anItemTemplate);
            myIsInitializedFlag = true;
            await Reinitialize();
        }

        public static async Task Reinitialize(bool forceFetch = false)
        {
            // Old rows are dropped before the rebuild, and paging state is reset so the view
            // starts again from an empty page.
            myItemsOC.Clear();
            myItemsSearchOC.Clear();
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;

            if (myItems == null) myItems = new List<Contact>();

            // Cached contacts are reused unless the list is empty or a refetch is forced, so an
            // empty fetch result leads to another fetch on the next call.
            if (myItems.Count == 0 || forceFetch)
            {
                myItems = new List<Contact>();
                List<ContactResponse> xReceivedCustomers = await RegisterHandler.GetCustomersList(forceFetch);
                foreach (var xItem in xReceivedCustomers)
                {
                    myItems.Add(new Contact(xItem));
                }
            }
            myFilteredItemsCount = myItems.Count();
            // Only myItemsOC is filled here; myItemsSearchOC stays empty until FindCustomers or
            // GetNextCustomersChunk adds rows to it.
            DrawCustomersList();
        }

        #endregion

        #region Visuals

        private static void DrawCustomersList()
        {
            int i = 0;
            // The running position goes to DrawCustomer as the name suffix and initial stripe,
            // which keeps myItemsOC[i] equal to the grid of myItems[i].
            foreach (var xItem in myItems)
            {
                myItemsOC.Add(DrawCustomer(xItem, i));
                i++;
            }
        }

        private static Grid DrawCustomer(Contact anItem, int anIndex)
        {
            // The row Grid is stored on the contact so that RedrawCustomerRow can later restripe
            // it through myItems.
            anItem.myGrid = CurrentSession.Clone<Grid>(myItemTemplate);

            // Name
            anItem.myGrid.Name += "_" + anIndex;
            anItem.myGrid.Visibility = System.Windows.Visibility.Visible;

            // The row keeps the contact Id in its RowId label.
            CurrentSession.FindChild<Label>(anItem.myGrid, "CustomerListItem_RowId").Content = anItem.myContact.Id;
            // Fyll i data
            var xCustomerListItem_Number_Label = CurrentSession.FindChild<Label>(anItem.myGrid, "CustomerListItem_Number_Label");
            if (xCustomerListItem_Number_Label != null) xCustomerListItem_Number_Label.Content = anItem.myContact.Number;
            var xCustomerListItem_Name_Label = CurrentSession.FindChild<Label>(anItem.myGrid, "CustomerListItem_Name_Label");
            if (xCustomerListItem_Name_Label != null) xCustomerListItem_Name_Label.Content = anItem.myContact.Name;
            var xCustomerListItem_OrgNumber_Label = CurrentSession.FindChild<Label>(anItem.myGrid, "CustomerListItem_OrgNumber_Label");
            if (xCustomerListItem_OrgNumber_Label != null) xCustomerListItem_OrgNumber_Label.Content = anItem.myContact.OrgNumber;
            var xCustomerListItem_Email_Label = CurrentSession.FindChild<Label>(anItem.myGrid, "CustomerListItem_Email_Label");
            if (xCustomerListItem_Email_Label != null) xCustomerListItem_Email_Label.Content = anItem.myContact.Email;
            var xCustomerListItem_Phone_Label = CurrentSession.FindChild<Label>(anItem.myGrid, "CustomerListItem_Phone_Label");
            if (xCustomerListItem_Phone_Label != null) xCustomerListItem_Phone_Label.Content = anItem.myContact.Phone;
            var xCustomerListItem_Status_Label = CurrentSession.FindChild<Label>(anItem.myGrid, "CustomerListItem_Status_Label");
            if (xCustomerListItem_Status_Label != null)
            {
                string xStatusText = "";
                // Only the exact string "1" counts as active; any other value, including null,
                // shows a red "Inaktiv".
                if (anItem.myContact.Status == "1")
                {
                    xCustomerListItem_Status_Label.Foreground = Brushes.Green;
                    xStatusText = "Aktiv";
                }
                else
                {
                    xCustomerListItem_Status_Label.Foreground = Brushes.Red;
                    xStatusText = "Inaktiv";
                }
                xCustomerListItem_Status_Label.Content = xStatusText;
                xCustomerListItem_Status_Label.ToolTip = xStatusText;
            }

            SolidColorBrush xBackgroundColor = new SolidColorBrush();
            // Odd positions get the lighter grey 219 and even ones 204, e.g. index 3 gives 219 and
            // index 4 gives 204.
            if (anIndex % 2 != 0)
            {
                xBackgroundColor.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                xBackgroundColor.Color = Color.FromRgb(204, 204, 204);
            }
            anItem.myGrid.Background = xBackgroundColor;

            return anItem.myGrid;
        }
        #endregion

        #region Search and paging
        public static ObservableCollection<Grid> FindCustomers(string aSearchString)
        {
            // Each search starts a new view from the first page, and clearing the found indexes
            // also decides which branch GetNextCustomersChunk takes.
            myItemsSearchOC.Clear();
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;
            if (!string.IsNullOrEmpty(aSearchString))
            {
                int i = -1;
                // Example: hits at positions 3, 7 and 12 leave myLatestFoundIndexes as [3, 7, 12].
                foreach (var xCustomer in myItems)
                {
                    i++;
                    if (xCustomer.SearchMe(aSearchString))
                    {
                        // Vi har hittat en match
                        myLatestFoundIndexes.Add(i);
                    }
                }

                int xNewIndex = -1;
                // Only the first 50 hits are shown, each restriped by its place among the hits, so
                // hit 0 (item 3) gets 204 and hit 1 (item 7) gets 219, whatever stripes they had
                // before.
                foreach (var xIndex in myLatestFoundIndexes)
                {
                    xNewIndex++;
                    // Vi ritar inte upp fler rader
                    if (xNewIndex >= myMaxNumberOfNextItems) break;

                    RedrawCustomerRow(xIndex, xNewIndex);
                    myItemsSearchOC.Add(myItemsOC[xIndex]);
                }
                myFilteredItemsCount = myLatestFoundIndexes.Count();
                // A search with no hits has no further chunks to page in.
                myIsShowingAllItems = myLatestFoundIndexes.Count == 0;
            }
            else
            {
                // An empty or null search shows the first 50 rows in list order, restriped with
                // their own index, which matches the stripe DrawCustomer gave them.
                int i = -1;
                foreach (var xCustomer in myItems)
                {
                    i++;
                    if (i >= myMaxNumberOfNextItems) break;
                    // Inte titta bara visa
                    RedrawCustomerRow(i, i);
                    myItemsSearchOC.Add(myItemsOC[i]);
                }
                // myIsShowingAllItems stays false here even with 50 or fewer items; the next
                // GetNextCustomersChunk call finds no more rows and sets it.
                myFilteredItemsCount = myItems.Count();
            }

            return myItemsSearchOC;
        }

        /// <summary>
        /// Changes only the background of the existing row grid, reached through myItems, so the
        /// same Grid object shown through myItemsOC and myItemsSearchOC updates.
        /// </summary>
        private static void RedrawCustomerRow(int customerIndex, int newIndex)
        {
            SolidColorBrush xBackgroundColor = new SolidColorBrush();
            if (newIndex % 2 != 0)
            {
                xBackgroundColor.Color = Color.FromRgb(219, 219, 219);
            }
            else
            {
                xBackgroundColor.Color = Color.FromRgb(204, 204, 204);
            }

            myItems[customerIndex].myGrid.Background = xBackgroundColor;
        }

        /// <summary>
        /// Appends up to 50 more rows to myItemsSearchOC and returns that same collection; its
        /// current Count marks where the previous page ended.
        /// </summary>
        public static ObservableCollection<Grid> GetNextCustomersChunk()
        {
            int xNewIndex = -1;
            // With no stored hits, paging runs over all rows. Example with 120 rows after the
            // first page of 50: the first call adds rows 50–99, and the second adds 100–119, then
            // reaches 120 and sets myIsShowingAllItems.
            if (myLatestFoundIndexes.Count == 0)
            {
                // The loop bound reads myItemsSearchOC.Count, which grows with each Add, so the
                // xNewIndex check below is what limits a chunk to 50 rows.
                for (int i = myItemsSearchOC.Count; i < myItemsSearchOC.Count + myMaxNumberOfNextItems; i++)
                {
                    xNewIndex++;
                    if (i < myItemsOC.Count)
                    {
                        if (xNewIndex >= myMaxNumberOfNextItems) break;

                        // xNewIndex restarts at 0 for each chunk, so the stripe pattern restarts with
                        // every page of 50. Because 50 is even, the alternation still carries on
                        // without a break.
                        RedrawCustomerRow(i, xNewIndex);
                        myItemsSearchOC.Add(myItemsOC[i]);
                    }
                    else
                    {
                        myIsShowingAllItems = true;
                        break;
                    }
                }
            }
            else
            {
                // Here i counts positions in myLatestFoundIndexes, e.g. with 70 hits the chunk
                // after the first 50 adds hits 50–69 and then sets myIsShowingAllItems at i = 70.
                for (int i = myItemsSearchOC.Count; i < (myItemsSearchOC.Count + myMaxNumberOfNextItems); i++)
                {
                    xNewIndex++;
                    if (i < myLatestFoundIndexes.Count)
                    {
                        if (xNewIndex >= myMaxNumberOfNextItems) break;

                        RedrawCustomerRow(myLatestFoundIndexes[i], xNewIndex);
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
        #endregion

        #region AddCustomerTab

        /// <summary>
        /// Mode chosen by InitializeAddCustomerTab and read by SaveUpdateCustomer; because it
        /// starts false, a save before any setup adds a new customer.
        /// </summary>
        private static bool CreateCustomer_IsEdit = false;
        /// <summary>
        /// The form Grid that every text-box lookup in this region searches; set by
        /// InitializeAddCustomerTab.
        /// </summary>
        public static Grid myAddCustomerGrid;

        /// <summary>
        /// An empty id loads the data for a new customer through GetAddCustomer; otherwise the
        /// given customer is fetched.
        /// </summary>
        public async static Task InitializeAddCustomerTab(Grid grid, Label label, string aCustomerId)
        {
            // Inställningar
            myAddCustomerGrid = grid;

            // StandardSökningsKnappen är inte synlig
            CurrentSession.FindChild<Button>(myAddCustomerGrid, "AddCustomer_CustomerFound_Button").Visibility = Visibility.Hidden;

            ContactResponse xContactToConnect = new ContactResponse();
            if (string.IsNullOrEmpty(aCustomerId))
            {
                // Hämta hem informationen om aktuell kund
                xContactToConnect = await RegisterHandler.GetAddCustomer();
            }
            else
            {
                xContactToConnect = await RegisterHandler.GetCustomer(aCustomerId, true, false);
            }

            // A null result becomes an empty contact, so the label and FillContactFields still
            // receive an object.
            if (xContactToConnect == null) xContactToConnect = new ContactResponse();

            // Edit mode needs the fetched Id to equal the requested one; e.g. requesting "42" and
            // getting back a contact with a different or null Id shows the form as "Ny kund"
            // instead.
            if (!string.IsNullOrEmpty(aCustomerId) && xContactToConnect.Id == aCustomerId)
            {
                // Denna formen är för redigering av kund
                CreateCustomer_IsEdit = true;

                label.Content = xContactToConnect.Name;
            }
            else
            {
                // Denna formen är för att lägga till en ny kund
                CreateCustomer_IsEdit = false;

                label.Content = "Ny kund";
            }

            // Fyll i textboxarna med aktuell information
            FillContactFields(xContactToConnect);
        }

        public static void ReInitializeAddCustomerTab()
        {

        }

        /// <summary>
        /// With fromSearch true, Id, number, email and phone keep what is in the form, and only org
        /// number, name and address are overwritten.
        /// </summary>
        public static void FillContactFields(ContactResponse contact, bool fromSearch = false)
        {
            if (!fromSearch)
            {
                CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerId_TextBox").Text = contact.Id;
                TextBox xAddCustomer_CustomerNumber_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerNumber_TextBox");
                CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerNumber_TextBox, contact.Number);
                TextBox xAddCustomer_CustomerEmail_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerEmail_TextBox");
                CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerEmail_TextBox, contact.Email);
                TextBox xAddCustomer_CustomerPhone_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerPhone_TextBox");
                CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerPhone_TextBox, contact.Phone);
            }
            TextBox xAddCustomer_CustomerOrgNumber_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerOrgNumber_TextBox");
            CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerOrgNumber_TextBox, contact.OrgNumber);

            TextBox xAddCustomer_CustomerName_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerName_TextBox");
            CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerName_TextBox, contact.Name);

            // A missing address is replaced on the passed contact itself so that the address
            // fields below can be read.
            if (contact.Address == null) contact.Address = new AddressResponse();

            TextBox xAddCustomer_CustomerAddress_Address_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_Address_TextBox");
            CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerAddress_Address_TextBox, contact.Address.Address);
            TextBox xAddCustomer_CustomerAddress_Line1_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_Line1_TextBox");
            CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerAddress_Line1_TextBox, contact.Address.Line1);
            TextBox xAddCustomer_CustomerAddress_Line2_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_Line2_TextBox");
            CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerAddress_Line2_TextBox, contact.Address.Line2);
            TextBox xAddCustomer_CustomerAddress_City_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_City_TextBox");
            CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerAddress_City_TextBox, contact.Address.City);
            TextBox xAddCustomer_CustomerAddress_ZipCode_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_ZipCode_TextBox");
            CurrentSession.FillTextBox(myAddCustomerGrid, xAddCustomer_CustomerAddress_ZipCode_TextBox, contact.Address.ZipCode);
        }


        /// <summary>
        /// Builds a new request from the form's current text, always with a fresh Address; the Id
        /// comes from the Id text box, which FillContactFields sets only when fromSearch is false.
        /// </summary>
        public static ContactRequest GetCustomer()
        {
            ContactRequest xContactRequest = new ContactRequest();

            TextBox xAddCustomer_CustomerId_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerId_TextBox");
            xContactRequest.Id = xAddCustomer_CustomerId_TextBox.Text;
            TextBox xAddCustomer_CustomerOrgNumber_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerOrgNumber_TextBox");
            xContactRequest.Orgnumber = xAddCustomer_CustomerOrgNumber_TextBox.Text;
            TextBox xAddCustomer_CustomerNumber_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerNumber_TextBox");
            xContactRequest.Number = xAddCustomer_CustomerNumber_TextBox.Text;
            TextBox xAddCustomer_CustomerName_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerName_TextBox");
            xContactRequest.Name = xAddCustomer_CustomerName_TextBox.Text;
            TextBox xAddCustomer_CustomerEmail_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerEmail_TextBox");
            xContactRequest.Email = xAddCustomer_CustomerEmail_TextBox.Text;
            TextBox xAddCustomer_CustomerPhone_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerPhone_TextBox");
            xContactRequest.Phone = xAddCustomer_CustomerPhone_TextBox.Text;

            // Address
            xContactRequest.Address = new AddressRequest();
            TextBox xAddCustomer_CustomerAddress_Address_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_Address_TextBox");
            xContactRequest.Address.Address = xAddCustomer_CustomerAddress_Address_TextBox.Text;
            TextBox xAddCustomer_CustomerAddress_Line1_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_Line1_TextBox");
            xContactRequest.Address.Line1 = xAddCustomer_CustomerAddress_Line1_TextBox.Text;
            TextBox xAddCustomer_CustomerAddress_Line2_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_Line2_TextBox");
            xContactRequest.Address.Line2 = xAddCustomer_CustomerAddress_Line2_TextBox.Text;
            TextBox xAddCustomer_CustomerAddress_City_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_City_TextBox");
            xContactRequest.Address.City = xAddCustomer_CustomerAddress_City_TextBox.Text;
            TextBox xAddCustomer_CustomerAddress_ZipCode_TextBox = CurrentSession.FindChild<TextBox>(myAddCustomerGrid, "AddCustomer_CustomerAddress_ZipCode_TextBox");
            xContactRequest.Address.ZipCode = xAddCustomer_CustomerAddress_ZipCode_TextBox.Text;

            return xContactRequest;
        }

        /// <summary>
        /// Collects every failed rule instead of stopping at the first, e.g. Name "A" with an empty
        /// Number gives two messages and false, while a null request gives only the invalid-object
        /// message.
        /// </summary>
        private static bool ValidateCustomer(ref ContactRequest request, ref List<string> someErrors)
        {
            bool xValidated = true;
            if (request == null)
            {
                someErrors.Add("Ogiltigt kundobject");
                return false;
            }

            // The length check uses the raw string, so spaces count toward the minimum of 2
            // characters.
            if (string.IsNullOrEmpty(request.Name) || request.Name.Length < 2)
            {
                xValidated = false;
                someErrors.Add("Ange ett kundnamn på minst 2 tecken");
            }

            if (string.IsNullOrEmpty(request.Number))
            {
                xValidated = false;
                someErrors.Add("Ange ett kundnummer");
            }

            return xValidated;
        }

        /// <summary>
        /// A valid request goes to Register.ChangeCustomer or AddCustomer, depending on
        /// CreateCustomer_IsEdit, with the current user's email, and that call's response is
        /// returned; an invalid one returns a new response that carries the validation messages as
        /// ErrorResponse entries.
        /// </summary>
        public static APIResponse<ContactResponse> SaveUpdateCustomer(ContactRequest request)
        {
            List<string> xErrors = new List<string>();
            APIResponse<ContactResponse> xResponse = new APIResponse<ContactResponse>();
            if (ValidateCustomer(ref request, ref xErrors))
            {
                if (CreateCustomer_IsEdit)
                {
                    // Uppdatera kunden
                    xResponse = Register.ChangeCustomer(request, CurrentSession.myCurrentUserEmail);
                }
                else
                {
                    // Skapa ny kund
                    xResponse = Register.AddCustomer(request, CurrentSession.myCurrentUserEmail);
                }
            }
            else if(xErrors.Count > 0 && xResponse.Errors == null)
            {
                // Messages are copied only while Errors is still unset on the new response.
                xResponse.Errors = new List<ErrorResponse>();
                foreach(string xError in xErrors)
                {
                    ErrorResponse xErrorResponse = new ErrorResponse();
                    xErrorResponse.Message = xError;
                    xResponse.Errors.Add(xErrorResponse);
                }
            }

            return xResponse;
        }

        #endregion
    }
}
