using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using SetUp.Utils;
using SetUp.ViewModel;

namespace SetUp.Windows.ImportContacts
{
    /// <summary>
    /// Interaction logic for DuplicateContacts.xaml
    /// </summary>
    public partial class DuplicateContacts : Window, INotifyPropertyChanged
    {
       private DuplicateType _duplicateType;
       private ObservableCollection<Contact> _duplicateContacts;

       // duplicate contacts in import contacts or in Time New for Import contacts
       public DuplicateType DuplicateContactType
        {
            get
            {
                return _duplicateType;
            }
            // Any value other than FromSource gets the "already in" wording. The text blocks
            // must exist, so set this after construction.
            set
            {
                _duplicateType = value;
                if (value == DuplicateType.FromSource)
                {
                    HeaderText.Text = "These contacts have duplicate names";
                    SubHeaderText.Text = "Each name needs to be unique. To keep a name more than once, you’ll need to vary it slightly. E.g: Alex Sample_C  (for customer)  and Alex Sample_S  (for supplier). ";
                }
                else
                {
                    HeaderText.Text = "These contacts are already in QuickBooks";
                    SubHeaderText.Text = "Mark the one you want to keep as a customer, supplier, or employee.  Skip the one you don’t. To keep a name more than once, you’ll need to vary the names slightly. E.g: Alex Sample_C (for  customer)  and Alex Sample_S  (for supplier).";
                }
                NotifyPropertyChanged("DuplicateContactType");
            }
        }

        #region Ctor

        public DuplicateContacts()
        {
            InitializeComponent();
            Unloaded += new RoutedEventHandler(DuplicateContacts_Unloaded);
            Loaded += new RoutedEventHandler(DuplicateContacts_Loaded);
        }

        #endregion

        #region Private Methods

        // mark the duplicate contacts for visual indicators.
        private void DuplicateContacts_Loaded(object sender, RoutedEventArgs e)
        {
           // DataContext must be an ObservableCollection<Contact>. Any other value leaves this
           // null.
           _duplicateContacts = DataContext as ObservableCollection<Contact>;
           UpdateDuplicateBorderLine();
        }

        private void DuplicateContacts_Unloaded(object sender, RoutedEventArgs e)
        {
            // Both handlers are detached on unload so the window holds no subscriptions to itself
            // afterwards.
            Loaded -= new RoutedEventHandler(DuplicateContacts_Loaded);
            Unloaded -= new RoutedEventHandler(DuplicateContacts_Unloaded);
        }

        // mark the duplicate contacts to indicate the visually  
        private void UpdateDuplicateBorderLine()
        {
           // This assumes contacts with equal names are adjacent. When the name changes after a
           // run of two or more, or the list ends, the last row of that run gets the border. For
           // names A, A, B, at i = 2 the count is 2, so row 1 is marked.
           string contactName = "";
           int count = 0;
           for (int i = 0; i < _duplicateContacts.Count; i++)
           {
               if (_duplicateContacts[i].Name != contactName)
               {
                   // mark the row with at least 2 duplicates
                   if (count > 1)
                   {
                       SetBorderBrush(i-1);
                   }

                   contactName = _duplicateContacts[i].Name;
                   count = 1;
               }
               else
               {
                   ResetBorderBrush(i);
                   count++;
               }
           }
           // the run at the end of the list is marked too
           if (count > 1)
           {
               SetBorderBrush(_duplicateContacts.Count - 1);
           }
        }

        // Bottom line of the Datagrid row is colored in Blue
        private void SetBorderBrush(int row)
        {
            // Rows are found through the visual tree by index, so the DataGrid must already have
            // generated them. This is why the update runs from Loaded.
            var dataGrid = WPFVisualTreeHelper.GetVisualChild<System.Windows.Controls.DataGrid>(this);
            System.Windows.Controls.DataGridRow mydatagridrow = WPFVisualTreeHelper.GetRow(dataGrid, row);
            mydatagridrow.BorderBrush  = (new BrushConverter().ConvertFromString("#5E7ECC")) as SolidColorBrush;
            mydatagridrow.BorderThickness = new Thickness(0,0,0,2);
        }

        // unsetting the bottom border of the Datagrid row 
        private void ResetBorderBrush(int row)
        {
            var dataGrid = WPFVisualTreeHelper.GetVisualChild<System.Windows.Controls.DataGrid>(this);
            System.Windows.Controls.DataGridRow mydatagridrow = WPFVisualTreeHelper.GetRow(dataGrid, row);
            mydatagridrow.BorderThickness = new Thickness(0, 0, 0, 0);
        }

        #endregion
        
        #region Event Handlers

        // Combine all the duplicates with the customer or suppliers as selected by the user
        private void continueButton_Click(object sender, RoutedEventArgs e)
        {
            // The collection is re-read at click time, so it reflects the current DataContext.
            _duplicateContacts = DataContext as ObservableCollection<Contact>;
            
            // move the selected contacts to the contacts collection
            resolveCustomers();

            // combine the remaining duplicate contacts if the window is visible
            resolveDuplicates();
            
            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // move the selected contacts to the contacts collection
        private void resolveCustomers()
        {

            if (Visibility == Visibility.Visible && _duplicateContacts.Count > 0)
            {
                ContactList resolvedContacts = new ContactList();
                // ToArray takes a snapshot, so removing items from _duplicateContacts inside the
                // loop does not disturb the enumeration.
                foreach (Contact dContact in _duplicateContacts.ToArray())
                {
                    // Only named contacts with a type chosen (NoneType false) move to the main
                    // list. Contacts left as none remain in this window's collection.
                    if ( (dContact != null) &&
                        (!String.IsNullOrEmpty(dContact.Name)) &&
                        (! dContact.NoneType))
                    {
                        _duplicateContacts.Remove(dContact);
                        SetUpTasksWPFViewModel.Instance.Contacts.Add(dContact);
                    }
                }
                
            }
        }

        // remove contacts without a name and combine the remaining duplicate contacts if the window is visible
        private void resolveDuplicates()
        {
            foreach (Contact dContact in SetUpTasksWPFViewModel.Instance.Contacts.ToArray())
            {
                if (String.IsNullOrEmpty(dContact.Name))
                {
                    SetUpTasksWPFViewModel.Instance.Contacts.Remove(dContact);
                }
            }
            
            // Duplicates are combined only while this window is visible.
            if (Visibility == Visibility.Visible)
            {
                SetUpTasksWPFViewModel.Instance.resolveContactsDuplicates();
            }
        }

        private void closeButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps the click from bubbling to the grid and window
            // handlers that start a drag.
            e.Handled = true;
            Close();
        }

        #endregion
        #region Property Changed Notification

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(String propName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region Drag & Drop
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The window has no title bar (WindowStyle None), so pressing the left button anywhere
            // on it drags it.
            DragMove();
        }

            #endregion


       
    }
}
