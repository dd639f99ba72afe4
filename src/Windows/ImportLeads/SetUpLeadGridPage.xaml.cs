/*
 * Edit page of the lead setup flow, wrapping a LeadGrid. Initialize resets the name counter to
 * zero and tries to select row 0 and start editing its first cell. Rows are not generated until
 * layout, so the Loaded handler repeats that attempt. resolveDuplicates commits any pending edit
 * and hands duplicate resolution to the shared import view model, but only while this page is
 * visible.
 */
using System.Windows;
using System.Windows.Controls;
using LeadCenter.Model;
using SetUp.ViewModel;
using System.Windows.Navigation;
using SetUp.Utils;


namespace SetUp.Windows.ImportLeads
{
    /// <summary>
    /// Interaction logic for SetUpLeadGridPage.xaml
    /// </summary>
    public partial class SetUpLeadGridPage : UserControl
    {
        private SetUpLeads mainLeadsScreen;
        public SetUpLeads SetUpLeadsScreen
        {
            set { this.mainLeadsScreen = value; }
        }

        public void resolveDuplicates()
        {
            if (this.Visibility == Visibility.Visible) {
                if (this.LeadImportGrid.dataGridImportedLeads != null)
                    this.LeadImportGrid.dataGridImportedLeads.CommitEdit();
                ImportLeadsWPFViewModel.Instance.resolveLeadsDuplicates();
            }
        }

        public SetUpLeadGridPage()
        {
            InitializeComponent();
        }

        public void Initialize(){
            
            this.LeadImportGrid.NameCounter.Text = "0";
            this.SetFocusToFirstNameCell();
        }

        
        public void SetFocusToFirstNameCell()
        {

            // Committing first keeps an open edit from being lost when focus moves to row 0.
            this.LeadImportGrid.dataGridImportedLeads.CommitEdit();
            var datagrid = this.LeadImportGrid.dataGridImportedLeads;
            if (datagrid.Items.Count > 0)
            {

                // The row is null before the grid is laid out; UserControl_Loaded calls this again.
                var row0 = WPFVisualTreeHelper.GetRow(datagrid, 0);
                if (row0 != null)
                    row0.IsSelected = true;

                System.Windows.Controls.DataGridCell cell = WPFVisualTreeHelper.GetCell(datagrid, 0, 0);
                if (cell != null)
                {
                    cell.Focus();
                    // BeginEdit acts on the focused cell, so it runs only after the cell was found
                    // and focused.
                    datagrid.BeginEdit();

                }
            }
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetFocusToFirstNameCell();
        }

        private void NavigateToHelp(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // The help link opens help through the view model and marks the event handled, so
            // nothing navigates to the link's target.
            ImportLeadsWPFViewModel.Instance.RaiseHelpQBCommand();
            e.Handled = true;
        }
    }
}
