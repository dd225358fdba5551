/*
 * Looks up a company once the supplier organisation number box holds 10 to 13 characters. It shows
 * the result in hidden "Found" labels and on an autofill button, and fills the supplier fields
 * from it when the button is clicked. MyCurrentSupplierSearchResponse carries the found company
 * from the search to the button. Moving the mouse over the number area shows the found labels;
 * leaving it hides them again.
 */
using RenlaNia;
using RenlaNia.ResponseObjects;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obdalix
{
    public partial class MainWindow
    {
        private async void AddSupplierOrgnumberChange(object sender, RoutedEventArgs e)
        {
            // Code that writes the box can set MyCurrentSupplierSkipTextChanged to suppress the
            // search.
            if (MyCurrentSupplierSkipTextChanged) return;

            string textboxValue = this.AddSupplier_SupplierOrgNumber_TextBox.Text;

            // Any text of 10, 11, 12 or 13 characters is searched. Example: 9 or 14 characters
            // send no request.
            if (
                textboxValue.Length == 10 ||
                textboxValue.Length == 12 ||
                textboxValue.Length == 11 ||
                textboxValue.Length == 13
            ) {
                APIResponse<List<CompanyResponse>> searchResult = await this.SearchContactInformation(textboxValue);
                // Only the first company in the result is offered; a null response, a non-200
                // status, an empty list or a number changed meanwhile leaves the previous
                // suggestion and button as they were.
                if (searchResult != null && searchResult.Status == 200 && searchResult.Data != null && searchResult.Data.Count > 0 && textboxValue == this.AddSupplier_SupplierOrgNumber_TextBox.Text)
                {
                    // The first company is converted to a ContactResponse and kept until the
                    // button is clicked.
                    ContactResponse foundCompany = new ContactResponse(searchResult.Data[0]);
                    this.MyCurrentSupplierSearchResponse = foundCompany;
                    this.AddSupplier_SupplierNameFound_Label.Content = foundCompany.Name;
                    this.AddSupplier_SupplierAddress_AddressFound_Label.Content = foundCompany.Address.Address;
                    this.AddSupplier_SupplierAddress_Line1Found_Label.Content = foundCompany.Address.Line1;
                    this.AddSupplier_SupplierAddress_Line2Found_Label.Content = foundCompany.Address.Line2;
                    this.AddSupplier_SupplierAddress_CityFound_Label.Content = foundCompany.Address.City;
                    this.AddSupplier_SupplierAddress_ZipCodeFound_Label.Content = foundCompany.Address.ZipCode;
                    this.AddSupplier_SupplierFound_Button.Content = $"Autofyll {foundCompany.Name}";
                    this.AddSupplier_SupplierFound_Button.Visibility = Visibility.Visible;
                }
            }
        }

        private void AddSupplierUseCompany_Button_Click(object sender, RoutedEventArgs e)
        {
            // The button is hidden on every click, even when no company is stored.
            this.AddSupplier_SupplierFound_Button.Visibility = Visibility.Hidden;

            if (this.MyCurrentSupplierSearchResponse != null)
            {
                Obdalix.Windows.Main.Tabs.SuppliersTab.FillContactFields(this.MyCurrentSupplierSearchResponse, true);
            }
        }

        private void AddSupplierOrgnumberMouseEnter(object sender, MouseEventArgs e)
        {
            List<Label> foundLabels = new List<Label>();
            // The labels are collected by name under CreateSupplier_FieldHolder into a new list on
            // each mouse event.
            Utilities.CurrentSession.FindChildren<Label>(ref foundLabels, this.CreateSupplier_FieldHolder, "Found_Label", true);
            this.ToggleLabels(foundLabels, Visibility.Visible, false);

        }

        private void AddSupplierOrgnumberMouseLeave(object sender, MouseEventArgs e)
        {
            List<Label> foundLabels = new List<Label>();
            Utilities.CurrentSession.FindChildren<Label>(ref foundLabels, this.CreateSupplier_FieldHolder, "Found_Label", true);
            this.ToggleLabels(foundLabels, Visibility.Hidden, false);

        }
    }
}
