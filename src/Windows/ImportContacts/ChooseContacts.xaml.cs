/*
 * Lets the user pick where contacts come from (Excel or manual entry, Gmail, Yahoo!, or an Outlook
 * address book) and loads them into the shared SetUpTasksWPFViewModel.Instance.Contacts
 * collection. The radio-button Checked and Unchecked handlers show help text and enable or disable
 * a Continue button that belongs to the parent SetUpContacts screen, so SetUpContactsScreen has to
 * be assigned before those handlers use it. GetContacts is the entry point: it records a tracking
 * event and then branches on whichever button is checked. The Gmail and Yahoo! paths follow the
 * same steps: a connectivity check, an authorization link, a sign-in window that returns a
 * verification code, and then a BackgroundWorker download behind a progress window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.Windows.Threading;

using SetUp.ViewModel;
using SetUp.Utils;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using Redemption;

namespace SetUp.Windows.ImportContacts
{
    public partial class ChooseContacts : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Parent screen; a successful Gmail or Yahoo! download uses it to switch to the
        /// edit-contacts page.
        /// </summary>
        private SetUpContacts mainContactsScreen;
        /// <summary>
        /// Wire up the main setup screen for this control
        /// </summary>
        public SetUpContacts SetUpContactsScreen
        {
            // Write-only: stores the parent and takes its Continue button, so every handler here
            // enables and disables the parent's button directly.
            set
            {
                mainContactsScreen = value;
                continueButton = mainContactsScreen.continueButton;
            }
        }

        /// <summary>
        /// Null until SetUpContactsScreen is set, which is why outlookExcel_Checked checks it
        /// before use.
        /// </summary>
        private Button continueButton;

        /// <summary>
        /// Outlook folder names shown in folderComboBox. They are filled on the first successful
        /// Outlook check, and a non-zero count stops later checks from querying Outlook again.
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

        /// <summary>
        /// Returns true if we should add 10 empty rows to the grid after contacts are retrieved
        /// </summary>
        public bool CanAddEmptyRows()
        {
            // Only the Gmail source suppresses the empty rows; Excel, Yahoo!, Outlook and having
            // no button checked all return true.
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
        /// Used here only to record which source was chosen, through TrackFormObjEvent.
        /// </summary>
        SetUp.Utils.ProxyToQB m_proxyToQB;
        /// <summary>
        /// Progress window for the current Gmail or Yahoo! download, which the worker's completion
        /// handler closes.
        /// </summary>
        private ProgressMessage progressMessage;
        public ChooseContacts()
        {
            m_proxyToQB = new SetUp.Utils.ProxyToQB();
            InitializeComponent();
        }

        /// <summary>
        /// Call this to kick off the contact retrieval.  Do any validation 
        /// necessary in this method.  Return true if the contacts have been 
        /// retrieved - else return false;
        /// </summary>
        public bool GetContacts()
        {
            // import from excel was selected - return true right away.
            if (excelButton.IsChecked == true)
            {
                m_proxyToQB.TrackFormObjEvent(SetUp.Utils.Constants.TrackingCode.ImportContactsFromExcelOrManual);
                // Excel or manual entry starts from a new empty collection, so the next page does
                // not show contacts left over from an earlier import.
                SetUpTasksWPFViewModel.Instance.Contacts = new ObservableCollection<Contact>();
                return true;
            } // import from gmail clicked
            else if (gmailButton.IsChecked == true)
            {
                m_proxyToQB.TrackFormObjEvent(SetUp.Utils.Constants.TrackingCode.ImportContactsFromGmail);
                // Gmail and Yahoo! return false when the connection check, sign-in or download
                // fails, which leaves the user on this page.
                return importFromGmail();               
            } // user wants to import from yahoo!
            else if (yahooButton.IsChecked == true)
            {
                m_proxyToQB.TrackFormObjEvent(SetUp.Utils.Constants.TrackingCode.ImportContactsFromYahoo);
                return importFromYahoo();                
            } // they checked import from outlook
            else if (outlookButton.IsChecked == true)
            {
                m_proxyToQB.TrackFormObjEvent(SetUp.Utils.Constants.TrackingCode.ImportContactsFromOutlook);

                // An empty folder name skips the load but still returns true, so Contacts keeps
                // whatever it held before.
                if (!string.IsNullOrEmpty(folderComboBox.SelectedValue.ToString()))
                {
                    OutlookUtility util = OutlookUtility.GetInstance();
                    // A null instance is taken to mean Outlook is missing. Unchecking the button
                    // runs outlookButton_Unchecked, which hides the folder list and disables
                    // Continue.
                    if (util == null)
                    {
                        ErrorMessage.Show(SetupWindow.Instance, "Outlook is not installed on this machine");
                        outlookButton.IsChecked = false;
                        return false;
                    }

                    // Reads the contacts synchronously on the UI thread from the folder named by
                    // the combo box selection.
                    ObservableCollection<Contact> allContacts = util.GetContactItems(folderComboBox.SelectedValue.ToString());
                    SetUpTasksWPFViewModel.Instance.Contacts = allContacts;
                }
                return true;
            }
            // Having no source checked also counts as success.
            return true;
        }
        /// <summary>
        /// Checking Yahoo! only enables Continue; sign-in and download wait until GetContacts calls
        /// importFromYahoo.
        /// </summary>
        private void yahooButton_Checked(object sender, RoutedEventArgs e)
        {
            yahooHelpText.Visibility = Visibility.Visible;
            continueButton.IsEnabled = true;
        }
        /// <summary>
        /// Returns false and unchecks the button if there is no connection, no authorization link
        /// or no verification code. Otherwise it runs the download and returns whether the download
        /// succeeded.
        /// </summary>
        private bool importFromYahoo()
        {
            if (!InternetConnection.isYahooAccessible())
            {
                ErrorMessage.Show(SetupWindow.Instance, "Unable to connect to Yahoo!. Try opening a " +
                    "browser and logging in to check your connection.");
                continueButton.IsEnabled = false;
                // Unchecking also hides the Yahoo! help text through yahooButton_Unchecked.
                yahooButton.IsChecked = false;
                return false;
            }
            YahooOAuth yahooAuth = new YahooOAuth();

            string authorizationLink = yahooAuth.getAuthorizationLink();
            // A null link is reported as an authentication problem, and the message suggests the
            // system date as the cause.
            if (authorizationLink == null)
            {
                ErrorMessage.Show(SetupWindow.Instance,
                    "QuickBooks is unable to authenticate its connection to Yahoo. " +
                    "Please verify your system date is correct then try again.");
                continueButton.IsEnabled = false;
                yahooButton.IsChecked = false;
                return false;
            }

            YahooSignIn yahooWindow = new YahooSignIn();
            yahooWindow.Url = authorizationLink;
            // VerificationCode is read straight after this call, so the code depends on the
            // sign-in window having closed by then.
            SetupWindow.Instance.showModalDialog(yahooWindow);

            // The progress window is modal, so the download has ended when it closes.
            bool downloadFailed = false;
            if (!string.IsNullOrEmpty(yahooWindow.VerificationCode))
            {
                // yahooAuth receives the code before getContacts runs on the worker.
                yahooAuth.VerificationCode = yahooWindow.VerificationCode;
                progressMessage = new ProgressMessage();
                progressMessage.ProgressText = "We are downloading contacts from your Yahoo! account";

                // Starting the worker is queued on the progress window's dispatcher instead of
                // being run here. It therefore begins only after control returns to the
                // dispatcher, which happens while showWindow is displaying the progress window.
                Action a = () =>
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += (e, o) =>
                    {
                        // Runs on a background thread; an exception thrown here reaches
                        // RunWorkerCompleted as o.Error instead of propagating.
                        ObservableCollection<Contact> allContacts = yahooAuth.getContacts();
                        SetUpTasksWPFViewModel.Instance.Contacts = allContacts;
                    };
                    worker.RunWorkerCompleted += (e, o) =>
                    {
                        // Closed before either outcome, so the error box or the page switch
                        // appears without the progress window on top.
                        progressMessage.closeWindow(SetupWindow.Instance);
                        // A failed download stays on this page, as the other failures do.
                        if (o.Error != null)
                        {
                            // downloadFailed is a captured local, so this assignment sets the
                            // value importFromYahoo returns once showWindow returns.
                            downloadFailed = true;
                            ErrorMessage.Show(SetupWindow.Instance, "Unable to download contacts from Yahoo!. Please try again.");
                            continueButton.IsEnabled = false;
                            return;
                        }
                        // On success the page switch happens here, whatever GetContacts later
                        // returns.
                        mainContactsScreen.setActivePage(SetUpContacts.ActivePage.EDIT_CONTACTS_SCREEN);
                        continueButton.IsEnabled = true;
                    };
                    worker.RunWorkerAsync();
                };

                progressMessage.Dispatcher.BeginInvoke(DispatcherPriority.Send, a);

                progressMessage.showWindow(SetupWindow.Instance);

            }
            else
            {
                ErrorMessage.Show(SetupWindow.Instance,
                    "The authentication to Yahoo! failed. Please try again.");
                continueButton.IsEnabled = false;
                yahooButton.IsChecked = false;
                SetupWindow.Instance.Opacity = 1;
                return false;
            }           
            // The radio button is cleared after the download so the choice is not left selected.
            // Continue is re-enabled only when the download succeeds.
            yahooButton.IsChecked = false;
            // Restores full opacity of the setup window, as the failed sign-in path above also
            // does.
            SetupWindow.Instance.Opacity = 1;
            // Example: if the worker threw, downloadFailed is true and this returns false; a clean
            // download returns true.
            return !downloadFailed;
        }

        /// <summary>
        /// Runs both when the user picks another source and when a failure path unchecks the
        /// button; Continue is left as the caller set it.
        /// </summary>
        private void yahooButton_Unchecked(object sender, RoutedEventArgs e)
        {
            yahooHelpText.Visibility = Visibility.Hidden;
        }
        private void gmailButton_Checked(object sender, RoutedEventArgs e)
        {
            continueButton.IsEnabled = true;
            googleHelpText.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Same sequence as importFromYahoo, against Google; each failure unchecks gmailButton and
        /// returns false.
        /// </summary>
        private bool importFromGmail()
        {
            if (!InternetConnection.isGoogleAccessible())
            {
                ErrorMessage.Show(SetupWindow.Instance, "Unable to connect to Gmail. Try opening a " +
                    "browser and logging in to check your connection.");
                continueButton.IsEnabled = false;
                gmailButton.IsChecked = false;
                return false;
            }
            GoogleOAuth googleAuth = new GoogleOAuth();
            string authorizationLink = googleAuth.getAuthorizationLink();
            if (authorizationLink == null)
            {
                ErrorMessage.Show(SetupWindow.Instance,
                    "QuickBooks is unable to authenticate its connection to Gmail. Please verify " +
                    "your system date is correct then try again.");
                continueButton.IsEnabled = false;
                gmailButton.IsChecked = false;
                return false;
            }
            GoogleSignIn googleWindow = new GoogleSignIn();
            googleWindow.Url = authorizationLink;

            SetupWindow.Instance.showModalDialog(googleWindow);

            // The progress window is modal, so the download has ended when it closes.
            bool downloadFailed = false;
            // An empty code means the sign-in window closed before GoogleSignIn found a code on
            // the approval page, for example through its close button.
            if (!string.IsNullOrEmpty(googleWindow.VerificationCode))
            {
                googleAuth.VerificationCode = googleWindow.VerificationCode;
                progressMessage = new ProgressMessage();
                progressMessage.ProgressText = "We are downloading contacts from your Gmail account";

                Action a = () =>
                {
                    BackgroundWorker worker = new BackgroundWorker();

                    worker.DoWork += (e, o) =>
                    {
                        ObservableCollection<Contact> allContacts = googleAuth.getContacts();
                        SetUpTasksWPFViewModel.Instance.Contacts = allContacts;
                    };

                    worker.RunWorkerCompleted += (e, o) =>
                    {
                        progressMessage.closeWindow(SetupWindow.Instance);
                        // A failed download stays on this page, as the other failures do.
                        if (o.Error != null)
                        {
                            downloadFailed = true;
                            ErrorMessage.Show(SetupWindow.Instance, "Unable to download contacts from Gmail. Please try again.");
                            continueButton.IsEnabled = false;
                            return;
                        }
                        mainContactsScreen.setActivePage(SetUpContacts.ActivePage.EDIT_CONTACTS_SCREEN);
                        continueButton.IsEnabled = true;
                    };
                    worker.RunWorkerAsync();
                };

                progressMessage.Dispatcher.BeginInvoke(DispatcherPriority.Send, a);

                progressMessage.showWindow(SetupWindow.Instance);
            }
            else
            {
                ErrorMessage.Show(SetupWindow.Instance,
                    "The authentication to GMail failed. Please try again.");
                continueButton.IsEnabled = false;
                gmailButton.IsChecked = false;
                SetupWindow.Instance.Opacity = 1;
                return false;
            }          
            // Unchecking runs gmailButton_Unchecked, so the help text is hidden after a successful
            // download too.
            gmailButton.IsChecked = false;
            SetupWindow.Instance.Opacity = 1;
            return !downloadFailed;
        }

        private void gmailButton_Unchecked(object sender, RoutedEventArgs e)
        {
            googleHelpText.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shared Checked handler for the Excel and Outlook buttons; it tests which button is
        /// checked and ignores the sender. The null checks cover controls and the parent's Continue
        /// button that may not be assigned yet.
        /// </summary>
        private void outlookExcel_Checked(object sender, RoutedEventArgs e)
        {
            if (excelButton != null && excelButton.IsChecked == true)
            {
                excelHelpText.Visibility = Visibility.Visible;
                if (continueButton != null)
                    continueButton.IsEnabled = true;
            }
            else if (outlookButton != null && outlookButton.IsChecked == true)
            {
                // Outlook is queried only while the folder list is empty; later checks reuse the
                // names already stored.
                if (ContactFolderCollection != null && ContactFolderCollection.Count == 0)
                {
                    OutlookUtility util = OutlookUtility.GetInstance();
                    if (util == null)
                    {
                        ErrorMessage.Show(SetupWindow.Instance, "Outlook is not installed on this machine.");
                        outlookButton.IsChecked = false;
                        return;
                    }
                    Dictionary<RDOFolder, string> folderCollection = util.FolderCollection;
                    // A null or empty folder map unchecks the button and leaves the list empty, so
                    // the next check queries Outlook again.
                    if (folderCollection == null || folderCollection.Count == 0)
                    {
                        ErrorMessage.Show(SetupWindow.Instance, "Either outlook is not installed or there are no address books in your outlook profile");
                        outlookButton.IsChecked = false;
                        return;
                    }
                    foreach (string item in folderCollection.Values)
                    {
                        ContactFolderCollection.Add(item);
                    }
                    if (folderComboBox != null)
                    {
                        folderComboBox.ItemsSource = ContactFolderCollection;
                        // Selecting index 0 makes the first folder the default, so GetContacts has
                        // a selected value to read.
                        folderComboBox.SelectedIndex = 0;
                    }
                }
                if (ContactFolderCollection != null && ContactFolderCollection.Count > 0)
                {
                    OutlookAddressBook.Visibility = Visibility.Visible;
                    if (continueButton != null)
                        continueButton.IsEnabled = true;
                }
                else
                { continueButton.IsEnabled = false; }
            }
        
        }

        private void outlookButton_Unchecked(object sender, RoutedEventArgs e)
        {
            OutlookAddressBook.Visibility = Visibility.Hidden;
            // Disables Continue on uncheck; excelButton_Unchecked does not do the same.
            continueButton.IsEnabled = false;
        }

        private void excelButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only the help text changes here.
            excelHelpText.Visibility = Visibility.Hidden;
        }
    }
}
