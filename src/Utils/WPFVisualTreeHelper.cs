/*
 * Helpers for walking the WPF visual tree and for reaching DataGrid rows and cells whose
 * containers may not exist yet because of virtualization. GetCell uses GetRow to get the row
 * container and GetVisualChild to find that row's cells presenter. Both retry after ScrollIntoView
 * when a container is missing.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SetUp.Utils
{
    static class WPFVisualTreeHelper
    {
        /// <summary>
        /// Starts with the element itself, so an element that is already a T is returned. The walk
        /// stops with null at the root or at a parent that is not a UIElement.
        /// </summary>
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        /// <summary>
        /// Depth-first search: each child is tested, then its subtree, before the next sibling, so
        /// the first match in that order wins. Returns null when nothing matches.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }  

        public static DataGridCell GetCell(DataGrid dg, int row, int column)
        {
            DataGridRow rowContainer = GetRow(dg, row);
            if (rowContainer != null)
            {
                // The cells presenter holds one cell container per column, so the column index is
                // used on its generator.
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                // try to get the cell but it may possibly be virtualized
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    // now try to bring into view and retreive the cell
                    dg.ScrollIntoView(rowContainer.Item, dg.Columns[column]);
                    // Asked again after ScrollIntoView has brought the column into view, so the
                    // cell container can exist. The result can still be null.
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }
            return null;
        }

        public static DataGridRow GetRow(DataGrid dg, int index)
        {
            // Under virtualization, rows that have not been generated give null here.
            DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                dg.UpdateLayout();
                // index must be within Items, or the indexer throws before the retry.
                dg.ScrollIntoView(dg.Items[index]);
                row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;

        }
    }
}
