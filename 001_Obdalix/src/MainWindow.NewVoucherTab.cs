using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenlaNia;
using Obdalix.Handlers;
using Obdalix.Windows.Main.Tabs;
using Obdalix.Utilities;
using RenlaNia.ResponseObjects;

namespace Obdalix
{
    public partial class MainWindow
    {
        private Dictionary<string,object> myTransactionRowElementNames { get; set; }
        private TextBox myLastSelectedTB { get; set; }
        private bool myStopFromTabbing { get; set; }
       
        private async void InitializeNewVoucherTab(int id=0)
        {
            this.ShowLoader(true, "Vänta...");

            await Obdalix.Windows.Main.Tabs.NewVoucherTab.InitializeAddVoucherTab(this.NewVoucher_ContentGrid, this.NewVoucher_Titel_Label, id);
            // Rebuilt on every initialisation so nothing carries over from an earlier voucher.
            this.myTransactionRowElementNames = new Dictionary<string, object>();
            this.myTransactionRowElementNames.Add("AccountNumber_TextBox", new TextBox());
            this.myStopFromTabbing = false;

            // Set events
            foreach (Grid transactionRow in Obdalix.Windows.Main.Tabs.NewVoucherTab.myTransactionRowsGrids)
            {
                this.NewVoucherTab_SetTransactionGridEvents(transactionRow);
            }

            // The voucher fields are editable only when a new voucher is being created, not when
            // one is being updated.
            this.NewVoucher_EnableVoucherFields(!NewVoucherTab.myIsUpdataingVoucher);
            // The balance is checked once on load, so a loaded voucher shows its debit/credit
            // state straight away.
            this.CheckTransactionBalance(Obdalix.Windows.Main.Tabs.NewVoucherTab.CalculateTotalDebetCredit());
            this.ShowLoader(false);
        }
    }
}
