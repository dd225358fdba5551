using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq;
using Microsoft.WindowsAPICodePack.Dialogs;
using TheArtOfDev.HtmlRenderer.WPF;

namespace Obdalix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region globalvariables

        //Handle if the back button es pressed
        private bool myBackButtonPressed;

        //Backgroundworker to do some work on the next window/tab while transitioning
        public BackgroundWorker myBackgroundWorker;



        #region Flags to skip events raised by code changes

        //Support to avoid hadledevent when changes trigger a text_changed in the customer page
        public Boolean MyCurrentCustomerSkipTextChanged;

        //Support to avoid hadledevent when changes trigger a text_changed in the supplier page
        public Boolean MyCurrentSupplierSkipTextChanged;

        //Flag to ignore events while loading a article:
        public Boolean MyCurrentAddArticleSkipEvents;

        #endregion


        //Support to ensure that the first DataPickerText_GotFocus after DataPicker Enabled is ingored.
        private Boolean myNewVoucherDatePickerGotFocus;

        //Support to ensure that the first ComboBoxVoucherSeries_Selected after ComboBox Enabled is ingored.
        private Boolean myNewVoucherVoucherSeriesComboBoxFocus;

        //Support to handle the current change to send of an invoice
        private Button MyCurrentSendTypeButton;

        #region Notification_Support

        /// <summary>
        /// Flag for whether a notification is currently on screen.
        /// </summary>
        private Boolean Is_Showing_Notification;
        /// <summary>
        /// Animation kept in a field so the same instance can be reached again after it starts.
        /// </summary>
        private DoubleAnimation Notification_Stay_Animation;

        #endregion


        #region Generic search state

        /// <summary>
        /// Text box that receives the result of the generic search.
        /// </summary>
        private TextBox myGenericSearchTBTarget;
        private bool myGenericSearchIsComplete;
        /// <summary>
        /// Nullable, so null can mean that no row has been picked, which 0 cannot mean.
        /// </summary>
        private int? myGenericSearchSelectedId;

        #endregion


        #endregion

        /// <summary>
        /// Win32 SetCursorPos moves the mouse pointer to absolute screen coordinates in physical
        /// pixels, not WPF device-independent units, so values from WPF layout may need DPI scaling
        /// first. It returns false when the move fails.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetCursorPos")]
        private static extern bool SetCursorPos(int X, int Y);
    }
}
