/*
 * Builds the main window's entire visual tree in code. BuildView first runs NameControls, which
 * copies each internal control field's name onto its control and gives every Image a shared
 * 16-pixel placeholder. It then assembles the menu, the tab pages and the overlay popups into a
 * two-row root Grid and sets that Grid as the window's Content. Each Build method arranges
 * existing control fields with small static layout helpers, which add to the panel they are given
 * and return it, so calls can nest. Order matters: names and image widths must be set before
 * Columns sizes its columns.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obdalix
{
    /// <summary>
    /// The main window's view: names the window's control fields, puts each one in its
    /// parent and sets the window's Content. Rows and popups are found by name (FindChild) and list
    /// rows are cloned from their templates with XamlWriter, so every name is set here before
    /// Initialize saves any template.
    /// </summary>
    public partial class MainWindow
    {
        #region Menu and form controls made in InitializeComponent

        /// <summary>
        /// These are internal, like the other control fields, because NameControls names only
        /// fields whose access is internal (IsAssembly). A private control field would keep no Name
        /// and could not be found by name.
        /// </summary>
        internal Grid vouchersAddMenuGrid;
        internal Grid customersAddMenuGrid;
        internal Grid suppliersAddMenuGrid;
        internal Grid articlesAddMenuGrid;
        internal Grid invoicesOutAddMenuGrid;
        internal Grid invoicesInAddMenuGrid;
        internal Button saveUpdateCustomerButton;
        internal Button saveUpdateCustomerNewButton;
        internal Button saveUpdateSupplierButton;
        internal Button saveUpdateSupplierNewButton;
        internal Button saveUpdateArticleButton;
        internal Button saveUpdateArticleNewButton;
        internal Button invoiceDetailsCloseButton;
        internal Button standardInfoCloseButton;

        #endregion

        /// <summary>
        /// Blank picture for every Image, so that an image has a size and can take clicks. A
        /// DrawingImage is written out by XamlWriter, so the cloned rows keep it.
        /// </summary>
        private static readonly DrawingImage myPlaceholderPicture = CreatePlaceholderPicture();

        /// <summary>The window's title, followed by the chosen company's name once Initialize has run.</summary>
        private const string PROGRAM_NAME = "DorleNor";

        /// <summary>
        /// Draws a 16 by 16 light gray square with no outline, since the pen is null. The size
        /// matches the 16-pixel width and height that NameControls gives every Image.
        /// </summary>
        private static DrawingImage CreatePlaceholderPicture()
        {
            DrawingImage myPicture = new DrawingImage(new GeometryDrawing(Brushes.LightGray, null, new RectangleGeometry(new Rect(0, 0, 16, 16))));
            // Freezing makes the picture read-only, so the one static instance can serve as the
            // Source of every Image at once and can be used from any thread.
            myPicture.Freeze();
            return myPicture;
        }

        /// <summary>
        /// Called at the end of InitializeComponent, so the tree exists before Initialize saves the
        /// templates.
        /// </summary>
        private void BuildView()
        {
            // NameControls must run first. Later steps override some of the sizes it sets
            // (Loader_Image becomes 32 pixels), and Columns reads each child's Width, so an image
            // gets its Auto column only after NameControls has set its width to 16.
            NameControls();

            // Menu
            StackPanel myMenu = Across(
                DorleNor_Logo_Image,
                Text(ListVoucher_Menu_Button, "Verifikationer"), AddMenu(vouchersAddMenuGrid, ListVoucher_AddVoucher_Image),
                Text(Customers_Menu_Button, "Kunder"), AddMenu(customersAddMenuGrid, ListCustomers_AddCustomer_Image),
                Text(Suppliers_Menu_Button, "Leverantörer"), AddMenu(suppliersAddMenuGrid, ListSuppliers_AddSupplier_Image),
                Text(Articles_Menu_Button, "Artiklar"), AddMenu(articlesAddMenuGrid, ListArticles_AddArticle_Image),
                Text(InvoicesOut_Menu_Button, "Kundfakturor"), AddMenu(invoicesOutAddMenuGrid, new Label { Content = "+" }),
                Text(InvoicesIn_Menu_Button, "Leverantörsfakturor"), AddMenu(invoicesInAddMenuGrid, new Label { Content = "+" }),
                Text(Accountings_Title_Label, "Räkenskapsår"), Accountings_Combobox, Menu_Gap_Label_1, Menu_Gap_Label_2,
                Text(ChangeCompany_Button, "Byt företag"), Text(Logout_Button, "Logga ut"));
            // The menu is a horizontal StackPanel, which gives each child only the width it asks
            // for. Without this minimum, the combo box would be only as wide as its current
            // content.
            Accountings_Combobox.MinWidth = 150;

            // Notification over the top of the tab control, which Notification moves down
            Notification_DockPanel.Children.Add(Notification_Label);
            // Aligned to the top of the cell it shares with the tab control, the notification
            // takes only its own height instead of stretching over the whole tab area.
            Notification_DockPanel.VerticalAlignment = VerticalAlignment.Top;
            Notification_DockPanel.Visibility = Visibility.Hidden;
            // With hit testing off, the notification never takes mouse input, even while visible,
            // so clicks pass through it to the tabs below.
            Notification_DockPanel.IsHitTestVisible = false;
            // There is no top margin, so the tabs sit directly under the menu row, with 20 pixels
            // on the other three sides.
            tabControl.Margin = new Thickness(20, 0, 20, 20);

            // The start page comes first, since Initialize focuses it before the window is shown
            tabControl.Items.Add(BuildStartPageTab());
            // Each tab's index in tabControl.Items is its place in this sequence of Add calls,
            // counting from the start page at 0.
            tabControl.Items.Add(BuildListVouchersTab());
            tabControl.Items.Add(BuildNewVoucherTab());
            tabControl.Items.Add(BuildListInvoicesOutTab());
            tabControl.Items.Add(BuildNewInvoiceTab());
            tabControl.Items.Add(BuildListInvoicesInTab());
            tabControl.Items.Add(BuildListCustomersTab());
            tabControl.Items.Add(BuildCreateCustomerTab());
            tabControl.Items.Add(BuildListSuppliersTab());
            tabControl.Items.Add(BuildCreateSupplierTab());
            tabControl.Items.Add(BuildListArticlesTab());
            tabControl.Items.Add(BuildCreateArticleTab());
            tabControl.Items.Add(BuildSettingsTab());
            // The last tab takes its content inline rather than from a Build method: a title label
            // and a text label stacked in a vertical StackPanel.
            tabControl.Items.Add(Tab(UnderConstructionTab, "Under uppbyggnad", Down(UnderConstructionTitleLabel, UnderConstructionTextLabel)));

            // Both children share the Grid's single cell, and the notification, added second,
            // draws over the tab control.
            Grid myTabArea = Put(new Grid(), tabControl, Notification_DockPanel);
            // myTabArea is both the fill child and the second child, so the menu gets Auto row 0,
            // sized to its content, and the tab area gets star row 1, which takes the rest of the
            // window's height.
            Grid myRoot = Rows(new Grid(), myTabArea, myMenu, myTabArea);

            // Popups, blockers and the loader lie over the menu and the tabs. They sit outside
            // tabControl, because TabControl_SelectionChanged hides all popups and also gets the
            // SelectionChanged of any list inside the tab control.
            ViewBlocker.Fill = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0));
            // Both blockers use black at alpha 128 of 255, about half transparent, so whatever
            // lies under them stays visible but dimmed.
            FullViewBlocker.Fill = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0));
            // The loader is sized here, after NameControls, which had made it 16 by 16 like every
            // other Image.
            Loader_Image.Width = 32;
            Loader_Image.Height = 32;
            Loader_Text.Background = Brushes.White;
            // The text is centred in the window like the loader image, and the top margin moves it
            // down so it lies below the image instead of over it.
            Loader_Text.Margin = new Thickness(0, 80, 0, 0);
            Loader_Text.HorizontalAlignment = HorizontalAlignment.Center;
            Loader_Text.VerticalAlignment = VerticalAlignment.Center;
            // Array order is drawing order. Each overlay is added after the menu and tabs, and
            // later children draw over earlier ones. So ViewBlocker dims everything under the
            // popups, FullViewBlocker covers the popups as well, and the loader image and its text
            // lie on top of all.
            foreach (FrameworkElement myOverlay in new FrameworkElement[]
            {
                ViewBlocker, BuildVoucherActionsPopup(), BuildCustomerActionsPopup(), BuildSupplierActionsPopup(),
                BuildArticleActionsPopup(), BuildInvoiceOutActionsPopup(), BuildInvoiceInActionsPopup(),
                BuildNewInvoiceDetailsPopup(), BuildListInvoiceDetailsPopup(), BuildConfirmEmailPopup(),
                BuildConfirmPostenPopup(), BuildConfirmInternalCompanyPopup(), BuildLargeContactPopup(),
                BuildSmallContactPopup(), BuildArticleDetailPopup(), BuildFileManagerPopup(),
                BuildStandardAccountsPopup(), BuildStandardInfoPopup(), BuildGenericSearchPopup(),
                FullViewBlocker, Loader_Image, Loader_Text
            })
            {
                // From row 0, the default, a span of 2 makes each overlay cover the menu row as
                // well as the tab area.
                Grid.SetRowSpan(myOverlay, 2);
                // Every overlay starts hidden. A hidden element is not drawn and takes no mouse
                // input until it is shown.
                myOverlay.Visibility = Visibility.Hidden;
                myRoot.Children.Add(myOverlay);
            }

            Content = myRoot;
            Title = PROGRAM_NAME;
        }

        /// <summary>
        /// Gives each control field its field's name, and each image the blank picture and a size.
        /// </summary>
        private void NameControls()
        {
            // Instance, NonPublic and DeclaredOnly return the instance fields of MainWindow itself
            // across all its partial files, both internal and private, but none inherited from
            // Window.
            foreach (FieldInfo myField in typeof(MainWindow).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A field holding something other than a FrameworkElement, or still null, yields
                // null here and is skipped below.
                FrameworkElement myElement = myField.GetValue(this) as FrameworkElement;
                // IsAssembly is true only for internal access, so private fields that hold
                // controls keep whatever Name they already had.
                if (!myField.IsAssembly || myElement == null)
                {
                    continue;
                }
                // The field's name becomes the element's Name, which is what lookups such as
                // FindChild search for and what a cloned row carries with it.
                myElement.Name = myField.Name;
                Image myImage = myElement as Image;
                if (myImage != null)
                {
                    // Every Image shares the one frozen picture. Code that later sets a real
                    // Source replaces it only on that Image.
                    myImage.Source = myPlaceholderPicture;
                    // This fixed 16-pixel size is what Columns reads when it gives images an Auto
                    // column instead of a star column.
                    myImage.Width = 16;
                    myImage.Height = 16;
                }
            }
        }

        #region Tabs

        private TabItem BuildStartPageTab()
        {
            // Each news template gets its labels stacked in a vertical StackPanel. The templates
            // stay hidden and share a Grid cell with their ItemsControl, added after it.
            NewsListItem.Children.Add(Down(NewsListItem_Date_Label, NewsListItem_Title_Label, NewListItem_HTML_Content));
            AppNewsListItem.Children.Add(Down(AppNewsListItem_Date_Label, AppNewsListItem_Version_Label, AppNewListItem_Text_Content));
            NewsListItem.Visibility = Visibility.Hidden;
            AppNewsListItem.Visibility = Visibility.Hidden;
            // The no-news label also starts hidden. It shares a cell with the app news list and
            // that list's template.
            No_AppNews_Label.Visibility = Visibility.Hidden;
            No_AppNews_Label.Content = "Inga nyheter";

            // DockTop docks the start page title at the top and lets the two-column Grid fill the
            // rest. Neither ScrollViewer has a set width, so Columns gives each an equal star
            // column.
            return Tab(StartPage_Tab, "Start", DockTop(
                Columns(new Grid(),
                    Scroll(new ScrollViewer(), Down(Text(StartPage_NewsTitle_Label, "Nyheter"), Put(StartPage_News_Grid, StartPage_NewsItemControl, NewsListItem))),
                    Scroll(new ScrollViewer(), Put(StartPage_AppNews_Grid, No_AppNews_Label, StartPage_AppNewsItemControl, AppNewsListItem))),
                StartPage_Title_Label));
        }

        private TabItem BuildListVouchersTab()
        {
            // ListRow puts the five labels and the action control in columns. The row id and the
            // old button, passed separately, are collapsed and left in column 0, where they take
            // no space.
            ListRow(VoucherListItem, VoucherListItem_RowId, VoucherListItem_Action_Button_OLD,
                VoucherListItem_SeriesTitle_Label, VoucherListItem_NumberTitle_Label, VoucherListItem_DateTitle_Label,
                VoucherListItem_TextTitle_Label, VoucherListItem_StatusTitle_Label, VoucherListItem_Action_Button);
            // ColumnTitles makes five star columns followed by a 16-pixel Auto column, so the
            // titles line up over the row's labels when the row ends in a 16-pixel action control.
            return ListTab(ListVouchers_Tab, "Verifikationer",
                Toolbar(ListVouchers_Title_Label, ListVoucher_Search_TextBox, ListVoucher_Search_Button, ListVoucher_Reload_Button,
                    Text(ListVoucher_AddNew_Button, "Ny verifikation"), Text(ListVouchersCountTitleLabel, "Antal:"), VouchersFoundCount_Label),
                ColumnTitles(Text(ListVouchers_SeriesColumn_Label, "Serie"), Text(ListVouchers_NumberColumn_Label, "Nummer"),
                    Text(ListVouchers_DateColumn_Label, "Datum"), Text(ListVouchers_TextColumn_Label, "Text"), Text(ListVouchers_StatusColumn_Label, "Status")),
                ListVouchers_ScrollViewer, ListVouchers_Grid, ListVouchers_ItemControl, VoucherListItem);
        }

        /// <summary>
        /// The transaction row's inputs are direct children of the row, with the account number box
        /// first, because NewVoucherTab_SetTransactionGridEvents walks the row's children by name
        /// and gives the first one TabIndex 4. The dimension controls sit in NewVoucher_Dimension_Grid
        /// inside the row, since their handlers go from a control to its parent and on to the row.
        /// </summary>
        private TabItem BuildNewVoucherTab()
        {
            // Adds three equal star columns, one for each dimension slot, which the DimensionSlot
            // calls below fill.
            for (int myColumn = 0; myColumn < 3; myColumn++)
            {
                NewVoucher_Dimension_Grid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // Row 0 holds each slot's primary controls and row 1 its secondary controls.
            NewVoucher_Dimension_Grid.RowDefinitions.Add(new RowDefinition());
            NewVoucher_Dimension_Grid.RowDefinitions.Add(new RowDefinition());
            // Slots are placed in column order 0 to 2. After these calls, only slot 0 has any
            // control visible.
            DimensionSlot(0, NewVoucher_DimensionPrimary_ComboBox_1, NewVoucher_DimensionPrimary_TextBox_1, NewVoucher_DimensionPrimary_Label_1, NewVoucher_DimensionSecondary_ComboBox_1, NewVoucher_DimensionSecondary_TextBox_1, NewVoucher_DimensionSecondary_Label_1);
            DimensionSlot(1, NewVoucher_DimensionPrimary_ComboBox_2, NewVoucher_DimensionPrimary_TextBox_2, NewVoucher_DimensionPrimary_Label_2, NewVoucher_DimensionSecondary_ComboBox_2, NewVoucher_DimensionSecondary_TextBox_2, NewVoucher_DimensionSecondary_Label_2);
            DimensionSlot(2, NewVoucher_DimensionPrimary_ComboBox_3, NewVoucher_DimensionPrimary_TextBox_3, NewVoucher_DimensionPrimary_Label_3, NewVoucher_DimensionSecondary_ComboBox_3, NewVoucher_DimensionSecondary_TextBox_3, NewVoucher_DimensionSecondary_Label_3);

            // Column order here sets indices the later lines rely on: 0 is the account number, 1
            // the account title, 2 the dimension grid, 3 debit, 4 credit and 5 the transaction
            // text. Children with a set width, such as images sized by NameControls, get Auto
            // columns; the rest get star columns.
            Columns(TransactionRowTemplate,
                AccountNumber_TextBox, AccountTitle_TextBox, NewVoucher_Dimension_Grid, Debet_TextBox, Credit_TextBox,
                TransactionText_TextBox, Minus_Image, TransactionDocument_Image, TransactionDocumentPath_Label,
                TransactionDocumentRemove_Image, NewVoucher_AddTRow_Button, NewVoucher_Plus_Image);
            // The account combo box has no column set, so it starts in column 0, and a span of 2
            // stretches it under both the number box and the name box.
            Grid.SetColumnSpan(NewVoucher_Account_ComboBox, 2);
            // Column 1 holds the account title box, so this overlay lies over the name box while
            // the account overlay stays in column 0 over the number box.
            Grid.SetColumn(NewVoucher_TransactionRow_AccountDescriptionOverlay, 1);
            // Column 5 is TransactionText_TextBox, the sixth child passed to Columns above, so the
            // label lies over that box.
            Grid.SetColumn(TransactionText_Label, 5);
            Text(NewVoucher_TransactionRow_AccountOverlay, "Konto");
            Text(NewVoucher_TransactionRow_AccountDescriptionOverlay, "Kontonamn");
            Text(TransactionText_Label, "Text");
            Text(NewVoucher_AddTRow_Button, "Ny rad");
            // The covers span every column of the row (12 here). ColumnDefinitions.Count is read
            // after Columns has added the columns, so this loop must stay after that call.
            foreach (FrameworkElement myCover in new FrameworkElement[] { NewVoucher_BlockerStriked_Rectangle, NewVoucher_Blocker_Rectangle, NewVoucher_RemovedTransaction_Separator })
            {
                Grid.SetColumnSpan(myCover, TransactionRowTemplate.ColumnDefinitions.Count);
                myCover.Visibility = Visibility.Hidden;
            }
            // Black at alpha 64 of 255 is lighter than the window blockers and dims a single
            // transaction row.
            NewVoucher_BlockerStriked_Rectangle.Fill = new SolidColorBrush(Color.FromArgb(64, 0, 0, 0));
            NewVoucher_Blocker_Rectangle.Fill = new SolidColorBrush(Color.FromArgb(64, 0, 0, 0));
            // The account list lies under the number and name boxes, the overlays on top of them
            Put(TransactionRowTemplate, NewVoucher_Account_ComboBox, NewVoucher_TransactionRow_AccountOverlay,
                NewVoucher_TransactionRow_AccountDescriptionOverlay, TransactionText_Label,
                NewVoucher_BlockerStriked_Rectangle, NewVoucher_Blocker_Rectangle, NewVoucher_RemovedTransaction_Separator);
            // A negative ZIndex draws the combo box under the number and name boxes that share its
            // columns, even though it was added to the row after them.
            Panel.SetZIndex(NewVoucher_Account_ComboBox, -1);
            // The row template is hidden while it stays in the same Grid cell as the transaction
            // list.
            TransactionRowTemplate.Visibility = Visibility.Hidden;
            // The Drop handlers of the rows and the documents run only where drops are allowed;
            // AllowDrop is inherited (the document list) and kept by XamlWriter (the row copies).
            TransactionRowTemplate.AllowDrop = true;
            NewVoucher_MainDocuments_Panel.AllowDrop = true;

            // Not a template: the one totals row, which CheckTransactionBalance fills
            Columns(ResultRowTemplate, ResultRowSum_Label, DebetColumn_TextBox, CreditColumn_TextBox);

            // Only the item list scrolls. The template lies beside the viewer in the enclosing
            // Grid cell, outside the scrolled content.
            Transactions_ScrollViewer.Content = Transactions_ItemControl;
            Grid myTransactions = Put(new Grid(), Transactions_ScrollViewer, TransactionRowTemplate);
            // The content is eight rows, top to bottom: title, header fields, column titles, the
            // transaction list, totals, file buttons, documents, and the book and clear buttons.
            // Only the transaction list row is star-sized, so it takes any extra height while the
            // others keep their content height.
            Rows(NewVoucher_ContentGrid, myTransactions,
                Across(NewVoucher_Title_Label, CurrentVoucher_Name_Label),
                Columns(new Grid(),
                    Put(new Grid(), NewVoucher_VoucherSeries_ComboBox, VoucherSerie_TextBox, Text(VoucherSerie_Label, "Serie")),
                    Field(VoucherNumber_TextBox, VoucherNumber_Label, "Nummer"),
                    Put(Columns(new Grid(), BookkeepDate_TextBox, NewVoucher_BookkeepDate_DatePicker), Text(NewVoucher_BookkeepDate_Label, "Datum")),
                    Field(VoucherText_TextBox, VoucherText_Label, "Verifikationstext"),
                    Text(NewVoucher_Dimension_CheckBox, "Dimensioner")),
                ColumnTitles(Text(AccountNumberColumn_Label, "Konto"), Text(AccountTitleColumn_Label, "Kontonamn"),
                    Text(DimensionsColumn_Label, "Dimensioner"), Text(DebetColumn_Label, "Debet"), Text(CreditColumn_Label, "Kredit")),
                myTransactions,
                ResultRowTemplate,
                Across(Text(NewVoucher_AddMainFile_Button, "Lägg till fil"), Text(NewVoucher_RemoveMainFile_Button, "Ta bort fil"),
                    Text(NewVoucher_ShowMainFile_Button, "Visa fil"), Text(NewVoucher_MainDocument_Checkbox, "Huvuddokument")),
                Put(NewVoucher_MainDocuments_Panel, NewVoucher_MainDocuments),
                Across(Text(BookkeepButton, "Bokför"), Text(NewVoucher_Clear_Button, "Rensa")));
            // Keeps the documents area at least 60 pixels high even while it holds nothing.
            NewVoucher_MainDocuments.MinHeight = 60;
            return Tab(NewVoucher_Tab, "Ny verifikation", NewVoucher_ContentGrid);
        }

        /// <summary>
        /// One dimension slot: the primary controls on the first row, the secondary ones under them,
        /// each combo box lying under its text box and its overlay label. Only the first slot's
        /// primary controls show at first; the handlers show the rest as dimensions are picked.
        /// </summary>
        private void DimensionSlot(int aColumn, ComboBox aPrimaryComboBox, TextBox aPrimaryTextBox, Label aPrimaryLabel, ComboBox aSecondaryComboBox, TextBox aSecondaryTextBox, Label aSecondaryLabel)
        {
            // All six controls go into the same column of the dimension grid. The primaries stay
            // in row 0, and the secondaries are moved to row 1 after the loop.
            foreach (FrameworkElement myControl in new FrameworkElement[] { aPrimaryComboBox, aPrimaryTextBox, aPrimaryLabel, aSecondaryComboBox, aSecondaryTextBox, aSecondaryLabel })
            {
                Grid.SetColumn(myControl, aColumn);
                NewVoucher_Dimension_Grid.Children.Add(myControl);
                // Reference comparison tells the three primary controls apart from the three
                // secondary ones.
                bool isPrimary = myControl == aPrimaryComboBox || myControl == aPrimaryTextBox || myControl == aPrimaryLabel;
                // Worked example: for aColumn 0, the primary combo box, text box and label are
                // Visible and the secondary ones Hidden. For aColumn 1 or 2, all six are Hidden.
                myControl.Visibility = isPrimary && aColumn == 0 ? Visibility.Visible : Visibility.Hidden;
            }
            Grid.SetRow(aSecondaryComboBox, 1);
            Grid.SetRow(aSecondaryTextBox, 1);
            Grid.SetRow(aSecondaryLabel, 1);
            // ZIndex -1 keeps each combo box below the text box and label in its own cell,
            // whatever children are added later.
            Panel.SetZIndex(aPrimaryComboBox, -1);
            Panel.SetZIndex(aSecondaryComboBox, -1);
        }

        private TabItem BuildListInvoicesOutTab()
        {
            // Same layout as the voucher list: five star label columns, the action control at the
            // end, and the row id and old button collapsed.
            ListRow(InvoiceOutListItem, InvoiceOutListItem_RowId, InvoiceOutListItem_Action_Button_OLD,
                InvoiceOutListItem_InvoiceNumberTitle_Label, InvoiceOutListItem_NumberTitle_Label, InvoiceOutListItem_NameTitle_Label,
                InvoiceOutListItem_AmountTitle_Label, InvoiceOutListItem_StatusTitle_Label, InvoiceOutListItem_Action_Button);
            // The count caption here is an unnamed Label with no field, unlike the voucher and
            // customer lists' captions, so no code can reach it through a field or by name.
            return ListTab(ListInvoicesOut_Tab, "Kundfakturor",
                Toolbar(ListInvoicesOut_Title_Label, ListInvoicesOut_Search_TextBox, ListInvoicesOut_Search_Button, ListInvoicesOut_Reload_Button,
                    Text(ListInvoicesOut_AddNew_Button, "Ny faktura"), new Label { Content = "Antal:" }, InvoicesOutFoundCount_Label),
                ColumnTitles(Text(ListInvoicesOut_InvoiceNumberColumn_Label, "Faktura"), Text(ListInvoicesOut_NumberColumn_Label, "Kundnr"),
                    Text(ListInvoicesOut_NameColumn_Label, "Kund"), Text(ListInvoicesOut_AmountColumn_Label, "Belopp"), Text(ListInvoicesOut_StatusColumn_Label, "Status")),
                ListInvoicesOut_ScrollViewer, ListInvoicesOut_Grid, ListInvoicesOut_ItemControl, InvoiceOutListItem);
        }

        /// <summary>
        /// NewInvoice_Grid holds the whole tab through panels only, so InitializeInvoiceOut finds its
        /// boxes and images before the tab is shown. Each send-type button shows a Grid holding its
        /// two images, which NewInvoiceOut_Swap_Image finds inside the button.
        /// </summary>
        private TabItem BuildNewInvoiceTab()
        {
            // Only the info images start hidden. The blocked images sit in the same cells under
            // them, so those two lines show the blocked image at first.
            NewInvoice_ToInfo_Image.Visibility = Visibility.Hidden;
            NewInvoice_ToReferenceInfo_Image.Visibility = Visibility.Hidden;
            // Six columns: number, name, quantity and sum boxes, the sum label, and then the
            // detail image in an Auto column.
            Columns(ArticleRowTemplate, ArticleRow_ArticleNumber_TextBox, ArticleRow_ArticleName_TextBox, ArticleRow_ArticleQuantity_TextBox,
                ArticleRow_ArticleSum_TextBox, ArticleRow_ArticleSum_Label, ArticleRow_Detail_Image);
            ArticleRow_Detail_Image.Visibility = Visibility.Hidden;
            ArticleRowTemplate.Visibility = Visibility.Hidden;
            // Unlike the list tabs, the article template sits inside the scrolled StackPanel,
            // directly under the ItemsControl, rather than beside the viewer.
            NewInvoice_Articles_ScrollViewer.Content = Down(NewInvoice_Articles_ItemControl, ArticleRowTemplate);

            // The article viewer is the fill child, so only its row grows. The title, the address
            // and date block, the column titles, the totals, the send types and the buttons keep
            // their content height.
            Rows(NewInvoice_Grid, NewInvoice_Articles_ScrollViewer,
                NewInvoice_Title_Label,
                Columns(new Grid(),
                    Down(Caption("Från", NewInvoice_From_TextBox, NewInvoice_FromInfo_Image),
                        Caption("Vår referens", NewInvoice_FromReference_TextBox, NewInvoice_FromReferenceInfo_Image),
                        Caption("Till", NewInvoice_To_TextBox, Put(new Grid(), NewInvoice_ToInfo_Blocked_Image, NewInvoice_ToInfo_Image)),
                        Caption("Er referens", NewInvoice_ToReference_TextBox, Put(new Grid(), NewInvoice_ToReferenceInfo_Blocked_Image, NewInvoice_ToReferenceInfo_Image))),
                    Down(Caption("Fakturadatum", NewInvoice_InvoiceDate_TextBox, NewInvoice_InvoiceDate_DatePicker),
                        Caption("Förfallodatum", NewInvoice_InvoiceExpirationDate_TextBox, NewInvoice_InvoiceExpirationDate_DatePicker),
                        Text(NewInvoice_AdditionalInvoiceDetails_Button, "Fakturadetaljer"))),
                ColumnTitles(Text(ArticleNumberColumn_Label, "Artikelnr"), Text(ArticleNameColumn_Label, "Benämning"),
                    Text(ArticleQuantityColumn_Label, "Antal"), Text(ArticleSumColumn_Label, "Summa"), new Border()),
                NewInvoice_Articles_ScrollViewer,
                Across(Text(NewInvoice_PartSumTitle_Label, "Delsumma"), NewInvoice_PartSumValue_Label, Text(NewInvoice_VatTitle_Label, "Moms"), NewInvoice_VatValue_Label,
                    Text(NewInvoice_RoundingTitle_Label, "Öresavrundning"), NewInvoice_RoundingValue_Label, Text(NewInvoice_SumTitle_Label, "Att betala"), NewInvoice_SumValue_Label,
                    Text(NewInvoice_PaymentDetails_Button, "Betalningsdetaljer")),
                Across(Text(NewInvoice_SendAlternatives_Label, "Skicka som"),
                    SendType(NewInvoice_Email_Button, NewInvoice_Email_SendType_Grid, NewInvoice_Email_SendType_Image1, NewInvoice_Email_SendType_Image2, "E-post"),
                    SendType(NewInvoice_PB_Button, NewInvoice_PB_SendType_Grid, NewInvoice_DorleNor_SendType_Image1, NewInvoice_DorleNor_SendType_Image2, "DorleNor"),
                    SendType(NewInvoice_Posten_Button, NewInvoice_Posten_SendType_Grid, NewInvoice_Posten_SendType_Image1, NewInvoice_Posten_SendType_Image2, "Posten"),
                    SendType(NewInvoice_Print_Button, NewInvoice_Print_SendType_Grid, NewInvoice_Print_SendType_Image1, NewInvoice_Print_SendType_Image2, "Utskrift")),
                Across(Text(NewInvoice_Send_Button, "Skicka"), Text(NewInvoice_Save_Button, "Spara"), Text(NewInvoice_View_Button, "Förhandsgranska")));
            return Tab(NewInvoice_Tab, "Ny faktura", NewInvoice_Grid);
        }

        private static Button SendType(Button aButton, Grid anImageGrid, Image anImage, Image aGrayImage, string aText)
        {
            // The second image starts collapsed, so at first only the first image and the caption
            // show.
            aGrayImage.Visibility = Visibility.Collapsed;
            // The first image has the fixed width NameControls gave it, so Columns puts it in an
            // Auto column and the caption in a star column.
            Columns(anImageGrid, anImage, new Label { Content = aText });
            // Added with no column, the second image stays in column 0, the same cell as the first
            // image, so switching the two does not move the caption.
            anImageGrid.Children.Add(aGrayImage);
            aButton.Content = anImageGrid;
            return aButton;
        }

        private TabItem BuildListInvoicesInTab()
        {
            // Mirrors the outgoing invoice list, with supplier columns and an upload button
            // instead of a new-invoice button.
            ListRow(InvoiceInListItem, InvoiceInListItem_RowId, InvoiceInListItem_Action_Button_OLD,
                InvoiceInListItem_InvoiceNumberTitle_Label, InvoiceInListItem_NumberTitle_Label, InvoiceInListItem_NameTitle_Label,
                InvoiceInListItem_AmountTitle_Label, InvoiceInListItem_StatusTitle_Label, InvoiceInListItem_Action_Button);
            return ListTab(ListInvoicesIn_Tab, "Leverantörsfakturor",
                Toolbar(ListInvoicesIn_Title_Label, ListInvoicesIn_Search_TextBox, ListInvoicesIn_Search_Button, ListInvoicesIn_Reload_Button,
                    Text(ListInvoicesIn_AddNew_Button, "Ladda upp faktura"), new Label { Content = "Antal:" }, InvoicesInFoundCount_Label),
                ColumnTitles(Text(ListInvoicesIn_InvoiceNumberColumn_Label, "Faktura"), Text(ListInvoicesIn_NumberColumn_Label, "Levnr"),
                    Text(ListInvoicesIn_NameColumn_Label, "Leverantör"), Text(ListInvoicesIn_AmountColumn_Label, "Belopp"), Text(ListInvoicesIn_StatusColumn_Label, "Status")),
                ListInvoicesIn_ScrollViewer, ListInvoicesIn_Grid, ListInvoicesIn_ItemControl, InvoiceInListItem);
        }

        /// <summary>
        /// The category template keeps its settings list and the row template as siblings, since a
        /// cloned category gets an ItemsSource on its Settings_ItemControl. The category template
        /// stays visible until Initialize has saved it.
        /// </summary>
        private TabItem BuildSettingsTab()
        {
            // Two columns, the setting's title and its check box, both star-sized unless one has a
            // set width.
            Columns(SettingsRow, Setting_Title_Label, Setting_CheckBox);
            SettingsRow.Visibility = Visibility.Hidden;
            // The category template is a title above a Grid that holds the settings ItemsControl
            // and the hidden row template in one cell.
            SettingsCategory.Children.Add(Down(SettingCategory_Title_Label, Put(CategorySettingsContainer, Settings_ItemControl, SettingsRow)));
            // The inner tab control gets one unnamed Program tab. Its categories scroll and share
            // a cell with the category template.
            Settings_TabControl.Items.Add(Tab(new TabItem(), "Program", Scroll(new ScrollViewer(), Put(ProgramSettings_Grid, Categories_ItemControl, SettingsCategory))));
            return Tab(Settings_Tab, "Inställningar", Settings_TabControl);
        }

        /// <summary>
        /// OnWindowSizeChange hides the e-mail and phone columns on narrow windows and gives the
        /// name label a right margin that leaves room for the columns still shown (645, 395 or 215
        /// pixels). So the name spans to the row's end, over the fixed columns at the right.
        /// </summary>
        private TabItem BuildListCustomersTab()
        {
            // NaN marks the one star column, the name. The others are fixed pixel widths, the last
            // one being 16 for the action control.
            double[] myWidths = { 100, 130, double.NaN, 250, 180, 199, 16 };
            Label[] myTitles =
            {
                Text(ListCustomers_NumberColumn_Label, "Kundnr"), Text(ListCustomers_OrgNumberColumn_Label, "Org.nr"), Text(ListCustomers_NameColumn_Label, "Namn"),
                Text(ListCustomers_EmailColumn_Label, "E-post"), Text(ListCustomers_PhoneColumn_Label, "Telefon"), Text(ListCustomers_StatusColumn_Label, "Status")
            };
            // There are seven cells but only six titles: the action control has no title, so the
            // title grid's last column stays empty.
            UIElement[] myCells =
            {
                CustomerListItem_Number_Label, CustomerListItem_OrgNumber_Label, CustomerListItem_Name_Label, CustomerListItem_Email_Label,
                CustomerListItem_Phone_Label, CustomerListItem_Status_Label, CustomerListItem_Action_Button
            };
            Grid myColumnTitles = new Grid();
            for (int myColumn = 0; myColumn < myWidths.Length; myColumn++)
            {
                // Worked example: column 2 gets 1* and fills what is left after 100 + 130 + 250 +
                // 180 + 199 + 16 = 875 fixed pixels. Every other column takes its pixel value.
                GridLength myWidth = double.IsNaN(myWidths[myColumn]) ? new GridLength(1, GridUnitType.Star) : new GridLength(myWidths[myColumn]);
                myColumnTitles.ColumnDefinitions.Add(new ColumnDefinition { Width = myWidth });
                // The title grid and the row get the same GridLength, so titles and cells line up
                // column for column.
                CustomerListItem.ColumnDefinitions.Add(new ColumnDefinition { Width = myWidth });
                Grid.SetColumn(myCells[myColumn], myColumn);
                CustomerListItem.Children.Add(myCells[myColumn]);
                // The guard skips a title for column 6, the action column, since myTitles holds
                // only six labels.
                if (myColumn < myTitles.Length)
                {
                    Grid.SetColumn(myTitles[myColumn], myColumn);
                    myColumnTitles.Children.Add(myTitles[myColumn]);
                }
            }
            // The name starts in column 2 and spans 7 - 2 = 5 columns, reaching column 6, the
            // row's last.
            Grid.SetColumnSpan(CustomerListItem_Name_Label, myWidths.Length - 2);
            // 645 is the sum of the e-mail, phone, status and action widths (250 + 180 + 199 +
            // 16), so the text stops where the e-mail column starts. 395 (180 + 199 + 16) and 215
            // (199 + 16) come from the same sum with columns left out.
            CustomerListItem_Name_Label.Margin = new Thickness(0, 0, 645, 0);
            // The row id and old button are added last with no column, so they sit collapsed in
            // column 0.
            Put(CustomerListItem, Collapsed(CustomerListItem_RowId), Collapsed(CustomerListItem_Action_Button_OLD));

            // Unlike the other lists, the column titles here come from the loop above, not from
            // ColumnTitles.
            return ListTab(ListCustomers_Tab, "Kunder",
                Toolbar(ListCustomers_Title_Label, ListCustomers_Search_TextBox, ListCustomers_Search_Button, ListCustomers_Reload_Button,
                    Text(ListCustomers_AddNew_Button, "Ny kund"), Text(ListCustomersCountTitleLabel, "Antal:"), CustomersFoundCount_Label),
                myColumnTitles, ListCustomers_ScrollViewer, ListCustomers_Grid, ListCustomers_ItemControl, CustomerListItem);
        }

        private TabItem BuildCreateCustomerTab()
        {
            // The id box is collapsed and takes no space. The autofill button starts hidden beside
            // the organisation number, and each Found label stays hidden next to its field.
            Put(CreateCustomer_FieldHolder, Down(
                Collapsed(AddCustomer_CustomerId_TextBox),
                Columns(new Grid(), Field(AddCustomer_CustomerOrgNumber_TextBox, AddCustomer_CustomerOrgNumber_Label, "Organisationsnummer"), Hidden(Text(AddCustomer_CustomerFound_Button, "Autofyll"))),
                Field(AddCustomer_CustomerNumber_TextBox, AddCustomer_CustomerNumber_Label, "Kundnummer"),
                Found(Field(AddCustomer_CustomerName_TextBox, AddCustomer_CustomerName_Label, "Namn"), AddCustomer_CustomerNameFound_Label),
                Field(AddCustomer_CustomerEmail_TextBox, AddCustomer_CustomerEmail_Label, "E-post"),
                Field(AddCustomer_CustomerPhone_TextBox, AddCustomer_CustomerPhone_Label, "Telefon"),
                Found(Field(AddCustomer_CustomerAddress_Address_TextBox, AddCustomer_CustomerAddress_Address_Label, "Adress"), AddCustomer_CustomerAddress_AddressFound_Label),
                Found(Field(AddCustomer_CustomerAddress_Line1_TextBox, AddCustomer_CustomerAddress_Line1_Label, "Adressrad 1"), AddCustomer_CustomerAddress_Line1Found_Label),
                Found(Field(AddCustomer_CustomerAddress_Line2_TextBox, AddCustomer_CustomerAddress_Line2_Label, "Adressrad 2"), AddCustomer_CustomerAddress_Line2Found_Label),
                Found(Field(AddCustomer_CustomerAddress_ZipCode_TextBox, AddCustomer_CustomerAddress_ZipCode_Label, "Postnummer"), AddCustomer_CustomerAddress_ZipCodeFound_Label),
                Found(Field(AddCustomer_CustomerAddress_City_TextBox, AddCustomer_CustomerAddress_City_Label, "Ort"), AddCustomer_CustomerAddress_CityFound_Label)));
            // FormGrid makes the field ScrollViewer the only star row, between the title and the
            // save buttons.
            return Tab(CreateCustomer_Tab, "Ny kund", FormGrid(CreateCustomerGrid, CreateCustomer_Title_Label, CustomerFields_ScrollViewer, CreateCustomer_FieldHolder,
                CreateCustomer_SaveButtons, saveUpdateCustomerButton, saveUpdateCustomerNewButton));
        }

        private TabItem BuildListSuppliersTab()
        {
            // Supplier rows have four label columns (number, name, organisation number and status)
            // followed by the action control, matching the four titles below.
            ListRow(SupplierListItem, SupplierListItem_RowId, SupplierListItem_Action_Button_OLD,
                SupplierListItem_Number_Label, SupplierListItem_Name_Label, SupplierListItem_OrgNumber_Label,
                SupplierListItem_Status_Label, SupplierListItem_Action_Button);
            return ListTab(ListSuppliers_Tab, "Leverantörer",
                Toolbar(ListSuppliers_Title_Label, ListSuppliers_Search_TextBox, ListSuppliers_Search_Button, ListSuppliers_Reload_Button,
                    Text(ListSuppliers_AddNew_Button, "Ny leverantör"), Text(ListSuppliersCountTitleLabel, "Antal:"), SuppliersFoundCount_Label),
                ColumnTitles(Text(ListSuppliers_NumberColumn_Label, "Levnr"), Text(ListSuppliers_NameColumn_Label, "Namn"),
                    Text(ListSuppliers_OrgNumberColumn_Label, "Org.nr"), Text(ListSuppliers_StatusColumn_Label, "Status")),
                ListSuppliers_ScrollViewer, ListSuppliers_Grid, ListSuppliers_ItemControl, SupplierListItem);
        }

        private TabItem BuildCreateSupplierTab()
        {
            // Same field order and hidden or collapsed controls as the customer form, using the
            // supplier controls.
            Put(CreateSupplier_FieldHolder, Down(
                Collapsed(AddSupplier_SupplierId_TextBox),
                Columns(new Grid(), Field(AddSupplier_SupplierOrgNumber_TextBox, AddSupplier_SupplierOrgNumber_Label, "Organisationsnummer"), Hidden(Text(AddSupplier_SupplierFound_Button, "Autofyll"))),
                Field(AddSupplier_SupplierNumber_TextBox, AddSupplier_SupplierNumber_Label, "Leverantörsnummer"),
                Found(Field(AddSupplier_SupplierName_TextBox, AddSupplier_SupplierName_Label, "Namn"), AddSupplier_SupplierNameFound_Label),
                Field(AddSupplier_SupplierEmail_TextBox, AddSupplier_SupplierEmail_Label, "E-post"),
                Field(AddSupplier_SupplierPhone_TextBox, AddSupplier_SupplierPhone_Label, "Telefon"),
                Found(Field(AddSupplier_SupplierAddress_Address_TextBox, AddSupplier_SupplierAddress_Address_Label, "Adress"), AddSupplier_SupplierAddress_AddressFound_Label),
                Found(Field(AddSupplier_SupplierAddress_Line1_TextBox, AddSupplier_SupplierAddress_Line1_Label, "Adressrad 1"), AddSupplier_SupplierAddress_Line1Found_Label),
                Found(Field(AddSupplier_SupplierAddress_Line2_TextBox, AddSupplier_SupplierAddress_Line2_Label, "Adressrad 2"), AddSupplier_SupplierAddress_Line2Found_Label),
                Found(Field(AddSupplier_SupplierAddress_ZipCode_TextBox, AddSupplier_SupplierAddress_ZipCode_Label, "Postnummer"), AddSupplier_SupplierAddress_ZipCodeFound_Label),
                Found(Field(AddSupplier_SupplierAddress_City_TextBox, AddSupplier_SupplierAddress_City_Label, "Ort"), AddSupplier_SupplierAddress_CityFound_Label)));
            return Tab(CreateSupplier_Tab, "Ny leverantör", FormGrid(CreateSupplierGrid, CreateSupplier_Title_Label, SupplierFields_ScrollViewer, CreateSupplier_FieldHolder,
                CreateSupplier_SaveButtons, saveUpdateSupplierButton, saveUpdateSupplierNewButton));
        }

        private TabItem BuildListArticlesTab()
        {
            // Five label columns (number, name, unit, VAT and status) before the action control,
            // matching the five titles.
            ListRow(ArticleListItem, ArticleListItem_RowId, ArticleListItem_Action_Button_OLD,
                ArticleListItem_Number_Label, ArticleListItem_Name_Label, ArticleListItem_Unit_Label,
                ArticleListItem_VAT_Label, ArticleListItem_Status_Label, ArticleListItem_Action_Button);
            return ListTab(ListArticles_Tab, "Artiklar",
                Toolbar(ListArticles_Title_Label, ListArticles_Search_TextBox, ListArticles_Search_Button, ListArticles_Reload_Button,
                    Text(ListArticles_AddNew_Button, "Ny artikel"), Text(ListArticlesCountTitleLabel, "Antal:"), ArticlesFoundCount_Label),
                ColumnTitles(Text(ListArticles_NumberColumn_Label, "Artikelnr"), Text(ListArticles_NameColumn_Label, "Benämning"),
                    Text(ListArticles_UnitColumn_Label, "Enhet"), Text(ListArticles_VATColumn_Label, "Moms"), Text(ListArticles_StatusColumn_Label, "Status")),
                ListArticles_ScrollViewer, ListArticles_Grid, ListArticles_ItemControl, ArticleListItem);
        }

        /// <summary>
        /// The account list, the account number and name boxes and their overlays share one Grid,
        /// since their handlers search from each other's parent. The price template lies beside
        /// the price list, not in it, as the list gets an ItemsSource.
        /// </summary>
        private TabItem BuildCreateArticleTab()
        {
            // Four price columns: the price list name, two price boxes and the currency, each
            // star-sized unless it has a set width.
            Columns(AddArticle_ArticlePrice_Template, AddArticle_ArticlePrice_PriceListName_Label, AddArticle_ArticlePrice_Price1_TextBox,
                AddArticle_ArticlePrice_Price2_TextBox, AddArticle_ArticlePrice_Currency_Label);
            // The row id joins the template collapsed, in column 0.
            Put(AddArticle_ArticlePrice_Template, Collapsed(AddArticle_ArticlePrice_RowID));
            AddArticle_ArticlePrice_Template.Visibility = Visibility.Hidden;

            // The account number and name boxes take two star columns in a Grid of their own.
            Grid myAccount = Columns(new Grid(), AddArticle_ArticleAccountNumber_TextBox, AddArticle_ArticleAccountTitle_TextBox);
            Grid.SetColumnSpan(AddArticle_ArticleAccount_ComboBox, 2);
            // The combo box spans both columns and is drawn under the two boxes.
            Panel.SetZIndex(AddArticle_ArticleAccount_ComboBox, -1);
            Grid.SetColumn(AddArticle_ArticleAccount_AccountDescriptionOverlay, 1);
            Put(myAccount, AddArticle_ArticleAccount_ComboBox, Text(AddArticle_ArticleAccount_AccountOverlay, "Konto"),
                Text(AddArticle_ArticleAccount_AccountDescriptionOverlay, "Kontonamn"));

            // Below the price titles, the price template sits after
            // AddArticle_ArticlePricesControl in one Grid cell, both added in that order.
            Put(CreateArticle_FieldHolder, Down(
                Collapsed(AddArticle_ArticleId_TextBox),
                Field(AddArticle_ArticleNumber_TextBox, AddArticle_ArticleNumber_Label, "Artikelnummer"),
                Field(AddArticle_ArticleName_TextBox, AddArticle_ArticleName_Label, "Benämning"),
                myAccount,
                Field(AddArticle_ArticleVAT_ComboBox, AddArticle_ArticleVAT_Label, "Moms"),
                Field(AddArticle_ArticleUnit_ComboBox, AddArticle_ArticleUnit_Label, "Enhet"),
                Field(AddArticle_ArticleDescription_TextBox, AddArticle_ArticleDescription_Label, "Beskrivning"),
                ColumnTitles(Text(AddArticle_ArticlePrice_PriceListNameColumn_Label, "Prislista"), Text(AddArticle_ArticlePrice_Price1Column_Label, "Pris"),
                    Text(AddArticle_ArticlePrice_Price2Column_Label, "Pris inkl. moms"), Text(AddArticle_ArticlePrice_CurrencyColumn_Label, "Valuta")),
                Put(new Grid(), AddArticle_ArticlePricesControl, AddArticle_ArticlePrice_Template)));
            return Tab(CreateArticle_Tab, "Ny artikel", FormGrid(CreateArticleGrid, CreateArticle_Title_Label, ArticleFields_ScrollViewer, CreateArticle_FieldHolder,
                CreateArticle_SaveButtons, saveUpdateArticleButton, saveUpdateArticleNewButton));
        }

        #endregion

        #region Popups

        private Grid BuildVoucherActionsPopup()
        {
            // Each action popup is a title label over one button per action, ending with the
            // cancel button, all stacked by PopupGrid in one vertical StackPanel.
            return PopupGrid(ListVouchers_VoucherActions_Grid, ListVouchers_VoucherActions_Title_Label, Text(ListVouchers_ShowVoucher_Button, "Visa verifikation"),
                Text(ListVouchers_VoucherActions_History_Button, "Historik"), Text(ListVouchers_VoucherActions_PDF_Button, "Ladda ner PDF"),
                Text(ListVouchers_VoucherActions_Cancel_Button, "Avbryt"));
        }

        private Grid BuildCustomerActionsPopup()
        {
            return PopupGrid(ListCustomers_CustomerActions_Grid, ListCustomers_CustomerActions_Title_Label, Text(ListCustomers_CustomerActions_Button, "Redigera"),
                Text(ListCustomers_CustomerActions_History_Button, "Historik"), Text(ListCustomers_CustomerActions_Cancel_Button, "Avbryt"));
        }

        private Grid BuildSupplierActionsPopup()
        {
            return PopupGrid(ListSuppliers_SupplierActions_Grid, ListSuppliers_SupplierActions_Title_Label, Text(ListSuppliers_SupplierActions_Button, "Redigera"),
                Text(ListSuppliers_SupplierActions_History_Button, "Historik"), Text(ListSuppliers_SupplierActions_Cancel_Button, "Avbryt"));
        }

        private Grid BuildArticleActionsPopup()
        {
            return PopupGrid(ListArticles_ArticleActions_Grid, ListArticles_ArticleActions_Title_Label, Text(ListArticles_ArticleActions_Button, "Redigera"),
                Text(ListArticles_ArticleActions_History_Button, "Historik"), Text(ListArticles_ArticleActions_Cancel_Button, "Avbryt"));
        }

        private Grid BuildInvoiceOutActionsPopup()
        {
            // The outgoing invoice popup offers eight buttons, one of them Cancel, each on its own
            // line.
            return PopupGrid(ListInvoicesOut_InvoiceActions_Grid, ListInvoicesOut_InvoiceActions_Title_Label,
                Text(ListInvoicesOut_InvoiceActions_EditButton, "Redigera"), Text(ListInvoicesOut_InvoiceActions_DetailsButton, "Detaljer"),
                Text(ListInvoicesOut_InvoiceActions_History_Button, "Historik"), Text(ListInvoicesOut_InvoiceActions_Customer_Button, "Kund"),
                Text(ListInvoicesOut_InvoiceActions_PDFWeb_Button, "Visa på webben"), Text(ListInvoicesOut_InvoiceActions_PDFView_Button, "Visa PDF"),
                Text(ListInvoicesOut_InvoiceActions_PDFDownload_Button, "Ladda ner PDF"), Text(ListInvoicesOut_InvoiceActions_Cancel_Button, "Avbryt"));
        }

        private Grid BuildInvoiceInActionsPopup()
        {
            return PopupGrid(ListInvoicesIn_InvoiceActions_Grid, ListInvoicesIn_InvoiceActions_Title_Label,
                Text(ListInvoicesIn_InvoiceActions_EditButton, "Redigera"), Text(ListInvoicesIn_InvoiceActions_DetailsButton, "Detaljer"),
                Text(ListInvoicesIn_InvoiceActions_History_Button, "Historik"), Text(ListInvoicesIn_InvoiceActions_Supplier_Button, "Leverantör"),
                Text(ListInvoicesIn_InvoiceActions_PDFWeb_Button, "Visa PDF"), Text(ListInvoicesIn_InvoiceActions_Cancel_Button, "Avbryt"));
        }

        private Grid BuildNewInvoiceDetailsPopup()
        {
            // The delivery address has three text boxes under one label, and the two extra lines
            // have no label of their own.
            return PopupGrid(NewInvoice_InvoiceDetails_Grid, Text(NewInvoice_InvoiceDetails_Title_Label, "Fakturadetaljer"),
                Across(Text(NewInvoice_InvoiceDetails_InvoiceNumberTitle_Label, "Fakturanummer"), NewInvoice_InvoiceDetails_InvoiceNumber_Label),
                Text(NewInvoice_InvoiceDetails_OrderNumber_Label, "Ordernummer"), NewInvoice_InvoiceDetails_OrderNumber_TextBox,
                Text(NewInvoice_InvoiceDetails_CustomerOrderNumber_Label, "Kundens ordernummer"), NewInvoice_InvoiceDetails_CustomerOrderNumber_TextBox,
                Text(NewInvoice_InvoiceDetails_Interest_Label, "Dröjsmålsränta"), NewInvoice_InvoiceDetails_Interest_TextBox,
                Text(NewInvoice_InvoiceDetails_Address_Label, "Leveransadress"), NewInvoice_InvoiceDetails_Address_TextBox,
                NewInvoice_InvoiceDetails_Address2_TextBox, NewInvoice_InvoiceDetails_Address3_TextBox,
                Text(NewInvoice_InvoiceDetails_Zipcode_Label, "Postnummer"), NewInvoice_InvoiceDetails_Zipcode_TextBox,
                Text(NewInvoice_InvoiceDetails_City_Label, "Ort"), NewInvoice_InvoiceDetails_City_TextBox,
                Text(NewInvoice_InvoiceDetails_Country_Label, "Land"), NewInvoice_InvoiceDetails_Country_TextBox,
                Text(NewInvoice_InvoiceDetails_OK_Button, "OK"));
        }

        private Grid BuildListInvoiceDetailsPopup()
        {
            // Most lines are single controls. Only the send type, the handled date and the contact
            // pair a title with a value on one horizontal line.
            return PopupGrid(ListInvoice_InvoiceDetails_Grid, ListInvoice_InvoiceDetails_Title_Label,
                ListInvoice_InvoiceDetails_InvoiceNumber, ListInvoice_InvoiceDetails_InvoiceDate, ListInvoice_InvoiceDetails_InvoiceDueDate,
                ListInvoice_InvoiceDetails_InvoiceStatus,
                Across(Text(ListInvoice_InvoiceDetails_DeliveryType_Title, "Leveranssätt"), ListInvoice_InvoiceDetails_InvoiceSendType),
                ListInvoice_InvoiceDetails_InvoiceNetAmount, ListInvoice_InvoiceDetails_InvoiceVATAmount, ListInvoice_InvoiceDetails_InvoiceTotalAmount,
                Across(Text(ListInvoice_InvoiceDetails_HandleDate_Title, "Hanterad"), ListInvoice_InvoiceDetails_InvoiceHandleDate),
                ListInvoice_InvoiceDetails_InvoiceReminders,
                Across(ListInvoice_InvoiceDetails_Contact_Title, ListInvoice_InvoiceDetails_InvoiceContact),
                Text(invoiceDetailsCloseButton, "Stäng"));
        }

        private Grid BuildConfirmEmailPopup()
        {
            return PopupGrid(InvoiceOut_ConfirmEmailPopup, Text(InvoiceOut_ConfirmEmailPopup_Email_Label, "Skicka till e-post"), InvoiceOut_ConfirmEmailPopup_Email_TextBox,
                Across(Text(InvoiceOut_ConfirmEmailPopup_Cancel_Button, "Avbryt"), Text(InvoiceOut_ConfirmEmailPopup_Send_Button, "Skicka")));
        }

        private Grid BuildConfirmPostenPopup()
        {
            return PopupGrid(InvoiceOut_ConfirmPostenPopup, InvoiceOut_ConfirmPostenPopup_Statement, InvoiceOut_ConfirmPostenPopup_Question,
                Across(Text(InvoiceOut_ConfirmPostenPopup_Cancel_Button, "Avbryt"), Text(InvoiceOut_ConfirmPostenPopup_Send_Button, "Skicka")));
        }

        private Grid BuildConfirmInternalCompanyPopup()
        {
            // Send is enabled only while a company is chosen in the list
            InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.IsEnabled = false;
            // The company list lies between the statement and the Cancel and Send buttons.
            return PopupGrid(InvoiceOut_ConfirmInternalCompanyPopup, InvoiceOut_ConfirmInternalCompanyPopup_Statement, InvoiceOut_ConfirmInternalCompanyPopup_Listbox,
                Across(Text(InvoiceOut_ConfirmInternalCompanyPopup_Cancel_Button, "Avbryt"), Text(InvoiceOut_ConfirmInternalCompanyPopup_Send_Button, "Skicka")));
        }

        private Grid BuildLargeContactPopup()
        {
            // Each label is followed by its box on the next line, and the address has three boxes
            // under one label.
            return PopupGrid(LargeContactPopup_Grid, LargeContactPopup_Title_Label,
                Text(LargeContactPopup_Orgnumber_Label, "Organisationsnummer"), LargeContactPopup_Orgnumber_TextBox,
                Text(LargeContactPopup_Email_Label, "E-post"), LargeContactPopup_Email_TextBox,
                Text(LargeContactPopup_Phone_Label, "Telefon"), LargeContactPopup_Phone_TextBox,
                Text(LargeContactPopup_Address_Label, "Adress"), LargeContactPopup_Address_TextBox, LargeContactPopup_Address2_TextBox, LargeContactPopup_Address3_TextBox,
                Text(LargeContactPopup_Zipcode_Label, "Postnummer"), LargeContactPopup_Zipcode_TextBox,
                Text(LargeContactPopup_City_Label, "Ort"), LargeContactPopup_City_TextBox,
                Text(LargeContactPopup_Country_Label, "Land"), LargeContactPopup_Country_TextBox,
                Text(LargeContactPopup_Save_Button, "Spara"));
        }

        private Grid BuildSmallContactPopup()
        {
            // A smaller form with only e-mail and phone, ending in a save button.
            return PopupGrid(SmallContactPopup_Grid, SmallContactPopup_Title_Label,
                Text(SmallContactPopup_Email_Label, "E-post"), SmallContactPopup_Email_TextBox,
                Text(SmallContactPopup_Phone_Label, "Telefon"), SmallContactPopup_Phone_TextBox,
                Text(SmallContactPopup_Save_Button, "Spara"));
        }

        private Grid BuildArticleDetailPopup()
        {
            // The price-including-VAT caption shares a line with
            // InvoiceOut_ArticleDetailPopup_Tax_Label, and its box follows on the next line.
            return PopupGrid(InvoiceOut_ArticleDetailPopup_Grid, InvoiceOut_ArticleDetailPopup_Title_Label,
                Text(InvoiceOut_ArticleDetailPopup_Quantity_Label, "Antal"), InvoiceOut_ArticleDetailPopup_Quantity_TextBox,
                Text(InvoiceOut_ArticleDetailPopup_Unit_Label, "Enhet"), InvoiceOut_ArticleDetailPopup_Unit_TextBox,
                Text(InvoiceOut_ArticleDetailPopup_Description_Label, "Beskrivning"), InvoiceOut_ArticleDetailPopup_Description_TextBox,
                Text(InvoiceOut_ArticleDetailPopup_Price_Label, "Pris"), InvoiceOut_ArticleDetailPopup_Price_TextBox,
                Across(Text(InvoiceOut_ArticleDetailPopup_PriceTax_Label, "Pris inkl. moms"), InvoiceOut_ArticleDetailPopup_Tax_Label), InvoiceOut_ArticleDetailPopup_PriceTax_TextBox,
                Text(InvoiceOut_ArticleDetailPopup_Discount_Label, "Rabatt (%)"), InvoiceOut_ArticleDetailPopup_Discount_TextBox,
                Across(Text(InvoiceOut_ArticleDetailPopup_Remove_Button, "Ta bort"), Text(InvoiceOut_ArticleDetailPopup_Save_Button, "Spara")));
        }

        /// <summary>
        /// The row icons start hidden; CreateMainFolder, CreateRow and the back row show the ones a
        /// row needs.
        /// </summary>
        private Grid BuildFileManagerPopup()
        {
            // Five columns: arrow, folder, name, extension and view image. Children with a fixed
            // width get Auto columns.
            Columns(FileManagerPopupRowTemplate, FileManager_Popup_Row_Arrow_Image, FileManager_Popup_Row_Folder_Image, FileManager_Popup_Row_Name,
                FileManager_Popup_Extension, FileManager_Popup_Row_ViewFile_Image);
            // The trash and file images sit in column 1 over the folder image, so a row shows
            // whichever of the three is made visible.
            Grid.SetColumn(FileManager_Popup_Row_Trash_Image, 1);
            Grid.SetColumn(FileManager_Popup_Row_File_Image, 1);
            // The view background sits in column 4 with the view image, and ZIndex -1 puts it
            // under that image.
            Grid.SetColumn(FileManager_Popup_Row_ViewFile_Background, 4);
            // The filler spans columns 0 to 3, everything except the view column.
            Grid.SetColumnSpan(FileManager_Popup_Filler_Label, 4);
            // The error label lies in column 2, over the file name.
            Grid.SetColumn(FileManager_Popup_Row_Error_Label, 2);
            Panel.SetZIndex(FileManager_Popup_Row_ViewFile_Background, -1);
            Put(FileManagerPopupRowTemplate, FileManager_Popup_Row_Trash_Image, FileManager_Popup_Row_File_Image, FileManager_Popup_Row_ViewFile_Background,
                FileManager_Popup_Filler_Label, FileManager_Popup_Row_Error_Label);
            foreach (UIElement myIcon in new UIElement[] { FileManager_Popup_Row_Arrow_Image, FileManager_Popup_Row_Folder_Image, FileManager_Popup_Row_Trash_Image,
                FileManager_Popup_Row_File_Image, FileManager_Popup_Row_ViewFile_Image, FileManager_Popup_Row_ViewFile_Background, FileManager_Popup_Row_Error_Label })
            {
                // All row icons and the error label start hidden in the template, so every row
                // made from it starts without them.
                myIcon.Visibility = Visibility.Hidden;
            }
            FileManagerPopupRowTemplate.Visibility = Visibility.Hidden;
            FileManager_ErrorTitle.Visibility = Visibility.Hidden;
            FileManager_ErrorText.Visibility = Visibility.Hidden;

            // The file list scrolls in a viewer capped at 300 pixels, with the row template beside
            // it in one Grid cell. The error title and text stay hidden in the stack until shown.
            return PopupGrid(FileManager_Popup_Grid, Text(FileManager_Popup_Title_Label, "Filhanteraren"), FileManager_Popup_Search_TextBox, FileManager_Popup_FolderTitle_Label,
                Text(FileManager_ErrorTitle, "Filerna kunde inte läsas"), Text(FileManager_ErrorText, "Filhanteraren kunde inte hämtas. Stäng och försök igen."),
                Put(new Grid(), Scroll(FileManager_Popup_ScrollViewer, FileManager_Popup_ItemControl, 300), FileManagerPopupRowTemplate),
                Across(Text(FileManager_Popup_ChooseFile_Button, "Välj"), Text(FileManager_Popup_FromComputer_Button, "Från datorn"), Text(FileManager_Popup_Cancel_Button, "Avbryt")));
        }

        private Grid BuildStandardAccountsPopup()
        {
            // Three columns: the check image in an Auto column, then the name and description
            // sharing the rest.
            Columns(Standard_Accounts_Popup_RowTemplate, Standard_Accounts_Popup_Row_Check_Image, Standard_Accounts_Popup_Row_Name, Standard_Accounts_Popup_Description);
            Standard_Accounts_Popup_RowTemplate.Visibility = Visibility.Hidden;
            return PopupGrid(Standard_Accounts_Popup_Grid, Text(Standard_Accounts_Popup_Title_Label, "BAS-kontoplan"), Standard_Accounts_Popup_Search_TextBox,
                Put(new Grid(), Scroll(Standard_Accounts_Popup_ScrollViewer, Standard_Accounts_Popup_ItemControl, 300), Standard_Accounts_Popup_RowTemplate),
                Across(Text(Standard_Accounts_Popup_ChooseAccount_Button, "Välj"), Text(Standard_Accounts_Popup_Cancel_Button, "Avbryt")));
        }

        private Grid BuildStandardInfoPopup()
        {
            // Three columns, date, action and user, for the history rows, each star-sized unless
            // given a width.
            Columns(Standard_Info_Popup_RowTemplate, Standard_Info_Popup_Date, Standard_Info_Popup_Action, Standard_Info_Popup_User);
            Standard_Info_Popup_RowTemplate.Visibility = Visibility.Hidden;
            return PopupGrid(Standard_Info_Popup, Standard_Info_Popup_Title,
                Put(new Grid(), Scroll(Standard_Info_Popup_ScrollViewer, Standard_Info_Popup_ItemControl, 300), Standard_Info_Popup_RowTemplate),
                Text(standardInfoCloseButton, "Stäng"));
        }

        /// <summary>
        /// ShowGenericSearchBox sets this popup's Margin from the target box's position in the
        /// window, so it lies at the top left of the window-wide root Grid.
        /// </summary>
        private Grid BuildGenericSearchPopup()
        {
            // A search item is a single label. The transparent background lets the whole row area
            // take mouse input, which a null background would not.
            SearchItemTemplate.Children.Add(SearchItem_Name_Label);
            SearchItemTemplate.Background = Brushes.Transparent;
            SearchItemTemplate.Visibility = Visibility.Hidden;
            SearchItem_Name_Label.BorderBrush = Brushes.Gray;
            GenericSearch_Loader_Image.Visibility = Visibility.Hidden;
            // The returned value is not used, because the lines below change the same
            // GenericSearchPopup_Grid directly.
            PopupGrid(GenericSearchPopup_Grid, GenericSearch_Loader_Image, Text(GenericSearch_NoItemsFound_Label, "Inga träffar"),
                Put(new Grid(), Scroll(GenericSearchPopup_ScrollViewer, GenericSearchPopup_ItemControl, 300), SearchItemTemplate),
                Text(GenericSearchPopup_Cancel_Button, "Stäng"));
            // These are set after PopupGrid because it sets MinWidth to 300, and WPF would widen a
            // 220-pixel popup to that minimum.
            GenericSearchPopup_Grid.Width = 220;
            GenericSearchPopup_Grid.MinWidth = 0;
            // Left and top alignment replace PopupGrid's centring, so the Margin alone sets where
            // the popup lies.
            GenericSearchPopup_Grid.HorizontalAlignment = HorizontalAlignment.Left;
            GenericSearchPopup_Grid.VerticalAlignment = VerticalAlignment.Top;
            return GenericSearchPopup_Grid;
        }

        #endregion

        #region Layout helpers

        /// <summary>
        /// Adds the children in the given order, so in a shared cell later children draw over
        /// earlier ones. It returns the same panel with its own type so calls can nest.
        /// </summary>
        private static T Put<T>(T aPanel, params UIElement[] someChildren) where T : Panel
        {
            foreach (UIElement myChild in someChildren)
            {
                aPanel.Children.Add(myChild);
            }
            return aPanel;
        }

        private static StackPanel Across(params UIElement[] someChildren)
        {
            // A horizontal StackPanel gives each child only the width it asks for.
            return Put(new StackPanel { Orientation = Orientation.Horizontal }, someChildren);
        }

        private static StackPanel Down(params UIElement[] someChildren)
        {
            return Put(new StackPanel(), someChildren);
        }

        /// <summary>
        /// Puts each child in a column of its own: a child with a fixed width (an image) gets a
        /// column of its size, the others share the rest.
        /// </summary>
        private static Grid Columns(Grid aGrid, params UIElement[] someChildren)
        {
            foreach (UIElement myChild in someChildren)
            {
                FrameworkElement myElement = myChild as FrameworkElement;
                // A child counts as fixed when it is a FrameworkElement with an explicit Width.
                // NaN, the default, means the width is unset.
                bool isFixed = myElement != null && !double.IsNaN(myElement.Width);
                // Worked example: given a text box, a label and a 16-wide image, the grid gets 1*,
                // 1* and Auto, so the two text columns split what is left after 16 pixels.
                aGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = isFixed ? GridLength.Auto : new GridLength(1, GridUnitType.Star) });
                // Count - 1 is the column just added, so children can be appended to a grid that
                // already has columns, as ColumnTitles does.
                Grid.SetColumn(myChild, aGrid.ColumnDefinitions.Count - 1);
                aGrid.Children.Add(myChild);
            }
            return aGrid;
        }

        /// <summary>
        /// Puts the children one under the other; aFillChild's row takes the height that is left.
        /// </summary>
        private static Grid Rows(Grid aGrid, UIElement aFillChild, params UIElement[] someChildren)
        {
            foreach (UIElement myChild in someChildren)
            {
                // The fill child is matched by reference. If it is not among someChildren, every
                // row is Auto; if it appears twice, both rows get 1*.
                aGrid.RowDefinitions.Add(new RowDefinition { Height = myChild == aFillChild ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
                Grid.SetRow(myChild, aGrid.RowDefinitions.Count - 1);
                aGrid.Children.Add(myChild);
            }
            return aGrid;
        }

        /// <summary>
        /// The top children docked above each other, aFill below them.
        /// </summary>
        private static DockPanel DockTop(UIElement aFill, params UIElement[] someTopChildren)
        {
            DockPanel myDock = new DockPanel();
            foreach (UIElement myChild in someTopChildren)
            {
                DockPanel.SetDock(myChild, System.Windows.Controls.Dock.Top);
                myDock.Children.Add(myChild);
            }
            // Added last, aFill takes the space left below the docked children, since DockPanel
            // fills its last child by default.
            myDock.Children.Add(aFill);
            return myDock;
        }

        private static T Text<T>(T aControl, object aContent) where T : ContentControl
        {
            aControl.Content = aContent;
            return aControl;
        }

        private static T Hidden<T>(T anElement) where T : UIElement
        {
            anElement.Visibility = Visibility.Hidden;
            return anElement;
        }

        private static T Collapsed<T>(T anElement) where T : UIElement
        {
            anElement.Visibility = Visibility.Collapsed;
            return anElement;
        }

        private static TabItem Tab(TabItem aTab, string aHeader, UIElement aContent)
        {
            aTab.Header = aHeader;
            aTab.Content = aContent;
            return aTab;
        }

        /// <summary>
        /// The default cap of positive infinity leaves the height unlimited; the popups pass 300.
        /// </summary>
        private static ScrollViewer Scroll(ScrollViewer aViewer, UIElement aContent, double aMaxHeight = double.PositiveInfinity)
        {
            aViewer.Content = aContent;
            aViewer.MaxHeight = aMaxHeight;
            // Auto shows the vertical scroll bar only while the content is taller than the viewer.
            aViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            return aViewer;
        }

        /// <summary>
        /// An input with its placeholder label over it in one Grid. TextBoxPlaceHolder_MouseUp and
        /// the focus handlers find the one from the other through that shared parent.
        /// </summary>
        private static Grid Field(Control anInput, Label aPlaceholder, string aText)
        {
            // The placeholder text is gray and is added after the input, so it lies over the input
            // in the same cell.
            aPlaceholder.Content = aText;
            aPlaceholder.Foreground = Brushes.Gray;
            return Put(new Grid(), anInput, aPlaceholder);
        }

        /// <summary>
        /// A form field with the company lookup's suggestion beside it, shown only while the pointer
        /// is on the autofill button.
        /// </summary>
        private static Grid Found(Grid aField, Label aFoundLabel)
        {
            // The suggestion label starts hidden in a second star column beside the field.
            return Columns(new Grid(), aField, Hidden(aFoundLabel));
        }

        private static StackPanel Caption(string aText, params UIElement[] someChildren)
        {
            // Every caption label is 110 pixels wide, so the inputs of all captioned lines start
            // at the same x.
            StackPanel myLine = Across(new Label { Content = aText, Width = 110 });
            foreach (UIElement myChild in someChildren)
            {
                FrameworkElement myElement = myChild as FrameworkElement;
                // Only text boxes get the 200-pixel width; date pickers, images and other children
                // keep their own width.
                if (myChild is TextBox)
                {
                    myElement.Width = 200;
                }
                myLine.Children.Add(myChild);
            }
            return myLine;
        }

        private static Grid AddMenu(Grid aGrid, UIElement aSign)
        {
            // A transparent rather than null background makes the whole Grid, not just its sign,
            // take mouse input.
            aGrid.Background = Brushes.Transparent;
            aGrid.Margin = new Thickness(2, 0, 10, 0);
            aGrid.VerticalAlignment = VerticalAlignment.Center;
            return Put(aGrid, aSign);
        }

        private static StackPanel Toolbar(Label aTitle, TextBox aSearchBox, Button aSearchButton, Button aReloadButton, params UIElement[] someOthers)
        {
            // The search box is 200 wide, and the buttons get their captions here, so callers pass
            // them without content.
            aSearchBox.Width = 200;
            StackPanel myToolbar = Across(aTitle, aSearchBox, Text(aSearchButton, "Sök"), Text(aReloadButton, "Ladda om"));
            return Put(myToolbar, someOthers);
        }

        private static Grid ColumnTitles(params UIElement[] someTitles)
        {
            Grid myTitles = Columns(new Grid(), someTitles);
            // A 16-pixel Border ends the titles with an Auto column, like a row's 16-pixel action
            // image, so the star columns of titles and rows get the same widths.
            return Columns(myTitles, new Border { Width = 16 });
        }

        /// <summary>
        /// A list row: the labels share the width and the action image sits at the end, all direct
        /// children, since the action handlers search the image's parent. The row id is read from
        /// code only, and the old action button stays collapsed: its handler expects an Image.
        /// </summary>
        private static Grid ListRow(Grid aRow, Label aRowId, Button anOldButton, params UIElement[] someColumns)
        {
            // Columns runs first, so the row id and old button, added after it with no column,
            // land in column 0, collapsed and taking no space.
            Columns(aRow, someColumns);
            return Put(aRow, Collapsed(aRowId), Collapsed(anOldButton));
        }

        /// <summary>
        /// A list tab: toolbar and column titles over the ScrollViewer the paging reads. The row
        /// template lies beside the ItemsControl, not in it, as the ItemsControl gets an ItemsSource.
        /// </summary>
        private static TabItem ListTab(TabItem aTab, string aHeader, StackPanel aToolbar, Grid aColumnTitles, ScrollViewer aViewer, Grid aListGrid, ItemsControl anItemControl, Grid aTemplate)
        {
            // The template is hidden and added to aListGrid after anItemControl, in the same cell.
            aTemplate.Visibility = Visibility.Hidden;
            Scroll(aViewer, Put(aListGrid, anItemControl, aTemplate));
            // The toolbar, then the column titles, are docked at the top, and the ScrollViewer
            // fills the rest.
            return Tab(aTab, aHeader, DockTop(aViewer, aToolbar, aColumnTitles));
        }

        /// <summary>
        /// A form tab: title, the scrolling fields, and the save buttons at the bottom.
        /// </summary>
        private static Grid FormGrid(Grid aGrid, Label aTitle, ScrollViewer aViewer, Grid aFieldHolder, Grid aSaveButtons, Button aSaveButton, Button aSaveNewButton)
        {
            // Save and Save-and-new sit side by side in two star columns.
            Columns(aSaveButtons, Text(aSaveButton, "Spara"), Text(aSaveNewButton, "Spara och ny"));
            // Scroll returns aViewer itself, so the reference comparison in Rows still picks it as
            // the fill row, between the title and save-button rows.
            return Rows(aGrid, aViewer, aTitle, Scroll(aViewer, aFieldHolder), aSaveButtons);
        }

        /// <summary>
        /// A popup: white, in the middle of the window, hidden until ShowHidePopup shows it.
        /// </summary>
        private static Grid PopupGrid(Grid aPopup, params UIElement[] someChildren)
        {
            aPopup.Background = Brushes.White;
            aPopup.HorizontalAlignment = HorizontalAlignment.Center;
            aPopup.VerticalAlignment = VerticalAlignment.Center;
            // At least 300 wide, which BuildGenericSearchPopup lowers afterwards for its own
            // popup.
            aPopup.MinWidth = 300;
            // All content goes into one StackPanel with a 10-pixel margin, so each child takes its
            // own line.
            aPopup.Children.Add(Put(new StackPanel { Margin = new Thickness(10) }, someChildren));
            return aPopup;
        }

        #endregion
    }
}
