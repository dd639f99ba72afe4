/*
 * Lets the user pick a lead source (Excel, Outlook, Yahoo! or Gmail) on an import page and loads
 * the chosen leads into the shared ImportLeadsWPFViewModel.Instance.Leads collection. The
 * radio-button handlers show or hide help text and enable or disable the parent screen's continue
 * button. The Outlook handler fills the address-book combo box the first time Outlook is checked.
 * GetLeads reports whether the wizard may leave this page: Excel and Outlook load at once, while
 * Yahoo and Gmail run a sign-in dialog and then a background download whose completion handler
 * moves the parent screen to the edit page. SetUpLeadsScreen must be set before any handler that
 * uses continueButton without a null check runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using SetUp.Utils;
using SetUp.Windows.ImportContacts;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using SetUp.ViewModel;
using LeadCenter.Model;
using System.Collections.ObjectModel;

namespace SetUp.Windows.ImportLeads
{
    public partial class ChooseLeads : UserControl
    {

        /// <summary>
        /// Parent screen, used by the Yahoo and Gmail completion handlers to switch to the edit
        /// page.
        /// </summary>
        private SetUpLeads mainLeadsScreen;
        /// <summary>
        /// Cached from the parent screen in the SetUpLeadsScreen setter; it stays null until that
        /// setter runs.
        /// </summary>
        private Button continueButton;
        public SetUpLeads SetUpLeadsScreen
        {
            set
            {
                mainLeadsScreen = value;
                // Reads continueButton from the screen just assigned, so assigning null here
                // throws.
                continueButton = mainLeadsScreen.continueButton;
            }
        }
        /// <summary>
        /// Outlook address-book names; an empty list makes outlookExcel_Checked load them from
        /// Outlook, and later checks reuse what was loaded.
        /// </summary>
        private List<string> _ContactFolderCollection = new List<string>();
        public List<string> ContactFolderCollection
        {
            get
            {
                return _ContactFolderCollection;
            }
            set
            {
                _ContactFolderCollection = value;
            }
        }
        private ProxyToQB m_proxyToQB;
        private ProgressMessage progressMessage;

        /// <summary>
        /// Returns false only while Gmail is the checked source; every other state, including none
        /// checked, returns true.
        /// </summary>
        public bool CanAddEmptyRows()
        {
            if (gmailButton.IsChecked == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns false when the chosen source failed and the wizard should stay on this page. For
        /// Yahoo and Gmail, the download runs under a modal progress window and its completion
        /// handler moves to the edit page. With no source checked this also returns true.
        /// </summary>
        public bool GetLeads()
        {
            if (excelButton.IsChecked == true)
            {
                // Clears the old collection before replacing it, so anything still holding the
                // previous instance sees it emptied.
                if (ImportLeadsWPFViewModel.Instance.Leads != null)
                {
                    ImportLeadsWPFViewModel.Instance.Leads.Clear();
                }
                // Excel leaves the shared list as a fresh empty collection and lets the wizard
                // move on.
                ImportLeadsWPFViewModel.Instance.Leads = new ObservableCollection<ImportedLead>();
                return true;
            }
            else if (gmailButton.IsChecked == true)
            {
                return importFromGmail();
            }
            else if (yahooButton.IsChecked == true)
            {
                return importFromYahoo();
            }
            // Reached only when Excel, Gmail and Yahoo are unchecked, since each of those branches
            // returns.
            if (outlookButton.IsChecked == true)
            {
                // With an empty folder selection the shared Leads list is left as it was and the
                // method still returns true.
                if (!String.IsNullOrEmpty(folderComboBox.SelectedValue.ToString()))
                {
                    OutlookUtility outlookInstance = OutlookUtility.GetInstance();
                    // A null instance is treated as Outlook missing: the radio button is unchecked
                    // and the wizard stays on this page.
                    if (outlookInstance == null)
                    {
                        ErrorMessage.Show(SetupWindow.Instance, "Outlook is not installed on this machine");
                        outlookButton.IsChecked = false;
                        return false;
                    }
                    // The selected folder name is passed to the Outlook utility, and its
                    // collection replaces the shared Leads outright.
                    ObservableCollection<ImportedLead> importedLeadsList = outlookInstance.GetLeadItems(folderComboBox.SelectedValue.ToString());
                    ImportLeadsWPFViewModel.Instance.Leads = importedLeadsList;
                }
                return true;
            }
            return true;
        }

        public ChooseLeads()
        {
            m_proxyToQB = new ProxyToQB();
            InitializeComponent();
        }

        void yahooButton_Checked(object sender, RoutedEventArgs e)
        {
            yahooHelpText.Visibility = Visibility.Visible;
            continueButton.IsEnabled = true;
        }

        /// <summary>
        /// Runs in order: connectivity check, authorization link, modal sign-in dialog, then the
        /// download on a worker thread. Each failure before the download shows a message, disables
        /// continue, unchecks Yahoo and returns false.
        /// </summary>
        private bool importFromYahoo()
        {
            if (!InternetConnection.isYahooAccessible())
            {
                ErrorMessage.Show(SetupWindow.Instance, "Unable to connect to Yahoo!. Try opening a browser and logging in to check your connection.");
                continueButton.IsEnabled = false;
                yahooButton.IsChecked = false;
                return false;
            }
            YahooOAuth yahooAuth = new YahooOAuth();
            String authorizationLink = yahooAuth.getAuthorizationLink();
            // A null link from the OAuth helper counts as an authentication failure; the message
            // asks the user to check the system date.
            if (authorizationLink == null)
            {
                ErrorMessage.Show(SetupWindow.Instance, "QuickBooks is unable to authenticate its connection to Yahoo. Please verify your system date is correct then try again.");
                continueButton.IsEnabled = false;
                yahooButton.IsChecked = false;
                return false;
            }
            YahooSignIn yahooSignIn = new YahooSignIn();
            yahooSignIn.Url = authorizationLink;
            // ShowDialog blocks until the sign-in window closes, so VerificationCode is read only
            // after the user is done.
            yahooSignIn.ShowDialog();
            // The progress window is modal, so the download has ended when it closes.
            bool downloadFailed = false;
            if (!string.IsNullOrEmpty(yahooSignIn.VerificationCode))
            {
                yahooAuth.VerificationCode = yahooSignIn.VerificationCode;
                progressMessage = new ProgressMessage();
                progressMessage.ProgressText = "We are downloading contacts from your Yahoo! account";
                // BeginInvoke queues the worker start instead of running it here, so showWindow
                // below is reached first.
                progressMessage.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += (o, e) =>
                    {
                        // Runs on the worker thread and assigns the shared Leads there; an
                        // exception thrown here reaches the completion handler as e.Error.
                        ObservableCollection<ImportedLead> contactsList = yahooAuth.GetLeads();
                        ImportLeadsWPFViewModel.Instance.Leads = contactsList;
                    };

                    bw.RunWorkerCompleted += (o, e) =>
                    {
                        progressMessage.closeWindow(SetupWindow.Instance);
                        // A failed download stays on this page, as the other failures do.
                        if (e.Error != null)
                        {
                            downloadFailed = true;
                            ErrorMessage.Show(SetupWindow.Instance, "Unable to download contacts from Yahoo!. Please try again.");
                            continueButton.IsEnabled = false;
                            return;
                        }
                        // On success the page change happens here, not through GetLeads' return
                        // value.
                        mainLeadsScreen.setActivePage(SetUpLeads.ActivePage.EDIT_LEADS_SCREEN);
                        continueButton.IsEnabled = true;
                    };

                    bw.RunWorkerAsync();
                }));
                progressMessage.showWindow(SetupWindow.Instance);
            }
            else
            {
                ErrorMessage.Show(SetupWindow.Instance, "The authentication to Yahoo! failed. Please try again.");
                continueButton.IsEnabled = false;
                yahooButton.IsChecked = false;
                // Opacity is restored on this path and after the download; the earlier failure
                // paths leave it unchanged.
                SetupWindow.Instance.Opacity = 1;
                return false;
            }
            // Yahoo is unchecked even after a successful download, so coming back to this page
            // requires choosing a source again.
            yahooButton.IsChecked = false;
            SetupWindow.Instance.Opacity = 1;
            return !downloadFailed;
        }

        void yahooButton_Unchecked(object sender, RoutedEventArgs e)
        {
            yahooHelpText.Visibility = Visibility.Hidden;
        }
        void gmailButton_Checked(object sender, RoutedEventArgs e)
        {
            continueButton.IsEnabled = true;
            googleHelpText.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same sequence as importFromYahoo, using the Google helpers and Gmail messages; failures
        /// before the download uncheck Gmail, disable continue and return false.
        /// </summary>
        private bool importFromGmail()
        {
            if (!InternetConnection.isGoogleAccessible())
            {
                ErrorMessage.Show(SetupWindow.Instance, "Unable to connect to Gmail. Try opening a browser and logging in to check your connection.");
                continueButton.IsEnabled = false;
                gmailButton.IsChecked = false;
                return false;
            }
            GoogleOAuth googleAuth = new GoogleOAuth();
            String authorizationLink = googleAuth.getAuthorizationLink();
            if (authorizationLink == null)
            {
                ErrorMessage.Show(SetupWindow.Instance, "QuickBooks is unable to authenticate its connection to Gmail. Please verify your system date is correct then try again.");
                continueButton.IsEnabled = false;
                gmailButton.IsChecked = false;
                return false;
            }
            GoogleSignIn googleSignIn = new GoogleSignIn();
            googleSignIn.Url = authorizationLink;
            // Blocks until the sign-in window closes; an empty VerificationCode means
            // authentication failed.
            googleSignIn.ShowDialog();
            // The progress window is modal, so the download has ended when it closes.
            bool downloadFailed = false;
            if (!string.IsNullOrEmpty(googleSignIn.VerificationCode))
            {
                googleAuth.VerificationCode = googleSignIn.VerificationCode;
                progressMessage = new ProgressMessage();
                progressMessage.ProgressText = "We are downloading contacts from your Gmail account";
                // The worker start is queued at Send priority, and showWindow below runs before
                // it.
                progressMessage.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += (o, e) =>
                    {
                        // Any exception from the download is passed to RunWorkerCompleted as
                        // e.Error instead of being thrown here.
                        ObservableCollection<ImportedLead> contactsList = googleAuth.GetLeads();
                        ImportLeadsWPFViewModel.Instance.Leads = contactsList;
                    };

                    bw.RunWorkerCompleted += (o, e) =>
                    {
                        progressMessage.closeWindow(SetupWindow.Instance);
                        // A failed download stays on this page, as the other failures do.
                        if (e.Error != null)
                        {
                            downloadFailed = true;
                            ErrorMessage.Show(SetupWindow.Instance, "Unable to download contacts from Gmail. Please try again.");
                            continueButton.IsEnabled = false;
                            return;
                        }
                        // Moving to the edit page only from the completion handler keeps the page
                        // change tied to a successful download.
                        mainLeadsScreen.setActivePage(SetUpLeads.ActivePage.EDIT_LEADS_SCREEN);
                        continueButton.IsEnabled = true;
                    };

                    bw.RunWorkerAsync();
                }));
                progressMessage.showWindow(SetupWindow.Instance);
            }
            else
            {
                ErrorMessage.Show(SetupWindow.Instance, "The authentication to GMail failed. Please try again.");
                continueButton.IsEnabled = false;
                gmailButton.IsChecked = false;
                SetupWindow.Instance.Opacity = 1;
                return false;
            }
            // Gmail is unchecked on the success path as well, which also makes CanAddEmptyRows
            // return true again.
            gmailButton.IsChecked = false;
            SetupWindow.Instance.Opacity = 1;
            return !downloadFailed;
        }

        void gmailButton_Unchecked(object sender, RoutedEventArgs e)
        {
            googleHelpText.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shared Checked handler for Excel and Outlook. Excel is tested first and returns, so
        /// Outlook is handled only when Excel is not checked. The null checks let it run before the
        /// named controls or continueButton are set.
        /// </summary>
        private void outlookExcel_Checked(object sender, RoutedEventArgs e)
        {
            if (excelButton != null
                && excelButton.IsChecked == true)
            {
                excelHelpText.Visibility = Visibility.Visible;
                if (continueButton != null)
                {
                    continueButton.IsEnabled = true;
                }
                return;
            }

            if (outlookButton != null
                && outlookButton.IsChecked == true)
            {
                // Folders are loaded only while the list is empty, so Outlook is queried on the
                // first successful check only.
                if (ContactFolderCollection != null
                    && ContactFolderCollection.Count == 0)
                {
                    OutlookUtility outlookInstance = OutlookUtility.GetInstance();
                    if (outlookInstance == null)
                    {
                        ErrorMessage.Show(SetupWindow.Instance, "Outlook is not installed on this machine.");
                        outlookButton.IsChecked = false;
                        return;
                    }
                    // Only the dictionary's string values become combo box items; the folder
                    // objects themselves are not kept here.
                    Dictionary<Redemption.RDOFolder, string> contactFolders = outlookInstance.FolderCollection;
                    if (contactFolders == null || contactFolders.Count == 0)
                    {
                        ErrorMessage.Show(SetupWindow.Instance, "Either outlook is not installed or there are no address books in your outlook profile");
                        outlookButton.IsChecked = false;
                        return;
                    }
                    foreach (string contactFolder in contactFolders.Values)
                    {
                        ContactFolderCollection.Add(contactFolder);
                    }
                    if (folderComboBox != null)
                    {
                        folderComboBox.ItemsSource = ContactFolderCollection;
                        // Selects the first loaded folder, which gives GetLeads a non-empty
                        // selection to read.
                        folderComboBox.SelectedIndex = 0; 
                    }
                }
                // Continue is enabled only when at least one address book was found.
                if (ContactFolderCollection != null
                        && ContactFolderCollection.Count > 0)
                {
                    OutlookAddressBook.Visibility = Visibility.Visible;
                    if (continueButton != null)
                    {
                        continueButton.IsEnabled = true;
                    }
                }
                else
                {
                    // Unlike the branch above, continueButton is not null-checked here.
                    continueButton.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Leaving Outlook hides the address-book picker and disables continue until another source
        /// is checked.
        /// </summary>
        private void outlookButton_Unchecked(object sender, RoutedEventArgs e)
        {
            OutlookAddressBook.Visibility = Visibility.Hidden;
            continueButton.IsEnabled = false;
        }

        /// <summary>
        /// Unchecking Excel only hides its help text and leaves continue as it is.
        /// </summary>
        private void excelButton_Unchecked(object sender, RoutedEventArgs e)
        {
            excelHelpText.Visibility = Visibility.Hidden;
        }
    }
}
