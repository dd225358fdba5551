/*
 * Lets the user choose a company from the session's list, then either reopens the existing main
 * window or clears cached data and starts the loader for the new company. The constructor used
 * decides what closing without a choice does: without a main window the user is sent back to
 * login, and with one the main window is shown again. mySelectingCompanyFlag, set once a choice
 * succeeds, keeps that closing logic from opening a second window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obdalix.Handlers;
using Obdalix.Utilities;
using RenlaNia;
using RenlaNia.ResponseObjects;

namespace Obdalix.Windows.SelectCompany
{
    /// <summary>
    /// Interaction logic for SelectCompanyWindow.xaml
    /// </summary>
    public partial class SelectCompanyWindow : Window
    {
        public bool myIsLoggingOutFlag { get; set; }
        private MainWindow myMainWindow;
        private bool mySelectingCompanyFlag { get; set; }

        /// <summary>
        /// Step count handed to the loader when the company changes.
        /// </summary>
        private int NUMBER_OF_LOADING_ITEMS = 10;

        public SelectCompanyWindow()
        {
            Initialize();
        }

        public SelectCompanyWindow(MainWindow aMainWindow)
        {
            myMainWindow = aMainWindow;
            Initialize(false);
        }
        /// <summary>
        /// Runs on every close, including Cancel. A main window that is shutting down is not shown
        /// again, and when there is no main window a new one is created and shown.
        /// </summary>
        void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (!mySelectingCompanyFlag)
            {
                if (!myIsLoggingOutFlag)
                {
                    if (myMainWindow == null || !myMainWindow.myShuttingDownFlag)
                    {
                        if (myMainWindow == null)
                        {
                            myMainWindow = new MainWindow();    
                        }
                        myMainWindow.Show();
                    }
                }
                else
                {
                    new LoginWindow(true).Show();
                    return;
                }
            }
        }

        private void Initialize(bool aIsLoggingOutFlag = true)
        {
            myIsLoggingOutFlag = aIsLoggingOutFlag;
            mySelectingCompanyFlag = false;
            this.InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            foreach (CompanyResponse company in CurrentSession.myCompanies)
            {
                Companies_ListBox.Items.Add(company);
            }

            Companies_ListBox.Focus();
            Companies_ListBox.SelectedIndex = 0;

            this.Closing += new CancelEventHandler(OnWindowClosing);
        }

        /// <summary>
        /// ViewBlocker covers the window while the choice is processed and is hidden again only on
        /// failure, because on success the window is replaced. Companies are compared by reference,
        /// and picking the current company again skips CurrentSession.SelectCompany.
        /// </summary>
        private void SelectCompany()
        {
            ViewBlocker.Visibility = Visibility.Visible;

            CompanyResponse tempSelectedItem = Companies_ListBox.SelectedItem as CompanyResponse;
            Boolean tempSelectedCompanyChanged = false;
            Boolean tempResult = false;

            if (CurrentSession.myCurrentCompany != tempSelectedItem)
            {
                tempResult = CurrentSession.SelectCompany(tempSelectedItem);
                tempSelectedCompanyChanged = true;
            }
            else
            {
                tempResult = true;
            }

            if (!tempResult)
            {
                ViewBlocker.Visibility = Visibility.Hidden;
                return;
            }
            mySelectingCompanyFlag = true;

            // A new company, or no main window yet, means cached handler data is stale or absent,
            // so it is cleared and the loader is started with this window as the one to close; one
            // progress step is added at once.
            if (tempSelectedCompanyChanged || myMainWindow == null)
            {
                ClearData();  

                CurrentSession.StartLoader(NUMBER_OF_LOADING_ITEMS, this.myMainWindow, this);
                CurrentSession.myLoadingWindow.AddProgressStep();
                return;
            }

            // Reached only when the company is unchanged and a main window exists, so that window
            // is reused without reloading.
            if (myMainWindow != null)
            {
                myMainWindow.Show();
                this.Close();
            }
        }

        private void ClearData()
        {
            BookKeepingHandler.Clear();
            InvoiceHandler.Clear();
            RegisterHandler.Clear();
            FileSystemHandler.Clear();
        }

        private void APIError(APIResponse<object> response)
        {

        }

        #region event_handler

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ChooseCompany_Button_Click(object sender, RoutedEventArgs e)
        {
            SelectCompany();
        } 

        #endregion

        /// <summary>
        /// Pressing Enter in the list acts like the choose button.
        /// </summary>
        private void Companies_ListBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                SelectCompany();
            }
        }
    }
}
