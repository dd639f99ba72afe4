/*
 * Runs the setup window as a hub. Most click handlers first report a tracking code through the
 * shared ProxyToQB instance. Each then reveals one embedded task screen (contacts, items, bank
 * accounts) or opens a tutorial video or the start window. The data for those screens lives in the
 * SetUpTasksWPFViewModel singleton, which the handlers fill or adjust before making a screen
 * visible. The most recently constructed window is exposed through the static Instance property.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.XPath;
using System.Security.Cryptography;

using SetUp.Utils;
using SetUp.ViewModel;
using SetUp.Commands;
using SetUp.Windows;
using System.IO;
using System.Xml;

namespace SetUp 
{
    /// <summary>
    /// SetupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupWindow : Window
    {
        private const string kTrackingDomain = "http://tracking.example/";
        private const string kTrackingPage = "setup.html";
        /// <summary>
        /// Format pattern filled by GetTrackingUrl: {0} is the domain, {1} the page, {2} and {3}
        /// the feature and value, with a fixed utm_term appended.
        /// </summary>
        private const string kGoogleAnalyticsUrl = "{0}{1}?utm_source={2}&utm_medium={3}&utm_term=QBSetup";
        private ProxyToQB m_ProxyToQB;
        /// <summary>
        /// Set in Initialize, so Instance returns the most recently constructed window, or null
        /// before any window is built.
        /// </summary>
        private static SetupWindow instance;
        public static SetupWindow Instance
        {
            get { return SetupWindow.instance; }
        }

        private bool isHiddenBrowserBusy = false;
        IList<Uri> _TrackingUriList = new List<Uri>();

        public SetupWindow()
        {
            Initialize();
        }

        /// <summary>
        /// The flag's value is never read; calling this overload is what opens the window on the
        /// leads screen with the bottom tray collapsed. Initialize must run first because
        /// BottomTray and LeadsScreen only exist after InitializeComponent.
        /// </summary>
        public SetupWindow(bool lauchImportLeads)
        {
            Initialize();
            BottomTray.Visibility = Visibility.Collapsed;
            LeadsScreen.Visibility = Visibility.Visible;
            SetUp.ViewModel.ImportLeadsWPFViewModel.Instance.RaiseLoadData();
        }

        private void Initialize()
        {
            instance = this;
            m_ProxyToQB = new ProxyToQB();
            InitializeComponent();
            // getData runs after InitializeComponent, once the window's named elements exist.
            m_ProxyToQB.getData();
            this.Unloaded += new RoutedEventHandler(SetupWindow_UnLoaded);
        }

        private void SetupWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void SetupWindow_UnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself on its first run, so it handles Unloaded at most once per
            // window.
            this.Unloaded -= new RoutedEventHandler(SetupWindow_UnLoaded);
        }

        public void showModalDialog(Window modelWin)
        {
            // The owner is dimmed to 30% opacity while ShowDialog blocks, and is restored to full
            // opacity only when ShowDialog returns after the dialog closes.
            this.Opacity = 0.3;
            modelWin.Owner = this;
            modelWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            modelWin.ShowDialog();
            this.Opacity = 1.0;
        }

        private string GetTrackingUrl(string feature, string value)
        {
            // Example: feature "A" and value "B" give kTrackingDomain followed by
            // "setup.html?utm_source=A&utm_medium=B&utm_term=QBSetup".
            return string.Format(kGoogleAnalyticsUrl, kTrackingDomain, kTrackingPage, feature, value);
        }

        private void StartWorkingNavigate(object sender, RoutedEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.StartWorkLinkClick);
            // The window is closed before the start window is launched. Image_MouseLeftButtonDown
            // does the same without a tracking event.
            this.Close();
            m_ProxyToQB.LaunchStartWorksWin();
        }

        private void addContactsButton_Click(object sender, RoutedEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.AddPeopleLinkClick);
            this.ContactsScreen.Visibility = Visibility.Visible;

        }

        private void addItemsButton_Click(object sender, RoutedEventArgs e)
        {

            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.AddItemsLinkClick);
            XPathDocument doc;
            XPathNavigator nav;
            XPathNodeIterator Company;
            // Reads the inventory flag from the item XML held by the view model. A value of "0"
            // hides the inventory radio button and any other value shows it, before the items
            // screen is revealed.
            TextReader reader = new StringReader(SetUpTasksWPFViewModel.Instance.qbItemsXML);
            XmlReader xmlreader = XmlReader.Create(reader);
        

            doc = new XPathDocument(xmlreader);
            nav = doc.CreateNavigator();
            //Process all Company Level Data
            Company = nav.Select("QBItems/QBInventoryIsOn");
            // MoveNext positions the iterator on the first QBInventoryIsOn match; Company.Current
            // is read only after that call.
            Company.MoveNext();
            XPathNodeIterator CompInfo = Company.Current.SelectChildren(XPathNodeType.Element);
            string NodeName = CompInfo.Current.Name;
            string NodeValue = CompInfo.Current.Value;
            if (NodeValue == "0")
            {
                SetUpTasksWPFViewModel.Instance.ShowInventoryRadioButton = false;
            }
            else
            {
                SetUpTasksWPFViewModel.Instance.ShowInventoryRadioButton = true;
            }
            this.ItemsScreen.Visibility = Visibility.Visible;
        }

        private void addAccountsButton_Click(object sender, RoutedEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.AddBankAcctsLinkClick);
            //This preloads list with 5 empty accounts
            SetUpTasksWPFViewModel.Instance.Accounts.Clear();
            // Because the list was just cleared, the screen opens with exactly five blank rows
            // whatever was entered before.
            for (int i =0; i<5; i++)
            {
                Account account = new Account();
                SetUpTasksWPFViewModel.Instance.Accounts.Add(account);
            }
            AccountsScreen.Visibility = Visibility.Visible;
            AccountsScreen.SetFocusToFirstCell();  //19053 Business Issues: Usability: When the user expands the Bank Accounts, help the user enter the bank accounts faster

        }

        private void enterExpensesButton_MouseClicked(object sender, MouseButtonEventArgs e)
        {
            // Only ClickCount 1 raises the Expenses command, so the second press of a double click
            // (ClickCount 2) does not raise it again.
            if (e.ClickCount == 1)//single click event
            {
                SetUpTasksWPFViewModel.Instance.RaiseCommandExecuted(this, CommandKind.Expenses);
            }
        }

        private void Page_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Page_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        #region Esc key handler

        private void Window_OnKeyDwon(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                // Setting DialogResult is only allowed when the window was opened with ShowDialog;
                // otherwise WPF throws InvalidOperationException.
                this.DialogResult = false;
                this.Close();
            }
        }

        #endregion Esc key handler

        #region Video Functions

        /// <summary>
        /// The hand cursor set here is reset to the arrow by videoPanel_MouseLeave.
        /// </summary>
        private void videoPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void videoPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Each video handler follows one pattern: it reports its own tracking code, then shows the
        /// tutorial through Video.Show with this window as owner.
        /// </summary>
        private void overviewVideo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.SeeHowEasyLinkClick);
            Video videoWin = Video.Show(this, "http://videos.example/tutorial_setup_how_to", "Setting up QuickBooks");
            videoWin.closeWindow();
        }
        private void contactVideo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.SeeHowAddPeopleVideoLinkClick);
            Video videoWin = Video.Show(this, "http://videos.example/tutorial_setup_add_contacts", "Adding people you do business with");
            videoWin.closeWindow();
        }
        private void itemsVideo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.SeeHowAddItemsVideoLinkClick);
            Video videoWin = Video.Show(this, "http://videos.example/tutorial_setup_add_items", "Adding products and services");
            videoWin.closeWindow();
        }
        private void bankVideo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.SeeHowAddBanksAcctsVideoLinkClick);
            Video videoWin = Video.Show(this, "http://videos.example/tutorial_setup_add_bank_accts", "Adding bank accounts");
            videoWin.closeWindow();
        }

        #endregion Video Functions

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
            m_ProxyToQB.LaunchStartWorksWin();
        }
    }
}
