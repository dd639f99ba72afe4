using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using SetUp.ViewModel;
using SetUp.Utils;

namespace SetUp.Controls
{
    /// <summary>
    /// This control extends DataGrid to handle rich clipboard interaction.
    /// </summary>
    public class EnhancedDataGrid : DataGrid
    {
        DataGridCell _currentCell;

        /// <summary>
        /// Registered once for the whole class, so every instance routes Paste through the handlers
        /// below.
        /// </summary>
        static EnhancedDataGrid()
        {
            // register for class level CommandBinding on buttons
            CommandManager.RegisterClassCommandBinding(typeof(EnhancedDataGrid), new CommandBinding(
               ApplicationCommands.Paste, new ExecutedRoutedEventHandler(OnExecutedPaste), new CanExecuteRoutedEventHandler(OnCanExecutePaste)));
        }
        /// <summary>
        /// Cell that gets focus back after a paste. It may be null, in which case no cell is
        /// focused.
        /// </summary>
        public DataGridCell CurrCell
        {
            get
            {
                return _currentCell;
            }
            set
            {
                this._currentCell = value;
            }
        }

        private static void OnCanExecutePaste(object target, CanExecuteRoutedEventArgs args)
        {
            // in some cases we need to pass off static event handlers to instance handlers
            EnhancedDataGrid dataGrid = (EnhancedDataGrid)target;

            dataGrid.OnCanExecutePaste(args);
        }

        /// <summary>
        /// Paste is allowed unless the shared view model disables it. Marking the event handled
        /// stops further routing.
        /// </summary>
        protected virtual void OnCanExecutePaste(CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = true;

            if (SetUpTasksWPFViewModel.Instance.AllowMPaste == false)
            {
                args.CanExecute = false;
            }

            args.Handled = true;
        }

        private static void OnExecutedPaste(object target, ExecutedRoutedEventArgs args)
        {
            // in some cases we need to pass off static event handlers to instance handlers
            EnhancedDataGrid dataGrid = (EnhancedDataGrid)target;

            dataGrid.OnExecutedPaste(args);
        }

        /// <summary>
        /// IsMPaste stays true while cells are written and is cleared before the current-cell
        /// notification at the end. The paste region starts at the current item and column and
        /// grows down and to the right.
        /// </summary>
        protected virtual void OnExecutedPaste(ExecutedRoutedEventArgs args)
        {
            // with no current cell there is no corner to paste at
            if (CurrentItem == null || CurrentColumn == null)
            {
                return;
            }
            SetUpTasksWPFViewModel.Instance.IsMPaste = true;
            // parse the clipboard data
            List<string[]> pasteData = ClipboardHelper.ParseClipboardData();

            bool beganEdit = false;

            // calculate the upper left corner of the paste region
            int minRowIndex = Items.IndexOf(CurrentItem);
            // For example, with 4 items, current row 2 and 3 pasted rows: row 2 is written, row 3
            // is the last row so a row is added, and row 4 is then written.
            int maxRowIndex = Items.Count - 1;

            int minColumnDisplayIndex = CurrentColumn.DisplayIndex;
            int maxColumnDisplayIndex = Columns.Count - 1;
            // iterate over all of the rows of paste data
            for (int pasteRowIndex = 0, rowIndex = minRowIndex;
                 rowIndex <= maxRowIndex && pasteRowIndex < pasteData.Count;
                 rowIndex++, pasteRowIndex++)
            {
                // enlarge the grid if necessary
                if (CanUserAddRows && rowIndex == maxRowIndex)
                {
                    ICollectionView view = CollectionViewSource.GetDefaultView(Items);
                    IEditableCollectionView editableView = view as IEditableCollectionView;
                    if (editableView != null)
                    {
                        beganEdit = true;
                        editableView.AddNew();

                        // recalculate row count and row bound
                        if (pasteRowIndex + 1 < pasteData.Count)
                        {
                            maxRowIndex = Items.Count - 1;
                        }
                    }
                }
                else if (rowIndex > maxRowIndex)
                {
                    // can not enlarge the grid, thus skip the pasted rows
                    continue;
                }

                // iterate over all the column data in this row
                // iterate over all of the paste data
                for (int pasteColumnIndex = 0, columnDisplayIndex = minColumnDisplayIndex;
                     columnDisplayIndex <= maxColumnDisplayIndex && pasteColumnIndex < pasteData[pasteRowIndex].Length;
                     columnDisplayIndex++, pasteColumnIndex++)
                {
                    // fetch the binding for this column
                    DataGridColumn column = ColumnFromDisplayIndex(columnDisplayIndex);
                    // set this one cell value
                    column.OnPastingCellClipboardContent(Items[rowIndex], pasteData[pasteRowIndex][pasteColumnIndex]);
                }
            }

            // After rows were added, selection is reset to the first pasted row. The saved cell
            // gets focus if one is set; otherwise in cell mode the top-left pasted cell is
            // selected.
            if (beganEdit)
            {
                UnselectAll();
                UnselectAllCells();
                CurrentItem = Items[minRowIndex];

                if (SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    SelectedItem = Items[minRowIndex];
                    if (_currentCell != null)
                        _currentCell.Focus();
                }
                else if (SelectionUnit == DataGridSelectionUnit.CellOrRowHeader || SelectionUnit == DataGridSelectionUnit.Cell)
                {
                    if (_currentCell != null)
                    {
                        _currentCell.Focus();
                    }
                    else
                    {
                        SelectedCells.Add(new DataGridCellInfo(Items[minRowIndex], ColumnFromDisplayIndex(minColumnDisplayIndex)));
                    }
                }
            }
            else if (_currentCell != null)
                _currentCell.Focus();

            SetUpTasksWPFViewModel.Instance.IsMPaste = false;
            OnCurrentCellChanged(null);
        }
    }
}
