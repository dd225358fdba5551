/*
 * Keeps the supplier list tab and the add/edit supplier form in static state shared across calls.
 * InitializeListSuppliers must run first: it creates the collections, stores the row template as
 * XAML, and then calls Reinitialize. Reinitialize fills myItems with contacts and builds one
 * styled Grid per contact into myItemsOC, in the same order. FindSuppliers and
 * GetNextSuppliersChunk then copy rows from myItemsOC into myItemsSearchOC, the paged view, at
 * most 50 per call, and shade each row by its position on screen. The form side loads a supplier
 * into named text boxes, reads them back into a ContactRequest, validates it, and sends an add or
 * a change depending on the mode set when the form was loaded.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Obdalix.Handlers;
using Obdalix.Models.Register;
using Obdalix.Utilities;
using RenlaNia;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;

namespace Obdalix.Windows.Main.Tabs
{
    internal static class SuppliersTab
    {
        #region Initialize
        /// <summary>
        /// Set to true once the collections and template exist, before the first fetch in
        /// Reinitialize has finished, so it says nothing about whether data has arrived.
        /// </summary>
        public static bool myIsInitializedFlag = false;
        public async static Task InitializeListSuppliers(Grid anItemTemplate)
        {
            myItems = new List<Contact>();
            myItemsOC = new ObservableCollection<Grid>();
            myItemsSearchOC = new ObservableCollection<Grid>();
            myLatestFoundIndexes = new List<int>();
            // XamlWriter.Save turns the template Grid into a XAML string, and each row is later
            // cloned from this string, so later changes to anItemTemplate itself do not reach new
            // rows.
            myItemTemplate = XamlWriter.Save(anItemTemplate);

            myIsInitializedFlag = true;
            await Reinitialize();
        }

        /// <summary>
        /// Rebuilds every row from myItems, fetching from RegisterHandler only when the list is
        /// empty or forceFetch is set; otherwise the cached contacts are redrawn. The paged view
        /// myItemsSearchOC is left empty here, and FindSuppliers is what fills it.
        /// </summary>
        public async static Task Reinitialize(bool forceFetch = false)
        {
            // Clear UI
            myItemsOC.Clear();
            myItemsSearchOC.Clear();
            // The found indexes are cleared too, since they point into the previous rows.
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;

            // Get new data if needed
            if (myItems == null)
            {
                myItems = new List<Contact>();
            }

            if (myItems.Count == 0 || forceFetch == true)
            {
                // A fresh list replaces the old one rather than being cleared, and forceFetch is
                // passed on to the handler as well.
                myItems = new List<Contact>();
                var serverdata = await RegisterHandler.GetSuppliersList(forceFetch);
                foreach (var data in serverdata) myItems.Add(new Contact(data));
            }

            // Starts as the full count; FindSuppliers later narrows it to the number of hits.
            myFilteredItemsCount = myItems.Count();

            DrawSuppliersList();
        }
        /// <summary>
        /// Appends rows in myItems order, so afterwards myItemsOC[i] is myItems[i].myGrid.
        /// FindSuppliers, GetNextSuppliersChunk and RedrawSupplierRow rely on this to use one index
        /// for both lists.
        /// </summary>
        private static void DrawSuppliersList()
        {
            // Redraw UI
            int i = 0;
            foreach (var item in myItems)
            {
                myItemsOC.Add(DrawSupplier(item, i));
                i++;
            }
        }
        /// <summary>
        /// Builds the row for one contact and also stores it on anItem.myGrid, which is how
        /// RedrawSupplierRow reaches it later. anIndex adds a per-row name suffix; for example, a
        /// template named Row becomes Row_3. It also sets the initial shade.
        /// </summary>
        private static Grid DrawSupplier(Contact anItem, int anIndex)
        {
            anItem.myGrid = CurrentSession.Clone<Grid>(myItemTemplate);
            anItem.myGrid.Name = anItem.myGrid.Name + "_" + anIndex;
            anItem.myGrid.Visibility = System.Windows.Visibility.Visible;

            // Find the children
            var rowId = CurrentSession.FindChild<Label>(anItem.myGrid, "SupplierListItem_RowId");
            rowId.Content = anItem.myContact.Id;

            var No = CurrentSession.FindChild<Label>(anItem.myGrid, "SupplierListItem_Number_Label");
            // Each of the remaining labels is filled only when FindChild returns one.
            if (No != null)
                No.Content = anItem.myContact.Number;
            var Name = CurrentSession.FindChild<Label>(anItem.myGrid, "SupplierListItem_Name_Label");
            if (Name != null)
                Name.Content = anItem.myContact.Name;
            var OrgNumber = CurrentSession.FindChild<Label>(anItem.myGrid, "SupplierListItem_OrgNumber_Label");
            if (OrgNumber != null)
                OrgNumber.Content = anItem.myContact.OrgNumber;
            var Email = CurrentSession.FindChild<Label>(anItem.myGrid, "SupplierListItem_Email_Label");
            if (Email != null)
                Email.Content = anItem.myContact.Email;
            var Phone = CurrentSession.FindChild<Label>(anItem.myGrid, "SupplierListItem_Phone_Label");
            if (Phone != null)
                Phone.Content = anItem.myContact.Phone;
            var Status = CurrentSession.FindChild<Label>(anItem.myGrid, "SupplierListItem_Status_Label");
            if (Status != null)
            {
                string status = "";
                // Only the exact string "1" counts as active. Any other value, including null or
                // empty, gets the red inactive text, which is also copied to the tooltip.
                if (anItem.myContact.Status == "1")
                {
                    Status.Foreground = System.Windows.Media.Brushes.Green;
                    status = "Aktiv";
                }
                else
                {
                    Status.Foreground = System.Windows.Media.Brushes.Red;
                    status = "Inaktiv";
                }

                Status.Content = status;
                Status.ToolTip = status;
            }
            var color = new SolidColorBrush();
            // The initial shade follows the position in the full list: odd rows get 219 and even
            // rows get 204, the same rule RedrawSupplierRow uses.
            if (anIndex % 2 != 0)
                color.Color = Color.FromRgb(219, 219, 219);
            else
                color.Color = Color.FromRgb(204, 204, 204);

            anItem.myGrid.Background = color;

            return anItem.myGrid;
        }
        #endregion

        #region List All Suppliers
        /// <summary>
        /// Fills myItemsSearchOC with the first page for aSearchString and returns it. A non-empty
        /// string records every matching index in myLatestFoundIndexes but shows at most
        /// myMaxNumberOfNextItems of them. An empty string shows the first page of all items and
        /// leaves the index list empty, which GetNextSuppliersChunk treats as unfiltered. Example:
        /// 120 contacts with 70 hits gives 50 rows shown, 70 stored indexes, and
        /// myFilteredItemsCount 70.
        /// </summary>
        public static ObservableCollection<Grid> FindSuppliers(string aSearchString)
        {
            myItemsSearchOC.Clear();
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;

            if (!string.IsNullOrEmpty(aSearchString))
            {
                // i starts at -1 and is incremented first, so it equals the position of item in
                // myItems, which is also its index in myItemsOC.
                var i = -1;
                foreach (var item in myItems)
                {
                    i++;
                    if (item.SearchMe(aSearchString) == true)
                        myLatestFoundIndexes.Add(i);
                }

                var newIndex = -1; // Validate number of results.
                foreach (var index in myLatestFoundIndexes)
                {
                    newIndex++;
                    // newIndex counts shown rows from 0, so the 51st hit (newIndex 50) ends the
                    // page.
                    if (newIndex >= myMaxNumberOfNextItems) break;

                    // Rows keep the shade they got when first drawn, so the background is
                    // recomputed from the position in the filtered view (newIndex) to keep alternating
                    // colours unbroken.
                    RedrawSupplierRow(index, newIndex);
                    myItemsSearchOC.Add(myItemsOC[index]);
                }
                myFilteredItemsCount = myLatestFoundIndexes.Count();
                // A search with no hits has no further chunks to page in.
                myIsShowingAllItems = myLatestFoundIndexes.Count == 0;
            }
            else
            {
                // With no search, screen positions equal list positions, so newIndex serves as
                // both the list index and the shade position.
                int newIndex = -1;
                foreach (var item in myItems)
                {
                    newIndex++;
                    if (newIndex >= myMaxNumberOfNextItems) break;

                    RedrawSupplierRow(newIndex, newIndex);
                    myItemsSearchOC.Add(myItemsOC[newIndex]);
                }
                // myIsShowingAllItems stays false here even when the whole list fits on one page.
                // The next GetNextSuppliersChunk call finds nothing left and sets it; for example,
                // with 30 items that call starts at i = 30 and stops at once.
                myFilteredItemsCount = myItems.Count;
            }

            return myItemsSearchOC;
        }
        /// <summary>
        /// supplierIndex picks the row in myItems; newIndex is its position on screen and decides
        /// the shade, e.g. screen position 3 is odd and gets 219,219,219, position 4 gets
        /// 204,204,204.
        /// </summary>
        private static void RedrawSupplierRow(int supplierIndex, int newIndex)
        {
            var color = new SolidColorBrush();
            if (newIndex % 2 != 0)
                color.Color = Color.FromRgb(219, 219, 219);
            else
                color.Color = Color.FromRgb(204, 204, 204);

            // Recolours through myItems rather than myItemsOC; both reach the same grid because
            // DrawSupplier stored it on the contact.
            myItems[supplierIndex].myGrid.Background = color;
        }
        /// <summary>
        /// Positions in myItems of the latest search hits, in list order. It is empty both when
        /// there is no search and when a search found nothing.
        /// </summary>
        public static List<int> myLatestFoundIndexes = null;
        public static List<Contact> myItems { get; set; }
        public static ObservableCollection<Grid> myItemsOC { get; set; }
        /// <summary>
        /// The rows currently bound for display: a prefix of the filtered sequence that grows by
        /// one chunk per call.
        /// </summary>
        public static ObservableCollection<Grid> myItemsSearchOC { get; set; }
        public static string myItemTemplate { get; set; }
        public static bool myIsShowingAllItems { get; set; }
        /// <summary>
        /// Total rows matching the current filter, not the number already shown.
        /// </summary>
        public static int myFilteredItemsCount { get; set; }
        public static string mySelectedRowId { get; set; }
        /// <summary>
        /// Page size for the first page and for every later chunk. Because newIndex restarts at 0
        /// for each chunk, an even size keeps the shades alternating across chunk borders: with 50,
        /// row 49 is odd and row 50 starts at shade position 0, which is even.
        /// </summary>
        private static int myMaxNumberOfNextItems = 50;
        #endregion

        #region List Chunk
        /// <summary>
        /// Appends the next page of rows after those already shown and returns the same collection.
        /// Without hits it pages through myItemsOC directly; with hits it pages through
        /// myLatestFoundIndexes and maps each entry to its row. Example with 120 unfiltered rows
        /// and 50 shown: the first call adds rows 50-99, and the next adds 100-119 and then sets
        /// myIsShowingAllItems.
        /// </summary>
        public static ObservableCollection<Grid> GetNextSuppliersChunk()
        {
            var newIndex = -1;
            if (myLatestFoundIndexes.Count == 0)
            {
                // The upper bound rereads myItemsSearchOC.Count, which grows as rows are added, so
                // it never limits the chunk; the newIndex check below stops it after
                // myMaxNumberOfNextItems rows.
                for (int i = myItemsSearchOC.Count; i < myItemsSearchOC.Count + myMaxNumberOfNextItems; i++)
                {
                    newIndex++;
                    // The end check runs before the size check. A chunk that exactly reaches the
                    // end, such as rows 50-99 of 100, therefore still sets the flag on the
                    // following pass at i = 100.
                    if (i >= myItemsOC.Count)
                    {
                        myIsShowingAllItems = true;
                        break;
                    }
                    else
                    {
                        if (newIndex >= myMaxNumberOfNextItems) break;

                        RedrawSupplierRow(i, newIndex);
                        myItemsSearchOC.Add(myItemsOC[i]);
                    }
                }
            }
            else
            {
                for (int i = myItemsSearchOC.Count; i < myItemsSearchOC.Count + myMaxNumberOfNextItems; i++)
                {
                    newIndex++;
                    // Here i counts positions in the hit list, not in myItems; foundIndex below
                    // converts each one to its row.
                    if (i >= myLatestFoundIndexes.Count)
                    {
                        myIsShowingAllItems = true;
                        break;
                    }
                    else
                    {
                        if (newIndex >= myMaxNumberOfNextItems) break;

                        var foundIndex = myLatestFoundIndexes[i];
                        RedrawSupplierRow(foundIndex, newIndex);
                        myItemsSearchOC.Add(myItemsOC[foundIndex]);
                    }
                }
            }

            return myItemsSearchOC;
        }

        #endregion

        #region AddSupplierTab
        /// <summary>
        /// The form grid last passed to InitializeAddSupplierTab. Every field lookup in
        /// FillContactFields and GetSupplier searches it, so that method must run before them.
        /// </summary>
        public static Grid myAddSupplierGrid;

        /// <summary>
        /// An empty aSupplierId asks for a blank add template; any other value asks for that
        /// supplier. Edit mode is set only when the reply's Id equals the requested one. A missing
        /// or mismatched reply therefore falls back to adding a new supplier, and the label shows
        /// the new-supplier caption instead of a name.
        /// </summary>
        public async static Task InitializeAddSupplierTab(Grid grid, Label label, string aSupplierId)
        {
            myAddSupplierGrid = grid;
            var foundButton = CurrentSession.FindChild<Button>(myAddSupplierGrid, "AddSupplier_SupplierFound_Button");
            // The found-supplier button is hidden on every load; nothing here shows it again.
            foundButton.Visibility = System.Windows.Visibility.Hidden;
            ContactResponse supplier = new ContactResponse();

            if (string.IsNullOrEmpty(aSupplierId))
                supplier = await RegisterHandler.GetAddSupplier();
            else
                supplier = await RegisterHandler.GetSupplier(aSupplierId, true, false);

            // A null reply becomes an empty response so FillContactFields can read its members.
            if (supplier == null)
                supplier = new ContactResponse();

            if (!string.IsNullOrEmpty(aSupplierId) && supplier.Id == aSupplierId)
            {
                CreateSupplier_IsEdit = true;
                label.Content = supplier.Name;
            }
            else
            {
                CreateSupplier_IsEdit = false;
                label.Content = "Ny leverantör";
            }

            FillContactFields(supplier);
        }
        public static void ReInitializeAddSupplierTab()
        {
        }
        /// <summary>
        /// With fromSearch set, the Id, Number, email and phone fields are left untouched so a lookup
        /// does not overwrite the identity of the supplier being edited.
        /// </summary>
        public static void FillContactFields(ContactResponse contact, bool fromSearch = false)
        {
            if (fromSearch == false)
            {
                var Id = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierId_TextBox");
                // Id is assigned straight to Text, unlike the other fields, which go through
                // FillTextBox.
                Id.Text = contact.Id;
                var Number = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierNumber_TextBox");
                CurrentSession.FillTextBox(myAddSupplierGrid, Number, contact.Number);
                var Email = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierEmail_TextBox");
                CurrentSession.FillTextBox(myAddSupplierGrid, Email, contact.Email);
                var Phone = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierPhone_TextBox");
                CurrentSession.FillTextBox(myAddSupplierGrid, Phone, contact.Phone);
            }
            var OrgNumber = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierOrgNumber_TextBox");
            CurrentSession.FillTextBox(myAddSupplierGrid, OrgNumber, contact.OrgNumber);
            var Name = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierName_TextBox");
            CurrentSession.FillTextBox(myAddSupplierGrid, Name, contact.Name);

            // A missing address is replaced on the passed object itself, so the caller's contact
            // has a non-null Address afterwards.
            if (contact.Address == null)
                contact.Address = new AddressResponse();

            var Address = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_Address_TextBox");
            CurrentSession.FillTextBox(myAddSupplierGrid, Address, contact.Address.Address);
            var Line1 = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_Line1_TextBox");
            CurrentSession.FillTextBox(myAddSupplierGrid, Line1, contact.Address.Line1);
            var Line2 = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_Line2_TextBox");
            CurrentSession.FillTextBox(myAddSupplierGrid, Line2, contact.Address.Line2);
            var City = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_City_TextBox");
            CurrentSession.FillTextBox(myAddSupplierGrid, City, contact.Address.City);
            var ZipCode = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_ZipCode_TextBox");
            CurrentSession.FillTextBox(myAddSupplierGrid, ZipCode, contact.Address.ZipCode);
        }
        /// <summary>
        /// Reads every form field back into a new ContactRequest without validation. The org number
        /// box feeds the Orgnumber property, and Address is always a new AddressRequest, even when
        /// every address box is empty.
        /// </summary>
        public static ContactRequest GetSupplier()
        {
            ContactRequest supplier = new ContactRequest();

            var Id = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierId_TextBox");
            supplier.Id = Id.Text;
            var OrgNumber = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierOrgNumber_TextBox");
            supplier.Orgnumber = OrgNumber.Text;
            var Number = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierNumber_TextBox");
            supplier.Number = Number.Text;
            var Name = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierName_TextBox");
            supplier.Name = Name.Text;
            var Email = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierEmail_TextBox");
            supplier.Email = Email.Text;
            var Phone = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierPhone_TextBox");
            supplier.Phone = Phone.Text;
            supplier.Address = new AddressRequest();
            var Address = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_Address_TextBox");
            supplier.Address.Address = Address.Text;
            var Line1 = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_Line1_TextBox");
            supplier.Address.Line1 = Line1.Text;
            var Line2 = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_Line2_TextBox");
            supplier.Address.Line2 = Line2.Text;
            var City = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_City_TextBox");
            supplier.Address.City = City.Text;
            var ZipCode = CurrentSession.FindChild<TextBox>(myAddSupplierGrid, "AddSupplier_SupplierAddress_ZipCode_TextBox");
            supplier.Address.ZipCode = ZipCode.Text;

            return supplier;
        }
        /// <summary>
        /// Checks only Name (at least two characters) and Number (non-empty), adding one message
        /// per failure so all problems are reported together; a null request returns after its
        /// single message. Example: Name "A" with an empty Number gives two messages and false.
        /// </summary>
        private static bool ValidateSupplier(ref ContactRequest request, ref List<string> someErrors)
        {
            bool validated = true;

            if (request == null)
            {
                someErrors.Add("Ogiltigt leverantörsobject");
                return false;
            }

            if (string.IsNullOrEmpty(request.Name) || request.Name.Length < 2)
            {
                validated = false;
                someErrors.Add("Ange ett leverantörsnamn på minst 2 tecken");
            }

            if (string.IsNullOrEmpty(request.Number))
            {
                validated = false;
                someErrors.Add("Ange ett leverantörsnummer");
            }

            return validated;
        }
        /// <summary>
        /// Validates first and calls the server only when validation passes, choosing
        /// ChangeSupplier or AddSupplier from the mode InitializeAddSupplierTab set. On failure no
        /// call is made, and each validation message is wrapped in an ErrorResponse in the returned
        /// object's Errors list.
        /// </summary>
        public static APIResponse<ContactResponse> SaveUpdateSupplier(ContactRequest request)
        {
            List<string> errors = new List<string>();
            APIResponse<ContactResponse> response = new APIResponse<ContactResponse>();

            if (ValidateSupplier(ref request, ref errors))
            {
                if (CreateSupplier_IsEdit == true)
                    response = Register.ChangeSupplier(request, CurrentSession.myCurrentUserEmail);
                else
                    response = Register.AddSupplier(request, CurrentSession.myCurrentUserEmail);
            }
            else if (errors.Count > 0 && response.Errors == null)
            {
                response.Errors = new List<ErrorResponse>();
                foreach (var error in errors)
                {
                    ErrorResponse errorResponse = new ErrorResponse();
                    errorResponse.Message = error;
                    response.Errors.Add(errorResponse);
                }
            }

            return response;
        }
        /// <summary>
        /// Set by InitializeAddSupplierTab and read by SaveUpdateSupplier. It keeps its value until
        /// the form is loaded again, so saving without a fresh load reuses the previous mode.
        /// </summary>
        private static bool CreateSupplier_IsEdit = false;
        #endregion
    }
}
