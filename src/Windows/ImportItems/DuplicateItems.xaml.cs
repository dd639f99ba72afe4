/*
 * Shows a window listing items whose names clash, either within the imported source or with items
 * already in QuickBooks, and lets the user mark which to import. DuplicateItemType sets the header
 * text for the case, and the caller binds DataContext to the matching ObservableCollection of
 * items on the view model. On Loaded the collection is read and a border is drawn under each run
 * of equal names. On Continue, items marked for import move to the view model's Items, empty-named
 * items are dropped and the view model's resolveItemsDuplicates runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using SetUp.Controls;
using SetUp.Utils;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridColumn = System.Windows.Controls.DataGridColumn;

namespace SetUp.Windows.ImportItems
{
    /// <summary>
    /// Interaction logic for DuplicateItems.xaml
    /// </summary>
    public partial class DuplicateItems : Window, INotifyPropertyChanged
    {
        #region Members

        private DuplicateTypeItem _duplicateTypeItem;

        #endregion

        /// <summary>
        /// The list shown in the grid, read from DataContext on load and again on Continue; it is
        /// the view model's own collection, and resolveItems removes items from it in place.
        /// </summary>
        private ObservableCollection<ViewModel.Item> _duplicateItems;

        #region Properties

        public DuplicateTypeItem DuplicateItemType
        {
            set
            {
                _duplicateTypeItem = value;
                // Any value other than FromSource, including FromQB, gets the QuickBooks wording.
                // The text blocks exist only after InitializeComponent, so this is set after
                // construction.
                if (value == DuplicateTypeItem.FromSource)
                {
                    HeaderText.Text = "These items have duplicate names";
                    SubHeaderText.Text = "Each item name needs to be unique. To keep a name more than once, you’ll need to vary it slightly. E.g: Item_A, Item_B, etc.";
                } else
                {
                    HeaderText.Text = "These items are already in QuickBooks";
                    SubHeaderText.Text = "Mark the one you want to keep as an item.  Skip the one you don’t. To keep an item name more than once, you’ll need to vary the names slightly. E.g: Item_A, Item_B, etc.";
                }
                NotifyPropertyChanged("DuplicateItemType");
            }
            get { return this._duplicateTypeItem; }
        }

        #endregion

        #region Constructors

        public DuplicateItems()
        {
            InitializeComponent();
            this.Unloaded += DuplicateItems_Unloaded;
            this.Loaded += DuplicateItems_Loaded;
        }

        #endregion

        #region Events

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #endregion
        #endregion  
      
        #region window loaded

        void DuplicateItems_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the bound collection here, after the caller's binding has been applied, rather
            // than in the constructor.
            _duplicateItems = this.DataContext as ObservableCollection<ViewModel.Item>;
            UpdateDuplicateBorderLine();
        }

        void DuplicateItems_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching both handlers on unload means a later load of the same window does not
            // redraw the borders.
            this.Loaded -= DuplicateItems_Loaded;
            this.Unloaded -= DuplicateItems_Unloaded;

        }
        #endregion

        #region Private functions

        /// <summary>
        /// Draws a 2px bottom line under the last row of each run of equal names, so the groups
        /// stand apart. Rows with the same name must be adjacent. For example, names A, A, B, B, C
        /// give a line under rows 1 and 3, and rows 1 and 3 have their border reset first.
        /// </summary>
        private void UpdateDuplicateBorderLine()
        {
            String prevItemName = "";
            Int32 numberOfDuplcates = 0;

            // Requires the DataContext to be an ObservableCollection of items, since
            // _duplicateItems is null otherwise.
            for(int currentRow = 0; currentRow < _duplicateItems.Count; ++currentRow)
            {
                if(_duplicateItems[currentRow].ItemName != prevItemName)
                {
                    // A run has just ended at currentRow - 1; only runs of two or more rows get
                    // the line.
                    if (numberOfDuplcates > 1)
                        SetBorderBrush(currentRow - 1);

                    prevItemName = _duplicateItems[currentRow].ItemName;
                    numberOfDuplcates = 1;
                }
                else
                {
                    // Second and later rows of a run have any border cleared, so only the run's
                    // last row shows the line.
                    ResetBorderBrush(currentRow);
                    ++numberOfDuplcates;
                }
            }
            // The run at the end of the list gets its line too.
            if (numberOfDuplcates > 1)
                SetBorderBrush(_duplicateItems.Count - 1);
        }

        private void SetBorderBrush(int row)
        {
            // Finds the first DataGrid in the window's visual tree, then gets the row at the given
            // index from it.
            var _mainDataGrid = SetUp.Utils.WPFVisualTreeHelper.GetVisualChild<DataGrid>(this);
            var rowVal = SetUp.Utils.WPFVisualTreeHelper.GetRow(_mainDataGrid, row);
            rowVal.BorderBrush = new BrushConverter().ConvertFromString("#5E7ECC") as SolidColorBrush;
            rowVal.BorderThickness = new Thickness(0, 0, 0, 2);
        }

        private void ResetBorderBrush(int row)
        {
            var _mainDataGrid = SetUp.Utils.WPFVisualTreeHelper.GetVisualChild<DataGrid>(this);
            var rowVal = SetUp.Utils.WPFVisualTreeHelper.GetRow(_mainDataGrid, row);
            rowVal.BorderThickness = new Thickness(0, 0, 0, 0);
        }

        private void continueButton_Click(object sender, RoutedEventArgs e)
        {
            // Rereads DataContext before resolving; resolveItems runs first so items it has just
            // moved into Items are also checked by resolveDuplicates.
            _duplicateItems = this.DataContext as ObservableCollection<ViewModel.Item>;
            resolveItems();
            resolveDuplicates();
            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void resolveItems()
        {
            if (this.Visibility == Visibility.Visible && _duplicateItems.Count > 0)
            {
                ViewModel.ItemList itemList = new ViewModel.ItemList();

                foreach (ViewModel.Item item in _duplicateItems.ToArray())
                {
                    // Only items whose IsForImport is true move; the rest stay listed as
                    // unresolved.
                    if (item != null && item.ItemName != null && item.IsForImport == true)
                    {
                        _duplicateItems.Remove(item);
                        ViewModel.SetUpTasksWPFViewModel.Instance.Items.Add(item);
                    }
                }
            }
        }

        private void resolveDuplicates()
        {
            // Items with a null or empty name are dropped from Items on every Continue, whether or
            // not the window is visible.
            foreach (ViewModel.Item item in ViewModel.SetUpTasksWPFViewModel.Instance.Items.ToArray())
            {
              if (String.IsNullOrEmpty(item.ItemName))
                ViewModel.SetUpTasksWPFViewModel.Instance.Items.Remove(item);
            }

            if (this.Visibility == Visibility.Visible)
                ViewModel.SetUpTasksWPFViewModel.Instance.resolveItemsDuplicates();
        }

        #endregion


        private void closeButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          this.DragMove();
        }
    }
}
