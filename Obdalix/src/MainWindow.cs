/*
 * Drives the outgoing-invoice list tab and the new/edit invoice tab of the main window. The list
 * is built through InvoiceOutTab, and each row's action image opens an action popup. Clicking that
 * image stores the row id in InvoiceOutTab.mySelectedRowId, which every later popup action (links,
 * history, details, edit, customer, PDF) reads. The editing side fills the new-invoice form from
 * InvoiceOutTab, validates the request it holds, and sends or saves it. Failed sends may reopen a
 * confirmation popup whose button is wired to rerun the original action.
 */
namespace Obdalix
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Obdalix.Windows.Main.Tabs.Invoice;
    using Obdalix.Utilities;
    using System.Windows.Media;
    using System.Windows.Input;
    using System.Collections.Generic;
    using Obdalix.Handlers;
    using RenlaNia.ResponseObjects;
    using RenlaNia.RequestObjects;
    using System.Threading.Tasks;
    using System.Diagnostics;
    using Obdalix.Models.Invoice;
    using RenlaNia.Enums;
    using Microsoft.WindowsAPICodePack.Shell;

    public partial class MainWindow : Window
    {
        // Click event for cancel button
        private void ListVouchers_VoucherActions_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the invoice popups, which pass their own popup name, this cancel handler
            // passes an empty name with false.
            this.ShowHidePopup("", false, true);
        }

        /// <summary>
        /// type "out" reads the sent-invoice response and "in" the received one; linkType "web"
        /// picks InvoiceLink and any other value picks DownloadLink. An unknown type, or a selected
        /// row id that FindById cannot resolve, leaves link empty, so nothing is opened.
        /// </summary>
        private void OpenInvoiceLink(string type, string linkType)
        {
            string link = "";
            if (type == "out")
            {
                // FindById returns null when mySelectedRowId matches no loaded row, and the whole
                // lookup is then skipped.
                InvoiceItem invoice = InvoiceOutTab.FindById(InvoiceOutTab.mySelectedRowId);
                if (invoice != null)
                {
                    if (linkType == "web")
                    {
                        link = invoice.myInvoiceResponse.InvoiceLink;
                    }
                    else
                    {
                        link = invoice.myInvoiceResponse.DownloadLink;
                    }
                }
            }
            else if (type == "in")
            {
                InvoiceItem invoice = InvoiceInTab.FindById(InvoiceInTab.mySelectedRowId);
                if (invoice != null)
                {
                    if (linkType == "web")
                    {
                        link = invoice.myReceivedInvoiceResponse.InvoiceLink;
                    }
                    else
                    {
                        link = invoice.myReceivedInvoiceResponse.DownloadLink;
                    }
                }
            }
            if (!string.IsNullOrEmpty(link))
            {
                // UseShellExecute = true makes the operating system open the link with its default
                // handler. With it false, Process.Start would try to run the URL as an executable
                // file.
                Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// Order matters here: InitializeListInvoice must build the rows before FindItems is called
        /// and before action handlers are attached to myItemsOC.
        /// </summary>
        private async Task InitializeListInvoicesOutTab()
        {
            InvoiceOutListItem.Visibility = Visibility.Collapsed;
            await InvoiceOutTab.InitializeListInvoice(InvoiceOutListItem);

            // ItemsSource is cleared first. If FindItems hands back the same collection instance,
            // a direct reassignment would not change the property, and the view would not refresh.
            ListInvoicesOut_ItemControl.ItemsSource = null;
            // An empty search string asks FindItems for the unfiltered list.
            ListInvoicesOut_ItemControl.ItemsSource = InvoiceOutTab.FindItems("");

            // The count is read after FindItems, the same order ListInvoicesOutSearchItems uses.
            InvoicesOutFoundCount_Label.Content = InvoiceOutTab.myFilteredItemsCount;

            ListInvoicesOutTab_SetListItemActions();
        }

        private void ListInvoicesOutTab_SetListItemActions()
        {
            // Every Grid in myItemsOC gets its action image wired, whether or not the current
            // filter shows it.
            foreach (Grid grid in InvoiceOutTab.myItemsOC)
            {
                ListInvoicesOutTab_SetListItemAction(grid);
            }
        }

        private void ListInvoicesOutTab_SetListItemAction(Grid aGrid)
        {
            // Each row grid must contain an Image named InvoiceOutListItem_Action_Button; if
            // FindChild finds none, the next line throws a NullReferenceException.
            Image image = CurrentSession.FindChild<Image>(aGrid, "InvoiceOutListItem_Action_Button");
            // The handler is declared with RoutedEventArgs. It still binds to MouseLeftButtonUp
            // because MouseButtonEventArgs derives from RoutedEventArgs, and delegate parameter
            // contravariance allows the conversion.
            image.MouseLeftButtonUp += InvoicesOutListItem_Action_Button_Click;
        }

        private void ListInvoicesOut_Search_Button_Click(object sender, RoutedEventArgs e)
        {
            ListInvoicesOutSearchItems();
        }

        private void ListInvoicesOut_Search_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key runs the search; all other keys pass through to the text box.
            if (e.Key == Key.Return)
            {
                ListInvoicesOutSearchItems();
            }
        }

        /// <summary>
        /// Reload shows the loader, refetches through Reinitialize(true), and reapplies the text
        /// currently in the search box. It then rewires the action images, because the rebuilt rows
        /// have no handlers yet.
        /// </summary>
        private async void ListInvoicesOut_Reload_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowLoader(true, "Uppdaterar listan...");
            await InvoiceOutTab.Reinitialize(true);
            ListInvoicesOutSearchItems();

            ShowLoader(false, "");
            ListInvoicesOutTab_SetListItemActions();
        }

        private void ListInvoicesOutSearchItems()
        {
            // Scrolling to the top first keeps an old offset from sitting past half the new list's
            // height. Otherwise ListInvoicesOut_ScrollViewer_ScrollChanged would fetch the next
            // chunk straight away.
            ListInvoicesOut_ScrollViewer.ScrollToTop();
            ListInvoicesOut_ItemControl.ItemsSource = InvoiceOutTab.FindItems(ListInvoicesOut_Search_TextBox.Text);
            InvoicesOutFoundCount_Label.Content = InvoiceOutTab.myFilteredItemsCount;

        }

        /// <summary>
        /// The labels are found among the clicked image's siblings in its parent. The row id
        /// label's Content must hold a boxed int, or the cast throws an InvalidCastException.
        /// </summary>
        private async void InvoicesOutListItem_Action_Button_Click(object sender, RoutedEventArgs e)
        {
            Image senderImage = sender as Image;
            Label numberLabel = CurrentSession.FindChild<Label>(senderImage.Parent, "InvoiceOutListItem_InvoiceNumberTitle_Label");
            Label nameLabel = CurrentSession.FindChild<Label>(senderImage.Parent, "InvoiceOutListItem_NameTitle_Label");
            Label rowIdLabel = CurrentSession.FindChild<Label>(senderImage.Parent, "InvoiceOutListItem_RowId");
            // This shared selection is what every button in the action popup works on afterwards.
            InvoiceOutTab.mySelectedRowId = (int)rowIdLabel.Content;

            // The invoice is fetched again instead of taken from the cached list, so the
            // Edit/Details choice uses its current status. The popup opens only after this await
            // completes.
            InvoiceResponse invoice = await InvoiceHandler.GetInvoiceOut(InvoiceOutTab.mySelectedRowId, false, false);
            // Only invoices still at status Created can be edited; all others show the read-only
            // details button instead.
            if (invoice.Status == SentInvoiceStatus.Created)
            {
                ListInvoicesOut_InvoiceActions_EditButton.Visibility = Visibility.Visible;
                ListInvoicesOut_InvoiceActions_DetailsButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                ListInvoicesOut_InvoiceActions_EditButton.Visibility = Visibility.Collapsed;
                ListInvoicesOut_InvoiceActions_DetailsButton.Visibility = Visibility.Visible;
            }

            Label actionTitleLabel = CurrentSession.FindChild<Label>(ListInvoicesOut_InvoiceActions_Grid, "ListInvoicesOut_InvoiceActions_Title_Label");
            // The popup title joins number and name, for example "1042 - Kund".
            actionTitleLabel.Content = numberLabel.Content + " - " + nameLabel.Content;
            this.ShowHidePopup("InvoiceOutAction", true, true);
        }

        private void ListInvoicesOut_InvoiceActions_Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            this.ShowHidePopup("InvoiceOutAction", false, true);

        }

        /// <summary>
        /// Rows are loaded in chunks as the user scrolls. Example: with an ExtentHeight of 2000, an
        /// offset above 1000 loads the next chunk. Loading stops once myIsShowingAllItems is true.
        /// </summary>
        private void ListInvoicesOut_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Check to see if all items are shown
            if (!InvoiceOutTab.myIsShowingAllItems)
            {
                // Check to see if we are more than halfway scrolled
                if (ListInvoicesOut_ScrollViewer.VerticalOffset > ListInvoicesOut_ScrollViewer.ExtentHeight / 2.0)
                {
                    // Get more items
                    ListInvoicesOut_ItemControl.ItemsSource = null;
                    // ItemsSource is cleared just before this line for the same refresh reason as
                    // in InitializeListInvoicesOutTab.
                    ListInvoicesOut_ItemControl.ItemsSource = InvoiceOutTab.GetNextItemsChunk();
                }
            }
        }

        private void ListInvoicesOut_InvoiceActions_EditCustomer_Button_Click(object sender, RoutedEventArgs e)
        {
            // ContactId comes from the cached list row, not from a fresh fetch. When no row
            // matches, the popup stays open and nothing happens.
            InvoiceItem invoice = InvoiceOutTab.FindById(InvoiceOutTab.mySelectedRowId);
            if (invoice != null)
            {
                string customerId = invoice.ContactId;
                this.ShowHidePopup("InvoiceOutAction", false, true);
                this.EditCustomer(customerId);               
            }
        }

        /// <summary>
        /// The action popup closes, the history for the selected row loads, and
        /// DrawStandardInfoList renders it under a title built from myCurrentItemInfoTitle.
        /// </summary>
        private async void ListInvoicesOut_InvoiceActions_ShowInvoiceInformation_Button_Click(object sender, RoutedEventArgs e)
        {
            this.ShowHidePopup("InvoiceOutAction", false, true);
            ShowLoader(true, "Läser fakturahistoriken...");
            await InvoiceOutTab.GetInvoiceInformation(InvoiceOutTab.mySelectedRowId);
            DrawStandardInfoList(InvoiceOutTab.myCurrentItemInfo, "Historiken för faktura " + InvoiceOutTab.myCurrentItemInfoTitle);
            ShowLoader(false, "");
        }

        private void ListInvoicesOut_InvoiceActions_ViewInvoiceWeb_Button_Click(object sender, RoutedEventArgs e)
        {
            this.OpenInvoiceLink("out", "web");
        }

        private void ListInvoicesOut_InvoiceActions_ViewInvoicePDF_Button_Click(object sender, RoutedEventArgs e)
        {
            // "pdf" is not tested for itself; any linkType other than "web" opens the download
            // link.
            this.OpenInvoiceLink("out", "pdf");
        }

        /// <summary>
        /// The details popup is filled from a freshly fetched response wrapped in an InvoiceItem.
        /// issent is true, so the sent-status branches of FillListInvoiceDetailsPopup apply.
        /// </summary>
        private async void ListInvoicesOut_InvoiceActions_ViewDetails_Button_Click(object sender, RoutedEventArgs e)
        {
            this.ShowHidePopup("InvoiceOutAction", false, true);
            ShowLoader(true, "");
            InvoiceResponse invoiceResponse = await InvoiceHandler.GetInvoiceOut(InvoiceOutTab.mySelectedRowId, false, false);
            InvoiceItem invoice = new InvoiceItem(invoiceResponse);
            this.FillListInvoiceDetailsPopup(invoice, true);
            ShowLoader(false, "");
            this.ShowHidePopup("ListInvoiceDetails", true, true);
        }

        private void ListInvoicesOut_InvoiceActions_EditInvoice_Button_Click(object sender, RoutedEventArgs e)
        {
            // The id is read before the popup is closed and then handed to the editor.
            int id = InvoiceOutTab.mySelectedRowId;
            this.ShowHidePopup("InvoiceOutAction", false, true);
            this.EditInvoiceOut(id);
        }

        /// <summary>
        /// InitializeNewInvoicesOutTab is async void and cannot be awaited. NewInvoice_Tab.Focus
        /// therefore runs once the initializer reaches its first await, before the invoice has been
        /// loaded into the form.
        /// </summary>
        private void EditInvoiceOut(int id)
        {
            // NEW INVOICE TAB

            this.InitializeNewInvoicesOutTab(id);

            NewInvoice_Tab.Focus();
        }

        private async void ListInvoicesOut_DownloadSentInvoicePDF_Button_Click(object sender, RoutedEventArgs e)
        {
            ShowLoader(true, "Hämtar pdf...");
            // The PDF is written to the user's Downloads known folder. Returned errors are joined
            // one per line; for example ["A", "B"] is shown as "A\nB\n".
            List<string> someErrors = await InvoiceOutTab.DownloadSentInvoicePDF(KnownFolders.Downloads.Path);
            if (someErrors.Count > 0)
            {
                string errors = "";
                foreach (string error in someErrors)
                {
                    errors = errors + error + "\n";
                }
                MessageBox.Show(errors);
            }
            ShowLoader(false, "");
        }

        /// <summary>
        /// issent picks which status field is read (SentStatus or ReceivedStatus) and which
        /// captions are shown: customer/sent wording versus supplier/received wording.
        /// </summary>
        private void FillListInvoiceDetailsPopup(InvoiceItem invoice, bool issent)
        {
            // Set Title
            ListInvoice_InvoiceDetails_Title_Label.Content = "Fakturadetailjer för " + invoice.InvoiceNumber;

            // Number
            ListInvoice_InvoiceDetails_InvoiceNumber.Content = invoice.InvoiceNumber;

            // Date
            ListInvoice_InvoiceDetails_InvoiceDate.Content = invoice.InvoiceDate.ToShortDateString();

            // Duedate
            ListInvoice_InvoiceDetails_InvoiceDueDate.Content = invoice.DueDate.ToShortDateString();
            // The popup is reused between invoices. Clearing the Foreground value first keeps a
            // red due date from an earlier invoice from carrying over.
            ListInvoice_InvoiceDetails_InvoiceDueDate.ClearValue(ForegroundProperty);
            // The due date turns red only when the invoice is unpaid and its due date lies before
            // now. Example: due yesterday with status Created gives red.
            if ((issent && invoice.SentStatus != SentInvoiceStatus.Paid) || (!issent && invoice.ReceivedStatus != ReceivedInvoiceStatus.Paid))
            {
                if (invoice.DueDate < DateTime.Now)
                {
                    ListInvoice_InvoiceDetails_InvoiceDueDate.Foreground = Brushes.Red;
                }
            }

            // Status
            SolidColorBrush brush = Brushes.Green;
            // The status colour defaults to green. It is orange for a sent invoice still at
            // Created or a received one at ScanReceived. It is grey for a received status at or
            // below Received, and red for any other unpaid status. For sent invoices this leaves
            // green only for Paid.
            if ((issent && invoice.SentStatus == SentInvoiceStatus.Created) || (!issent && invoice.ReceivedStatus == ReceivedInvoiceStatus.ScanReceived))
            {
                brush = new SolidColorBrush { Color = Color.FromRgb(254, 128, 13) };
            }
            else if ((issent && invoice.SentStatus == SentInvoiceStatus.Created) || (!issent && invoice.ReceivedStatus <= ReceivedInvoiceStatus.Received))
            {
                // The <= test relies on the numeric order of the ReceivedInvoiceStatus values.
                brush = new SolidColorBrush { Color = Color.FromRgb(170, 170, 170) };
            }
            else if ((issent && invoice.SentStatus != SentInvoiceStatus.Paid) || (!issent && invoice.ReceivedStatus != ReceivedInvoiceStatus.Paid))
            {
                brush = Brushes.Red;
            }
            ListInvoice_InvoiceDetails_InvoiceStatus.Content = invoice.GetInvoiceStatusString();
            ListInvoice_InvoiceDetails_InvoiceStatus.Foreground = brush;

            // Deliverytype
            string title = "Leveranssätt";
            if (!issent)
            {
                title = "Mottagen genom";
            }
            ListInvoice_InvoiceDetails_DeliveryType_Title.Content = title;
            ListInvoice_InvoiceDetails_InvoiceSendType.Content = invoice.GetInvoiceSendReceivedTypeString();

            // Netamount
            ListInvoice_InvoiceDetails_InvoiceNetAmount.Content = invoice.NetAmount.ToString("C");

            // VAT
            ListInvoice_InvoiceDetails_InvoiceVATAmount.Content = invoice.VAT.ToString("C");

            // TotalAmount
            ListInvoice_InvoiceDetails_InvoiceTotalAmount.Content = invoice.Amount.ToString("C");

            // HandleDate

            title = "Skickad";
            if (!issent)
            {
                title = "Mottagen";
            }
            ListInvoice_InvoiceDetails_HandleDate_Title.Content = title;
            // A missing HandleDate shows as an empty string.
            ListInvoice_InvoiceDetails_InvoiceHandleDate.Content = invoice.HandleDate.HasValue ? invoice.HandleDate.Value.ToShortDateString() : "";

            // Reminders
            ListInvoice_InvoiceDetails_InvoiceReminders.Foreground = new SolidColorBrush { Color = Color.FromRgb(98, 98, 98) };

            // Collection overrides reminders. Example: Reminders 2 with Collection 1 shows "Ja,
            // inkasso"; Reminders 2 with Collection 0 shows "Ja, 2 påminnelser"; both null or 0
            // show "Nej".
            string remindersText = "Nej";
            if (invoice.Reminders.HasValue)
            {
                if (invoice.Reminders.Value > 0)
                {
                    remindersText = string.Format("Ja, {0} påminnelser", invoice.Reminders.Value);
                    ListInvoice_InvoiceDetails_InvoiceReminders.Foreground = Brushes.Red;
                }
            }
            if (invoice.Collection.HasValue)
            {
                if (invoice.Collection.Value > 0)
                {
                    remindersText = "Ja, inkasso";
                    ListInvoice_InvoiceDetails_InvoiceReminders.Foreground = Brushes.Red;
                }
            }
            
            ListInvoice_InvoiceDetails_InvoiceReminders.Content = remindersText;

            // Contact
            title = "Kund";
            if (!issent)
            {
                title = "Leverantör";
            }
            ListInvoice_InvoiceDetails_Contact_Title.Content = title;
            ListInvoice_InvoiceDetails_InvoiceContact.Content = invoice.Number + " - " + invoice.Name;
        }

        /// <summary>
        /// A null id sets up a blank invoice, as after a successful send; an id loads that invoice
        /// for editing. This is async void, so callers cannot await it; the loader is hidden at the
        /// end.
        /// </summary>
        private async void InitializeNewInvoicesOutTab(int? id)
        {
            ShowLoader(true, "Ett ögonblick..");

            NewInvoice_From_TextBox.Text = CurrentSession.myCurrentCompany.Name;

            // A null id sets up a blank invoice; a value loads that invoice for editing.
            // Discard event: the fill sets the customer text from code, which must not clear the
            // loaded external reference as the user's typing or picking does.
            NewInvoice_To_TextBox.TextChanged -= new TextChangedEventHandler(NewInvoice_To_TextBox_TextChanged);
            await InvoiceOutTab.InitializeInvoiceOut(NewInvoice_Grid, NewInvoice_Title_Label, id, ArticleRowTemplate);
            // Reinstate event
            NewInvoice_To_TextBox.TextChanged += new TextChangedEventHandler(NewInvoice_To_TextBox_TextChanged);
            // The red mark on Till, which the handler cleared during the fill, is still cleared.
            ClearInvalidTextBox(NewInvoice_To_TextBox);
            // Totals are recalculated only after the fill, so they reflect the loaded articles.
            this.InvoiceOut_CalculateInvoiceValues();

            // ArticleRowTemplate is passed to InitializeInvoiceOut above and then collapsed here.
            ArticleRowTemplate.Visibility = Visibility.Collapsed;
            NewInvoice_Articles_ItemControl.ItemsSource = InvoiceOutTab.myArticlesOC;

            // Add empty Article
            if (InvoiceOutTab.myArticlesOC.Count == 0)
            {
                // A new invoice, or a loaded one with no articles, gets one empty row to type
                // into.
                InvoiceOutTab.AddNewArticleRow();
            }

            // Every article row, including an empty one added just above, needs its handlers
            // bound. Without this the rows would not react to input.
            foreach (Grid aGrid in InvoiceOutTab.myArticlesOC)
            {
                this.NewInvoice_BindArticleRowMethods(aGrid);
            }
            ShowLoader(false, "");

            // The print button is the default send type each time the tab is initialized.
            MyCurrentSendTypeButton = NewInvoice_Print_Button;
        }

        // Check if the invoice has the correct information in it
        private bool InvoiceOut_ValidateInvoice()
        {
            // Every check runs and adds its message, so the user sees all problems at once.
            // Example: no customer and no articles gives two messages.
            bool success = true;

            List<string> someErrors = new List<string>();

            // Check if we have a customer
            if (InvoiceOutTab.myNewInvoice.Customer == null)
            {
                this.InvalidTextBox(NewInvoice_To_TextBox);
                someErrors.Add("Ni måste välja en kund.");
                success = false;
            }
            else if (string.IsNullOrEmpty(InvoiceOutTab.myNewInvoice.Customer.Name))
            {
                string customerName = NewInvoice_To_TextBox.Text;
                if (string.IsNullOrEmpty(customerName))
                {
                    this.InvalidTextBox(NewInvoice_To_TextBox);
                    someErrors.Add("Ni måste ange ett namn för kunden.");
                    success = false;
                }
                else
                {
                    // External Customer
                    InvoiceOutTab.myNewInvoice.Customer.Name = customerName;
                }
            }

            // Check if we have articles
            if (InvoiceOutTab.myNewInvoice.Articles == null || InvoiceOutTab.myNewInvoice.Articles.Count <= 0)
            {
                someErrors.Add("Ni måste minst ha en artikel.");
                success = false;
            }

            // The reference names are copied from the text boxes even when validation fails, so
            // the request always carries what was typed.
            if (InvoiceOutTab.myNewInvoice.ReferenceExternal != null)
            {
                InvoiceOutTab.myNewInvoice.ReferenceExternal.Name = NewInvoice_ToReference_TextBox.Text;
            }

            if (InvoiceOutTab.myNewInvoice.ReferenceInternal != null)
            {
                InvoiceOutTab.myNewInvoice.ReferenceInternal.Name = NewInvoice_FromReference_TextBox.Text;
            }

            if (someErrors.Count > 0)
            {
                // The errors are shown in one red notification; the method still returns false so
                // the caller can stop.
                this.Notification(Notification_DockPanel, Color.FromArgb(255, 230, 46, 0), Notification_Label, someErrors, NewInvoice_Grid);
            }

            return success;
        }

        // Fill the additional popup
        private void NewInvoice_FillAdditionalInvoiceDetailsPopup()
        {
            // Emptying the fields first keeps values from an earlier invoice from remaining when a
            // setting or address is missing.
            this.NewInvoice_EmptyAdditionalInvoiceDetailsPopup();

            InvoiceRequest invoice = InvoiceOutTab.myNewInvoice;
            if (invoice != null)
            {
                // Get the information if we have it
                if (!string.IsNullOrEmpty(InvoiceOutTab.myInvoiceNumber))
                {
                    NewInvoice_InvoiceDetails_InvoiceNumber_Label.Content = InvoiceOutTab.myInvoiceNumber;
                }

                if (invoice.Settings != null)
                {
                    // InterestInvoiceInterest
                    if (invoice.Settings.ContainsKey("InterestInvoiceInterest"))
                    {
                        NewInvoice_InvoiceDetails_Interest_TextBox.Text = invoice.Settings["InterestInvoiceInterest"];
                    }

                    // Our order number
                    if (invoice.Settings.ContainsKey("OurOrderNumber"))
                    {
                        NewInvoice_InvoiceDetails_OrderNumber_TextBox.Text = invoice.Settings["OurOrderNumber"];
                    }

                    // Your order number
                    if (invoice.Settings.ContainsKey("YourOrderNumber"))
                    {
                        NewInvoice_InvoiceDetails_CustomerOrderNumber_TextBox.Text = invoice.Settings["YourOrderNumber"];
                    }
                }

                if (invoice.Customer != null)
                {
                    // Address
                    AddressRequest address = InvoiceOutTab.myNewInvoice.Customer.Address;
                    if (address != null)
                    {
                        NewInvoice_InvoiceDetails_Address_TextBox.Text = address.Address;
                        // Line1 fills the second address box and Line2 the third.
                        NewInvoice_InvoiceDetails_Address2_TextBox.Text = address.Line1;
                        NewInvoice_InvoiceDetails_Address3_TextBox.Text = address.Line2;
                        NewInvoice_InvoiceDetails_Zipcode_TextBox.Text = address.ZipCode;
                        NewInvoice_InvoiceDetails_City_TextBox.Text = address.City;
                        NewInvoice_InvoiceDetails_Country_TextBox.Text = address.CountryName;
                    }
                }
            }
        }


        // Empty the additional information popup
        private void NewInvoice_EmptyAdditionalInvoiceDetailsPopup()
        {
            NewInvoice_InvoiceDetails_InvoiceNumber_Label.Content = "";
            NewInvoice_InvoiceDetails_OrderNumber_TextBox.Text = "";
            NewInvoice_InvoiceDetails_CustomerOrderNumber_TextBox.Text = "";
            NewInvoice_InvoiceDetails_Interest_TextBox.Text = "";

            NewInvoice_InvoiceDetails_Address_TextBox.Text = "";
            NewInvoice_InvoiceDetails_Address2_TextBox.Text = "";
            NewInvoice_InvoiceDetails_Address3_TextBox.Text = "";
            NewInvoice_InvoiceDetails_Zipcode_TextBox.Text = "";
            NewInvoice_InvoiceDetails_City_TextBox.Text = "";
            NewInvoice_InvoiceDetails_Country_TextBox.Text = "";
        }

        /// <summary>
        /// All four send-type buttons switch to their grey image.
        /// </summary>
        private void InvoiceOut_UnmarkAllSendTypeButtons()
        {
            NewInvoiceOut_Swap_Image(NewInvoice_Email_Button, true);
            NewInvoiceOut_Swap_Image(NewInvoice_PB_Button, true);
            NewInvoiceOut_Swap_Image(NewInvoice_Posten_Button, true);
            NewInvoiceOut_Swap_Image(NewInvoice_Print_Button, true);
        }

        /// <summary>
        /// Each button must hold two images named _Image1 (normal) and _Image2 (grey). IsGray shows
        /// the grey one; the default false shows the normal one.
        /// </summary>
        private void NewInvoiceOut_Swap_Image(Button button, bool IsGray = false)
        {
            Image normalImage = CurrentSession.FindChild<Image>(button, "_Image1", true);
            Image grayImage = CurrentSession.FindChild<Image>(button, "_Image2", true);

            if (IsGray)
            {
                normalImage.Visibility = Visibility.Collapsed;
                grayImage.Visibility = Visibility.Visible;
            }
            else
            {
                normalImage.Visibility = Visibility.Visible;
                grayImage.Visibility = Visibility.Collapsed;
            }
        }

        private async void InvoiceOut_SendInvoice(bool send = true, bool download = false)
        {
            // Do the sending of the invoice
            string mode = "Skickar";
            string successText = "skickats";
            // Wording is chosen in order: Manually gives the booking text, then send = false
            // overrides it with the saving text. Example: send = false with Manually shows "Sparar
            // fakturan..".
            if (InvoiceOutTab.mySendType == InvoiceSendType.Manually)
            {
                // Journalisera
                successText = "blivit bokförd";
                mode = "Bokför";
            }

            if (!send)
            {
                successText = "sparats";
                mode = "Sparar";
            }

            ShowLoader(true, mode + " fakturan..");
            RenlaNia.APIResponse<InvoiceResponse> result = await InvoiceOutTab.SendInvoice(send);

            // A null or empty Errors list counts as success.
            if (result.Errors == null || result.Errors.Count == 0)
            {
                if (send)
                {
                    // If all goes well, reinitialize the newinvoice tab
                    this.InitializeNewInvoicesOutTab(null);
                }
                else
                {
                    // If it was only saved, update the request obj with any new information.
                    if (result.Data.Id.HasValue)
                    {
                        // After a save, the returned id is written into the request so later saves
                        // and sends carry it.
                        InvoiceOutTab.myNewInvoice.Id = result.Data.Id.Value;
                    }
                }
                this.Notification(Notification_DockPanel, Color.FromArgb(255, 0, 153, 51), Notification_Label, new List<string> { "Fakturan har " + successText + "."}, NewInvoice_Grid);
                // After success, the PDF is fetched when a download was asked for or the send type
                // is Manually. The shared selected row id is set to the returned id first, and
                // Data.Id must have a value here.
                if (download || InvoiceOutTab.mySendType == InvoiceSendType.Manually)
                {
                    ShowLoader(true, "Öppnar faktura..");
                    InvoiceOutTab.mySelectedRowId = result.Data.Id.Value;
                    await InvoiceOutTab.DownloadSentInvoicePDF(KnownFolders.Downloads.Path);
                }
            }
            else
            {
                // Check if we get a new Error
                bool isShowingConfirmCompany = false;
                List<string> errorstoprint = new List<string>();
                // InvalidIcReferenceId ends the loop and leads to the company confirmation instead
                // of messages. CustomerDisabledBridge adds a fixed message and ends the loop, so
                // later errors are dropped. Example: [A, CustomerDisabledBridge, B] shows A and
                // the fixed message.
                foreach (ErrorResponse errorresponse in result.Errors)
                {
                    // Använder fel internfaktura id
                    if (errorresponse.Code == ErrorResponseCode.InvalidIcReferenceId)
                    {
                        isShowingConfirmCompany = true;
                        break;
                        
                    }
                    // CustomerDisabledBridge
                    else if (errorresponse.Code == ErrorResponseCode.CustomerDisabledBridge)
                    {
                        errorstoprint.Add("Den valda kunden kan ej använda internfakturering.");
                        break;
                    }
                    else
                    {
                        errorstoprint.Add(errorresponse.Message);
                    }
                }


                if (!isShowingConfirmCompany)
                {
                    this.Notification(Notification_DockPanel, Color.FromArgb(255, 230, 46, 0), Notification_Label, errorstoprint, NewInvoice_Grid);

                }
                else
                {
                    // The retry handler matches the action that failed: send reruns Send, download
                    // reruns View, and anything else reruns Save.
                    if (send)
                    {
                        this.InvoiceOut_OpenConfirmInternalCompany(new RoutedEventHandler(NewInvoice_Send_Button_Click), result.Data.Companies);
                    }
                    else if (download)
                    {
                        this.InvoiceOut_OpenConfirmInternalCompany(new RoutedEventHandler(NewInvoice_View_Button_Click), result.Data.Companies);
                    }
                    else
                    {
                        this.InvoiceOut_OpenConfirmInternalCompany(new RoutedEventHandler(NewInvoice_Save_Button_Click), result.Data.Companies);
                    }

                }
            }
            ShowLoader(false, "");

        }

        /// <summary>
        /// The company list comes from the failed response's data. The popup's Send button gets the
        /// given handler, so confirming reruns the original action.
        /// </summary>
        private void InvoiceOut_OpenConfirmInternalCompany(RoutedEventHandler onClickEvent, List<CompanyResponse> someCompanies)
        {
            this.ShowHidePopup("InvoiceOutConfirmInternalCompanyPopup", true);
            InvoiceOut_ConfirmInternalCompanyPopup_Listbox.ItemsSource = someCompanies;
            InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.Click += onClickEvent;
        }

        /// <summary>
        /// The email field is prefilled from the external reference's email first, then from the
        /// customer's email, and is otherwise left empty.
        /// </summary>
        private void InvoiceOut_OpenConfirmEmail(RoutedEventHandler onClickEvent)
        {
            this.ShowHidePopup("InvoiceOutConfirmEmailPopup", true);
            string email = "";
            if (InvoiceOutTab.myNewInvoice.ReferenceExternal != null && !string.IsNullOrEmpty(InvoiceOutTab.myNewInvoice.ReferenceExternal.Email))
            {
                email = InvoiceOutTab.myNewInvoice.ReferenceExternal.Email;
            }
            else if (InvoiceOutTab.myNewInvoice.Customer != null && !string.IsNullOrEmpty(InvoiceOutTab.myNewInvoice.Customer.Email))
            {
                email = InvoiceOutTab.myNewInvoice.Customer.Email;
            }

            InvoiceOut_ConfirmEmailPopup_Email_TextBox.Text = email;
            InvoiceOut_ConfirmEmailPopup_Send_Button.Click += onClickEvent;
        }

        /// <summary>
        /// Only the popup and the handler for its Send button are set up; no field is prefilled
        /// here.
        /// </summary>
        private void InvoiceOut_OpenConfirmPosten(RoutedEventHandler onClickEvent)
        {
            this.ShowHidePopup("InvoiceOutConfirmPostenPopup", true);
            InvoiceOut_ConfirmPostenPopup_Send_Button.Click += onClickEvent;
        }
    }
}
