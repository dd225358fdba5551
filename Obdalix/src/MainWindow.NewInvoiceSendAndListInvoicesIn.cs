using Obdalix.Handlers;
using Obdalix.Models.Invoice;
using Obdalix.Utilities;
using Obdalix.Windows.Main.Tabs.Invoice;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using Newtonsoft.Json;
using RenlaNia;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Obdalix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// InvoiceOut - internal reference info save button click event method.
        /// </summary>
        private void NewInvoice_FromReferenceInfo_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            // The internal reference is created on demand, so saving works before any internal
            // contact has been picked. Only e-mail and phone come from the popup; the name stays
            // as it was.
            if (InvoiceOutTab.myNewInvoice.ReferenceInternal == null)
            {
                InvoiceOutTab.myNewInvoice.ReferenceInternal = new ContactRequest();
            }
            // These values are taken as typed, with no format check.
            InvoiceOutTab.myNewInvoice.ReferenceInternal.Email = SmallContactPopup_Email_TextBox.Text;
            InvoiceOutTab.myNewInvoice.ReferenceInternal.Phone = SmallContactPopup_Phone_TextBox.Text;

            // Remove event -- cleanup.
            SmallContactPopup_Save_Button.Click -= new RoutedEventHandler(NewInvoice_FromReferenceInfo_Save_Button_Click);
        }

        /// <summary>
        /// Method that will clear the external reference that the invoice has and empty the reference control
        /// without triggering its text changed event.
        /// </summary>
        private void NewInvoice_LockAndClearExternalReference()
        {
            // Clear external reference info
            InvoiceOutTab.myNewInvoice.ReferenceExternal = null;

            // Discard event
            NewInvoice_ToReference_TextBox.TextChanged -= new TextChangedEventHandler(NewInvoice_ToReference_TextBox_TextChanged);

            // Empty control
            NewInvoice_ToReference_TextBox.Text = "";

            // Reinstate event
            NewInvoice_ToReference_TextBox.TextChanged += new TextChangedEventHandler(NewInvoice_ToReference_TextBox_TextChanged);
        }

        /// <summary>
        /// Method that re-opens the external reference possibility (if locked).
        /// </summary>
        private void NewInvoice_UnlockExternalReference()
        {
            // Enable control
            NewInvoice_ToReference_TextBox.IsEnabled = true;

            // Show info image
            NewInvoice_ToReferenceInfo_Image.Visibility = Visibility.Visible;

            // Hide blocked image
            NewInvoice_ToReferenceInfo_Blocked_Image.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// InvoiceOut - customer reference control get focus method.
        /// </summary>
        private async void NewInvoice_ToReference_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The search runs only once a customer with an Id is set, because the reference list
            // is fetched per customer Id.
            if (InvoiceOutTab.myNewInvoice.Customer != null && !string.IsNullOrEmpty(InvoiceOutTab.myNewInvoice.Customer.Id))
            {
                ShowGenericSearchBox(NewInvoice_ToReference_TextBox);
                // The true flag here and the false flag in the text-changed handler are the only
                // difference between the two fetches of this list.
                List<ContactResponse> found = await RegisterHandler.GetExternalReferencesList(InvoiceOutTab.myNewInvoice.Customer.Id, true);
                StartSearch(found, NewInvoice_ToReference_TextBox);
            }
        }

        /// <summary>
        /// InvoiceOut - customer reference control text changed method
        /// </summary>
        private async void NewInvoice_ToReference_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // While the generic search is still open, each keystroke only filters it. Once a
            // choice has been made, the selected id is used as an index into a newly fetched list.
            // This assumes that list has the same order as the one shown in the search box.
            if (!myGenericSearchIsComplete)
            {
                GenericSearch();
            }
            else if (myGenericSearchSelectedId != null && InvoiceOutTab.myNewInvoice.Customer != null && !string.IsNullOrEmpty(InvoiceOutTab.myNewInvoice.Customer.Id))
            {
                // The list is fetched again here rather than reused from the focus handler, so it
                // reflects the customer set at the moment the choice is made.
                List<ContactResponse> list = await RegisterHandler.GetExternalReferencesList(InvoiceOutTab.myNewInvoice.Customer.Id, false);

                // pick the selected contact from the list
                ContactResponse foundRow = list[myGenericSearchSelectedId.Value];

                // reset target
                InvoiceOutTab.myNewInvoice.ReferenceExternal = new ContactRequest(foundRow);
            }
        }

        /// <summary>
        /// InvoiceOut - customer reference info button click event method.
        /// </summary>
        private void NewInvoice_ToReferenceInfo_Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Reset content
            SmallContactPopup_Title_Label.Content = "";
            // The fields are cleared first so that values from an earlier contact do not remain
            // when no external reference is set.
            SmallContactPopup_Email_TextBox.Text = "";
            SmallContactPopup_Phone_TextBox.Text = "";

            // With no external reference the popup opens empty. Saving it then creates a new
            // reference that has only e-mail and phone.
            if (InvoiceOutTab.myNewInvoice.ReferenceExternal != null)
            {
                SmallContactPopup_Title_Label.Content = InvoiceOutTab.myNewInvoice.ReferenceExternal.Name;
                SmallContactPopup_Email_TextBox.Text = InvoiceOutTab.myNewInvoice.ReferenceExternal.Email;
                SmallContactPopup_Phone_TextBox.Text = InvoiceOutTab.myNewInvoice.ReferenceExternal.Phone;
            }

            // Show popup
            ShowHidePopup("SmallContactPopup", true);

            // Add events
            SmallContactPopup_Save_Button.Click += new RoutedEventHandler(NewInvoice_ToReferenceInfo_Save_Button_Click);
        }

        /// <summary>
        /// InvoiceOut - customer reference info button click event method.
        /// </summary>
        private void NewInvoice_ToReferenceInfo_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            // This mirrors the internal reference save: the reference is created on demand and
            // only e-mail and phone are overwritten.
            if (InvoiceOutTab.myNewInvoice.ReferenceExternal == null)
            {
                InvoiceOutTab.myNewInvoice.ReferenceExternal = new ContactRequest();
            }
            InvoiceOutTab.myNewInvoice.ReferenceExternal.Email = SmallContactPopup_Email_TextBox.Text;
            InvoiceOutTab.myNewInvoice.ReferenceExternal.Phone = SmallContactPopup_Phone_TextBox.Text;

            // Remove event -- cleanup.
            SmallContactPopup_Save_Button.Click -= new RoutedEventHandler(NewInvoice_ToReferenceInfo_Save_Button_Click);
        }

        /// <summary>
        /// InvoiceOut - company item selection change event method.
        /// </summary>
        private void InvoiceOut_ConfirmInternalCompanyPopup_Listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected. Send stays disabled then, so the click
            // handler can rely on a selected item.
            if (InvoiceOut_ConfirmInternalCompanyPopup_Listbox.SelectedIndex != -1)
            {
                // Enabling follows the selection both ways, so clearing the selection disables
                // Send again.
                InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.IsEnabled = true;
            }
            else
            {
                InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.IsEnabled = false;
            }
        }

        /// <summary>
        /// InvoiceOut - confirm company id send button action event method.
        /// </summary>
        private void InvoiceOut_ConfirmInternalCompanyPopup_Send_Button_Click(object sender, RoutedEventArgs e)
        {
            // Disable popup
            ShowHidePopup("InvoiceOutConfirmInternalCompanyPopup", false);

            // Pick selected company
            CompanyResponse selected = InvoiceOut_ConfirmInternalCompanyPopup_Listbox.SelectedItem as CompanyResponse;

            // Mark ID
            InvoiceOutTab.myNewInvoice.ReceiverId = selected.Id;

            // Disable send button
            InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.IsEnabled = false;
        }

        /// <summary>
        /// InvoiceOut - confirm company id cancel button action event method.
        /// </summary>
        private void InvoiceOut_ConfirmInternalCompanyPopup_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling the popup must also detach whichever pending send, save or view handler
            // was attached to its Send button. Otherwise a later confirm would start that action.
            ShowHidePopup("InvoiceOutConfirmInternalCompanyPopup", false);

            // All three are removed because it is not known which one was attached. Removing a
            // handler that is not attached does nothing.
            InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Send_Button_Click);
            InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Save_Button_Click);
            InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_View_Button_Click);
        }

        /// <summary>
        /// InvoiceOut - confirm posten button click method.
        /// </summary>
        private void InvoiceOut_ConfirmPostenPopup_Send_Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting the flag lets the send, save or view handler attached to this button skip
            // the confirmation popups when it runs.
            ShowHidePopup("InvoiceOutConfirmPostenPopup", false);
            // The flag stays true until the action handler completes and resets it.
            mySendTypeConfirmed_InvoiceOut = true;
        }

        /// <summary>
        /// InvoiceOut - confirm posten cancel button click method.
        /// </summary>
        private void InvoiceOut_ConfirmPostenPopup_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("InvoiceOutConfirmPostenPopup", false);

            // remove confimation event
            InvoiceOut_ConfirmPostenPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Send_Button_Click);
            InvoiceOut_ConfirmPostenPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Save_Button_Click);
            InvoiceOut_ConfirmPostenPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_View_Button_Click);

            // With the flag false, the next send, save or view asks for confirmation again.
            mySendTypeConfirmed_InvoiceOut = false;
        }

        /// <summary>
        /// InvoiceOut - confirm email send button click method.
        /// </summary>
        private void InvoiceOut_ConfirmEmailPopup_Send_Button_Click(object sender, RoutedEventArgs e)
        {
            // The confirmed address goes to the external reference when one exists, otherwise to
            // the customer. With neither set, the typed address is dropped but the send still
            // counts as confirmed.
            if (InvoiceOutTab.myNewInvoice.ReferenceExternal != null)
            {
                InvoiceOutTab.myNewInvoice.ReferenceExternal.Email = InvoiceOut_ConfirmEmailPopup_Email_TextBox.Text;
            }
            else if (InvoiceOutTab.myNewInvoice.Customer != null)
            {
                InvoiceOutTab.myNewInvoice.Customer.Email = InvoiceOut_ConfirmEmailPopup_Email_TextBox.Text;
            }

            ShowHidePopup("InvoiceOutConfirmEmailPopup", false);
            // The flag is set after the popup closes, so the action handler attached to this
            // button sees a confirmed send type.
            mySendTypeConfirmed_InvoiceOut = true;
        }

        /// <summary>
        /// InvoiceOut - confirm email cancel button click method.
        /// </summary>
        private void InvoiceOut_ConfirmEmailPopup_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("InvoiceOutConfirmEmailPopup", false);

            // remove confimation event
            InvoiceOut_ConfirmEmailPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Send_Button_Click);
            InvoiceOut_ConfirmEmailPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Save_Button_Click);
            InvoiceOut_ConfirmEmailPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_View_Button_Click);

            // With the flag reset, the next attempt reopens the confirmation popup.
            mySendTypeConfirmed_InvoiceOut = false;
        }

        /// <summary>
        /// Local property that will indicate whether the user has been queried for some send specifics, and then has confirmed proceeding. 
        /// The flag will be reset in the called method.
        /// </summary>
        private bool mySendTypeConfirmed_InvoiceOut { get; set; }

        /// <summary>
        /// Method that will save and send the invoice via the chosen send type.
        /// </summary>
        private void NewInvoice_Send_Button_Click(object sender, RoutedEventArgs e)
        {
            // Validation runs on every pass, including the second pass after a popup was
            // confirmed.
            if (InvoiceOut_ValidateInvoice())
            {
                bool cancel = false;
                // On the first pass the confirmation popups may open and attach this same handler
                // to their Send button. The action then runs only when the user confirms, on a
                // second pass with the flag already set.
                if (!mySendTypeConfirmed_InvoiceOut)
                {
                    // The return value is true when a popup was shown and the action must wait for
                    // the user. The false argument in the save and view handlers marks the only
                    // difference from this call.
                    cancel = InvoiceOut_SendInvoice_OpenConfirmPopups(new RoutedEventHandler(NewInvoice_Send_Button_Click), true);
                }
                if (!cancel)
                {
                    // The arguments are (send, preview). Send is true and preview false here.
                    InvoiceOut_SendInvoice(true, false);
                    // The handler is detached from all three popup buttons, because any one of
                    // them may have re-invoked it.
                    InvoiceOut_ConfirmEmailPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Send_Button_Click);
                    InvoiceOut_ConfirmPostenPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Send_Button_Click);
                    InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Send_Button_Click);
                    // The flag is reset so the next invoice action is confirmed again.
                    mySendTypeConfirmed_InvoiceOut = false;
                }
            }
        }

        /// <summary>
        /// Method that will save the invoice via the chosen send type.
        /// </summary>
        private void NewInvoice_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            if (InvoiceOut_ValidateInvoice())
            {
                bool cancel = false;
                if (!mySendTypeConfirmed_InvoiceOut)
                {
                    cancel = InvoiceOut_SendInvoice_OpenConfirmPopups(new RoutedEventHandler(NewInvoice_Save_Button_Click), false);
                }
                if (!cancel)
                {
                    // Save is the same flow as send, with both send and preview false.
                    InvoiceOut_SendInvoice(false, false);
                    InvoiceOut_ConfirmEmailPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Save_Button_Click);
                    InvoiceOut_ConfirmPostenPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Save_Button_Click);
                    InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_Save_Button_Click);
                    mySendTypeConfirmed_InvoiceOut = false;
                }
            }
        }

        /// <summary>
        /// Method that will open the invoice for previewing.
        /// </summary>
        private void NewInvoice_View_Button_Click(object sender, RoutedEventArgs e)
        {
            if (InvoiceOut_ValidateInvoice())
            {
                bool cancel = false;
                if (!mySendTypeConfirmed_InvoiceOut)
                {
                    cancel = InvoiceOut_SendInvoice_OpenConfirmPopups(new RoutedEventHandler(NewInvoice_View_Button_Click), false);
                }
                if (!cancel)
                {
                    // Preview is the same flow with preview true and send false.
                    InvoiceOut_SendInvoice(false, true);
                    InvoiceOut_ConfirmEmailPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_View_Button_Click);
                    InvoiceOut_ConfirmPostenPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_View_Button_Click);
                    InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.Click -= new RoutedEventHandler(NewInvoice_View_Button_Click);
                    mySendTypeConfirmed_InvoiceOut = false;
                }
            }
        }

        /// <summary>
        /// Method that will open a popup with additional invoice settings.
        /// </summary>
        private void NewInvoice_AdditionalInvoiceDetails_Button_Click(object sender, RoutedEventArgs e)
        {
            // The popup is filled before it is shown, so it opens with the invoice's current
            // values.
            NewInvoice_FillAdditionalInvoiceDetailsPopup();
            ShowHidePopup("InvoiceDetailsPopup", true);
        }

        /// <summary>
        /// Method that will save details about the invoice.
        /// </summary>
        private void NewInvoice_InvoiceDetails_OK_Button_Click(object sender, RoutedEventArgs e)
        {
            // Without an invoice nothing is stored, but the popup still closes.
            if (InvoiceOutTab.myNewInvoice != null)
            {
                // Update the customer's address
                if (InvoiceOutTab.myNewInvoice.Customer != null)
                {
                    // The existing address object is updated in place if present. A new one is
                    // created only when the customer had none, and it is assigned back in both
                    // cases.
                    AddressRequest address = InvoiceOutTab.myNewInvoice.Customer.Address;
                    if (address == null)
                    {
                        address = new AddressRequest();
                    }
                    address.Address = NewInvoice_InvoiceDetails_Address_TextBox.Text;
                    address.Line1 = NewInvoice_InvoiceDetails_Address2_TextBox.Text;
                    address.Line2 = NewInvoice_InvoiceDetails_Address3_TextBox.Text;
                    address.ZipCode = NewInvoice_InvoiceDetails_Zipcode_TextBox.Text;
                    address.City = NewInvoice_InvoiceDetails_City_TextBox.Text;
                    address.CountryName = NewInvoice_InvoiceDetails_Country_TextBox.Text;
                    InvoiceOutTab.myNewInvoice.Customer.Address = address;
                }

            // Settings is a string map, created when missing.
            Dictionary<string, string> settings = InvoiceOutTab.myNewInvoice.Settings;
            if (settings == null)
            {
                settings = new Dictionary<string, string>();
            }
                // An empty box leaves any existing value in place. Clearing a field in the popup
                // therefore never removes an order number or interest that was already set.
                if (!string.IsNullOrEmpty(NewInvoice_InvoiceDetails_OrderNumber_TextBox.Text))
                {
                    // Indexer assignment would also add a missing key. The ContainsKey branch
                    // gives the same result as the indexer alone.
                    if (settings.ContainsKey("OurOrderNumber"))
                    {
                        settings["OurOrderNumber"] = NewInvoice_InvoiceDetails_OrderNumber_TextBox.Text;
                    }
                    else
                    {
                        settings.Add("OurOrderNumber", NewInvoice_InvoiceDetails_OrderNumber_TextBox.Text);
                    }
                }
                if (!string.IsNullOrEmpty(NewInvoice_InvoiceDetails_CustomerOrderNumber_TextBox.Text))
                {
                    if (settings.ContainsKey("YourOrderNumber"))
                    {
                        settings["YourOrderNumber"] = NewInvoice_InvoiceDetails_CustomerOrderNumber_TextBox.Text;
                    }
                    else
                    {
                        settings.Add("YourOrderNumber", NewInvoice_InvoiceDetails_CustomerOrderNumber_TextBox.Text);
                    }
                }
                // Interest is stored as the raw text, with no numeric parse.
                if (!string.IsNullOrEmpty(NewInvoice_InvoiceDetails_Interest_TextBox.Text))
                {
                    if (settings.ContainsKey("InterestInvoiceInterest"))
                    {
                        settings["InterestInvoiceInterest"] = NewInvoice_InvoiceDetails_Interest_TextBox.Text;
                    }
                    else
                    {
                        settings.Add("InterestInvoiceInterest", NewInvoice_InvoiceDetails_Interest_TextBox.Text);
                    }
                }
                // The map is assigned back so a newly created dictionary is kept on the invoice.
                InvoiceOutTab.myNewInvoice.Settings = settings;
            }
            ShowHidePopup("InvoiceDetailsPopup", false);
        }

        /// <summary>
        /// Method that will mark the "print" button as active, the others inactive.
        /// </summary>
        private void NewInvoice_Print_Button_Click(object sender, RoutedEventArgs e)
        {
            // All buttons are reset first so that exactly one shows the active image.
            InvoiceOut_UnmarkAllSendTypeButtons();
            NewInvoiceOut_Swap_Image(NewInvoice_Print_Button, false);
            InvoiceOutTab.mySendType = InvoiceSendType.Manually;
            // The hover handlers use MyCurrentSendTypeButton to leave the active button's image
            // alone.
            MyCurrentSendTypeButton = NewInvoice_Print_Button;
        }

        /// <summary>
        /// Method that will mark the "posten" button as active, the others inactive.
        /// </summary>
        private void NewInvoice_Posten_Button_Click(object sender, RoutedEventArgs e)
        {
            InvoiceOut_UnmarkAllSendTypeButtons();
            NewInvoiceOut_Swap_Image(NewInvoice_Posten_Button, false);
            InvoiceOutTab.mySendType = InvoiceSendType.SwedishPost;
            MyCurrentSendTypeButton = NewInvoice_Posten_Button;
        }

        /// <summary>
        /// Method that will mark the "pb" button as active, the others inactive.
        /// </summary>
        private void NewInvoice_PB_Button_Click(object sender, RoutedEventArgs e)
        {
            InvoiceOut_UnmarkAllSendTypeButtons();
            NewInvoiceOut_Swap_Image(NewInvoice_PB_Button, false);
            InvoiceOutTab.mySendType = InvoiceSendType.Internal;
            MyCurrentSendTypeButton = NewInvoice_PB_Button;
        }

        /// <summary>
        /// Method that will mark the "email" button as active, the others inactive.
        /// </summary>
        private void NewInvoice_Email_Button_Click(object sender, RoutedEventArgs e)
        {
            InvoiceOut_UnmarkAllSendTypeButtons();
            NewInvoiceOut_Swap_Image(NewInvoice_Email_Button, false);
            InvoiceOutTab.mySendType = InvoiceSendType.Email;
            MyCurrentSendTypeButton = NewInvoice_Email_Button;
        }

        /// <summary>
        /// For swapping pictures on hover over the button.
        /// </summary>
        private void NewInvoice_SendTypeButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;
            // The selected button keeps its active image. Only the other buttons swap images on
            // hover.
            if (MyCurrentSendTypeButton != button)
            {
                NewInvoiceOut_Swap_Image(button, false);
            }
        }

        /// <summary>
        /// For swapping pictures on hover over the button.
        /// </summary>
        private void NewInvoice_SendTypeButton_MouseLeave(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;
            if (MyCurrentSendTypeButton != button)
            {
                // Passing true restores the inactive image when the pointer leaves.
                NewInvoiceOut_Swap_Image(button, true);
            }
        }

        /// <summary>
        /// Invoice date. Clears the error marking when the text changes.
        /// </summary>
        private void NewInvoice_InvoiceDate_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // ClearValue returns the border to the style's brush, rather than setting a fixed
            // colour over the red error mark.
            NewInvoice_InvoiceDate_TextBox.ClearValue(TextBox.BorderBrushProperty);
        }

        /// <summary>
        /// Expiration date. Clears the error marking when the text changes.
        /// </summary>
        private void NewInvoice_InvoiceExpirationDate_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            NewInvoice_InvoiceExpirationDate_TextBox.ClearValue(TextBox.BorderBrushProperty);
        }

        /// <summary>
        /// Invoice date, lost focus.
        /// </summary>
        private void NewInvoice_InvoiceDate_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            DateTime enteredDate;
            // TryParse uses the current culture. The text is rewritten in the culture's short date
            // form, so an entry such as "2024-3-5" is shown as that culture's short date.
            if (DateTime.TryParse(NewInvoice_InvoiceDate_TextBox.Text, out enteredDate))
            {
                // The model is updated before the check, because InvoiceOut_DateCheck compares the
                // stored dates and not the text.
                InvoiceOutTab.myNewInvoice.InvoiceDate = enteredDate;
                NewInvoice_InvoiceDate_TextBox.Text = enteredDate.ToShortDateString();
                InvoiceOut_DateCheck(NewInvoice_InvoiceDate_TextBox);
            }
            else
            {
                // On a parse failure the model keeps its previous invoice date. Only the box is
                // marked red.
                Notification(Notification_DockPanel, Color.FromArgb(255, 230, 46, 0), Notification_Label, new List<string>() { "Felaktigt fakturadatum!" }, NewInvoice_Grid);
                NewInvoice_InvoiceDate_TextBox.BorderBrush = Brushes.Red;
            }
        }

        /// <summary>
        /// Expiration date, lost focus.
        /// </summary>
        private void NewInvoice_InvoiceExpirationDate_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            DateTime enteredDate;
            if (DateTime.TryParse(NewInvoice_InvoiceExpirationDate_TextBox.Text, out enteredDate))
            {
                // The due date follows the same rule: the stored value changes only on a
                // successful parse.
                InvoiceOutTab.myNewInvoice.DueDate = enteredDate;
                NewInvoice_InvoiceExpirationDate_TextBox.Text = enteredDate.ToShortDateString();
                InvoiceOut_DateCheck(NewInvoice_InvoiceExpirationDate_TextBox);
            }
            else
            {
                Notification(Notification_DockPanel, Color.FromArgb(255, 230, 46, 0), Notification_Label, new List<string>() { "Felaktigt förfallodatum!" }, NewInvoice_Grid);
                NewInvoice_InvoiceExpirationDate_TextBox.BorderBrush = Brushes.Red;
            }
        }

        /// <summary>
        /// Tiny bit of DateCheck function for Invoice date and expiration date.
        /// </summary>
        private void NewInvoice_InvoiceDate_DatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared picker gives null. The model then keeps its last date instead of being
            // reset.
            if (NewInvoice_InvoiceDate_DatePicker.SelectedDate != null)
            {
                InvoiceOutTab.myNewInvoice.InvoiceDate = NewInvoice_InvoiceDate_DatePicker.SelectedDate.Value;
                // Setting the text here also fires TextChanged, which clears any red border before
                // the date check may set it again.
                NewInvoice_InvoiceDate_TextBox.Text = NewInvoice_InvoiceDate_DatePicker.SelectedDate.Value.ToShortDateString();
                InvoiceOut_DateCheck(NewInvoice_InvoiceDate_TextBox);
            }
        }

        /// <summary>
        /// Tiny bit of DateCheck function for Invoice date and expiration date.
        /// </summary>
        private void NewInvoice_InvoiceExpirationDate_DatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (NewInvoice_InvoiceExpirationDate_DatePicker.SelectedDate != null)
            {
                InvoiceOutTab.myNewInvoice.DueDate = NewInvoice_InvoiceExpirationDate_DatePicker.SelectedDate.Value;
                NewInvoice_InvoiceExpirationDate_TextBox.Text = NewInvoice_InvoiceExpirationDate_DatePicker.SelectedDate.Value.ToShortDateString();
                InvoiceOut_DateCheck(NewInvoice_InvoiceExpirationDate_TextBox);
            }
        }

        /// <summary>
        /// DateCheck function for Invoice date and expiration date. If the invoice date is not before the due date, show a warning and mark the changed control.
        /// </summary>
        private bool InvoiceOut_DateCheck(TextBox aChangedTextBox)
        {
            bool dateIsOk = true;
            // Equal dates fail too: an invoice date of the 10th with a due date of the 10th gives
            // the warning. A due date of DateTime.MinValue counts as not set and skips the check.
            if (InvoiceOutTab.myNewInvoice.InvoiceDate >= InvoiceOutTab.myNewInvoice.DueDate && InvoiceOutTab.myNewInvoice.DueDate != DateTime.MinValue)
            {
                Notification(Notification_DockPanel, Color.FromArgb(255, 254, 128, 13), Notification_Label, new List<string>() { "Fakturadatumet kan ej ske efter förfallodatum.." }, NewInvoice_Grid);
                // Only the box that changed is marked red, so the other date's border stays as it
                // was.
                aChangedTextBox.BorderBrush = Brushes.Red;
                dateIsOk = false;
            }
            // The result is ignored by the event handlers here. The red mark and the notification
            // are the only effect of a failed check.
            return dateIsOk;
        }




        #region ListInvoicesInTab
        /// <summary>
        /// Initialize the Invoice list tab. 
        /// </summary>
        private async Task InitializeListInvoicesInTab()
        {
            // The item template is hidden, so only the generated list items are shown.
            InvoiceInListItem.Visibility = Visibility.Hidden;
            await InvoiceInTab.InitializeListInvoice(InvoiceInListItem);

            // Setting null first forces the control to rebuild even if the same collection
            // instance is returned.
            ListInvoicesIn_ItemControl.ItemsSource = null;
            ListInvoicesIn_ItemControl.ItemsSource = InvoiceInTab.FindItems("");
            // The label shows the filtered count, not the total count.
            InvoicesInFoundCount_Label.Content = InvoiceInTab.myFilteredItemsCount;

            // Actions are attached after the list is built, because the grids must exist in
            // myItemsOC before FindChild can find them.
            ListInvoicesInTab_SetListItemActions();
        }

        /// <summary>
        /// Implementing some list item actions.
        /// </summary>
        private void ListInvoicesInTab_SetListItemActions()
        {
            foreach (Grid invoiceListItem in InvoiceInTab.myItemsOC)
            {
                ListInvoicesInTab_SetListItemAction(invoiceListItem);
            }
        }

        /// <summary>
        /// Implementing some list item action.
        /// </summary>
        private void ListInvoicesInTab_SetListItemAction(Grid aGrid)
        {
            // FindChild must find the named image in every item grid. A grid without it fails
            // here.
            CurrentSession.FindChild<Image>(aGrid, "InvoiceInListItem_Action_Button").MouseLeftButtonUp += InvoicesInListItem_Action_Button_Click;
        }

        /// <summary>
        /// Method that will search for invoices based on the entered text.
        /// </summary>
        private void ListInvoicesIn_Search_Button_Click(object sender, RoutedEventArgs e)
        {
            ListInvoicesInSearchItems();
        }

        /// <summary>
        /// Method that will search for invoices based on the entered text.
        /// </summary>
        private void ListInvoicesIn_Search_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return starts a search. Other keys just edit the text.
            if (e.Key == Key.Return)
            {
                ListInvoicesInSearchItems();
            }
        }

        /// <summary>
        /// Method that will re-pull the list of invoices and repopulate.
        /// </summary>
        private async void ListInvoicesIn_Reload_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowLoader(true, "Uppdaterar listan...");
            // The search is re-run so the current search text still applies to the reloaded data.
            await InvoiceInTab.Reinitialize(true);
            ListInvoicesInSearchItems();
            ShowLoader(false, "");
            // Actions are attached again after the reload for the grids that now make up the list.
            ListInvoicesInTab_SetListItemActions();
        }

        /// <summary>
        /// Method that will search for invoices based on the entered text.
        /// </summary>
        private void ListInvoicesInSearchItems()
        {
            // The view scrolls to the top first, so the half-way chunk loading in ScrollChanged
            // does not fire at once on a scrolled view.
            ListInvoicesIn_ScrollViewer.ScrollToTop();
            ListInvoicesIn_ItemControl.ItemsSource = InvoiceInTab.FindItems(ListInvoicesIn_Search_TextBox.Text);
            InvoicesInFoundCount_Label.Content = InvoiceInTab.myFilteredItemsCount;
        }

        /// <summary>
        /// Method that will show a popup box for editing supplier and performing some actions on the row, like marking it as paid, etc.
        /// </summary>
        private void InvoicesInListItem_Action_Button_Click(object sender, RoutedEventArgs e)
        {
            Image origin = sender as Image;
            // The labels are looked up from the clicked image's parent, so the image must sit
            // directly in the item grid next to them.
            Label invoiceNumberLabel = CurrentSession.FindChild<Label>(origin.Parent, "InvoiceInListItem_InvoiceNumberTitle_Label");
            Label invoiceNameLabel = CurrentSession.FindChild<Label>(origin.Parent, "InvoiceInListItem_NameTitle_Label");
            // The cast requires the RowId label's content to be a boxed int. Any other content
            // throws here.
            InvoiceInTab.mySelectedRowId = (int)CurrentSession.FindChild<Label>(origin.Parent, "InvoiceInListItem_RowId").Content;

            Label title = CurrentSession.FindChild<Label>(ListInvoicesIn_InvoiceActions_Grid, "ListInvoicesIn_InvoiceActions_Title_Label");
            // The popup title has the form "number - name".
            title.Content = invoiceNumberLabel.Content + " - " + invoiceNameLabel.Content;

            ShowHidePopup("InvoiceInAction", true);
        }

        /// <summary>
        /// Method that hides the supplier action popup.
        /// </summary>
        private void ListInvoicesIn_InvoiceActions_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowHidePopup("InvoiceInAction", false);
        }

        private void ListInvoicesIn_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Chunks are loaded only while some items are still not shown.
            if (!InvoiceInTab.myIsShowingAllItems)
            {
                // The next chunk is loaded once the offset passes half the extent. With an extent
                // of 2000 that happens past an offset of 1000.
                if (ListInvoicesIn_ScrollViewer.VerticalOffset > ((ListInvoicesIn_ScrollViewer.ExtentHeight) / 2))
                {
                    // Clear control
                    ListInvoicesIn_ItemControl.ItemsSource = null;
                    // Add new items [possibly null]
                    ListInvoicesIn_ItemControl.ItemsSource = InvoiceInTab.GetNextItemsChunk();
                }
            }
        }

        /// <summary>
        /// Event that will bring up the edit supplier popup.
        /// </summary>
        private void ListInvoicesIn_InvoiceActions_EditSupplier_Button_Click(object sender, RoutedEventArgs e)
        {
            // FindById can return null for a row that is no longer present. The popup then stays
            // open and nothing happens.
            InvoiceItem item = InvoiceInTab.FindById(InvoiceInTab.mySelectedRowId);
            if (item != null)
            {
                // The supplier edit is keyed by the invoice's ContactId.
                string supplierId = item.ContactId;
                ShowHidePopup("InvoiceInAction", false);
                EditSupplier(supplierId);
            }
        }
        #endregion
    }
}
