using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SetUp.ViewModel;


namespace SetUp.Windows
{
    public partial class SetUpAccounts : UserControl
    {
        private UserControl currentActivePage;
        private Utils.ProxyToQB m_proxyToQB;

        public enum ActivePage
        {
            IMPORT_SCREEN = 1,
            ORDER_CHECKS_SCREEN = 2,
        }

        public SetUpAccounts()
        {
            InitializeComponent();

            // The back-references are set before the first setActivePage, so both child screens
            // can reach this control from the start.
            AddAccountsScreen.AccountsScreen = this;
            OrderChecksScreen.AccountsScreen = this;

            // currentActivePage is still null here, so nothing is collapsed. OrderChecksScreen is
            // already collapsed by the markup.
            setActivePage(ActivePage.IMPORT_SCREEN);

            m_proxyToQB = new Utils.ProxyToQB();
        }

        private void Save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        // set the focus to the first account name cell
        public void SetFocusToFirstCell()
        {
            AddAccountsScreen.SetFocusToFirstCell();
        }
        private void cancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            m_proxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.AddBankAcctCancel);
            // Bad rows are cleared so the next time the dialog opens, no stale rows are marked
            // invalid.
            SetUpTasksWPFViewModel.Instance.ClearBadAccountCellList();
            // The import screen is reset first so that reopening the dialog starts there rather
            // than on the order cheques screen.
            setActivePage(ActivePage.IMPORT_SCREEN);
            // close the AddBankAccounts dialog
            this.Visibility = Visibility.Collapsed; // user control that covers the whole window
            // Multi-paste is switched back on when the dialog closes. Continue does the same from
            // the order cheques screen.
            SetUpTasksWPFViewModel.Instance.AllowMPaste = true;
            return;
        }

        public void setActivePage(ActivePage activepage)
        {
            // Only the page last shown is collapsed, so exactly one child screen is visible after
            // each call.
            if (currentActivePage != null)
                currentActivePage.Visibility = Visibility.Collapsed;

            if (activepage == ActivePage.IMPORT_SCREEN)
            {
                this.AddAccountsScreen.Visibility = Visibility.Visible;
                currentActivePage = AddAccountsScreen;
            }
            else if (activepage == ActivePage.ORDER_CHECKS_SCREEN)
            {
                this.OrderChecksScreen.Visibility = Visibility.Visible;
                currentActivePage = OrderChecksScreen;
            }
        }

        // If this is called when the import screen is the active screen we save the
        // settings, display the results message and show the regular setup page (i.e. the
        // tasks page)

        // If this is clicked when the order checks screen shows, we are saving whether
        // the user wants another reminder or not.  Go ahead and close the page.
        private void continueButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            m_proxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.AddBankAcctContinue);
            if (currentActivePage == AddAccountsScreen)
            {
                // Check and Save Settings
                bool saveSuccess = AddAccountsScreen.SaveAccounts();
                // Give the summary report
                SetUpTasksWPFViewModel.Instance.RaiseLoadData();
                if (saveSuccess)
                    setActivePage(ActivePage.ORDER_CHECKS_SCREEN);
            }
            else if (currentActivePage == OrderChecksScreen)
            {
                // there is a caption that appears on the first screen after we have processed all the accounts being added
                // a report about the adding of accounts
                setActivePage(ActivePage.IMPORT_SCREEN);
                // close the AddBankAccounts dialog
                this.Visibility = Visibility.Collapsed; // user control that covers the whole window
                SetUpTasksWPFViewModel.Instance.AllowMPaste = true;

                // The reminder is set only when the user asked for it. Either way, the choice is
                // tracked after the dialog has closed.
                if (OrderChecksScreen.RemindMeLater)
                {
                    m_proxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.AddBankAcctOrderChecksRemindMe);
                    m_proxyToQB.SetChecksReminder();
                }
                else
                {
                    m_proxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.AddBankAcctOrderChecksNotNow);
                }
            }
        }

        private void cancelButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // when a cell is in the edit mode and user clicks left mouse button on the "cancel" button, 
            // the cell value doesn't reset to its original value.
            // so we have to call cell.RollbackEdit() on the cancel button's PreviewMouseLeftButtonDown event
            if (AddAccountsScreen.Visibility == Visibility.Visible)
            {
                // This runs in the preview handler so the edit is rolled back before Click hides
                // the control.
                AddAccountsScreen.AccountDataGrid.CancelEdit();
            }
        }

        private void cancelButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space activates a focused button, so the edit is also rolled back on that key path.
            // Other keys do not trigger it.
            if ((Key.Space == e.Key) && (AddAccountsScreen.Visibility == Visibility.Visible))
            {
                AddAccountsScreen.AccountDataGrid.CancelEdit();
            }
        }
    }
}
