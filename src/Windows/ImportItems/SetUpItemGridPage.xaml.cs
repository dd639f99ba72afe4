using System.Windows;
using System.Windows.Controls;
using SetUp.ViewModel;
using SetUp.Utils;
using ManagedCommon.Utils.Tracing;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridCell = System.Windows.Controls.DataGridCell;

namespace SetUp.Windows.ImportItems
{
  /// <summary>
  /// Interaction logic for SetUpItemGridPage.xaml
  /// </summary>
  public partial class SetUpItemGridPage : UserControl
  {
    private SetUpItems mainItemsScreen;
    public SetUpItems SetUpItemsScreen
    {
      set
      {
        this.mainItemsScreen = value;
      }
    }
    public SetUpItemGridPage()
    {
      InitializeComponent();
    }

    public void SetFocusToFirstCell()
    {
      // Finds the first DataGrid in this control's visual tree. A page collapsed since it was
      // created has no template until it is laid out, so it is laid out first.
      this.UpdateLayout();
      DataGrid itemsDataGrid = WPFVisualTreeHelper.GetVisualChild<DataGrid>(this);

      itemsDataGrid.Focus();
      DataGridRow row = WPFVisualTreeHelper.GetRow(itemsDataGrid, 0);
      if (row != null)
      {
        row.IsSelected = true;
        row.Focus();
      }

      // Column 1, not 0, is the first editable cell; edit mode starts only when that cell exists,
      // so an empty grid just gets focus.
      DataGridCell cell = WPFVisualTreeHelper.GetCell(itemsDataGrid, 0, 1);
      if (cell != null)
      {
        cell.Focus();
        itemsDataGrid.BeginEdit();
      }
    }

    public void resolveItemDuplicates()
    {
      // Duplicate resolution runs only while this page is showing, so a hidden page never changes
      // the shared view model.
      if (this.Visibility == Visibility.Visible)
      {
        SetUpTasksWPFViewModel.Instance.resolveItemsDuplicates();
      }
    }
  }
}
