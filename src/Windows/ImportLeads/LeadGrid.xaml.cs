/*
 * Code-behind for the imported-leads grid, whose NameCounter shows how many leads in the shared
 * import view model have a non-empty LeadName. That count is recomputed on every layout pass, on
 * each current-cell change after the pending edit is committed, and when a row's radio button is
 * clicked. The select-all button instead writes the row count of the bound collection, or zero for
 * its Skip command. CounterVisible raises PropertyChanged so bindings can show or hide the
 * counter.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using LeadCenter.Model;
using SetUp.Utils;
using SetUp.ViewModel;

namespace SetUp.Windows.ImportLeads
{
    /// <summary>
    /// Interaction logic for LeadGrid.xaml
    /// </summary>
    public partial class LeadGrid : UserControl,INotifyPropertyChanged
    {
        Visibility _counterVisible;
        public Visibility CounterVisible {
            get { return this._counterVisible; }
            set {
                this._counterVisible = value;
                this.NotifyPropertyChanged("CounterVisible");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public LeadGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clicking a radio button in a row other than the selected one selects that row and
        /// deselects the old row's container by hand, then recounts the named leads.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton thisRadioButton = sender as RadioButton;

            //Get the DataGridRow that owns this RadioButton.
            var thisRow = WPFVisualTreeHelper.FindVisualParent<System.Windows.Controls.DataGridRow>(thisRadioButton);
            var thisRowIndex = thisRow.GetIndex();
            var selectedRow = this.dataGridImportedLeads.SelectedIndex;

            if (thisRowIndex != selectedRow) {
                thisRow.IsSelected = true;
                // ContainerFromIndex returns null for rows whose containers are not generated,
                // such as virtualized ones, hence the null check.
                var selectedRowManual = (System.Windows.Controls.DataGridRow)
                    (this.dataGridImportedLeads.ItemContainerGenerator.ContainerFromIndex(selectedRow));
                if (selectedRowManual != null)
                    selectedRowManual.IsSelected = false;
            }

            int i = 0;
            foreach (ImportedLead contact in ImportLeadsWPFViewModel.Instance.Leads)
                if (contact.LeadName != null && contact.LeadName.Length > 0)
                    i++;
            String str = i.ToString();
            this.NameCounter.Text = str;

        }

        private void SelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext carries its command string; a button without one does
            // nothing.
            String cmd = (String)((Button)sender).DataContext;
            if (cmd == null) return;

            var data = this.DataContext as ObservableCollection<ImportedLead>;
            int n = data.Count;
            // Force the update the source
            if (cmd == "Skip") {
                n = 0;
            }
            else{
                // Committing pushes any open cell edit into the source before the counter shows
                // the full row count, e.g. 14 bound rows display "14".
                this.dataGridImportedLeads.CommitEdit();
            }

            //------update count
            String str = n.ToString();
            this.NameCounter.Text = str;
            // Marked handled so the click does not bubble on to parent handlers.
            e.Handled = true;
        }

        protected virtual void NotifyPropertyChanged(String propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        private void dataGridImportedLeads_CurrentCellChanged(object sender, EventArgs e)
        {
            this.dataGridImportedLeads.CommitEdit();
            this.UpdateLeadCount();
        }

        /// <summary>
        /// LayoutUpdated fires after every layout pass, so the count runs very often and should
        /// stay cheap.
        /// </summary>
        private void dataGridImportedLeads_LayoutUpdated(object sender, EventArgs e)
        {
            this.UpdateLeadCount();
        }

        /// <summary>
        /// Counts leads whose LeadName has at least one character and skips null entries; e.g.
        /// names "Ann", "" and null give "1".
        /// </summary>
        private void UpdateLeadCount()
        {
            int i = 0;
            foreach (ImportedLead contact in ImportLeadsWPFViewModel.Instance.Leads)
                if (contact != null)
                    if (contact.LeadName != null && contact.LeadName.Length > 0)
                        i++;
            String str = i.ToString();
            this.NameCounter.Text = str;
        }
    }
}
