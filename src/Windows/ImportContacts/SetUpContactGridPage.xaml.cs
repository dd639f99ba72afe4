using System;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using SetUp.ViewModel;
using SetUp.Utils;
using SetUp.Windows.ImportContacts;
using SetUp.Commands;

namespace SetUp.Windows.ImportContacts
{
    public partial class SetUpContactGridPage : UserControl
    {
        SetUpContacts mainContactsScreen;
        public SetUpContacts SetUpContactsScreen
        {
            set { mainContactsScreen = value; }
        }

        /// <summary>
        /// Runs only while this page is shown, so a hidden page never triggers duplicate
        /// resolution. The grid's pending edit is committed first, otherwise a cell still being
        /// typed in would be missed by the duplicate check.
        /// </summary>
        public void resolveDuplicates()
        {
            if (this.Visibility== System.Windows.Visibility.Visible)
            {
                if (contactImportGrid.dataGridContacts != null)
                {
                    this.contactImportGrid.dataGridContacts.CommitEdit();     
                }
                SetUpTasksWPFViewModel.Instance.resolveContactsDuplicates();
            }
        }

        private string UTF8ByteArrayToString(byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }
     
        public SetUpContactGridPage()
        {
            InitializeComponent();
        }

        ///<summary>
        /// This method used when focus is sent to this view in the selection controller.
        /// </summary>
        public void SetFocusToFirstNameCell()
        {
            // Row 0 and column 4 are fixed positions; if the column order of the contact grid
            // changes, the column index here must change with it. A page collapsed since it was
            // created has no template until it is laid out, so it is laid out first.
            this.UpdateLayout();
            var TheDataGrid = WPFVisualTreeHelper.GetVisualChild<System.Windows.Controls.DataGrid>(this);
            var Row = WPFVisualTreeHelper.GetRow(TheDataGrid, 0); //focus on row 0
            Row.IsSelected = true;
            var TheFirstNameCell = WPFVisualTreeHelper.GetCell(TheDataGrid, 0, 4);  //focus on firstname cell.
            if (TheFirstNameCell != null)
            {
                {
                    
                    Type cellcontenttype = TheFirstNameCell.Content.GetType();
                    
                    if (TheFirstNameCell.Content is TextBox)
                    {
                        string utf8_characters = (TheFirstNameCell.Content as TextBox).Text;
                    }
                    else if (TheFirstNameCell.Content is TextBlock )
                    {
                        string utf8_characters = (TheFirstNameCell.Content as TextBlock).Text;
                    }
                    
                }
                // Focus has to land on the cell before BeginEdit, because the grid opens its edit
                // on the current cell.
                TheFirstNameCell.Focus();
	         TheDataGrid.BeginEdit();
            }
        }
    }
}
