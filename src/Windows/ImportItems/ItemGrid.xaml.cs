/*
 * Hosts an item grid and exposes CounterVisible, a Visibility value that the control reports
 * through INotifyPropertyChanged so bindings to it update.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using SetUp.Controls;
using SetUp.Utils;
using SetUp.ViewModel;
using Binding=System.Windows.Data.Binding;
using Timer=System.Timers.Timer;
using DataGrid=System.Windows.Controls.DataGrid;
using DataGridColumn=System.Windows.Controls.DataGridColumn;

namespace SetUp.Windows.ImportItems
{
    /// <summary>
    /// Interaction logic for ItemGrid.xaml
    /// </summary>
    public partial class ItemGrid : UserControl, INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Starts as the default Visibility value, which is Visible.
        /// </summary>
        private Visibility _counterVisible;
        #endregion

        #region Properties
        public Visibility CounterVisible
        {
            set
            {
                // Raises the change on every set, even when the value is the same.
                _counterVisible = value;
                NotifyPropertyChanged("CounterVisible");

            }
            get { return _counterVisible; }

        }
        #endregion


      #region constructors
      public ItemGrid()
        {
            InitializeComponent();

        }
        #endregion

        #region Events

#region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string propName)
        {
            // Raises only when there are subscribers; with no binding attached, a set just stores
            // the value.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #endregion
        #endregion
    }
}
