/*
 * Presents the cheque-ordering step: the button logs a tracking event and opens the ordering web
 * page in Internet Explorer, and RemindMeLater reports the checkbox state to the owner.
 */
using System.Windows;
using System.Windows.Controls;
using SetUp.Utils;
using System.Windows.Threading;
using SetUp.Resources;

namespace SetUp.Windows.ImportAccounts
{
    /// <summary>
    /// Interaction logic for OrderChecks.xaml
    /// </summary>
    public partial class OrderChecks : UserControl
    {
        private readonly ProxyToQB m_proxyToQB;
        
        public OrderChecks()
        {
            m_proxyToQB = new ProxyToQB();
            this.InitializeComponent();
        }

        private void orderOnline_Click(object sender, RoutedEventArgs e)
        {
            m_proxyToQB.TrackFormObjEvent(Constants.TrackingCode.AddBankAcctOrderNow);
            System.Diagnostics.Process.Start("IExplore.exe", "http://redirects.vendor.example/quickbooks/uk/ordercheques");
        }

        private SetUpAccounts mainAccountsScreen;
        public SetUpAccounts AccountsScreen
        {
            set { this.mainAccountsScreen = value; }
        }

        public bool RemindMeLater
        {
            get
            {
                // IsChecked is a nullable bool; an unchecked box and an indeterminate (null) box
                // both yield false, and only a definite check yields true.
                bool? remindMe = remindMeLater.IsChecked;
                if ((remindMe == true) && remindMe.HasValue)
                    return true;
                return false;
            }
        }
    }
}
