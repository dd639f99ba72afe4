/*
 * Wizard control that steps through three pages, choose, edit and fix leads, showing one at a time
 * and collapsing the previous one. The constructor gives each page a back-reference and opens on
 * the edit page. Continue moves from choose to edit once leads are loaded, and from edit to fix
 * once every lead is valid and at least one is dirty, resolving duplicates on the way. On the fix
 * page it saves the leads and clears the shared lead and duplicate collections. Cancel clears the
 * same state, re-enables AllowMPaste and closes HostImportLeadWindow, so that property must be set
 * first.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SetUp.Utils;
using SetUp.Windows.ImportLeads;
using LeadCenter.Model;
using SetUp.ViewModel;
using ManagedCommon;

namespace SetUp.Windows
{
    public partial class SetUpLeads : UserControl
    {
        public enum ActivePage { IMPORT_SCREEN = 1, EDIT_LEADS_SCREEN = 2, FIX_LEADS_SCREEEN = 3 };

        /// <summary>
        /// The page now shown; null only until the first setActivePage call, which the edit branch
        /// uses to detect the window's first opening.
        /// </summary>
        private UserControl currentActivePage;
        public ImportLeadWindow HostImportLeadWindow { get; set; }
        private ProxyToQB m_ProxyToQB;
        public SetUpLeads()
        {
            InitializeComponent();
            this.chooseLeadsScreen.SetUpLeadsScreen = this;
            this.editLeadsScreen.SetUpLeadsScreen = this;
            this.fixLeadsScreen.SetUpLeadsScreen = this;
            this.setActivePage(ActivePage.EDIT_LEADS_SCREEN);
            this.m_ProxyToQB = new ProxyToQB();
        }
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            ImportLeadsWPFViewModel.Instance.Leads = new ObservableCollection<ImportedLead>();
            ImportLeadsWPFViewModel.Instance.DuplicateLeadsFromSource.Clear();
            ImportLeadsWPFViewModel.Instance.DuplicateLeadsFromQB.Clear();
            SetUpTasksWPFViewModel.Instance.AllowMPaste = true;
            this.HostImportLeadWindow.Close();
        }
        /// <summary>
        /// Collapses the current page, shows the requested one and records it as current.
        /// </summary>
        public void setActivePage(ActivePage activepage)
        {
            if (this.currentActivePage != null)
                this.currentActivePage.Visibility = Visibility.Collapsed;

            if (activepage == ActivePage.EDIT_LEADS_SCREEN)
            {
                this.editLeadsScreen.Visibility = Visibility.Visible;
                // Only when the window opens on this page is manual entry chosen here, with
                // fourteen blank rows; from the choose page, its own choice and leads stand.
                if (this.currentActivePage == null)
                {
                    this.chooseLeadsScreen.excelButton.IsChecked = true;
                    if (this.chooseLeadsScreen.GetLeads() && this.chooseLeadsScreen.CanAddEmptyRows())
                    {
                        this.addEmptyLeads();
                    }
                }
                // IsChecked is a nullable bool, and null counts as unchecked, so the manual-entry
                // hint shows only for true.
                if (this.chooseLeadsScreen.excelButton.IsChecked != null && (bool)this.chooseLeadsScreen.excelButton.IsChecked)
                {
                    this.editLeadsScreen.ManualGridInfo.Visibility = Visibility.Visible;
                }
                else
                {
                    this.editLeadsScreen.ManualGridInfo.Visibility = Visibility.Collapsed;
                }

                this.currentActivePage = this.editLeadsScreen;
                // Name validation is switched on before Initialize focuses the first cell for
                // editing.
                ImportLeadsWPFViewModel.Instance.doContactNameValidation = true;
                this.editLeadsScreen.Initialize();
            }

            else if (activepage == ActivePage.IMPORT_SCREEN)
            {
                this.chooseLeadsScreen.Visibility = Visibility.Visible;
                
                this.currentActivePage = this.chooseLeadsScreen;
            }

            else if (activepage == ActivePage.FIX_LEADS_SCREEEN)
            {
                this.fixLeadsScreen.Visibility = Visibility.Visible;
                this.currentActivePage = this.fixLeadsScreen;
            }
        }

        private void continueButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.currentActivePage == this.chooseLeadsScreen)
            {
                if (this.chooseLeadsScreen.GetLeads())
                {

                    if (this.chooseLeadsScreen.CanAddEmptyRows())
                    {
                        this.addEmptyLeads();
                    }
                    this.setActivePage(ActivePage.EDIT_LEADS_SCREEN);
                }
                return;
            }
            if (this.currentActivePage == this.editLeadsScreen)
            { //── Validate contacts

                // Validity is checked before the dirty test, so any invalid lead blocks Continue
                // with this message first.
                bool areLeadsInvalid = ImportLeadsWPFViewModel.Instance.Leads.Any(contact => !contact.IsValid);

                if (areLeadsInvalid)
                {
                    MessageBox.Show("There are errors/missing information in the data entered, highlighted in red. Please scroll through the values and correct them before continuing.", "Import Leads");
                    return;
                }

                bool hasAnyChanges = ImportLeadsWPFViewModel.Instance.Leads.Any(q => q.IsDirty);
                if (!hasAnyChanges)
                {
                    MessageBox.Show("No Leads are entered or copied. Please add some Leads.", "Import Leads");
                    return;
                }

                // Duplicates must be resolved while the edit page is still visible, since
                // resolveDuplicates does nothing on a hidden page; calling setActivePage first
                // would skip it.
                this.editLeadsScreen.resolveDuplicates();
                this.setActivePage(ActivePage.FIX_LEADS_SCREEEN);
                return;
            }
            if (this.currentActivePage == this.fixLeadsScreen)
            {
                this.fixLeadsScreen.saveQBLeads();
                // After saving, fresh empty collections are left in the view model and the fix
                // page stays shown.
                ImportLeadsWPFViewModel.Instance.Leads = new ObservableCollection<ImportedLead>();
                ImportLeadsWPFViewModel.Instance.DuplicateLeadsFromSource.Clear();
                ImportLeadsWPFViewModel.Instance.DuplicateLeadsFromQB.Clear();
            }
        }

        private void addEmptyLeads()
        {
            // Appends fourteen blank leads; on an empty collection they become rows 0 to 13 for
            // manual entry.
            for (int i = 0; i < 14; i++)
            {
                ImportedLead iContact = new ImportedLead();
                ImportLeadsWPFViewModel.Instance.Leads.Add(iContact);
            }
        }
    }
}
