/*
 * Hosts the three contact-import screens as a wizard, showing one at a time: choose the source,
 * edit contacts, then fix duplicates and save. continueButton_Click advances by checking which
 * screen is current. Both finishing and cancelling collapse this control, give the shared view
 * model a new empty Contacts collection, clear both duplicate lists and return to the first
 * screen.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using SetUp.Utils;
using SetUp.ViewModel;
using SetUp.Windows.ImportContacts;
using SetUp.Windows;
using System.Xml.Serialization;
using System.Windows.Interop;


namespace SetUp.Windows
{
    /// <summary>
    /// Interaction logic for SetUpContacts.xaml
    /// </summary>
    public  partial class SetUpContacts : UserControl
    {
        /// <summary>
        /// Numbered 1 to 3 in wizard order. setActivePage ignores any other value, leaving the
        /// previous page collapsed and currentActivePage unchanged.
        /// </summary>
        public enum ActivePage
        {
            IMPORT_SCREEN = 1,
            EDIT_CONTACTS_SCREEN = 2,
            FIX_CONTACTS_SCREEEN = 3
        }
        private UserControl currentActivePage;
        private ProxyToQB m_ProxyToQB;
        public SetUpContacts()
        {
            InitializeComponent();
            // Each child screen gets this control before the first setActivePage, so each holds a
            // reference to it from the start.
            chooseContactsScreen.SetUpContactsScreen = this;
            editContactsScreen.SetUpContactsScreen = this;
            fixContactsScreen.SetUpContactsScreen = this;
            
            setActivePage(ActivePage.IMPORT_SCREEN);
            m_ProxyToQB = new ProxyToQB();
        }


        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.ImportContactsCancelClick);
            this.Visibility = System.Windows.Visibility.Collapsed;
            SetUpTasksWPFViewModel.Instance.Contacts = new ObservableCollection<Contact>();
            SetUpTasksWPFViewModel.Instance.DuplicateContactsFromSource.Clear();
            SetUpTasksWPFViewModel.Instance.DuplicateContactsFromQB.Clear();
            setActivePage(SetUpContacts.ActivePage.IMPORT_SCREEN);
            SetUpTasksWPFViewModel.Instance.AllowMPaste = true;

        }

        public void setActivePage(SetUpContacts.ActivePage activepage)
        {
            // currentActivePage is null only on the first call, which comes from the constructor.
            if (currentActivePage != null)
            {
                currentActivePage.Visibility = Visibility.Collapsed;
            }

            if (activepage == SetUpContacts.ActivePage.EDIT_CONTACTS_SCREEN)
            {
                this.editContactsScreen.Visibility = System.Windows.Visibility.Visible;
                // IsChecked is a nullable bool, so == true treats null as unchecked. A checked
                // Excel option shows the manual-entry info panel; otherwise the import info panel
                // is shown.
                if (chooseContactsScreen.excelButton.IsChecked == true && chooseContactsScreen.excelButton.IsChecked != null)
                {
                    editContactsScreen.ManualGridInfo.Visibility = System.Windows.Visibility.Visible;
                    editContactsScreen.ImportGridInfo.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    editContactsScreen.ManualGridInfo.Visibility = System.Windows.Visibility.Collapsed;
                    editContactsScreen.ImportGridInfo.Visibility = System.Windows.Visibility.Visible;
                }
                currentActivePage = editContactsScreen;
                // Name validation on the view model is switched on before focus moves to the first
                // name cell.
                SetUpTasksWPFViewModel.Instance.doContactNameValidation = true;
                editContactsScreen.SetFocusToFirstNameCell();                
				
			
            }
            else if (activepage == SetUpContacts.ActivePage.IMPORT_SCREEN)
            {
                this.chooseContactsScreen.Visibility = System.Windows.Visibility.Visible;
                currentActivePage = chooseContactsScreen;
            }
            else if (activepage == SetUpContacts.ActivePage.FIX_CONTACTS_SCREEEN)
            {
                this.fixContactsScreen.Visibility = System.Windows.Visibility.Visible;
                currentActivePage = fixContactsScreen;
            }
        }

        private void continueButton_Click(object sender, RoutedEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.ImportContactsContinueClick);
            if (currentActivePage == chooseContactsScreen)
            {
                // GetContacts returning false keeps the wizard on the first screen.
                if (chooseContactsScreen.GetContacts())
                {
                    if (chooseContactsScreen.CanAddEmptyRows())
                    {
                        // Adds ten new blank contacts. A blank Contact has no name and no other
                        // data, so validateMe would not flag it.
                        addEmptyContacts();
                    }
                    setActivePage(SetUpContacts.ActivePage.EDIT_CONTACTS_SCREEN);
                }
            }
            else if (currentActivePage == editContactsScreen)
            {
                editContactsScreen.resolveDuplicates();
                setActivePage(SetUpContacts.ActivePage.FIX_CONTACTS_SCREEEN);
            }
            else if (currentActivePage == fixContactsScreen)
            {
                // saveQBContacts builds its XML before returning, so replacing Contacts below does
                // not change what the background save sends.
                fixContactsScreen.saveQBContacts();
				SetUpTasksWPFViewModel.Instance.RaiseLoadData();
                this.Visibility = System.Windows.Visibility.Collapsed;
                SetUpTasksWPFViewModel.Instance.Contacts = new ObservableCollection<Contact>();
                SetUpTasksWPFViewModel.Instance.DuplicateContactsFromSource.Clear();
                SetUpTasksWPFViewModel.Instance.DuplicateContactsFromQB.Clear();
                setActivePage(SetUpContacts.ActivePage.IMPORT_SCREEN);
            }
        }

        private void addEmptyContacts()
        {
            for (int i = 0; i < 10; i++)
            {
                Contact contact = new Contact();
                SetUpTasksWPFViewModel.Instance.Contacts.Add(contact);
            }
        }
    }
}
