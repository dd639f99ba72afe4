/*
 * Modal window listing leads whose names clash, bound through DataContext to one of the view
 * model's duplicate collections so the user can edit the names. On load it puts a blue bottom
 * border on the last row of each run of adjacent equal names. On Continue it moves every lead that
 * has a name back into the main Leads list, removes leads without a name from that list and asks
 * the view model to recheck duplicates, then closes. DuplicateLeadType chooses the header text for
 * duplicates within the import list or for names already in QuickBooks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Windows.Media;
using SetUp.ViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using SetUp.Utils;
using System.ComponentModel;
using System.Collections.Generic;
using LeadCenter.Model;

namespace SetUp.Windows.ImportLeads
{
    public partial class DuplicateLeads : System.Windows.Window,INotifyPropertyChanged
    {
        DuplicateType _duplicateType;
        /// <summary>
        /// The setter writes HeaderText and SubHeaderText directly, so it only works after
        /// InitializeComponent has created them. Any value other than FromSource gets the
        /// QuickBooks wording.
        /// </summary>
        public DuplicateType DuplicateLeadType
        {
            get
            {
                return _duplicateType;
            }
            set
            {
                _duplicateType = value;
                switch (_duplicateType)
                {
                    case DuplicateType.FromSource:
                        HeaderText.Text = "Fix duplicate Lead Names.";
                        SubHeaderText.Text = "Each Lead Name must be unique. If you want to use a name more than once, vary it slightly.";
                        break;
                    default:
                        HeaderText.Text = "These lead names are already in QuickBooks";
                        SubHeaderText.Text = "To keep a name more than once, you’ll need to vary the names slightly.";
                        break;
                }
                NotifyPropertyChanged("DuplicateLeadType");
            }
        }

        public DuplicateLeads()
        {
            InitializeComponent();
            this.Unloaded += new RoutedEventHandler(DuplicateLeads_Unloaded);
            this.Loaded += new RoutedEventHandler(DuplicateLeads_Loaded);
        }

        void DuplicateLeads_Loaded(object sender, RoutedEventArgs e)
        {
            // The DataContext binding set by the opener supplies the collection; the borders are
            // drawn once here, on load.
            _duplicateLeads = this.DataContext as ObservableCollection<ImportedLead>;
            UpdateDuplicateBorderLine();
        }

        void DuplicateLeads_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches both handlers on unload, so the load logic runs at most once per window.
            this.Loaded -= new RoutedEventHandler(DuplicateLeads_Loaded);
            this.Unloaded -= new RoutedEventHandler(DuplicateLeads_Unloaded);
        }

        private ObservableCollection<ImportedLead> _duplicateLeads;
        /// <summary>
        /// Finds runs of adjacent equal LeadName values, so only duplicates next to each other are
        /// grouped. For names A, A, B: row 1 matches row 0, so its border is cleared and the count
        /// becomes 2; row 2 starts a new name, so row 1 gets the border.
        /// </summary>
        private void UpdateDuplicateBorderLine()
        {
            string firstName = "";
            int nameCount = 0;
            for (int i = 0; i < _duplicateLeads.Count; i++)
            {
                if (_duplicateLeads[i].LeadName != firstName)
                {
                    if (nameCount > 1)
                    {
                        SetBorderBrush(i - 1);
                    }
                    firstName = _duplicateLeads[i].LeadName;
                    nameCount = 1;
                }
                else
                {
                    ResetBorderBrush(i);
                    nameCount++;
                }
            }
            // The run at the end of the list gets its border too.
            if (nameCount > 1)
            {
                SetBorderBrush(_duplicateLeads.Count - 1);
            }
        }

        private void SetBorderBrush(int row)
        {
            // Looks up the grid and row again on every call and sets a 2-pixel blue bottom border
            // on that row.
            System.Windows.Controls.DataGrid dataGrid = WPFVisualTreeHelper.GetVisualChild<System.Windows.Controls.DataGrid>(this);
            System.Windows.Controls.DataGridRow dataRow = WPFVisualTreeHelper.GetRow(dataGrid, row);
            dataRow.BorderBrush = new BrushConverter().ConvertFromString("#5E7ECC") as SolidColorBrush;
            dataRow.BorderThickness = new Thickness(0, 0, 0, 2);
        }

        private void ResetBorderBrush(int row)
        {
            System.Windows.Controls.DataGrid dataGrid = WPFVisualTreeHelper.GetVisualChild<System.Windows.Controls.DataGrid>(this);
            System.Windows.Controls.DataGridRow dataRow = WPFVisualTreeHelper.GetRow(dataGrid, row);
            dataRow.BorderThickness = new Thickness(0, 0, 0, 0);
        }
        private void continueButton_Click(object sender, RoutedEventArgs e)
        {
            // Reads DataContext again, since the bound collection may have been replaced after
            // load.
            _duplicateLeads = this.DataContext as ObservableCollection<ImportedLead>;
            // resolveLeads runs first so that the leads it moves back are included when
            // resolveDuplicates cleans and rechecks the main list.
            resolveLeads();
            resolveDuplicates();
            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void resolveLeads()
        {
            // Works only while the window is visible and has leads; looping over ToArray lets
            // leads be removed from the collection during the loop.
            if (this.Visibility == Visibility.Visible && _duplicateLeads.Count > 0)
            {
                foreach (ImportedLead lead in _duplicateLeads.ToArray())
                {
                    if (lead != null && !String.IsNullOrEmpty(lead.LeadName))
                    {
                        // A lead is moved only if it has a non-empty name; unnamed leads stay in
                        // the duplicate list.
                        _duplicateLeads.Remove(lead);
                        ImportLeadsWPFViewModel.Instance.Leads.Add(lead);
                    }
                }
            }
        }

        private void resolveDuplicates()
        {
            // Iterates over a snapshot, so removing leads without a name does not disturb the
            // loop.
            foreach (ImportedLead lead in ImportLeadsWPFViewModel.Instance.Leads.ToArray())
            {
                if (String.IsNullOrEmpty(lead.LeadName))
                {
                    ImportLeadsWPFViewModel.Instance.Leads.Remove(lead);
                }
            }
            if (this.Visibility == Visibility.Visible)
            {
                // The view model regroups duplicates only while the window is visible, after the
                // list above has been cleaned.
                ImportLeadsWPFViewModel.Instance.resolveLeadsDuplicates();
            }
        }


        private void closeButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the mouse event handled before closing, so the window's drag handler does not
            // also act on this press.
            e.Handled = true;
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        #region INotifyPropertyChanged Members

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void NotifyPropertyChanged(String propName)
            {
                if (this.PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }

        #endregion
    }

}
