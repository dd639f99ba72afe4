/*
 * Shows the imported contacts in a DataGrid whose row radio buttons assign each contact a type,
 * and keeps NameCounter set to the number of contacts that will be imported. Row radio clicks and
 * current-cell changes recount the view model's Contacts, counting entries that have a name and
 * are not NoneType. The header buttons instead set one type on every row of the DataContext
 * collection and derive the count from that change. CounterVisible raises PropertyChanged so that
 * bindings can follow it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using SetUp.Utils;
using SetUp.ViewModel;
using ManagedCommon.Utils.Tracing;
using SetUp.Controls;

namespace SetUp.Windows.ImportContacts
{
    public partial class ContactGrid : UserControl, INotifyPropertyChanged
    {
        private Visibility _counterVisible;

        public Visibility CounterVisible
        {
            get
            {
                return _counterVisible;
            }
            set
            {
                _counterVisible = value;
                NotifyPropertyChanged("CounterVisible");
            }
        }

        public ContactGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A click in a row other than the selected one moves the grid selection to that row, and
        /// then the contacts are recounted.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton checkedButton = sender as RadioButton;
            var row = WPFVisualTreeHelper.FindVisualParent<System.Windows.Controls.DataGridRow>(checkedButton);

            int currentIndex = row.GetIndex();
            int previousIndex = dataGridContacts.SelectedIndex;
            if (currentIndex != previousIndex)
            {
                row.IsSelected = true;
                try
                {
                    if (previousIndex >= 0)
                    {
                        // ContainerFromIndex can return null when the previous row has no
                        // generated container; the exception is caught and logged so that the
                        // recount still runs.
                        System.Windows.Controls.DataGridRow previousRow = (System.Windows.Controls.DataGridRow)dataGridContacts.ItemContainerGenerator.ContainerFromIndex(previousIndex);
                        previousRow.IsSelected = false;
                    }
                }
                catch (Exception ex)
                {
                    TraceMessage.Error(" Exception on radio button click while changing selection. Previous row index may not be valid" + ex + "Previous Index=" + previousIndex.ToString());
                }
            }
            int numContacts = 0;
            ObservableCollection<Contact> contacts = SetUpTasksWPFViewModel.Instance.Contacts;
            foreach (Contact contact in contacts)
            {
                // A contact counts if its name is non-empty and it is not marked NoneType.
                if (!contact.NoneType && contact.Name != null && contact.Name.Length>0)
                {
                    numContacts++;
                }
            }

            string counter = numContacts.ToString();
            NameCounter.Text = counter;
        }

        private void SelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the column header text; the none column has no header
            // text, so clicks on it are ignored.
            string header = (string)((Button)sender).DataContext;
            // don't change anything when they click the none column
            if (header == null)
                return;
            // Counts from this control's DataContext, while the other handlers read the view model
            // collection.
            ObservableCollection<Contact> contacts = this.DataContext as ObservableCollection<Contact>;
            int numContacts = contacts.Count;


            if (header == "Skip")
            {
                // Skip zeroes the count, because every row becomes NoneType.
                numContacts = 0;
            }
            else
            {
                // Commits any pending cell edit so the edited value is in the item before the
                // types are changed.
                dataGridContacts.CommitEdit();
            }
            // iterate through the view and set the approprate radio to true
            foreach (Contact contactItem in contacts)
            {
                // Example: for 12 rows of which 2 have empty names, clicking Supplier gives 12 − 2
                // = 10.
                if (header == "Supplier")
                {
                    contactItem.IsVendor = true;
                    if (contactItem.Name == null || contactItem.Name.Length == 0)
                    {
                        numContacts--;
                    }
                }
                else if (header == "Customer")
                {
                    contactItem.IsCustomer = true;
                    if (contactItem.Name == null || contactItem.Name.Length == 0)
                    {
                        numContacts--;
                    }
                }
                else if (header == "Employee")
                {
                    contactItem.IsEmployee = true;
                    if (contactItem.Name == null || contactItem.Name.Length == 0)
                    {
                        numContacts--;
                    }
                }
                else
                {
                    // Any header other than the three types marks the row NoneType.
                    contactItem.NoneType = true;
                }
            }

            e.Handled = true;
            string counter = numContacts.ToString();
            NameCounter.Text = counter;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Recounting on each current-cell change picks up edited names and types; null items are
        /// skipped here.
        /// </summary>
        private void dataGridContacts_CurrentCellChanged(object sender, EventArgs e)
        {

            int numContacts = 0;
            ObservableCollection<Contact> contacts = SetUpTasksWPFViewModel.Instance.Contacts;
            foreach (Contact contact in contacts)
            {
                if (contact != null && !contact.NoneType && contact.Name != null && contact.Name.Length>0)
                {
                    numContacts++;
                }
            }

            string counter = numContacts.ToString();
            NameCounter.Text = counter;
        }     
    }
}
