/*
 * Declares every control of the main window as an internal field built by its own initializer,
 * grouped in regions for the menu, each tab and the popups. InitializeComponent then attaches the
 * class's event handlers to those same instances. Field initializers run before any constructor
 * body, so InitializeComponent can wire the fields without checks. It calls BuildView only as its
 * last step, so every handler is attached before the view is assembled. Many controls share one
 * handler, so those handlers must work out which control fired from the sender. Handlers are added
 * with +=, so InitializeComponent must run only once, or every event would run its handler twice.
 */
using TheArtOfDev.HtmlRenderer.WPF;

namespace Obdalix
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;

    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Menu

        /// <summary>
        /// Both this button and the add-voucher grid built in InitializeComponent open the voucher
        /// area. The button goes to the list and the grid's MouseUp goes to the add view, so a
        /// handler change must keep the two apart.
        /// </summary>
        internal Button ListVoucher_Menu_Button = new Button();
        /// <summary>
        /// InitializeComponent attaches no handler to this image. The add-voucher action runs from
        /// the MouseUp of vouchersAddMenuGrid, which InitializeComponent creates and wires, so a
        /// click on the image reaches it only if the image sits inside that grid.
        /// </summary>
        internal Image ListVoucher_AddVoucher_Image = new Image();
        /// <summary>
        /// Click opens the customer list, while customersAddMenuGrid, created in
        /// InitializeComponent, opens the add view through MouseUp. The same list/add split holds
        /// for suppliers, articles and both invoice menus.
        /// </summary>
        internal Button Customers_Menu_Button = new Button();
        /// <summary>
        /// Like the voucher image, this one has no handler of its own and depends on
        /// customersAddMenuGrid for the add action.
        /// </summary>
        internal Image ListCustomers_AddCustomer_Image = new Image();
        /// <summary>
        /// Click goes to Suppliers_List_Menu_Button_Click, and adding goes through
        /// suppliersAddMenuGrid instead.
        /// </summary>
        internal Button Suppliers_Menu_Button = new Button();
        /// <summary>
        /// No handler is attached here; suppliersAddMenuGrid carries the add action.
        /// </summary>
        internal Image ListSuppliers_AddSupplier_Image = new Image();
        /// <summary>
        /// Click goes to Articles_List_Menu_Button_Click, and articlesAddMenuGrid carries the add
        /// action.
        /// </summary>
        internal Button Articles_Menu_Button = new Button();
        /// <summary>
        /// No handler is attached here; articlesAddMenuGrid carries the add action.
        /// </summary>
        internal Image ListArticles_AddArticle_Image = new Image();
        /// <summary>
        /// Click opens the outgoing invoice list. Its add action lives on invoicesOutAddMenuGrid,
        /// and neither invoice menu has a matching add image field.
        /// </summary>
        internal Button InvoicesOut_Menu_Button = new Button();
        /// <summary>
        /// Click opens the incoming invoice list. invoicesInAddMenuGrid, wired to
        /// InvoicesIn_Add_Menu_Button_Click, handles the add action.
        /// </summary>
        internal Button InvoicesIn_Menu_Button = new Button();
        /// <summary>
        /// Selection changes here go to Accountings_Combobox_SelectionChanged. Filling the items
        /// from code also raises that event, so the handler must cope with being called while the
        /// list is being loaded.
        /// </summary>
        internal ComboBox Accountings_Combobox = new ComboBox();
        /// <summary>
        /// This image is wired to DorleNor_Logo_Click through MouseUp. It has no Click event
        /// because an Image is not a button.
        /// </summary>
        internal Image DorleNor_Logo_Image = new Image();
        /// <summary>
        /// Click goes to ChangeCompany_Button_Click.
        /// </summary>
        internal Button ChangeCompany_Button = new Button();
        /// <summary>
        /// Click goes to Logout_Button_Click.
        /// </summary>
        internal Button Logout_Button = new Button();
        /// <summary>
        /// The title label, the gap labels and the notification controls get no handlers and only
        /// show content.
        /// </summary>
        internal Label Accountings_Title_Label = new Label();
        internal Label Menu_Gap_Label_1 = new Label();
        internal Label Menu_Gap_Label_2 = new Label();
        /// <summary>
        /// Neither the notification panel nor its label reacts to input through
        /// InitializeComponent.
        /// </summary>
        internal DockPanel Notification_DockPanel = new DockPanel();
        internal Label Notification_Label = new Label();
        /// <summary>
        /// The main tab control raises SelectionChanged into TabControl_SelectionChanged. Child
        /// controls such as combo boxes also bubble SelectionChanged up to here, so the handler
        /// checks the event's original source.
        /// </summary>
        internal TabControl tabControl = new TabControl();

        #endregion Menu

        #region New Voucher Tab

        /// <summary>
        /// The tab item itself is wired to NewVoucher_Tab_GotFocus. It is the only tab item in this
        /// window that InitializeComponent gives a handler.
        /// </summary>
        internal TabItem NewVoucher_Tab = new TabItem();
        /// <summary>
        /// The content grid of this tab gets no handlers.
        /// </summary>
        internal Grid NewVoucher_ContentGrid = new Grid();
        /// <summary>
        /// Unlike the scroll viewers of the list tabs, this one has no ScrollChanged handler, so
        /// scrolling the transaction rows runs no code.
        /// </summary>
        internal ScrollViewer Transactions_ScrollViewer = new ScrollViewer();
        /// <summary>
        /// Holds the transaction rows. A WPF element can have only one parent, so each row shown
        /// here must be its own Grid, not TransactionRowTemplate added more than once.
        /// </summary>
        internal ItemsControl Transactions_ItemControl = new ItemsControl();
        /// <summary>
        /// This is a single template instance, so the Drop, DragEnter and DragLeave handlers are
        /// wired to this object only. Any row built by copying it has to get its own handlers, or
        /// dropping onto the copy does nothing.
        /// </summary>
        internal Grid TransactionRowTemplate = new Grid();
        /// <summary>
        /// KeyUp is attached with AddHandler rather than an event property. A handler added this
        /// way is still skipped for events another handler already marked handled.
        /// </summary>
        internal ComboBox NewVoucher_Account_ComboBox = new ComboBox();
        /// <summary>
        /// The title box's KeyUp goes to AccountNumber_TextBox_KeyUp, the same handler as the
        /// number box. That handler must therefore work with either text box as the sender.
        /// </summary>
        internal TextBox AccountTitle_TextBox = new TextBox();
        /// <summary>
        /// Of the two account boxes, only the number box has a GotFocus handler. It also handles
        /// TextChanged and LostFocus, and KeyUp is added through AddHandler.
        /// </summary>
        internal TextBox AccountNumber_TextBox = new TextBox();
        /// <summary>
        /// The grid that holds the three dimension slots gets no handler itself.
        /// </summary>
        internal Grid NewVoucher_Dimension_Grid = new Grid();
        /// <summary>
        /// Only the first primary dimension combo box has a SelectionChanged handler. The _2 and _3
        /// combo boxes get no handlers in InitializeComponent.
        /// </summary>
        internal ComboBox NewVoucher_DimensionPrimary_ComboBox_1 = new ComboBox();
        /// <summary>
        /// TextChanged, LostFocus and KeyUp for this box go to handlers shared with the primary
        /// text boxes of slots 2 and 3.
        /// </summary>
        internal TextBox NewVoucher_DimensionPrimary_TextBox_1 = new TextBox();
        /// <summary>
        /// Each dimension label is an overlay whose left-button-up goes to a shared overlay
        /// handler. The handler has to work out which of the three slots was clicked from the
        /// sender.
        /// </summary>
        internal Label NewVoucher_DimensionPrimary_Label_1 = new Label();
        /// <summary>
        /// Only the first secondary combo box gets the SelectionChanged and KeyDown handlers. Its
        /// key handler listens on KeyDown, while the other dimension boxes use KeyUp.
        /// </summary>
        internal ComboBox NewVoucher_DimensionSecondary_ComboBox_1 = new ComboBox();
        /// <summary>
        /// Its TextChanged, LostFocus and KeyUp handlers are shared with secondary boxes 2 and 3,
        /// so those handlers must tell the slot apart by the sender.
        /// </summary>
        internal TextBox NewVoucher_DimensionSecondary_TextBox_1 = new TextBox();
        /// <summary>
        /// Left-button-up goes to the secondary overlay handler, which slots 2 and 3 share.
        /// </summary>
        internal Label NewVoucher_DimensionSecondary_Label_1 = new Label();
        internal ComboBox NewVoucher_DimensionPrimary_ComboBox_2 = new ComboBox();
        /// <summary>
        /// Shares the primary text box handlers of slot 1: TextChanged, LostFocus and the KeyUp
        /// added through AddHandler.
        /// </summary>
        internal TextBox NewVoucher_DimensionPrimary_TextBox_2 = new TextBox();
        /// <summary>
        /// Goes to the same primary overlay handler as slot 1.
        /// </summary>
        internal Label NewVoucher_DimensionPrimary_Label_2 = new Label();
        internal ComboBox NewVoucher_DimensionSecondary_ComboBox_2 = new ComboBox();
        /// <summary>
        /// Shares the secondary text box handlers of slot 1.
        /// </summary>
        internal TextBox NewVoucher_DimensionSecondary_TextBox_2 = new TextBox();
        /// <summary>
        /// Goes to the same secondary overlay handler as slot 1.
        /// </summary>
        internal Label NewVoucher_DimensionSecondary_Label_2 = new Label();
        internal ComboBox NewVoucher_DimensionPrimary_ComboBox_3 = new ComboBox();
        /// <summary>
        /// Slot 3 repeats the slot 2 wiring for its primary text box and overlay label.
        /// </summary>
        internal TextBox NewVoucher_DimensionPrimary_TextBox_3 = new TextBox();
        internal Label NewVoucher_DimensionPrimary_Label_3 = new Label();
        internal ComboBox NewVoucher_DimensionSecondary_ComboBox_3 = new ComboBox();
        /// <summary>
        /// Slot 3 repeats the slot 2 wiring for its secondary text box and overlay label.
        /// </summary>
        internal TextBox NewVoucher_DimensionSecondary_TextBox_3 = new TextBox();
        internal Label NewVoucher_DimensionSecondary_Label_3 = new Label();
        /// <summary>
        /// Debet_TextBox and DebetColumn_TextBox share Debet_TextBox_KeyUp and
        /// DebetCredit_TextBox_GotFocus. Any change to those handlers affects both the transaction
        /// rows and the result row.
        /// </summary>
        internal TextBox Debet_TextBox = new TextBox();
        /// <summary>
        /// Credit_TextBox and CreditColumn_TextBox share Credit_TextBox_KeyUp. Neither of them has
        /// a GotFocus handler.
        /// </summary>
        internal TextBox Credit_TextBox = new TextBox();
        /// <summary>
        /// GotFocus and LostFocus are wired but TextChanged is not, so typing alone runs no handler
        /// until focus moves.
        /// </summary>
        internal TextBox TransactionText_TextBox = new TextBox();
        /// <summary>
        /// A left-button-up on this label runs TransactionText_Label_MouseLeftButtonUp.
        /// </summary>
        internal Label TransactionText_Label = new Label();
        /// <summary>
        /// Left-button-up goes to NewVoucherTab_Minus_Image_Click. This is a template instance, so
        /// copied rows need the same handler attached to their own image.
        /// </summary>
        internal Image Minus_Image = new Image();
        /// <summary>
        /// Left-button-up goes to TransactionDocument_Image_MouseLeftButtonUp.
        /// </summary>
        internal Image TransactionDocument_Image = new Image();
        /// <summary>
        /// The path label has its own left-button-up handler, separate from the document image's.
        /// </summary>
        internal Label TransactionDocumentPath_Label = new Label();
        /// <summary>
        /// Left-button-up goes to TransactionDocumentRemove_Image_MouseLeftButtonUp.
        /// </summary>
        internal Image TransactionDocumentRemove_Image = new Image();
        /// <summary>
        /// The account overlay labels sit over the account inputs and take the left-button clicks
        /// for them, through their own handlers.
        /// </summary>
        internal Label NewVoucher_TransactionRow_AccountOverlay = new Label();
        /// <summary>
        /// Left-button-up goes to a description-overlay handler distinct from the account
        /// overlay's.
        /// </summary>
        internal Label NewVoucher_TransactionRow_AccountDescriptionOverlay = new Label();
        /// <summary>
        /// The two blocker rectangles get no handlers in InitializeComponent.
        /// </summary>
        internal Rectangle NewVoucher_BlockerStriked_Rectangle = new Rectangle();
        /// <summary>
        /// Neither blocker rectangle reacts to input through InitializeComponent.
        /// </summary>
        internal Rectangle NewVoucher_Blocker_Rectangle = new Rectangle();
        /// <summary>
        /// Click goes to NewVoucher_AddTRow_Button_Click, a different handler from the plus image's
        /// NewVoucher_Plus_Image_Click.
        /// </summary>
        internal Button NewVoucher_AddTRow_Button = new Button();
        /// <summary>
        /// The plus image uses left-button-up rather than Click, because an Image has no Click
        /// event.
        /// </summary>
        internal Image NewVoucher_Plus_Image = new Image();
        /// <summary>
        /// The separator gets no handlers.
        /// </summary>
        internal Separator NewVoucher_RemovedTransaction_Separator = new Separator();
        /// <summary>
        /// The result row template reuses the debit and credit handlers of the transaction rows,
        /// through DebetColumn_TextBox and CreditColumn_TextBox.
        /// </summary>
        internal Grid ResultRowTemplate = new Grid();
        /// <summary>
        /// Gets the same KeyUp and GotFocus handlers as Debet_TextBox, so those handlers may see
        /// either a transaction-row box or this result-row box as the sender.
        /// </summary>
        internal TextBox DebetColumn_TextBox = new TextBox();
        /// <summary>
        /// Gets Credit_TextBox_KeyUp, as Credit_TextBox does, and no GotFocus handler.
        /// </summary>
        internal TextBox CreditColumn_TextBox = new TextBox();
        /// <summary>
        /// The sum label has no handler.
        /// </summary>
        internal Label ResultRowSum_Label = new Label();
        /// <summary>
        /// SelectionChanged goes to NewVoucher_VoucherSeries_ComboBox_SelectItem, and GotFocus and
        /// a KeyUp added through AddHandler are wired as well. Setting the selection from code also
        /// raises SelectionChanged.
        /// </summary>
        internal ComboBox NewVoucher_VoucherSeries_ComboBox = new ComboBox();
        /// <summary>
        /// The series and number text boxes get no handlers.
        /// </summary>
        internal TextBox VoucherSerie_TextBox = new TextBox();
        /// <summary>
        /// Left-button-up goes to VoucherSerie_Label_MouseLeftButtonUp.
        /// </summary>
        internal Label VoucherSerie_Label = new Label();
        internal TextBox VoucherNumber_TextBox = new TextBox();
        internal Label VoucherNumber_Label = new Label();
        /// <summary>
        /// The date picker uses GotKeyboardFocus, not GotFocus. It also handles CalendarClosed, so
        /// a date picked from the popup calendar reaches
        /// NewVoucher_BookkeepDate_DatePicker_CalendarClosed as well as SelectedDateChanged.
        /// </summary>
        internal DatePicker NewVoucher_BookkeepDate_DatePicker = new DatePicker();
        /// <summary>
        /// This text box has no handlers; date input events are wired on the date picker.
        /// </summary>
        internal TextBox BookkeepDate_TextBox = new TextBox();
        /// <summary>
        /// Left-button-up goes to NewVoucher_BookkeepDate_Label_MouseLeftButtonUp.
        /// </summary>
        internal Label NewVoucher_BookkeepDate_Label = new Label();
        /// <summary>
        /// Handles LostFocus, TextChanged and a KeyUp added through AddHandler. TextChanged runs
        /// for every edit, including text set from code.
        /// </summary>
        internal TextBox VoucherText_TextBox = new TextBox();
        /// <summary>
        /// Left-button-up goes to VoucherText_Label_MouseLeftButtonUp.
        /// </summary>
        internal Label VoucherText_Label = new Label();
        /// <summary>
        /// Drops on this panel go to TransactionRow_Drop, the same handler as the transaction rows.
        /// That handler must accept a StackPanel as the sender, not only a row Grid.
        /// </summary>
        internal StackPanel NewVoucher_MainDocuments_Panel = new StackPanel();
        /// <summary>
        /// The title label gets no handlers.
        /// </summary>
        internal Label NewVoucher_Title_Label = new Label();
        /// <summary>
        /// Besides Click, the bookkeep button handles GotKeyboardFocus, so tabbing onto it runs
        /// BookkeepButton_GotKeyboardFocus before any click.
        /// </summary>
        internal Button BookkeepButton = new Button();
        /// <summary>
        /// Click goes to NewVoucher_Clear_Button_Click.
        /// </summary>
        internal Button NewVoucher_Clear_Button = new Button();
        /// <summary>
        /// The column header labels get no handlers.
        /// </summary>
        internal Label AccountNumberColumn_Label = new Label();
        internal Label AccountTitleColumn_Label = new Label();
        internal Label DebetColumn_Label = new Label();
        internal Label CreditColumn_Label = new Label();
        internal Label DimensionsColumn_Label = new Label();
        /// <summary>
        /// This list box has its own Drop, DragEnter, DragLeave and SelectionChanged handlers,
        /// separate from the main-documents panel, which reuses TransactionRow_Drop. WPF raises the
        /// drag events only while AllowDrop is true on the control.
        /// </summary>
        internal ListBox NewVoucher_MainDocuments = new ListBox();
        /// <summary>
        /// Click goes to NewVoucher_AddMainFile_Button_Click.
        /// </summary>
        internal Button NewVoucher_AddMainFile_Button = new Button();
        /// <summary>
        /// Click goes to NewVoucher_RemoveMainFile_Button_Click.
        /// </summary>
        internal Button NewVoucher_RemoveMainFile_Button = new Button();
        /// <summary>
        /// Checked and Unchecked both go to NewVoucher_Dimension_CheckBox_Checked. The handler has
        /// to read IsChecked to know which way the box changed.
        /// </summary>
        internal CheckBox NewVoucher_Dimension_CheckBox = new CheckBox();
        internal Label CurrentVoucher_Name_Label = new Label();
        /// <summary>
        /// This check box uses Click rather than Checked or Unchecked, so setting IsChecked from
        /// code does not run NewVoucher_MainDocument_Checkbox_Click.
        /// </summary>
        internal CheckBox NewVoucher_MainDocument_Checkbox = new CheckBox();
        /// <summary>
        /// Click goes to NewVoucher_ShowMainFile_Button_Click.
        /// </summary>
        internal Button NewVoucher_ShowMainFile_Button = new Button();

        #endregion New Voucher Tab

        #region List Vouchers Tab

        /// <summary>
        /// Like every tab item except the new-voucher tab, this one gets no handler.
        /// </summary>
        internal TabItem ListVouchers_Tab = new TabItem();
        /// <summary>
        /// Click goes to Vouchers_Add_Menu_Button_Click, the handler vouchersAddMenuGrid uses for
        /// MouseUp. That handler therefore receives RoutedEventArgs from this button and
        /// MouseButtonEventArgs from the grid.
        /// </summary>
        internal Button ListVoucher_AddNew_Button = new Button();
        /// <summary>
        /// Click goes to ListVoucher_Reload_Button_Click.
        /// </summary>
        internal Button ListVoucher_Reload_Button = new Button();
        /// <summary>
        /// The title and column labels get no handlers.
        /// </summary>
        internal Label ListVouchers_Title_Label = new Label();
        internal Label ListVouchers_SeriesColumn_Label = new Label();
        internal Label ListVouchers_NumberColumn_Label = new Label();
        internal Label ListVouchers_DateColumn_Label = new Label();
        internal Label ListVouchers_TextColumn_Label = new Label();
        internal Label ListVouchers_StatusColumn_Label = new Label();
        /// <summary>
        /// ScrollChanged goes to ListVouchers_ScrollViewer_ScrollChanged. WPF raises ScrollChanged
        /// when the extent or viewport changes as well as on user scrolling, so adding rows can run
        /// the handler too.
        /// </summary>
        internal ScrollViewer ListVouchers_ScrollViewer = new ScrollViewer();
        /// <summary>
        /// The grid and items control hold the list and get no handlers.
        /// </summary>
        internal Grid ListVouchers_Grid = new Grid();
        internal ItemsControl ListVouchers_ItemControl = new ItemsControl();
        /// <summary>
        /// This is a single row template whose action image and button are wired on this instance
        /// only. An element can have only one parent, so further rows need their own instances and
        /// their own handlers.
        /// </summary>
        internal Grid VoucherListItem = new Grid();
        /// <summary>
        /// The row's field labels get no handlers.
        /// </summary>
        internal Label VoucherListItem_SeriesTitle_Label = new Label();
        internal Label VoucherListItem_NumberTitle_Label = new Label();
        internal Label VoucherListItem_DateTitle_Label = new Label();
        internal Label VoucherListItem_TextTitle_Label = new Label();
        internal Label VoucherListItem_StatusTitle_Label = new Label();
        /// <summary>
        /// The _OLD button and the image below it both go to VoucherListItem_Action_Button_Click,
        /// through Click and MouseLeftButtonUp. The handler's argument type must allow both
        /// RoutedEventArgs and MouseButtonEventArgs.
        /// </summary>
        internal Button VoucherListItem_Action_Button_OLD = new Button();
        /// <summary>
        /// This row-id label is a template field with no handler. It is read per row through its
        /// content.
        /// </summary>
        internal Label VoucherListItem_RowId = new Label();
        /// <summary>
        /// An Image has no Click event, so left-button-up stands in for it here.
        /// </summary>
        internal Image VoucherListItem_Action_Button = new Image();
        /// <summary>
        /// KeyDown is subscribed with += rather than AddHandler, so keys the TextBox marks handled
        /// during its own editing never reach ListVoucher_Search_TextBox_KeyDown.
        /// </summary>
        internal TextBox ListVoucher_Search_TextBox = new TextBox();
        /// <summary>
        /// Click goes to ListVoucher_Search_Button_Click, a separate handler from the text box's
        /// key handler.
        /// </summary>
        internal Button ListVoucher_Search_Button = new Button();
        /// <summary>
        /// The count labels get no handlers.
        /// </summary>
        internal Label ListVouchersCountTitleLabel = new Label();
        internal Label VouchersFoundCount_Label = new Label();

        #endregion List Vouchers Tab

        #region New Invoice Tab

        /// <summary>
        /// The new-invoice tab item and its grid get no handlers.
        /// </summary>
        internal TabItem NewInvoice_Tab = new TabItem();
        internal Grid NewInvoice_Grid = new Grid();
        internal Label NewInvoice_Title_Label = new Label();
        /// <summary>
        /// The from box gets no handlers, and neither does its info image.
        /// </summary>
        internal TextBox NewInvoice_From_TextBox = new TextBox();
        internal Image NewInvoice_FromInfo_Image = new Image();
        /// <summary>
        /// TextChanged and GotFocus are wired. None of the reference boxes or the to box has a
        /// LostFocus handler.
        /// </summary>
        internal TextBox NewInvoice_FromReference_TextBox = new TextBox();
        /// <summary>
        /// This uses MouseUp, not left-button-up, so releasing any mouse button on this image runs
        /// NewInvoice_FromReferenceInfo_Image_MouseUp.
        /// </summary>
        internal Image NewInvoice_FromReferenceInfo_Image = new Image();
        /// <summary>
        /// TextChanged and GotFocus go to the NewInvoice_To_TextBox handlers. TextChanged also
        /// fires when the text is set from code.
        /// </summary>
        internal TextBox NewInvoice_To_TextBox = new TextBox();
        /// <summary>
        /// The blocked variant of the info image gets no handler; only NewInvoice_ToInfo_Image
        /// reacts to MouseUp.
        /// </summary>
        internal Image NewInvoice_ToInfo_Blocked_Image = new Image();
        /// <summary>
        /// MouseUp fires for any mouse button, so any button released here runs
        /// NewInvoice_ToInfo_Image_MouseUp.
        /// </summary>
        internal Image NewInvoice_ToInfo_Image = new Image();
        /// <summary>
        /// Wired like the from-reference box, with its own TextChanged and GotFocus handlers.
        /// </summary>
        internal TextBox NewInvoice_ToReference_TextBox = new TextBox();
        /// <summary>
        /// The blocked image has no handler.
        /// </summary>
        internal Image NewInvoice_ToReferenceInfo_Blocked_Image = new Image();
        /// <summary>
        /// Any mouse button released here runs NewInvoice_ToReferenceInfo_Image_MouseUp.
        /// </summary>
        internal Image NewInvoice_ToReferenceInfo_Image = new Image();
        /// <summary>
        /// The date text box and the date picker each have their own handlers. Text written into
        /// this box from code raises TextChanged, and a date set on the picker from code raises
        /// SelectedDateChanged, so code that syncs one from the other runs both handlers.
        /// </summary>
        internal TextBox NewInvoice_InvoiceDate_TextBox = new TextBox();
        /// <summary>
        /// SelectedDateChanged goes to NewInvoice_InvoiceDate_DatePicker_SelectedDateChanged.
        /// Unlike the bookkeep date picker, it gets no CalendarClosed or key handlers.
        /// </summary>
        internal DatePicker NewInvoice_InvoiceDate_DatePicker = new DatePicker();
        /// <summary>
        /// Wired like the invoice date box, with TextChanged and LostFocus.
        /// </summary>
        internal TextBox NewInvoice_InvoiceExpirationDate_TextBox = new TextBox();
        /// <summary>
        /// SelectedDateChanged is its only handler.
        /// </summary>
        internal DatePicker NewInvoice_InvoiceExpirationDate_DatePicker = new DatePicker();
        /// <summary>
        /// Click goes to NewInvoice_AdditionalInvoiceDetails_Button_Click.
        /// </summary>
        internal Button NewInvoice_AdditionalInvoiceDetails_Button = new Button();
        /// <summary>
        /// The column labels get no handlers.
        /// </summary>
        internal Label ArticleNumberColumn_Label = new Label();
        internal Label ArticleNameColumn_Label = new Label();
        internal Label ArticleQuantityColumn_Label = new Label();
        internal Label ArticleSumColumn_Label = new Label();
        /// <summary>
        /// Unlike the list scroll viewers, this one has no ScrollChanged handler.
        /// </summary>
        internal ScrollViewer NewInvoice_Articles_ScrollViewer = new ScrollViewer();
        internal ItemsControl NewInvoice_Articles_ItemControl = new ItemsControl();
        /// <summary>
        /// The article row template Grid has no handlers itself. Its child boxes and detail image
        /// are wired on this one instance, so rows built from it need their own handlers.
        /// </summary>
        internal Grid ArticleRowTemplate = new Grid();
        /// <summary>
        /// Only the number box is wired to
        /// NewInvoice_Article_ArticleNumberAndName_TextBox_GotFocus; the name box gets TextChanged
        /// alone.
        /// </summary>
        internal TextBox ArticleRow_ArticleNumber_TextBox = new TextBox();
        /// <summary>
        /// TextChanged goes to ArticleRow_ArticleName_TextBox_TextChanged.
        /// </summary>
        internal TextBox ArticleRow_ArticleName_TextBox = new TextBox();
        /// <summary>
        /// TextChanged goes to ArticleRow_ArticleQuantity_TextBox_TextChanged on every edit.
        /// </summary>
        internal TextBox ArticleRow_ArticleQuantity_TextBox = new TextBox();
        /// <summary>
        /// TextChanged goes to ArticleRow_ArticleSum_TextBox_TextChanged. It also fires for text
        /// set from code, so writing a computed sum here runs that handler.
        /// </summary>
        internal TextBox ArticleRow_ArticleSum_TextBox = new TextBox();
        internal Label ArticleRow_ArticleSum_Label = new Label();
        /// <summary>
        /// MouseUp on the detail image goes to ArticleRow_Detail_Image_MouseUp for any mouse
        /// button.
        /// </summary>
        internal Image ArticleRow_Detail_Image = new Image();
        /// <summary>
        /// The part sum, VAT, rounding and total labels get no handlers.
        /// </summary>
        internal Label NewInvoice_PartSumTitle_Label = new Label();
        internal Label NewInvoice_PartSumValue_Label = new Label();
        internal Label NewInvoice_VatTitle_Label = new Label();
        internal Label NewInvoice_VatValue_Label = new Label();
        internal Label NewInvoice_RoundingTitle_Label = new Label();
        internal Label NewInvoice_RoundingValue_Label = new Label();
        internal Label NewInvoice_SumTitle_Label = new Label();
        internal Label NewInvoice_SumValue_Label = new Label();
        internal Button NewInvoice_PaymentDetails_Button = new Button();
        internal Label NewInvoice_SendAlternatives_Label = new Label();
        /// <summary>
        /// Click goes to its own handler. MouseEnter and MouseLeave go to
        /// NewInvoice_SendTypeButton_MouseEnter and NewInvoice_SendTypeButton_MouseLeave, which all
        /// four send-type buttons share, so those handlers must tell the button apart from the
        /// sender.
        /// </summary>
        internal Button NewInvoice_Email_Button = new Button();
        /// <summary>
        /// The send-type grids and their two images get no handlers.
        /// </summary>
        internal Grid NewInvoice_Email_SendType_Grid = new Grid();
        internal Image NewInvoice_Email_SendType_Image1 = new Image();
        internal Image NewInvoice_Email_SendType_Image2 = new Image();
        /// <summary>
        /// Click goes to NewInvoice_PB_Button_Click, and hover goes to the shared send-type
        /// handlers.
        /// </summary>
        internal Button NewInvoice_PB_Button = new Button();
        internal Grid NewInvoice_PB_SendType_Grid = new Grid();
        internal Image NewInvoice_DorleNor_SendType_Image1 = new Image();
        internal Image NewInvoice_DorleNor_SendType_Image2 = new Image();
        /// <summary>
        /// Click has its own handler, and hover goes to the shared send-type handlers.
        /// </summary>
        internal Button NewInvoice_Posten_Button = new Button();
        internal Grid NewInvoice_Posten_SendType_Grid = new Grid();
        internal Image NewInvoice_Posten_SendType_Image1 = new Image();
        internal Image NewInvoice_Posten_SendType_Image2 = new Image();
        /// <summary>
        /// Click goes to NewInvoice_Print_Button_Click, and hover goes to the shared send-type
        /// handlers.
        /// </summary>
        internal Button NewInvoice_Print_Button = new Button();
        internal Grid NewInvoice_Print_SendType_Grid = new Grid();
        internal Image NewInvoice_Print_SendType_Image1 = new Image();
        internal Image NewInvoice_Print_SendType_Image2 = new Image();
        /// <summary>
        /// Click goes to NewInvoice_Send_Button_Click.
        /// </summary>
        internal Button NewInvoice_Send_Button = new Button();
        /// <summary>
        /// Click goes to NewInvoice_Save_Button_Click.
        /// </summary>
        internal Button NewInvoice_Save_Button = new Button();
        /// <summary>
        /// Click goes to NewInvoice_View_Button_Click.
        /// </summary>
        internal Button NewInvoice_View_Button = new Button();

        #endregion New Invoice Tab

        #region List Invoices Out Tab

        /// <summary>
        /// The outgoing invoice list tab item gets no handler.
        /// </summary>
        internal TabItem ListInvoicesOut_Tab = new TabItem();
        /// <summary>
        /// Click goes to InvoicesOut_Add_Menu_Button_Click, the handler invoicesOutAddMenuGrid also
        /// uses for MouseUp.
        /// </summary>
        internal Button ListInvoicesOut_AddNew_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesOut_Reload_Button_Click.
        /// </summary>
        internal Button ListInvoicesOut_Reload_Button = new Button();
        internal Label ListInvoicesOut_Title_Label = new Label();
        /// <summary>
        /// The header labels get no handlers.
        /// </summary>
        internal Label ListInvoicesOut_InvoiceNumberColumn_Label = new Label();
        internal Label ListInvoicesOut_NumberColumn_Label = new Label();
        internal Label ListInvoicesOut_NameColumn_Label = new Label();
        internal Label ListInvoicesOut_AmountColumn_Label = new Label();
        internal Label ListInvoicesOut_StatusColumn_Label = new Label();
        /// <summary>
        /// ScrollChanged also fires when rows are added and the extent grows, so
        /// ListInvoicesOut_ScrollViewer_ScrollChanged runs then as well.
        /// </summary>
        internal ScrollViewer ListInvoicesOut_ScrollViewer = new ScrollViewer();
        internal Grid ListInvoicesOut_Grid = new Grid();
        internal ItemsControl ListInvoicesOut_ItemControl = new ItemsControl();
        /// <summary>
        /// This is a single row template; only this instance's action controls are wired.
        /// </summary>
        internal Grid InvoiceOutListItem = new Grid();
        internal Label InvoiceOutListItem_InvoiceNumberTitle_Label = new Label();
        internal Label InvoiceOutListItem_NumberTitle_Label = new Label();
        internal Label InvoiceOutListItem_NameTitle_Label = new Label();
        internal Label InvoiceOutListItem_AmountTitle_Label = new Label();
        internal Label InvoiceOutListItem_StatusTitle_Label = new Label();
        /// <summary>
        /// Like the voucher list, both the _OLD button and the image go to
        /// InvoicesOutListItem_Action_Button_Click.
        /// </summary>
        internal Button InvoiceOutListItem_Action_Button_OLD = new Button();
        /// <summary>
        /// An Image has no Click event, so left-button-up routes this image to
        /// InvoicesOutListItem_Action_Button_Click.
        /// </summary>
        internal Image InvoiceOutListItem_Action_Button = new Image();
        /// <summary>
        /// The row-id label gets no handler.
        /// </summary>
        internal Label InvoiceOutListItem_RowId = new Label();
        /// <summary>
        /// KeyDown is subscribed with +=, so keys the TextBox marks handled during editing never
        /// reach ListInvoicesOut_Search_TextBox_KeyDown.
        /// </summary>
        internal TextBox ListInvoicesOut_Search_TextBox = new TextBox();
        /// <summary>
        /// Click goes to ListInvoicesOut_Search_Button_Click.
        /// </summary>
        internal Button ListInvoicesOut_Search_Button = new Button();
        internal Label InvoicesOutFoundCount_Label = new Label();

        #endregion List Invoices Out Tab

        #region List Invoices In Tab

        internal TabItem ListInvoicesIn_Tab = new TabItem();
        /// <summary>
        /// Click goes to InvoicesIn_Add_Menu_Button_Click, which invoicesInAddMenuGrid's MouseUp
        /// shares.
        /// </summary>
        internal Button ListInvoicesIn_AddNew_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesIn_Reload_Button_Click.
        /// </summary>
        internal Button ListInvoicesIn_Reload_Button = new Button();
        internal Label ListInvoicesIn_Title_Label = new Label();
        internal Label ListInvoicesIn_InvoiceNumberColumn_Label = new Label();
        internal Label ListInvoicesIn_NumberColumn_Label = new Label();
        internal Label ListInvoicesIn_NameColumn_Label = new Label();
        internal Label ListInvoicesIn_AmountColumn_Label = new Label();
        internal Label ListInvoicesIn_StatusColumn_Label = new Label();
        /// <summary>
        /// ScrollChanged goes to ListInvoicesIn_ScrollViewer_ScrollChanged, which also runs on
        /// extent and viewport changes.
        /// </summary>
        internal ScrollViewer ListInvoicesIn_ScrollViewer = new ScrollViewer();
        internal Grid ListInvoicesIn_Grid = new Grid();
        internal ItemsControl ListInvoicesIn_ItemControl = new ItemsControl();
        /// <summary>
        /// This is a single row template, wired on this instance only.
        /// </summary>
        internal Grid InvoiceInListItem = new Grid();
        internal Label InvoiceInListItem_InvoiceNumberTitle_Label = new Label();
        internal Label InvoiceInListItem_NumberTitle_Label = new Label();
        internal Label InvoiceInListItem_NameTitle_Label = new Label();
        internal Label InvoiceInListItem_AmountTitle_Label = new Label();
        internal Label InvoiceInListItem_StatusTitle_Label = new Label();
        /// <summary>
        /// Both action controls go to InvoicesInListItem_Action_Button_Click.
        /// </summary>
        internal Button InvoiceInListItem_Action_Button_OLD = new Button();
        /// <summary>
        /// Left-button-up stands in for Click on this image.
        /// </summary>
        internal Image InvoiceInListItem_Action_Button = new Image();
        internal Label InvoiceInListItem_RowId = new Label();
        /// <summary>
        /// KeyDown is subscribed with += to ListInvoicesIn_Search_TextBox_KeyDown, with the same
        /// limit on handled keys as the other search boxes.
        /// </summary>
        internal TextBox ListInvoicesIn_Search_TextBox = new TextBox();
        /// <summary>
        /// Click goes to ListInvoicesIn_Search_Button_Click.
        /// </summary>
        internal Button ListInvoicesIn_Search_Button = new Button();
        internal Label InvoicesInFoundCount_Label = new Label();

        #endregion List Invoices In Tab

        #region Settings Tab

        internal TabItem Settings_Tab = new TabItem();
        internal TabControl Settings_TabControl = new TabControl();
        internal Grid ProgramSettings_Grid = new Grid();
        internal ItemsControl Categories_ItemControl = new ItemsControl();
        /// <summary>
        /// The category and row templates are single instances. A WPF element can have only one
        /// parent, so showing several categories or settings takes separate instances.
        /// </summary>
        internal Grid SettingsCategory = new Grid();
        internal Label SettingCategory_Title_Label = new Label();
        internal Grid CategorySettingsContainer = new Grid();
        internal ItemsControl Settings_ItemControl = new ItemsControl();
        internal Grid SettingsRow = new Grid();
        internal Label Setting_Title_Label = new Label();
        internal CheckBox Setting_CheckBox = new CheckBox();

        #endregion Settings Tab

        #region Customers Tabs

        internal TabItem ListCustomers_Tab = new TabItem();
        /// <summary>
        /// Click goes to Customers_Add_Menu_Button_Click, which customersAddMenuGrid's MouseUp
        /// shares.
        /// </summary>
        internal Button ListCustomers_AddNew_Button = new Button();
        /// <summary>
        /// Click goes to ListCustomers_Reload_Button_Click.
        /// </summary>
        internal Button ListCustomers_Reload_Button = new Button();
        internal Label ListCustomers_Title_Label = new Label();
        internal Label ListCustomers_NumberColumn_Label = new Label();
        internal Label ListCustomers_OrgNumberColumn_Label = new Label();
        internal Label ListCustomers_NameColumn_Label = new Label();
        internal Label ListCustomers_EmailColumn_Label = new Label();
        internal Label ListCustomers_PhoneColumn_Label = new Label();
        internal Label ListCustomers_StatusColumn_Label = new Label();
        /// <summary>
        /// ScrollChanged goes to ListCustomers_ScrollViewer_ScrollChanged, which is also raised on
        /// extent and viewport changes.
        /// </summary>
        internal ScrollViewer ListCustomers_ScrollViewer = new ScrollViewer();
        internal Grid ListCustomers_Grid = new Grid();
        internal ItemsControl ListCustomers_ItemControl = new ItemsControl();
        /// <summary>
        /// This is a single row template whose action controls are wired on this instance only.
        /// </summary>
        internal Grid CustomerListItem = new Grid();
        internal Label CustomerListItem_Number_Label = new Label();
        internal Label CustomerListItem_OrgNumber_Label = new Label();
        internal Label CustomerListItem_Name_Label = new Label();
        internal Label CustomerListItem_Email_Label = new Label();
        internal Label CustomerListItem_Phone_Label = new Label();
        internal Label CustomerListItem_Status_Label = new Label();
        /// <summary>
        /// Both action controls go to CustomerListItem_Action_Button_Click.
        /// </summary>
        internal Button CustomerListItem_Action_Button_OLD = new Button();
        /// <summary>
        /// Left-button-up stands in for Click on this image.
        /// </summary>
        internal Image CustomerListItem_Action_Button = new Image();
        internal Label CustomerListItem_RowId = new Label();
        /// <summary>
        /// KeyDown is subscribed with += to ListCustomers_Search_TextBox_KeyDown.
        /// </summary>
        internal TextBox ListCustomers_Search_TextBox = new TextBox();
        /// <summary>
        /// Click goes to ListCustomers_Search_Button_Click.
        /// </summary>
        internal Button ListCustomers_Search_Button = new Button();
        internal Label ListCustomersCountTitleLabel = new Label();
        internal Label CustomersFoundCount_Label = new Label();
        /// <summary>
        /// The create-customer tab, its grid, title and scroll viewer get no handlers.
        /// </summary>
        internal TabItem CreateCustomer_Tab = new TabItem();
        internal Grid CreateCustomerGrid = new Grid();
        internal Label CreateCustomer_Title_Label = new Label();
        internal ScrollViewer CustomerFields_ScrollViewer = new ScrollViewer();
        /// <summary>
        /// Holds the form fields; the field holder itself has no handler.
        /// </summary>
        internal Grid CreateCustomer_FieldHolder = new Grid();
        /// <summary>
        /// The customer and supplier form fields share TextBox_GotFocus, TextBox_LostFocus and
        /// TextBoxPlaceHolder_MouseUp, and so do the article text fields. These handlers have to
        /// find their placeholder label from the sender alone.
        /// </summary>
        internal TextBox AddCustomer_CustomerId_TextBox = new TextBox();
        /// <summary>
        /// Besides the shared focus handlers, the org-number box raises AddCustomerOrgnumberChange
        /// on every text change.
        /// </summary>
        internal TextBox AddCustomer_CustomerOrgNumber_TextBox = new TextBox();
        /// <summary>
        /// Each placeholder label in this form goes to TextBoxPlaceHolder_MouseUp on
        /// left-button-up.
        /// </summary>
        internal Label AddCustomer_CustomerOrgNumber_Label = new Label();
        /// <summary>
        /// This button handles Click and MouseEnter/MouseLeave, each to its own handler.
        /// </summary>
        internal Button AddCustomer_CustomerFound_Button = new Button();
        /// <summary>
        /// Gets the shared GotFocus and LostFocus handlers, as does each text field below it in the
        /// form.
        /// </summary>
        internal TextBox AddCustomer_CustomerNumber_TextBox = new TextBox();
        internal Label AddCustomer_CustomerNumber_Label = new Label();
        internal TextBox AddCustomer_CustomerName_TextBox = new TextBox();
        internal Label AddCustomer_CustomerName_Label = new Label();
        /// <summary>
        /// The Found labels get no handlers.
        /// </summary>
        internal Label AddCustomer_CustomerNameFound_Label = new Label();
        internal TextBox AddCustomer_CustomerEmail_TextBox = new TextBox();
        internal Label AddCustomer_CustomerEmail_Label = new Label();
        internal TextBox AddCustomer_CustomerPhone_TextBox = new TextBox();
        internal Label AddCustomer_CustomerPhone_Label = new Label();
        internal TextBox AddCustomer_CustomerAddress_Address_TextBox = new TextBox();
        internal Label AddCustomer_CustomerAddress_Address_Label = new Label();
        /// <summary>
        /// The address, line, zip code and city boxes repeat the shared focus and placeholder
        /// wiring, and their Found labels get no handlers.
        /// </summary>
        internal Label AddCustomer_CustomerAddress_AddressFound_Label = new Label();
        internal TextBox AddCustomer_CustomerAddress_Line1_TextBox = new TextBox();
        internal Label AddCustomer_CustomerAddress_Line1_Label = new Label();
        internal Label AddCustomer_CustomerAddress_Line1Found_Label = new Label();
        internal TextBox AddCustomer_CustomerAddress_Line2_TextBox = new TextBox();
        internal Label AddCustomer_CustomerAddress_Line2_Label = new Label();
        internal Label AddCustomer_CustomerAddress_Line2Found_Label = new Label();
        internal TextBox AddCustomer_CustomerAddress_ZipCode_TextBox = new TextBox();
        internal Label AddCustomer_CustomerAddress_ZipCode_Label = new Label();
        internal Label AddCustomer_CustomerAddress_ZipCodeFound_Label = new Label();
        internal TextBox AddCustomer_CustomerAddress_City_TextBox = new TextBox();
        internal Label AddCustomer_CustomerAddress_City_Label = new Label();
        internal Label AddCustomer_CustomerAddress_CityFound_Label = new Label();
        /// <summary>
        /// The save buttons for this form are created in InitializeComponent and wired there, and
        /// BuildView puts them in this Grid.
        /// </summary>
        internal Grid CreateCustomer_SaveButtons = new Grid();

        #endregion Customers Tabs

        #region Suppliers Tabs

        internal TabItem ListSuppliers_Tab = new TabItem();
        /// <summary>
        /// Click goes to Suppliers_Add_Menu_Button_Click, which suppliersAddMenuGrid's MouseUp
        /// shares.
        /// </summary>
        internal Button ListSuppliers_AddNew_Button = new Button();
        /// <summary>
        /// Click goes to ListSuppliers_Reload_Button_Click.
        /// </summary>
        internal Button ListSuppliers_Reload_Button = new Button();
        internal Label ListSuppliers_Title_Label = new Label();
        internal Label ListSuppliers_NumberColumn_Label = new Label();
        internal Label ListSuppliers_NameColumn_Label = new Label();
        internal Label ListSuppliers_OrgNumberColumn_Label = new Label();
        internal Label ListSuppliers_StatusColumn_Label = new Label();
        /// <summary>
        /// ScrollChanged goes to ListSuppliers_ScrollViewer_ScrollChanged.
        /// </summary>
        internal ScrollViewer ListSuppliers_ScrollViewer = new ScrollViewer();
        internal Grid ListSuppliers_Grid = new Grid();
        internal ItemsControl ListSuppliers_ItemControl = new ItemsControl();
        /// <summary>
        /// This is a single row template, wired on this instance only.
        /// </summary>
        internal Grid SupplierListItem = new Grid();
        internal Label SupplierListItem_Number_Label = new Label();
        internal Label SupplierListItem_Name_Label = new Label();
        internal Label SupplierListItem_OrgNumber_Label = new Label();
        internal Label SupplierListItem_Status_Label = new Label();
        /// <summary>
        /// Both action controls go to SupplierListItem_Action_Button_Click.
        /// </summary>
        internal Button SupplierListItem_Action_Button_OLD = new Button();
        /// <summary>
        /// Left-button-up stands in for Click on this image.
        /// </summary>
        internal Image SupplierListItem_Action_Button = new Image();
        internal Label SupplierListItem_RowId = new Label();
        /// <summary>
        /// KeyDown is subscribed with += to ListSuppliers_Search_TextBox_KeyDown.
        /// </summary>
        internal TextBox ListSuppliers_Search_TextBox = new TextBox();
        /// <summary>
        /// Click goes to ListSuppliers_Search_Button_Click.
        /// </summary>
        internal Button ListSuppliers_Search_Button = new Button();
        internal Label ListSuppliersCountTitleLabel = new Label();
        internal Label SuppliersFoundCount_Label = new Label();
        /// <summary>
        /// The create-supplier tab, grid, title and scroll viewer get no handlers.
        /// </summary>
        internal TabItem CreateSupplier_Tab = new TabItem();
        internal Grid CreateSupplierGrid = new Grid();
        internal Label CreateSupplier_Title_Label = new Label();
        internal ScrollViewer SupplierFields_ScrollViewer = new ScrollViewer();
        internal Grid CreateSupplier_FieldHolder = new Grid();
        /// <summary>
        /// The id box gets none of the shared focus handlers.
        /// </summary>
        internal TextBox AddSupplier_SupplierId_TextBox = new TextBox();
        /// <summary>
        /// Besides the shared focus handlers, this box raises AddSupplierOrgnumberChange on every
        /// text change.
        /// </summary>
        internal TextBox AddSupplier_SupplierOrgNumber_TextBox = new TextBox();
        /// <summary>
        /// Left-button-up goes to TextBoxPlaceHolder_MouseUp, as for every placeholder label in the
        /// customer, supplier and article forms.
        /// </summary>
        internal Label AddSupplier_SupplierOrgNumber_Label = new Label();
        /// <summary>
        /// Click goes to AddSupplierUseCompany_Button_Click, and MouseEnter and MouseLeave go to
        /// AddSupplierOrgnumberMouseEnter and AddSupplierOrgnumberMouseLeave.
        /// </summary>
        internal Button AddSupplier_SupplierFound_Button = new Button();
        /// <summary>
        /// The number, name, email and phone boxes get the shared GotFocus and LostFocus handlers.
        /// </summary>
        internal TextBox AddSupplier_SupplierNumber_TextBox = new TextBox();
        internal Label AddSupplier_SupplierNumber_Label = new Label();
        internal TextBox AddSupplier_SupplierName_TextBox = new TextBox();
        internal Label AddSupplier_SupplierName_Label = new Label();
        /// <summary>
        /// The Found labels in this form get no handlers.
        /// </summary>
        internal Label AddSupplier_SupplierNameFound_Label = new Label();
        internal TextBox AddSupplier_SupplierEmail_TextBox = new TextBox();
        internal Label AddSupplier_SupplierEmail_Label = new Label();
        internal TextBox AddSupplier_SupplierPhone_TextBox = new TextBox();
        internal Label AddSupplier_SupplierPhone_Label = new Label();
        internal TextBox AddSupplier_SupplierAddress_Address_TextBox = new TextBox();
        internal Label AddSupplier_SupplierAddress_Address_Label = new Label();
        internal Label AddSupplier_SupplierAddress_AddressFound_Label = new Label();
        internal TextBox AddSupplier_SupplierAddress_Line1_TextBox = new TextBox();
        internal Label AddSupplier_SupplierAddress_Line1_Label = new Label();
        internal Label AddSupplier_SupplierAddress_Line1Found_Label = new Label();
        internal TextBox AddSupplier_SupplierAddress_Line2_TextBox = new TextBox();
        internal Label AddSupplier_SupplierAddress_Line2_Label = new Label();
        internal Label AddSupplier_SupplierAddress_Line2Found_Label = new Label();
        internal TextBox AddSupplier_SupplierAddress_ZipCode_TextBox = new TextBox();
        internal Label AddSupplier_SupplierAddress_ZipCode_Label = new Label();
        internal Label AddSupplier_SupplierAddress_ZipCodeFound_Label = new Label();
        internal TextBox AddSupplier_SupplierAddress_City_TextBox = new TextBox();
        internal Label AddSupplier_SupplierAddress_City_Label = new Label();
        internal Label AddSupplier_SupplierAddress_CityFound_Label = new Label();
        /// <summary>
        /// As in the customer form, InitializeComponent creates saveUpdateSupplierButton and
        /// saveUpdateSupplierNewButton and wires their Click; this grid itself has no handler.
        /// </summary>
        internal Grid CreateSupplier_SaveButtons = new Grid();

        #endregion Suppliers Tabs

        #region Articles Tabs

        internal TabItem ListArticles_Tab = new TabItem();
        /// <summary>
        /// Click goes to Articles_Add_Menu_Button_Click, which articlesAddMenuGrid's MouseUp
        /// shares.
        /// </summary>
        internal Button ListArticles_AddNew_Button = new Button();
        /// <summary>
        /// Click goes to ListArticles_Reload_Button_Click.
        /// </summary>
        internal Button ListArticles_Reload_Button = new Button();
        internal Label ListArticles_Title_Label = new Label();
        internal Label ListArticles_NumberColumn_Label = new Label();
        internal Label ListArticles_NameColumn_Label = new Label();
        internal Label ListArticles_UnitColumn_Label = new Label();
        internal Label ListArticles_VATColumn_Label = new Label();
        internal Label ListArticles_StatusColumn_Label = new Label();
        /// <summary>
        /// ScrollChanged goes to ListArticles_ScrollViewer_ScrollChanged.
        /// </summary>
        internal ScrollViewer ListArticles_ScrollViewer = new ScrollViewer();
        internal Grid ListArticles_Grid = new Grid();
        internal ItemsControl ListArticles_ItemControl = new ItemsControl();
        /// <summary>
        /// This is a single row template, wired on this instance only.
        /// </summary>
        internal Grid ArticleListItem = new Grid();
        internal Label ArticleListItem_Number_Label = new Label();
        internal Label ArticleListItem_Name_Label = new Label();
        internal Label ArticleListItem_Unit_Label = new Label();
        internal Label ArticleListItem_VAT_Label = new Label();
        internal Label ArticleListItem_Status_Label = new Label();
        /// <summary>
        /// Both action controls go to ArticleListItem_Action_Button_Click.
        /// </summary>
        internal Button ArticleListItem_Action_Button_OLD = new Button();
        /// <summary>
        /// Left-button-up stands in for Click on this image.
        /// </summary>
        internal Image ArticleListItem_Action_Button = new Image();
        internal Label ArticleListItem_RowId = new Label();
        /// <summary>
        /// KeyDown is subscribed with += to ListArticles_Search_TextBox_KeyDown.
        /// </summary>
        internal TextBox ListArticles_Search_TextBox = new TextBox();
        /// <summary>
        /// Click goes to ListArticles_Search_Button_Click.
        /// </summary>
        internal Button ListArticles_Search_Button = new Button();
        internal Label ListArticlesCountTitleLabel = new Label();
        internal Label ArticlesFoundCount_Label = new Label();
        /// <summary>
        /// The create-article tab, grid, title and scroll viewer get no handlers.
        /// </summary>
        internal TabItem CreateArticle_Tab = new TabItem();
        internal Grid CreateArticleGrid = new Grid();
        internal Label CreateArticle_Title_Label = new Label();
        internal ScrollViewer ArticleFields_ScrollViewer = new ScrollViewer();
        internal Grid CreateArticle_FieldHolder = new Grid();
        /// <summary>
        /// The article id box gets no handlers.
        /// </summary>
        internal TextBox AddArticle_ArticleId_TextBox = new TextBox();
        /// <summary>
        /// Gets the shared GotFocus and LostFocus handlers that the customer and supplier forms
        /// use.
        /// </summary>
        internal TextBox AddArticle_ArticleNumber_TextBox = new TextBox();
        /// <summary>
        /// Left-button-up goes to TextBoxPlaceHolder_MouseUp.
        /// </summary>
        internal Label AddArticle_ArticleNumber_Label = new Label();
        internal TextBox AddArticle_ArticleName_TextBox = new TextBox();
        internal Label AddArticle_ArticleName_Label = new Label();
        /// <summary>
        /// The article account combo box uses AddArticle_Account_ComboBox_KeyUp for keys and
        /// AddArticleAccount_ComboBox_SelectionChanged for selection. These handlers are separate
        /// from the voucher account handlers.
        /// </summary>
        internal ComboBox AddArticle_ArticleAccount_ComboBox = new ComboBox();
        /// <summary>
        /// Handles TextChanged, LostFocus and GotFocus through AddArticle_ handlers, in the same
        /// way as the voucher account number box but with no KeyUp handler.
        /// </summary>
        internal TextBox AddArticle_ArticleAccountNumber_TextBox = new TextBox();
        /// <summary>
        /// Has LostFocus and TextChanged only; unlike AccountTitle_TextBox, it has no KeyUp
        /// handler.
        /// </summary>
        internal TextBox AddArticle_ArticleAccountTitle_TextBox = new TextBox();
        /// <summary>
        /// Left-button-up goes to AddArticle_AccountOverlay_MouseLeftButtonUp.
        /// </summary>
        internal Label AddArticle_ArticleAccount_AccountOverlay = new Label();
        /// <summary>
        /// Left-button-up goes to AddArticle_AccountDescriptionOverlay_MouseLeftButtonUp.
        /// </summary>
        internal Label AddArticle_ArticleAccount_AccountDescriptionOverlay = new Label();
        /// <summary>
        /// VAT selection has its own handler, AddArticle_ArticleVat_SelectionChange. The unit combo
        /// box uses the shared ComboBox_SelectionChange.
        /// </summary>
        internal ComboBox AddArticle_ArticleVAT_ComboBox = new ComboBox();
        /// <summary>
        /// Left-button-up goes to ComboBoxPlaceHolder_MouseUp, which the unit label shares, so that
        /// handler has to find its combo box from the sender.
        /// </summary>
        internal Label AddArticle_ArticleVAT_Label = new Label();
        /// <summary>
        /// SelectionChanged goes to ComboBox_SelectionChange and also fires when the selection is
        /// set from code.
        /// </summary>
        internal ComboBox AddArticle_ArticleUnit_ComboBox = new ComboBox();
        internal Label AddArticle_ArticleUnit_Label = new Label();
        /// <summary>
        /// Gets the shared focus handlers, and its label goes to TextBoxPlaceHolder_MouseUp.
        /// </summary>
        internal TextBox AddArticle_ArticleDescription_TextBox = new TextBox();
        internal Label AddArticle_ArticleDescription_Label = new Label();
        /// <summary>
        /// The price column headers get no handlers.
        /// </summary>
        internal Label AddArticle_ArticlePrice_PriceListNameColumn_Label = new Label();
        internal Label AddArticle_ArticlePrice_Price1Column_Label = new Label();
        internal Label AddArticle_ArticlePrice_Price2Column_Label = new Label();
        internal Label AddArticle_ArticlePrice_CurrencyColumn_Label = new Label();
        /// <summary>
        /// Holds the price rows; each row shown must be its own Grid instance.
        /// </summary>
        internal ItemsControl AddArticle_ArticlePricesControl = new ItemsControl();
        /// <summary>
        /// Price1 and Price2 share AddArticle_ArticlePrice_TextChanged, wired on this single
        /// template instance.
        /// </summary>
        internal Grid AddArticle_ArticlePrice_Template = new Grid();
        /// <summary>
        /// The price-list name, currency and row-id labels get no handlers.
        /// </summary>
        internal Label AddArticle_ArticlePrice_PriceListName_Label = new Label();
        /// <summary>
        /// TextChanged goes to AddArticle_ArticlePrice_TextChanged, which Price2 shares, and runs
        /// on every edit, including text set from code.
        /// </summary>
        internal TextBox AddArticle_ArticlePrice_Price1_TextBox = new TextBox();
        internal TextBox AddArticle_ArticlePrice_Price2_TextBox = new TextBox();
        internal Label AddArticle_ArticlePrice_Currency_Label = new Label();
        internal Label AddArticle_ArticlePrice_RowID = new Label();
        /// <summary>
        /// Holds the article save buttons, which InitializeComponent creates and wires as
        /// saveUpdateArticleButton and saveUpdateArticleNewButton.
        /// </summary>
        internal Grid CreateArticle_SaveButtons = new Grid();

        #endregion Articles Tabs

        #region Start Page Tab

        /// <summary>
        /// Nothing in the start-page region gets a handler in InitializeComponent.
        /// </summary>
        internal TabItem StartPage_Tab = new TabItem();
        internal Label StartPage_Title_Label = new Label();
        internal Grid StartPage_AppNews_Grid = new Grid();
        internal ItemsControl StartPage_AppNewsItemControl = new ItemsControl();
        /// <summary>
        /// This is a single news row template; each news item shown needs its own instance.
        /// </summary>
        internal Grid AppNewsListItem = new Grid();
        internal Label AppNewsListItem_Date_Label = new Label();
        internal Label AppNewsListItem_Version_Label = new Label();
        /// <summary>
        /// HtmlPanel comes from HtmlRenderer.WPF and renders the news text as HTML instead of plain
        /// text.
        /// </summary>
        internal HtmlPanel AppNewListItem_Text_Content = new HtmlPanel();
        internal Label No_AppNews_Label = new Label();
        internal Label StartPage_NewsTitle_Label = new Label();
        internal Grid StartPage_News_Grid = new Grid();
        internal ItemsControl StartPage_NewsItemControl = new ItemsControl();
        internal Grid NewsListItem = new Grid();
        internal Label NewsListItem_Date_Label = new Label();
        internal Label NewsListItem_Title_Label = new Label();
        /// <summary>
        /// A second HtmlPanel, for the general news rows.
        /// </summary>
        internal HtmlPanel NewListItem_HTML_Content = new HtmlPanel();
        /// <summary>
        /// The under-construction tab and its labels get no handlers.
        /// </summary>
        internal TabItem UnderConstructionTab = new TabItem();
        internal Label UnderConstructionTitleLabel = new Label();
        internal Label UnderConstructionTextLabel = new Label();

        #endregion Start Page Tab

        #region Popups

        /// <summary>
        /// The blocker's mouse-up is attached with AddHandler on Mouse.MouseUpEvent, so clicks
        /// anywhere on the rectangle reach ViewBlocker_MouseUp.
        /// </summary>
        internal Rectangle ViewBlocker = new Rectangle();
        /// <summary>
        /// The voucher actions popup grid has no handler; its buttons do.
        /// </summary>
        internal Grid ListVouchers_VoucherActions_Grid = new Grid();
        internal Label ListVouchers_VoucherActions_Title_Label = new Label();
        /// <summary>
        /// Click goes to ListVouchers_ShowVoucher_Button_Click, the handler that the incoming
        /// invoice edit button also uses.
        /// </summary>
        internal Button ListVouchers_ShowVoucher_Button = new Button();
        /// <summary>
        /// Click goes to ListVouchers_ShowVoucherInformation_Button_Click.
        /// </summary>
        internal Button ListVouchers_VoucherActions_History_Button = new Button();
        /// <summary>
        /// Click goes to ListVouchers_DownloadVoucherPDF_Button_Click.
        /// </summary>
        internal Button ListVouchers_VoucherActions_PDF_Button = new Button();
        /// <summary>
        /// Click goes to ListVouchers_VoucherActions_Cancel_Button_Click.
        /// </summary>
        internal Button ListVouchers_VoucherActions_Cancel_Button = new Button();
        internal Grid ListCustomers_CustomerActions_Grid = new Grid();
        internal Label ListCustomers_CustomerActions_Title_Label = new Label();
        /// <summary>
        /// Click goes to ListCustomers_CustomerActions_Edit_Button_Click.
        /// </summary>
        internal Button ListCustomers_CustomerActions_Button = new Button();
        internal Button ListCustomers_CustomerActions_History_Button = new Button();
        /// <summary>
        /// Click goes to ListCustomers_CustomerActions_Cancel_Button_Click.
        /// </summary>
        internal Button ListCustomers_CustomerActions_Cancel_Button = new Button();
        internal Grid ListSuppliers_SupplierActions_Grid = new Grid();
        internal Label ListSuppliers_SupplierActions_Title_Label = new Label();
        /// <summary>
        /// Click goes to ListSuppliers_SupplierActions_Edit_Button_Click.
        /// </summary>
        internal Button ListSuppliers_SupplierActions_Button = new Button();
        internal Button ListSuppliers_SupplierActions_History_Button = new Button();
        /// <summary>
        /// Click goes to ListSuppliers_SupplierActions_Cancel_Button_Click.
        /// </summary>
        internal Button ListSuppliers_SupplierActions_Cancel_Button = new Button();
        internal Grid ListArticles_ArticleActions_Grid = new Grid();
        internal Label ListArticles_ArticleActions_Title_Label = new Label();
        /// <summary>
        /// Click goes to ListArticles_ArticleActions_Edit_Button_Click.
        /// </summary>
        internal Button ListArticles_ArticleActions_Button = new Button();
        internal Button ListArticles_ArticleActions_History_Button = new Button();
        /// <summary>
        /// Click goes to ListArticles_ArticleActions_Cancel_Button_Click.
        /// </summary>
        internal Button ListArticles_ArticleActions_Cancel_Button = new Button();
        /// <summary>
        /// The outgoing invoice actions popup has eight buttons, each with its own Click handler.
        /// </summary>
        internal Grid ListInvoicesOut_InvoiceActions_Grid = new Grid();
        internal Label ListInvoicesOut_InvoiceActions_Title_Label = new Label();
        /// <summary>
        /// Click goes to ListInvoicesOut_InvoiceActions_EditInvoice_Button_Click.
        /// </summary>
        internal Button ListInvoicesOut_InvoiceActions_EditButton = new Button();
        /// <summary>
        /// Click goes to ListInvoicesOut_InvoiceActions_ViewDetails_Button_Click.
        /// </summary>
        internal Button ListInvoicesOut_InvoiceActions_DetailsButton = new Button();
        /// <summary>
        /// Click goes to ListInvoicesOut_InvoiceActions_ShowInvoiceInformation_Button_Click.
        /// </summary>
        internal Button ListInvoicesOut_InvoiceActions_History_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesOut_InvoiceActions_EditCustomer_Button_Click.
        /// </summary>
        internal Button ListInvoicesOut_InvoiceActions_Customer_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesOut_InvoiceActions_ViewInvoiceWeb_Button_Click.
        /// </summary>
        internal Button ListInvoicesOut_InvoiceActions_PDFWeb_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesOut_InvoiceActions_ViewInvoicePDF_Button_Click.
        /// </summary>
        internal Button ListInvoicesOut_InvoiceActions_PDFView_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesOut_DownloadSentInvoicePDF_Button_Click. Its handler name
        /// lacks the InvoiceActions part that the other buttons' handlers carry, so search for it
        /// by this name.
        /// </summary>
        internal Button ListInvoicesOut_InvoiceActions_PDFDownload_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesOut_InvoiceActions_Cancel_Button_Click.
        /// </summary>
        internal Button ListInvoicesOut_InvoiceActions_Cancel_Button = new Button();
        /// <summary>
        /// Only the OK button in this popup has a handler; the order, address and other text boxes
        /// get none.
        /// </summary>
        internal Grid NewInvoice_InvoiceDetails_Grid = new Grid();
        internal Label NewInvoice_InvoiceDetails_Title_Label = new Label();
        internal Label NewInvoice_InvoiceDetails_InvoiceNumberTitle_Label = new Label();
        internal Label NewInvoice_InvoiceDetails_InvoiceNumber_Label = new Label();
        internal Label NewInvoice_InvoiceDetails_OrderNumber_Label = new Label();
        internal TextBox NewInvoice_InvoiceDetails_OrderNumber_TextBox = new TextBox();
        internal Label NewInvoice_InvoiceDetails_CustomerOrderNumber_Label = new Label();
        internal TextBox NewInvoice_InvoiceDetails_CustomerOrderNumber_TextBox = new TextBox();
        internal Label NewInvoice_InvoiceDetails_Interest_Label = new Label();
        internal TextBox NewInvoice_InvoiceDetails_Interest_TextBox = new TextBox();
        internal Label NewInvoice_InvoiceDetails_Address_Label = new Label();
        internal TextBox NewInvoice_InvoiceDetails_Address_TextBox = new TextBox();
        internal TextBox NewInvoice_InvoiceDetails_Address2_TextBox = new TextBox();
        internal TextBox NewInvoice_InvoiceDetails_Address3_TextBox = new TextBox();
        internal Label NewInvoice_InvoiceDetails_Zipcode_Label = new Label();
        internal TextBox NewInvoice_InvoiceDetails_Zipcode_TextBox = new TextBox();
        internal Label NewInvoice_InvoiceDetails_City_Label = new Label();
        internal TextBox NewInvoice_InvoiceDetails_City_TextBox = new TextBox();
        internal Label NewInvoice_InvoiceDetails_Country_Label = new Label();
        internal TextBox NewInvoice_InvoiceDetails_Country_TextBox = new TextBox();
        /// <summary>
        /// Click goes to NewInvoice_InvoiceDetails_OK_Button_Click.
        /// </summary>
        internal Button NewInvoice_InvoiceDetails_OK_Button = new Button();
        /// <summary>
        /// The close button of this popup, invoiceDetailsCloseButton, is created in
        /// InitializeComponent.
        /// </summary>
        internal Grid ListInvoice_InvoiceDetails_Grid = new Grid();
        /// <summary>
        /// The details labels get no handlers; the popup's close action is on
        /// invoiceDetailsCloseButton.
        /// </summary>
        internal Label ListInvoice_InvoiceDetails_Title_Label = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceNumber = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceDate = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceDueDate = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceStatus = new Label();
        internal Label ListInvoice_InvoiceDetails_DeliveryType_Title = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceSendType = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceNetAmount = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceVATAmount = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceTotalAmount = new Label();
        internal Label ListInvoice_InvoiceDetails_HandleDate_Title = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceHandleDate = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceReminders = new Label();
        internal Label ListInvoice_InvoiceDetails_Contact_Title = new Label();
        internal Label ListInvoice_InvoiceDetails_InvoiceContact = new Label();
        /// <summary>
        /// The generic search popup, its scroll viewer and items control get no handlers.
        /// </summary>
        internal Grid GenericSearchPopup_Grid = new Grid();
        internal ScrollViewer GenericSearchPopup_ScrollViewer = new ScrollViewer();
        internal ItemsControl GenericSearchPopup_ItemControl = new ItemsControl();
        /// <summary>
        /// Clicks on a search result come from the template Grid's MouseUp. The name label inside
        /// it handles only hover through MouseEnter/MouseLeave.
        /// </summary>
        internal Grid SearchItemTemplate = new Grid();
        /// <summary>
        /// MouseEnter and MouseLeave go to the SearchItem_Name_Label handlers, wired on this
        /// template's label only.
        /// </summary>
        internal Label SearchItem_Name_Label = new Label();
        internal Image GenericSearch_Loader_Image = new Image();
        internal Label GenericSearch_NoItemsFound_Label = new Label();
        /// <summary>
        /// Click goes to GenericSearchPopup_Cancel_Button_Click.
        /// </summary>
        internal Button GenericSearchPopup_Cancel_Button = new Button();
        /// <summary>
        /// In the email confirmation popup only the two buttons have handlers; the address text box
        /// has none.
        /// </summary>
        internal Grid InvoiceOut_ConfirmEmailPopup = new Grid();
        internal Label InvoiceOut_ConfirmEmailPopup_Email_Label = new Label();
        internal TextBox InvoiceOut_ConfirmEmailPopup_Email_TextBox = new TextBox();
        /// <summary>
        /// Click goes to InvoiceOut_ConfirmEmailPopup_Cancel_Button_Click.
        /// </summary>
        internal Button InvoiceOut_ConfirmEmailPopup_Cancel_Button = new Button();
        /// <summary>
        /// Click goes to InvoiceOut_ConfirmEmailPopup_Send_Button_Click.
        /// </summary>
        internal Button InvoiceOut_ConfirmEmailPopup_Send_Button = new Button();
        /// <summary>
        /// This confirmation popup has cancel and send handlers, and its labels have none.
        /// </summary>
        internal Grid InvoiceOut_ConfirmPostenPopup = new Grid();
        internal Label InvoiceOut_ConfirmPostenPopup_Statement = new Label();
        internal Label InvoiceOut_ConfirmPostenPopup_Question = new Label();
        /// <summary>
        /// Click goes to InvoiceOut_ConfirmPostenPopup_Cancel_Button_Click.
        /// </summary>
        internal Button InvoiceOut_ConfirmPostenPopup_Cancel_Button = new Button();
        /// <summary>
        /// Click goes to InvoiceOut_ConfirmPostenPopup_Send_Button_Click.
        /// </summary>
        internal Button InvoiceOut_ConfirmPostenPopup_Send_Button = new Button();
        /// <summary>
        /// The internal-company confirmation popup has a selection handler on its list and Click
        /// handlers on both buttons.
        /// </summary>
        internal Grid InvoiceOut_ConfirmInternalCompanyPopup = new Grid();
        internal Label InvoiceOut_ConfirmInternalCompanyPopup_Statement = new Label();
        /// <summary>
        /// The selection in this list goes to
        /// InvoiceOut_ConfirmInternalCompanyPopup_Listbox_SelectionChanged.
        /// </summary>
        internal ListBox InvoiceOut_ConfirmInternalCompanyPopup_Listbox = new ListBox();
        /// <summary>
        /// Click goes to InvoiceOut_ConfirmInternalCompanyPopup_Cancel_Button_Click.
        /// </summary>
        internal Button InvoiceOut_ConfirmInternalCompanyPopup_Cancel_Button = new Button();
        /// <summary>
        /// Click goes to InvoiceOut_ConfirmInternalCompanyPopup_Send_Button_Click.
        /// </summary>
        internal Button InvoiceOut_ConfirmInternalCompanyPopup_Send_Button = new Button();
        /// <summary>
        /// In the large contact popup only the save button has a handler.
        /// </summary>
        internal Grid LargeContactPopup_Grid = new Grid();
        internal Label LargeContactPopup_Title_Label = new Label();
        internal Label LargeContactPopup_Orgnumber_Label = new Label();
        internal TextBox LargeContactPopup_Orgnumber_TextBox = new TextBox();
        internal Label LargeContactPopup_Email_Label = new Label();
        internal TextBox LargeContactPopup_Email_TextBox = new TextBox();
        internal Label LargeContactPopup_Phone_Label = new Label();
        internal TextBox LargeContactPopup_Phone_TextBox = new TextBox();
        internal Label LargeContactPopup_Address_Label = new Label();
        internal TextBox LargeContactPopup_Address_TextBox = new TextBox();
        internal TextBox LargeContactPopup_Address2_TextBox = new TextBox();
        internal TextBox LargeContactPopup_Address3_TextBox = new TextBox();
        internal Label LargeContactPopup_Zipcode_Label = new Label();
        internal TextBox LargeContactPopup_Zipcode_TextBox = new TextBox();
        internal Label LargeContactPopup_City_Label = new Label();
        internal TextBox LargeContactPopup_City_TextBox = new TextBox();
        internal Label LargeContactPopup_Country_Label = new Label();
        internal TextBox LargeContactPopup_Country_TextBox = new TextBox();
        /// <summary>
        /// Click goes to LargeContactPopup_Save_Button_Click.
        /// </summary>
        internal Button LargeContactPopup_Save_Button = new Button();
        /// <summary>
        /// In the small contact popup only the save button has a handler.
        /// </summary>
        internal Grid SmallContactPopup_Grid = new Grid();
        internal Label SmallContactPopup_Title_Label = new Label();
        internal Label SmallContactPopup_Email_Label = new Label();
        internal TextBox SmallContactPopup_Email_TextBox = new TextBox();
        internal Label SmallContactPopup_Phone_Label = new Label();
        internal TextBox SmallContactPopup_Phone_TextBox = new TextBox();
        /// <summary>
        /// Click goes to SmallContactPopup_Save_Button_Click.
        /// </summary>
        internal Button SmallContactPopup_Save_Button = new Button();
        /// <summary>
        /// The article detail popup handles TextChanged on quantity, price, price with tax and
        /// discount, each in its own handler; the unit and description boxes have none.
        /// </summary>
        internal Grid InvoiceOut_ArticleDetailPopup_Grid = new Grid();
        internal Label InvoiceOut_ArticleDetailPopup_Title_Label = new Label();
        internal Label InvoiceOut_ArticleDetailPopup_Quantity_Label = new Label();
        /// <summary>
        /// TextChanged goes to InvoiceOut_ArticleDetailPopup_Quantity_TextBox_TextChanged, also
        /// when the text is set from code.
        /// </summary>
        internal TextBox InvoiceOut_ArticleDetailPopup_Quantity_TextBox = new TextBox();
        internal Label InvoiceOut_ArticleDetailPopup_Unit_Label = new Label();
        internal TextBox InvoiceOut_ArticleDetailPopup_Unit_TextBox = new TextBox();
        internal Label InvoiceOut_ArticleDetailPopup_Description_Label = new Label();
        internal TextBox InvoiceOut_ArticleDetailPopup_Description_TextBox = new TextBox();
        internal Label InvoiceOut_ArticleDetailPopup_Price_Label = new Label();
        /// <summary>
        /// TextChanged goes to its own price handler. TextChanged fires for text set from code, so
        /// if that handler writes the tax price box, the tax price handler runs too.
        /// </summary>
        internal TextBox InvoiceOut_ArticleDetailPopup_Price_TextBox = new TextBox();
        internal Label InvoiceOut_ArticleDetailPopup_PriceTax_Label = new Label();
        internal Label InvoiceOut_ArticleDetailPopup_Tax_Label = new Label();
        /// <summary>
        /// TextChanged goes to InvoiceOut_ArticleDetailPopup_PriceTax_TextBox_TextChanged, and the
        /// same holds in the other direction for writes back to the price box.
        /// </summary>
        internal TextBox InvoiceOut_ArticleDetailPopup_PriceTax_TextBox = new TextBox();
        internal Label InvoiceOut_ArticleDetailPopup_Discount_Label = new Label();
        /// <summary>
        /// TextChanged goes to InvoiceOut_ArticleDetailPopup_Discount_TextBox_TextChanged.
        /// </summary>
        internal TextBox InvoiceOut_ArticleDetailPopup_Discount_TextBox = new TextBox();
        /// <summary>
        /// Click goes to InvoiceOut_ArticleDetailPopup_Remove_Button_Click.
        /// </summary>
        internal Button InvoiceOut_ArticleDetailPopup_Remove_Button = new Button();
        /// <summary>
        /// Click goes to InvoiceOut_ArticleDetailPopup_Save_Button_Click.
        /// </summary>
        internal Button InvoiceOut_ArticleDetailPopup_Save_Button = new Button();
        /// <summary>
        /// The edit button in this popup is wired to ListVouchers_ShowVoucher_Button_Click, the
        /// same handler as the voucher list's show button.
        /// </summary>
        internal Grid ListInvoicesIn_InvoiceActions_Grid = new Grid();
        internal Label ListInvoicesIn_InvoiceActions_Title_Label = new Label();
        internal Button ListInvoicesIn_InvoiceActions_EditButton = new Button();
        /// <summary>
        /// Click goes to ListInvoicesIn_InvoiceActions_ViewDetails_Button_Click.
        /// </summary>
        internal Button ListInvoicesIn_InvoiceActions_DetailsButton = new Button();
        /// <summary>
        /// Click goes to ListInvoicesIn_InvoiceActions_ShowInvoiceInformation_Button_Click.
        /// </summary>
        internal Button ListInvoicesIn_InvoiceActions_History_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesIn_InvoiceActions_EditSupplier_Button_Click.
        /// </summary>
        internal Button ListInvoicesIn_InvoiceActions_Supplier_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesIn_InvoiceActions_ViewInvoiceWeb_Button_Click. This popup has
        /// no PDF view or download buttons.
        /// </summary>
        internal Button ListInvoicesIn_InvoiceActions_PDFWeb_Button = new Button();
        /// <summary>
        /// Click goes to ListInvoicesIn_InvoiceActions_Cancel_Button_Click.
        /// </summary>
        internal Button ListInvoicesIn_InvoiceActions_Cancel_Button = new Button();
        /// <summary>
        /// In the file manager popup, the row template is a single instance whose view-file image
        /// and filler label carry the wired handlers.
        /// </summary>
        internal Grid FileManager_Popup_Grid = new Grid();
        internal Label FileManager_Popup_Title_Label = new Label();
        internal Label FileManager_Popup_FolderTitle_Label = new Label();
        internal ScrollViewer FileManager_Popup_ScrollViewer = new ScrollViewer();
        internal ItemsControl FileManager_Popup_ItemControl = new ItemsControl();
        /// <summary>
        /// A WPF element can have only one parent, so each file row shown must be a separate
        /// instance with its own handlers.
        /// </summary>
        internal Grid FileManagerPopupRowTemplate = new Grid();
        /// <summary>
        /// The arrow, folder, trash and file images get no handlers.
        /// </summary>
        internal Image FileManager_Popup_Row_Arrow_Image = new Image();
        internal Image FileManager_Popup_Row_Folder_Image = new Image();
        internal Image FileManager_Popup_Row_Trash_Image = new Image();
        internal Image FileManager_Popup_Row_File_Image = new Image();
        /// <summary>
        /// The name, extension, background and error labels get no handlers.
        /// </summary>
        internal Label FileManager_Popup_Row_Name = new Label();
        internal Label FileManager_Popup_Extension = new Label();
        /// <summary>
        /// The filler label takes double-clicks through MouseDoubleClick.
        /// </summary>
        internal Label FileManager_Popup_Filler_Label = new Label();
        internal Rectangle FileManager_Popup_Row_ViewFile_Background = new Rectangle();
        /// <summary>
        /// MouseEnter and left-button-up are wired but MouseLeave is not, so anything MouseEnter
        /// changes stays until other code resets it.
        /// </summary>
        internal Image FileManager_Popup_Row_ViewFile_Image = new Image();
        internal Label FileManager_Popup_Row_Error_Label = new Label();
        internal Label FileManager_ErrorTitle = new Label();
        internal Label FileManager_ErrorText = new Label();
        /// <summary>
        /// Click goes to FileManager_Popup_ChooseFile_Button_Click.
        /// </summary>
        internal Button FileManager_Popup_ChooseFile_Button = new Button();
        /// <summary>
        /// Click goes to FileManager_Popup_FromComputer_Button_Click.
        /// </summary>
        internal Button FileManager_Popup_FromComputer_Button = new Button();
        /// <summary>
        /// Click goes to FileManager_Popup_Cancel_Button_Click, the same handler as the standard
        /// accounts popup's cancel button.
        /// </summary>
        internal Button FileManager_Popup_Cancel_Button = new Button();
        /// <summary>
        /// Searching runs on KeyUp, so the handler runs once for every key release.
        /// </summary>
        internal TextBox FileManager_Popup_Search_TextBox = new TextBox();
        /// <summary>
        /// The standard accounts popup handles only its search KeyUp and two button clicks.
        /// </summary>
        internal Grid Standard_Accounts_Popup_Grid = new Grid();
        internal Label Standard_Accounts_Popup_Title_Label = new Label();
        /// <summary>
        /// KeyUp is subscribed with +=, so StandardAccounts_Popup_Search_TextBox_KeyUp runs on
        /// every key release, including keys that change no text.
        /// </summary>
        internal TextBox Standard_Accounts_Popup_Search_TextBox = new TextBox();
        internal ScrollViewer Standard_Accounts_Popup_ScrollViewer = new ScrollViewer();
        internal ItemsControl Standard_Accounts_Popup_ItemControl = new ItemsControl();
        /// <summary>
        /// This is a single row template; its check image, name and description have no handlers.
        /// </summary>
        internal Grid Standard_Accounts_Popup_RowTemplate = new Grid();
        internal Image Standard_Accounts_Popup_Row_Check_Image = new Image();
        internal Label Standard_Accounts_Popup_Row_Name = new Label();
        internal Label Standard_Accounts_Popup_Description = new Label();
        /// <summary>
        /// Click goes to StandardAccounts_Popup_ChooseAccount_Button_Click.
        /// </summary>
        internal Button Standard_Accounts_Popup_ChooseAccount_Button = new Button();
        /// <summary>
        /// Cancel here is wired to FileManager_Popup_Cancel_Button_Click, the file manager's cancel
        /// handler. That handler must close this popup as well.
        /// </summary>
        internal Button Standard_Accounts_Popup_Cancel_Button = new Button();
        /// <summary>
        /// The info popup, its scroll viewer and items control get no handlers.
        /// </summary>
        internal Grid Standard_Info_Popup = new Grid();
        internal Label Standard_Info_Popup_Title = new Label();
        internal ScrollViewer Standard_Info_Popup_ScrollViewer = new ScrollViewer();
        internal ItemsControl Standard_Info_Popup_ItemControl = new ItemsControl();
        /// <summary>
        /// The close button of the info popup, standardInfoCloseButton, is created in
        /// InitializeComponent.
        /// </summary>
        internal Grid Standard_Info_Popup_RowTemplate = new Grid();
        /// <summary>
        /// The date, action and user labels get no handlers.
        /// </summary>
        internal Label Standard_Info_Popup_Date = new Label();
        internal Label Standard_Info_Popup_Action = new Label();
        internal Label Standard_Info_Popup_User = new Label();
        /// <summary>
        /// FullViewBlocker, Loader_Image and Loader_Text get no handlers in InitializeComponent.
        /// </summary>
        internal Rectangle FullViewBlocker = new Rectangle();
        /// <summary>
        /// Like FullViewBlocker, the loader image and text only show state.
        /// </summary>
        internal Image Loader_Image = new Image();
        internal Label Loader_Text = new Label();

        #endregion Popups

        /// <summary>
        /// Hooks up the event handlers of the window's controls, then builds the view
        /// </summary>
        public void InitializeComponent()
        {
            #region Menu

            ListVoucher_Menu_Button.Click += Vouchers_List_Menu_Button_Click;
            vouchersAddMenuGrid = new Grid();
            vouchersAddMenuGrid.MouseUp += Vouchers_Add_Menu_Button_Click;
            Customers_Menu_Button.Click += Customers_List_Menu_Button_Click;
            customersAddMenuGrid = new Grid();
            customersAddMenuGrid.MouseUp += Customers_Add_Menu_Button_Click;
            Suppliers_Menu_Button.Click += Suppliers_List_Menu_Button_Click;
            suppliersAddMenuGrid = new Grid();
            suppliersAddMenuGrid.MouseUp += Suppliers_Add_Menu_Button_Click;
            Articles_Menu_Button.Click += Articles_List_Menu_Button_Click;
            articlesAddMenuGrid = new Grid();
            articlesAddMenuGrid.MouseUp += Articles_Add_Menu_Button_Click;
            InvoicesOut_Menu_Button.Click += InvoicesOut_List_Menu_Button_Click;
            invoicesOutAddMenuGrid = new Grid();
            invoicesOutAddMenuGrid.MouseUp += InvoicesOut_Add_Menu_Button_Click;
            InvoicesIn_Menu_Button.Click += InvoicesIn_List_Menu_Button_Click;
            invoicesInAddMenuGrid = new Grid();
            invoicesInAddMenuGrid.MouseUp += InvoicesIn_Add_Menu_Button_Click;
            Accountings_Combobox.SelectionChanged += Accountings_Combobox_SelectionChanged;
            DorleNor_Logo_Image.MouseUp += DorleNor_Logo_Click;
            ChangeCompany_Button.Click += ChangeCompany_Button_Click;
            Logout_Button.Click += Logout_Button_Click;
            tabControl.SelectionChanged += TabControl_SelectionChanged;

            #endregion Menu

            #region New Voucher Tab

            NewVoucher_Tab.GotFocus += NewVoucher_Tab_GotFocus;
            TransactionRowTemplate.Drop += TransactionRow_Drop;
            TransactionRowTemplate.DragEnter += TransactionRow_DragEnter;
            TransactionRowTemplate.DragLeave += TransactionRow_DragLeave;
            NewVoucher_Account_ComboBox.SelectionChanged += NewVoucher_Account_ComboBox_SelectionChanged;
            NewVoucher_Account_ComboBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(NewVoucher_Account_ComboBox_KeyUp));
            AccountTitle_TextBox.LostFocus += AccountTitle_TextBox_LostFocus;
            AccountTitle_TextBox.TextChanged += AccountTitle_TextBox_TextChanged;
            AccountTitle_TextBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(AccountNumber_TextBox_KeyUp));
            AccountNumber_TextBox.TextChanged += AccountNumber_TextBox_TextChanged;
            AccountNumber_TextBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(AccountNumber_TextBox_KeyUp));
            AccountNumber_TextBox.LostFocus += AccountNumber_TextBox_LostFocus;
            AccountNumber_TextBox.GotFocus += AccountNumber_TextBox_GotFocus;

            NewVoucher_DimensionPrimary_ComboBox_1.SelectionChanged += NewVoucher_DimensionPrimary_ComboBox_SelectionChanged;
            NewVoucher_DimensionPrimary_TextBox_1.TextChanged += NewVoucher_DimensionPrimary_TextBox_TextChanged;
            NewVoucher_DimensionPrimary_TextBox_1.LostFocus += NewVoucher_DimensionPrimary_TextBox_LostFocus;
            NewVoucher_DimensionPrimary_TextBox_1.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(NewVoucher_DimensionPrimary_TextBox_KeyUp));
            NewVoucher_DimensionPrimary_Label_1.MouseLeftButtonUp += NewVoucher_DimensionPrimaryOverlay_Label_MouseLeftButtonUp;
            NewVoucher_DimensionSecondary_ComboBox_1.SelectionChanged += NewVoucher_DimensionSecondary_ComboBox_SelectionChanged;
            NewVoucher_DimensionSecondary_ComboBox_1.AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(NewVoucher_DimensionSecondary_ComboBox_KeyDown));
            NewVoucher_DimensionSecondary_TextBox_1.TextChanged += NewVoucher_DimensionSecondary_TextBox_TextChanged;
            NewVoucher_DimensionSecondary_TextBox_1.LostFocus += NewVoucher_DimensionSecondary_TextBox_LostFocus;
            NewVoucher_DimensionSecondary_TextBox_1.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(NewVoucher_DimensionSecondary_TextBox_KeyUp));
            NewVoucher_DimensionSecondary_Label_1.MouseLeftButtonUp += NewVoucher_DimensionSecondaryOverlay_Label_MouseLeftButtonUp;

            NewVoucher_DimensionPrimary_TextBox_2.TextChanged += NewVoucher_DimensionPrimary_TextBox_TextChanged;
            NewVoucher_DimensionPrimary_TextBox_2.LostFocus += NewVoucher_DimensionPrimary_TextBox_LostFocus;
            NewVoucher_DimensionPrimary_TextBox_2.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(NewVoucher_DimensionPrimary_TextBox_KeyUp));
            NewVoucher_DimensionPrimary_Label_2.MouseLeftButtonUp += NewVoucher_DimensionPrimaryOverlay_Label_MouseLeftButtonUp;
            NewVoucher_DimensionSecondary_TextBox_2.TextChanged += NewVoucher_DimensionSecondary_TextBox_TextChanged;
            NewVoucher_DimensionSecondary_TextBox_2.LostFocus += NewVoucher_DimensionSecondary_TextBox_LostFocus;
            NewVoucher_DimensionSecondary_TextBox_2.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(NewVoucher_DimensionSecondary_TextBox_KeyUp));
            NewVoucher_DimensionSecondary_Label_2.MouseLeftButtonUp += NewVoucher_DimensionSecondaryOverlay_Label_MouseLeftButtonUp;

            NewVoucher_DimensionPrimary_TextBox_3.TextChanged += NewVoucher_DimensionPrimary_TextBox_TextChanged;
            NewVoucher_DimensionPrimary_TextBox_3.LostFocus += NewVoucher_DimensionPrimary_TextBox_LostFocus;
            NewVoucher_DimensionPrimary_TextBox_3.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(NewVoucher_DimensionPrimary_TextBox_KeyUp));
            NewVoucher_DimensionPrimary_Label_3.MouseLeftButtonUp += NewVoucher_DimensionPrimaryOverlay_Label_MouseLeftButtonUp;
            NewVoucher_DimensionSecondary_TextBox_3.TextChanged += NewVoucher_DimensionSecondary_TextBox_TextChanged;
            NewVoucher_DimensionSecondary_TextBox_3.LostFocus += NewVoucher_DimensionSecondary_TextBox_LostFocus;
            NewVoucher_DimensionSecondary_TextBox_3.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(NewVoucher_DimensionSecondary_TextBox_KeyUp));
            NewVoucher_DimensionSecondary_Label_3.MouseLeftButtonUp += NewVoucher_DimensionSecondaryOverlay_Label_MouseLeftButtonUp;

            Debet_TextBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(Debet_TextBox_KeyUp));
            Debet_TextBox.GotFocus += DebetCredit_TextBox_GotFocus;
            Credit_TextBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(Credit_TextBox_KeyUp));
            TransactionText_TextBox.LostFocus += TransactionText_TextBox_LostFocus;
            TransactionText_TextBox.GotFocus += TransactionText_TextBox_GotFocus;
            TransactionText_Label.MouseLeftButtonUp += TransactionText_Label_MouseLeftButtonUp;
            Minus_Image.MouseLeftButtonUp += NewVoucherTab_Minus_Image_Click;
            TransactionDocument_Image.MouseLeftButtonUp += TransactionDocument_Image_MouseLeftButtonUp;
            TransactionDocumentPath_Label.MouseLeftButtonUp += TransactionDocumentPath_Label_MouseLeftButtonUp;
            TransactionDocumentRemove_Image.MouseLeftButtonUp += TransactionDocumentRemove_Image_MouseLeftButtonUp;
            NewVoucher_TransactionRow_AccountOverlay.MouseLeftButtonUp += NewVoucher_TransactionRow_AccountOverlay_MouseLeftButtonUp;
            NewVoucher_TransactionRow_AccountDescriptionOverlay.MouseLeftButtonUp += NewVoucher_TransactionRow_AccountDescriptionOverlay_MouseLeftButtonUp;
            NewVoucher_AddTRow_Button.Click += NewVoucher_AddTRow_Button_Click;
            NewVoucher_Plus_Image.MouseLeftButtonUp += NewVoucher_Plus_Image_Click;
            DebetColumn_TextBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(Debet_TextBox_KeyUp));
            DebetColumn_TextBox.GotFocus += DebetCredit_TextBox_GotFocus;
            CreditColumn_TextBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(Credit_TextBox_KeyUp));

            NewVoucher_VoucherSeries_ComboBox.SelectionChanged += NewVoucher_VoucherSeries_ComboBox_SelectItem;
            NewVoucher_VoucherSeries_ComboBox.GotFocus += NewVoucher_VoucherSeries_ComboBox_GotFocus;
            NewVoucher_VoucherSeries_ComboBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(NewVoucher_VoucherSeries_ComboBox_KeyUp));
            VoucherSerie_Label.MouseLeftButtonUp += VoucherSerie_Label_MouseLeftButtonUp;
            NewVoucher_BookkeepDate_DatePicker.SelectedDateChanged += NewVoucher_BookkeepDate_DatePicker_SelectedDateChanged;
            NewVoucher_BookkeepDate_DatePicker.GotKeyboardFocus += NewVoucher_BookkeepDate_DatePicker_GotFocus;
            NewVoucher_BookkeepDate_DatePicker.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(NewVoucher_BookkeepDate_DatePicker_KeyUp));
            NewVoucher_BookkeepDate_DatePicker.CalendarClosed += NewVoucher_BookkeepDate_DatePicker_CalendarClosed;
            NewVoucher_BookkeepDate_Label.MouseLeftButtonUp += NewVoucher_BookkeepDate_Label_MouseLeftButtonUp;
            VoucherText_TextBox.LostFocus += VoucherText_TextBox_LostFocus;
            VoucherText_TextBox.TextChanged += VoucherText_TextBox_TextChanged;
            VoucherText_TextBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(VoucherText_TextBox_KeyUp));
            VoucherText_Label.MouseLeftButtonUp += VoucherText_Label_MouseLeftButtonUp;
            NewVoucher_MainDocuments_Panel.Drop += TransactionRow_Drop;
            BookkeepButton.Click += BookkeepButton_Click;
            BookkeepButton.GotKeyboardFocus += BookkeepButton_GotKeyboardFocus;
            NewVoucher_Clear_Button.Click += NewVoucher_Clear_Button_Click;
            NewVoucher_MainDocuments.SelectionChanged += NewVoucher_MainDocuments_SelectionChanged;
            NewVoucher_MainDocuments.Drop += NewVoucher_MainDocuments_Drop;
            NewVoucher_MainDocuments.DragEnter += NewVoucher_MainDocuments_DragEnter;
            NewVoucher_MainDocuments.DragLeave += NewVoucher_MainDocuments_DragLeave;
            NewVoucher_AddMainFile_Button.Click += NewVoucher_AddMainFile_Button_Click;
            NewVoucher_RemoveMainFile_Button.Click += NewVoucher_RemoveMainFile_Button_Click;
            NewVoucher_Dimension_CheckBox.Unchecked += NewVoucher_Dimension_CheckBox_Checked;
            NewVoucher_Dimension_CheckBox.Checked += NewVoucher_Dimension_CheckBox_Checked;
            NewVoucher_MainDocument_Checkbox.Click += NewVoucher_MainDocument_Checkbox_Click;
            NewVoucher_ShowMainFile_Button.Click += NewVoucher_ShowMainFile_Button_Click;

            #endregion New Voucher Tab

            #region List Vouchers Tab

            ListVoucher_AddNew_Button.Click += Vouchers_Add_Menu_Button_Click;
            ListVoucher_Reload_Button.Click += ListVoucher_Reload_Button_Click;
            ListVouchers_ScrollViewer.ScrollChanged += ListVouchers_ScrollViewer_ScrollChanged;
            VoucherListItem_Action_Button_OLD.Click += VoucherListItem_Action_Button_Click;
            VoucherListItem_Action_Button.MouseLeftButtonUp += VoucherListItem_Action_Button_Click;
            ListVoucher_Search_TextBox.KeyDown += ListVoucher_Search_TextBox_KeyDown;
            ListVoucher_Search_Button.Click += ListVoucher_Search_Button_Click;

            #endregion List Vouchers Tab

            #region New Invoice Tab

            NewInvoice_FromReference_TextBox.TextChanged += NewInvoice_FromReference_TextBox_TextChanged;
            NewInvoice_FromReference_TextBox.GotFocus += NewInvoice_FromReference_TextBox_GotFocus;
            NewInvoice_FromReferenceInfo_Image.MouseUp += NewInvoice_FromReferenceInfo_Image_MouseUp;
            NewInvoice_To_TextBox.TextChanged += NewInvoice_To_TextBox_TextChanged;
            NewInvoice_To_TextBox.GotFocus += NewInvoice_To_TextBox_GotFocus;
            NewInvoice_ToInfo_Image.MouseUp += NewInvoice_ToInfo_Image_MouseUp;
            NewInvoice_ToReference_TextBox.TextChanged += NewInvoice_ToReference_TextBox_TextChanged;
            NewInvoice_ToReference_TextBox.GotFocus += NewInvoice_ToReference_TextBox_GotFocus;
            NewInvoice_ToReferenceInfo_Image.MouseUp += NewInvoice_ToReferenceInfo_Image_MouseUp;
            NewInvoice_InvoiceDate_TextBox.TextChanged += NewInvoice_InvoiceDate_TextBox_TextChanged;
            NewInvoice_InvoiceDate_TextBox.LostFocus += NewInvoice_InvoiceDate_TextBox_LostFocus;
            NewInvoice_InvoiceDate_DatePicker.SelectedDateChanged += NewInvoice_InvoiceDate_DatePicker_SelectedDateChanged;
            NewInvoice_InvoiceExpirationDate_TextBox.TextChanged += NewInvoice_InvoiceExpirationDate_TextBox_TextChanged;
            NewInvoice_InvoiceExpirationDate_TextBox.LostFocus += NewInvoice_InvoiceExpirationDate_TextBox_LostFocus;
            NewInvoice_InvoiceExpirationDate_DatePicker.SelectedDateChanged += NewInvoice_InvoiceExpirationDate_DatePicker_SelectedDateChanged;
            NewInvoice_AdditionalInvoiceDetails_Button.Click += NewInvoice_AdditionalInvoiceDetails_Button_Click;
            ArticleRow_ArticleNumber_TextBox.GotFocus += NewInvoice_Article_ArticleNumberAndName_TextBox_GotFocus;
            ArticleRow_ArticleName_TextBox.TextChanged += ArticleRow_ArticleName_TextBox_TextChanged;
            ArticleRow_ArticleQuantity_TextBox.TextChanged += ArticleRow_ArticleQuantity_TextBox_TextChanged;
            ArticleRow_ArticleSum_TextBox.TextChanged += ArticleRow_ArticleSum_TextBox_TextChanged;
            ArticleRow_Detail_Image.MouseUp += ArticleRow_Detail_Image_MouseUp;
            NewInvoice_Email_Button.Click += NewInvoice_Email_Button_Click;
            NewInvoice_Email_Button.MouseEnter += NewInvoice_SendTypeButton_MouseEnter;
            NewInvoice_Email_Button.MouseLeave += NewInvoice_SendTypeButton_MouseLeave;
            NewInvoice_PB_Button.Click += NewInvoice_PB_Button_Click;
            NewInvoice_PB_Button.MouseEnter += NewInvoice_SendTypeButton_MouseEnter;
            NewInvoice_PB_Button.MouseLeave += NewInvoice_SendTypeButton_MouseLeave;
            NewInvoice_Posten_Button.Click += NewInvoice_Posten_Button_Click;
            NewInvoice_Posten_Button.MouseEnter += NewInvoice_SendTypeButton_MouseEnter;
            NewInvoice_Posten_Button.MouseLeave += NewInvoice_SendTypeButton_MouseLeave;
            NewInvoice_Print_Button.Click += NewInvoice_Print_Button_Click;
            NewInvoice_Print_Button.MouseEnter += NewInvoice_SendTypeButton_MouseEnter;
            NewInvoice_Print_Button.MouseLeave += NewInvoice_SendTypeButton_MouseLeave;
            NewInvoice_Send_Button.Click += NewInvoice_Send_Button_Click;
            NewInvoice_Save_Button.Click += NewInvoice_Save_Button_Click;
            NewInvoice_View_Button.Click += NewInvoice_View_Button_Click;

            #endregion New Invoice Tab

            #region List Invoices Out Tab

            ListInvoicesOut_AddNew_Button.Click += InvoicesOut_Add_Menu_Button_Click;
            ListInvoicesOut_Reload_Button.Click += ListInvoicesOut_Reload_Button_Click;
            ListInvoicesOut_ScrollViewer.ScrollChanged += ListInvoicesOut_ScrollViewer_ScrollChanged;
            InvoiceOutListItem_Action_Button_OLD.Click += InvoicesOutListItem_Action_Button_Click;
            InvoiceOutListItem_Action_Button.MouseLeftButtonUp += InvoicesOutListItem_Action_Button_Click;
            ListInvoicesOut_Search_TextBox.KeyDown += ListInvoicesOut_Search_TextBox_KeyDown;
            ListInvoicesOut_Search_Button.Click += ListInvoicesOut_Search_Button_Click;

            #endregion List Invoices Out Tab

            #region List Invoices In Tab

            ListInvoicesIn_AddNew_Button.Click += InvoicesIn_Add_Menu_Button_Click;
            ListInvoicesIn_Reload_Button.Click += ListInvoicesIn_Reload_Button_Click;
            ListInvoicesIn_ScrollViewer.ScrollChanged += ListInvoicesIn_ScrollViewer_ScrollChanged;
            InvoiceInListItem_Action_Button_OLD.Click += InvoicesInListItem_Action_Button_Click;
            InvoiceInListItem_Action_Button.MouseLeftButtonUp += InvoicesInListItem_Action_Button_Click;
            ListInvoicesIn_Search_TextBox.KeyDown += ListInvoicesIn_Search_TextBox_KeyDown;
            ListInvoicesIn_Search_Button.Click += ListInvoicesIn_Search_Button_Click;

            #endregion List Invoices In Tab

            #region Customers Tabs

            ListCustomers_AddNew_Button.Click += Customers_Add_Menu_Button_Click;
            ListCustomers_Reload_Button.Click += ListCustomers_Reload_Button_Click;
            ListCustomers_ScrollViewer.ScrollChanged += ListCustomers_ScrollViewer_ScrollChanged;
            CustomerListItem_Action_Button_OLD.Click += CustomerListItem_Action_Button_Click;
            CustomerListItem_Action_Button.MouseLeftButtonUp += CustomerListItem_Action_Button_Click;
            ListCustomers_Search_TextBox.KeyDown += ListCustomers_Search_TextBox_KeyDown;
            ListCustomers_Search_Button.Click += ListCustomers_Search_Button_Click;

            AddCustomer_CustomerOrgNumber_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerOrgNumber_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerOrgNumber_TextBox.TextChanged += AddCustomerOrgnumberChange;
            AddCustomer_CustomerOrgNumber_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddCustomer_CustomerFound_Button.Click += AddCustomerUseCompany_Button_Click;
            AddCustomer_CustomerFound_Button.MouseEnter += AddCustomerOrgnumberMouseEnter;
            AddCustomer_CustomerFound_Button.MouseLeave += AddCustomerOrgnumberMouseLeave;
            AddCustomer_CustomerNumber_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerNumber_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerNumber_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddCustomer_CustomerName_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerName_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerName_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddCustomer_CustomerEmail_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerEmail_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerEmail_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddCustomer_CustomerPhone_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerPhone_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerPhone_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddCustomer_CustomerAddress_Address_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerAddress_Address_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerAddress_Address_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddCustomer_CustomerAddress_Line1_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerAddress_Line1_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerAddress_Line1_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddCustomer_CustomerAddress_Line2_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerAddress_Line2_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerAddress_Line2_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddCustomer_CustomerAddress_ZipCode_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerAddress_ZipCode_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerAddress_ZipCode_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddCustomer_CustomerAddress_City_TextBox.GotFocus += TextBox_GotFocus;
            AddCustomer_CustomerAddress_City_TextBox.LostFocus += TextBox_LostFocus;
            AddCustomer_CustomerAddress_City_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            saveUpdateCustomerButton = new Button();
            saveUpdateCustomerButton.Click += SaveUpdateCustomer_Click;
            saveUpdateCustomerNewButton = new Button();
            saveUpdateCustomerNewButton.Click += SaveUpdateCustomerNew_Click;

            #endregion Customers Tabs

            #region Suppliers Tabs

            ListSuppliers_AddNew_Button.Click += Suppliers_Add_Menu_Button_Click;
            ListSuppliers_Reload_Button.Click += ListSuppliers_Reload_Button_Click;
            ListSuppliers_ScrollViewer.ScrollChanged += ListSuppliers_ScrollViewer_ScrollChanged;
            SupplierListItem_Action_Button_OLD.Click += SupplierListItem_Action_Button_Click;
            SupplierListItem_Action_Button.MouseLeftButtonUp += SupplierListItem_Action_Button_Click;
            ListSuppliers_Search_TextBox.KeyDown += ListSuppliers_Search_TextBox_KeyDown;
            ListSuppliers_Search_Button.Click += ListSuppliers_Search_Button_Click;

            AddSupplier_SupplierOrgNumber_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierOrgNumber_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierOrgNumber_TextBox.TextChanged += AddSupplierOrgnumberChange;
            AddSupplier_SupplierOrgNumber_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddSupplier_SupplierFound_Button.Click += AddSupplierUseCompany_Button_Click;
            AddSupplier_SupplierFound_Button.MouseEnter += AddSupplierOrgnumberMouseEnter;
            AddSupplier_SupplierFound_Button.MouseLeave += AddSupplierOrgnumberMouseLeave;
            AddSupplier_SupplierNumber_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierNumber_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierNumber_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddSupplier_SupplierName_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierName_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierName_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddSupplier_SupplierEmail_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierEmail_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierEmail_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddSupplier_SupplierPhone_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierPhone_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierPhone_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddSupplier_SupplierAddress_Address_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierAddress_Address_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierAddress_Address_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddSupplier_SupplierAddress_Line1_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierAddress_Line1_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierAddress_Line1_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddSupplier_SupplierAddress_Line2_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierAddress_Line2_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierAddress_Line2_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddSupplier_SupplierAddress_ZipCode_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierAddress_ZipCode_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierAddress_ZipCode_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddSupplier_SupplierAddress_City_TextBox.GotFocus += TextBox_GotFocus;
            AddSupplier_SupplierAddress_City_TextBox.LostFocus += TextBox_LostFocus;
            AddSupplier_SupplierAddress_City_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            saveUpdateSupplierButton = new Button();
            saveUpdateSupplierButton.Click += SaveUpdateSupplier_Click;
            saveUpdateSupplierNewButton = new Button();
            saveUpdateSupplierNewButton.Click += SaveUpdateSupplierNew_Click;

            #endregion Suppliers Tabs

            #region Articles Tabs

            ListArticles_AddNew_Button.Click += Articles_Add_Menu_Button_Click;
            ListArticles_Reload_Button.Click += ListArticles_Reload_Button_Click;
            ListArticles_ScrollViewer.ScrollChanged += ListArticles_ScrollViewer_ScrollChanged;
            ArticleListItem_Action_Button_OLD.Click += ArticleListItem_Action_Button_Click;
            ArticleListItem_Action_Button.MouseLeftButtonUp += ArticleListItem_Action_Button_Click;
            ListArticles_Search_TextBox.KeyDown += ListArticles_Search_TextBox_KeyDown;
            ListArticles_Search_Button.Click += ListArticles_Search_Button_Click;

            AddArticle_ArticleNumber_TextBox.GotFocus += TextBox_GotFocus;
            AddArticle_ArticleNumber_TextBox.LostFocus += TextBox_LostFocus;
            AddArticle_ArticleNumber_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddArticle_ArticleName_TextBox.GotFocus += TextBox_GotFocus;
            AddArticle_ArticleName_TextBox.LostFocus += TextBox_LostFocus;
            AddArticle_ArticleName_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddArticle_ArticleAccount_ComboBox.SelectionChanged += AddArticleAccount_ComboBox_SelectionChanged;
            AddArticle_ArticleAccount_ComboBox.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(AddArticle_Account_ComboBox_KeyUp));
            AddArticle_ArticleAccountNumber_TextBox.TextChanged += AddArticle_AccountNumber_TextBox_TextChanged;
            AddArticle_ArticleAccountNumber_TextBox.LostFocus += AddArticle_AccountNumber_TextBox_LostFocus;
            AddArticle_ArticleAccountNumber_TextBox.GotFocus += AddArticle_AccountNumber_TextBox_GotFocus;
            AddArticle_ArticleAccountTitle_TextBox.LostFocus += AddArticle_AccountTitle_TextBox_LostFocus;
            AddArticle_ArticleAccountTitle_TextBox.TextChanged += AddArticle_AccountTitle_TextBox_TextChanged;
            AddArticle_ArticleAccount_AccountOverlay.MouseLeftButtonUp += AddArticle_AccountOverlay_MouseLeftButtonUp;
            AddArticle_ArticleAccount_AccountDescriptionOverlay.MouseLeftButtonUp += AddArticle_AccountDescriptionOverlay_MouseLeftButtonUp;
            AddArticle_ArticleVAT_ComboBox.SelectionChanged += AddArticle_ArticleVat_SelectionChange;
            AddArticle_ArticleVAT_Label.MouseLeftButtonUp += ComboBoxPlaceHolder_MouseUp;
            AddArticle_ArticleUnit_ComboBox.SelectionChanged += ComboBox_SelectionChange;
            AddArticle_ArticleUnit_Label.MouseLeftButtonUp += ComboBoxPlaceHolder_MouseUp;
            AddArticle_ArticleDescription_TextBox.GotFocus += TextBox_GotFocus;
            AddArticle_ArticleDescription_TextBox.LostFocus += TextBox_LostFocus;
            AddArticle_ArticleDescription_Label.MouseLeftButtonUp += TextBoxPlaceHolder_MouseUp;
            AddArticle_ArticlePrice_Price1_TextBox.TextChanged += AddArticle_ArticlePrice_TextChanged;
            AddArticle_ArticlePrice_Price2_TextBox.TextChanged += AddArticle_ArticlePrice_TextChanged;
            saveUpdateArticleButton = new Button();
            saveUpdateArticleButton.Click += SaveUpdateArticle_Click;
            saveUpdateArticleNewButton = new Button();
            saveUpdateArticleNewButton.Click += SaveUpdateArticleNew_Click;

            #endregion Articles Tabs

            #region Popups

            ViewBlocker.AddHandler(Mouse.MouseUpEvent, new MouseButtonEventHandler(ViewBlocker_MouseUp));

            ListVouchers_ShowVoucher_Button.Click += ListVouchers_ShowVoucher_Button_Click;
            ListVouchers_VoucherActions_History_Button.Click += ListVouchers_ShowVoucherInformation_Button_Click;
            ListVouchers_VoucherActions_PDF_Button.Click += ListVouchers_DownloadVoucherPDF_Button_Click;
            ListVouchers_VoucherActions_Cancel_Button.Click += ListVouchers_VoucherActions_Cancel_Button_Click;

            ListCustomers_CustomerActions_Button.Click += ListCustomers_CustomerActions_Edit_Button_Click;
            ListCustomers_CustomerActions_Cancel_Button.Click += ListCustomers_CustomerActions_Cancel_Button_Click;

            ListSuppliers_SupplierActions_Button.Click += ListSuppliers_SupplierActions_Edit_Button_Click;
            ListSuppliers_SupplierActions_Cancel_Button.Click += ListSuppliers_SupplierActions_Cancel_Button_Click;

            ListArticles_ArticleActions_Button.Click += ListArticles_ArticleActions_Edit_Button_Click;
            ListArticles_ArticleActions_Cancel_Button.Click += ListArticles_ArticleActions_Cancel_Button_Click;

            ListInvoicesOut_InvoiceActions_EditButton.Click += ListInvoicesOut_InvoiceActions_EditInvoice_Button_Click;
            ListInvoicesOut_InvoiceActions_DetailsButton.Click += ListInvoicesOut_InvoiceActions_ViewDetails_Button_Click;
            ListInvoicesOut_InvoiceActions_History_Button.Click += ListInvoicesOut_InvoiceActions_ShowInvoiceInformation_Button_Click;
            ListInvoicesOut_InvoiceActions_Customer_Button.Click += ListInvoicesOut_InvoiceActions_EditCustomer_Button_Click;
            ListInvoicesOut_InvoiceActions_PDFWeb_Button.Click += ListInvoicesOut_InvoiceActions_ViewInvoiceWeb_Button_Click;
            ListInvoicesOut_InvoiceActions_PDFView_Button.Click += ListInvoicesOut_InvoiceActions_ViewInvoicePDF_Button_Click;
            ListInvoicesOut_InvoiceActions_PDFDownload_Button.Click += ListInvoicesOut_DownloadSentInvoicePDF_Button_Click;
            ListInvoicesOut_InvoiceActions_Cancel_Button.Click += ListInvoicesOut_InvoiceActions_Cancel_Button_Click;

            NewInvoice_InvoiceDetails_OK_Button.Click += NewInvoice_InvoiceDetails_OK_Button_Click;
            invoiceDetailsCloseButton = new Button();
            invoiceDetailsCloseButton.Click += ListInvoice_InvoiceDetails_Popup_Close_Button_Click;

            SearchItemTemplate.MouseUp += GenericSearchItem_MouseUp;
            SearchItem_Name_Label.MouseEnter += SearchItem_Name_Label_MouseEnter;
            SearchItem_Name_Label.MouseLeave += SearchItem_Name_Label_MouseLeave;
            GenericSearchPopup_Cancel_Button.Click += GenericSearchPopup_Cancel_Button_Click;

            InvoiceOut_ConfirmEmailPopup_Cancel_Button.Click += InvoiceOut_ConfirmEmailPopup_Cancel_Button_Click;
            InvoiceOut_ConfirmEmailPopup_Send_Button.Click += InvoiceOut_ConfirmEmailPopup_Send_Button_Click;
            InvoiceOut_ConfirmPostenPopup_Cancel_Button.Click += InvoiceOut_ConfirmPostenPopup_Cancel_Button_Click;
            InvoiceOut_ConfirmPostenPopup_Send_Button.Click += InvoiceOut_ConfirmPostenPopup_Send_Button_Click;
            InvoiceOut_ConfirmInternalCompanyPopup_Listbox.SelectionChanged += InvoiceOut_ConfirmInternalCompanyPopup_Listbox_SelectionChanged;
            InvoiceOut_ConfirmInternalCompanyPopup_Cancel_Button.Click += InvoiceOut_ConfirmInternalCompanyPopup_Cancel_Button_Click;
            InvoiceOut_ConfirmInternalCompanyPopup_Send_Button.Click += InvoiceOut_ConfirmInternalCompanyPopup_Send_Button_Click;

            LargeContactPopup_Save_Button.Click += LargeContactPopup_Save_Button_Click;
            SmallContactPopup_Save_Button.Click += SmallContactPopup_Save_Button_Click;

            InvoiceOut_ArticleDetailPopup_Quantity_TextBox.TextChanged += InvoiceOut_ArticleDetailPopup_Quantity_TextBox_TextChanged;
            InvoiceOut_ArticleDetailPopup_Price_TextBox.TextChanged += InvoiceOut_ArticleDetailPopup_Price_TextBox_TextChanged;
            InvoiceOut_ArticleDetailPopup_PriceTax_TextBox.TextChanged += InvoiceOut_ArticleDetailPopup_PriceTax_TextBox_TextChanged;
            InvoiceOut_ArticleDetailPopup_Discount_TextBox.TextChanged += InvoiceOut_ArticleDetailPopup_Discount_TextBox_TextChanged;
            InvoiceOut_ArticleDetailPopup_Remove_Button.Click += InvoiceOut_ArticleDetailPopup_Remove_Button_Click;
            InvoiceOut_ArticleDetailPopup_Save_Button.Click += InvoiceOut_ArticleDetailPopup_Save_Button_Click;

            ListInvoicesIn_InvoiceActions_EditButton.Click += ListVouchers_ShowVoucher_Button_Click;
            ListInvoicesIn_InvoiceActions_DetailsButton.Click += ListInvoicesIn_InvoiceActions_ViewDetails_Button_Click;
            ListInvoicesIn_InvoiceActions_History_Button.Click += ListInvoicesIn_InvoiceActions_ShowInvoiceInformation_Button_Click;
            ListInvoicesIn_InvoiceActions_Supplier_Button.Click += ListInvoicesIn_InvoiceActions_EditSupplier_Button_Click;
            ListInvoicesIn_InvoiceActions_PDFWeb_Button.Click += ListInvoicesIn_InvoiceActions_ViewInvoiceWeb_Button_Click;
            ListInvoicesIn_InvoiceActions_Cancel_Button.Click += ListInvoicesIn_InvoiceActions_Cancel_Button_Click;

            FileManager_Popup_Filler_Label.MouseDoubleClick += FileManager_Popup_Filler_Label_MouseDoubleClick;
            FileManager_Popup_Row_ViewFile_Image.MouseEnter += FileManager_Popup_Row_ViewFile_Image_MouseEnter;
            FileManager_Popup_Row_ViewFile_Image.MouseLeftButtonUp += FileManager_Popup_Row_ViewFile_Image_MouseLeftButtonUp;
            FileManager_Popup_ChooseFile_Button.Click += FileManager_Popup_ChooseFile_Button_Click;
            FileManager_Popup_FromComputer_Button.Click += FileManager_Popup_FromComputer_Button_Click;
            FileManager_Popup_Cancel_Button.Click += FileManager_Popup_Cancel_Button_Click;
            FileManager_Popup_Search_TextBox.KeyUp += FileManager_Popup_Search_TextBox_KeyUp;

            Standard_Accounts_Popup_Search_TextBox.KeyUp += StandardAccounts_Popup_Search_TextBox_KeyUp;
            Standard_Accounts_Popup_ChooseAccount_Button.Click += StandardAccounts_Popup_ChooseAccount_Button_Click;
            Standard_Accounts_Popup_Cancel_Button.Click += FileManager_Popup_Cancel_Button_Click;

            standardInfoCloseButton = new Button();
            standardInfoCloseButton.Click += Standard_Info_Popup_Close_Button_Click;

            #endregion Popups

            BuildView();
        }
    }
}
