/*
 * Lets the user enter new accounts in a grid bound to the shared SetUpTasksWPFViewModel instance
 * and sends them to QuickBooks through ProxyToQB. Edits to the opening balance column are checked
 * against a fixed ceiling as each cell is committed. SaveAccounts is the entry point for saving.
 * It rejects the batch if the view model flags a bad cell, then ValidateBeforeSave checks every
 * row. Only after both pass does SaveToQB serialize the accounts to XML and hand them to the
 * proxy, and the view model's collection is then cleared.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using SetUp.Utils;
using System.Windows.Threading;

using SetUp.ViewModel;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ManagedCommon.Utils.Tracing;
using SetUp.Resources;
using SetUp.Controls;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridRowEditEndingEventArgs = System.Windows.Controls.DataGridRowEditEndingEventArgs;
using DataGridCellEditEndingEventArgs = System.Windows.Controls.DataGridCellEditEndingEventArgs;

namespace SetUp.Windows.ImportAccounts
{
    /// <summary>
    /// Interaction logic for AddAccounts.xaml
    /// </summary>
    public partial class AddAccounts : UserControl
    {
        private readonly ProxyToQB m_ProxyToQB;
        /// <summary>
        /// Largest opening balance accepted without a warning in DataGrid_CellEditEnding; only
        /// values strictly greater than it trigger the message.
        /// </summary>
        readonly double openBalLimit = 9.99999999999999E+12;

        private void Account_Loaded(object sender, RoutedEventArgs e)
        {
            SetUpTasksWPFViewModel.Instance.AccntDataGrid = AccountDataGrid;
        }

        private SetUpAccounts mainAccountsScreen;
        public SetUpAccounts AccountsScreen
        {
            set { this.mainAccountsScreen = value; }
        }

        // accounts xml
        // QBAccountsAdd
        //      QBAccount
        //          AccountName,         AccountNo,      AccountOpenBal,      AccountOpenMon,     AccountOpenDay,     AccountOpenYear
        string QBACCNTS_TAG = "<QBAccountsAdd>";
        string QBACCNTS_ENDTAG = "</QBAccountsAdd>";
        string QBACCNT_TAG = "<QBAccount>";
        string QBACCNT_ENDTAG = "</QBAccount>";
        string ACCNTNM_TAG = "<AccountName>";
        string ACCNTNM_ENDTAG = "</AccountName>";
        string ACCNTNO_TAG = "<AccountNo>";
        string ACCNTNO_ENDTAG = "</AccountNo>";
        string ACCNTOB_TAG = "<AccountOpenBal>";
        string ACCNTOB_ENDTAG = "</AccountOpenBal>";
        string ACCNTMON_TAG = "<AccountOpenMon>";
        string ACCNTMON_ENDTAG = "</AccountOpenMon>";
        string ACCNTDAY_TAG = "<AccountOpenDay>";
        string ACCNTDAY_ENDTAG = "</AccountOpenDay>";
        string ACCNTYEAR_TAG = "<AccountOpenYear>";
        string ACCNTYEAR_ENDTAG = "</AccountOpenYear>";


        public AddAccounts()
        {
            this.InitializeComponent();
            m_ProxyToQB = new ProxyToQB();
            // Data is loaded through the view model only after InitializeComponent has built the
            // grid.
            SetUpTasksWPFViewModel.Instance.RaiseLoadData();
        }

        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {

        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // The edited row is recorded for every column, not only the balance column, because
            // this runs before the header test.
            SetUpTasksWPFViewModel.Instance.PreviousAccountCellRowIndex = e.Row.GetIndex();
            string header = e.Column.Header.ToString();
            // The balance column is identified by its header text matching the localized resource
            // string.
            if (header == Resource.DGOpenBalHeader)
            {
                if (e != null)
                {
                    TextBox amountBox = (TextBox)e.EditingElement;
                    if (amountBox.Text != "")
                    {
                        double num;
                        // Parses as en-US currency, so "$12,345.67" reads as 12345.67. If parsing
                        // fails, num is 0, which never exceeds the limit, so no message appears.
                        // For example, "10,000,000,000,000" gives 1E+13, which is above the limit,
                        // so the error is shown, but the edit is still committed because e.Cancel
                        // is not set.
                        double.TryParse(amountBox.Text, NumberStyles.Currency, CultureInfo.GetCultureInfo("en-US"), out num);
                        if (num > openBalLimit)
                        {
                            string message = Resource.errMsgAccntOpenBalFormat;
                            MessageBox.Show(message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Focuses the grid, selects and focuses row 0, then starts editing cell (0,0). The row
        /// step or the cell step is skipped whenever the helper finds no row or cell.
        /// </summary>
        public void SetFocusToFirstCell()
        {
            AccountDataGrid.Focus();
            DataGridRow row = WPFVisualTreeHelper.GetRow(AccountDataGrid, 0);
            if (row != null)
            {
                row.IsSelected = true;
                row.Focus();
            }
            DataGridCell cell = WPFVisualTreeHelper.GetCell(AccountDataGrid, 0, 0);
            if (cell != null)
            {
                cell.Focus();
                AccountDataGrid.BeginEdit();
            }
        }

        /// <summary>
        /// Checks each account in turn and stops at the first problem, showing one message and
        /// returning false; true means every row passed.
        /// </summary>
        private bool ValidateBeforeSave()
        {
            ObservableCollection<Account> accounts = SetUpTasksWPFViewModel.Instance.Accounts;
            foreach (Account account in accounts)
            {
                string currentAccntName = account.AccntName;

                // A blank name fails only when the row also has a number, balance or balance date.
                // A wholly empty row passes, and blank names are never counted as duplicates
                // below.
                if (string.IsNullOrEmpty(currentAccntName))
                {
                    if ((account.AccntNumber != null && account.AccntNumber != "") 
                            || account.OpenBal.HasValue || account.OpenBalDate.HasValue)
                    {
                        string strAccntName = Resource.errMsgAccntNameIsNull;
                        MessageBox.Show(strAccntName);
                        return false;
                    }
                }

                // 1. check whether the current account name is existed in QB or not
                string strAccntNames = SetUpTasksWPFViewModel.Instance.accntNameXML;
                // The XML of names already in QuickBooks is parsed again for each account. Names
                // are read from column 0 of the "QBAccountName" table, and if no such table exists
                // the existence check is skipped.
                DataSet dsAccntNames = new DataSet();

                TextReader txtReader = new StringReader(strAccntNames);
                XmlReader reader = XmlReader.Create(txtReader);
                dsAccntNames.ReadXml(reader, XmlReadMode.Auto);

                DataTable accntNamesTable = dsAccntNames.Tables["QBAccountName"];
                if (accntNamesTable != null)
                {
                    for (int i = 0; i < accntNamesTable.Rows.Count; i++)
                    {
                        string accntInQB = accntNamesTable.Rows[i][0].ToString();
                        if (string.Equals(accntInQB, currentAccntName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            string strAccntExisted = Resource.errMsgAccntNameExistsInQB;
                            MessageBox.Show(strAccntExisted);
                            return false;
                        }
                    }
                }
                          
                // 2. check whether the new accounts in datagrid are duplicated
                int numOfAccntSame = 0;
                foreach (Account accnt in accounts)
                {
                    if (!string.IsNullOrEmpty(accnt.AccntName) && string.Equals(currentAccntName, accnt.AccntName, StringComparison.CurrentCultureIgnoreCase))
                        numOfAccntSame++;
                    if (numOfAccntSame == 2)
                    {
                        string errAccntName = Resource.errMsgAccntNameDup;
                        MessageBox.Show(errAccntName);
                        return false;
                    }
                }
                
            }
            return true;
        }

        public bool SaveAccounts()
        {
            // A flagged bad cell is reported with the duplicate-name message and blocks saving
            // before any other check.
            if (SetUpTasksWPFViewModel.Instance.BadAccountCellExist())
            {
                string errAccntName = Resource.errMsgAccntNameDup;
                MessageBox.Show(errAccntName);
                return false;
            }
            if (ValidateBeforeSave())
            {
                SaveToQB();
                // After a successful send the collection is emptied and AllowMPaste is set to
                // true. On failed validation only the bad-cell list is reset, so the rows stay for
                // correction.
                SetUpTasksWPFViewModel.Instance.Accounts.Clear();
                SetUpTasksWPFViewModel.Instance.AllowMPaste = true;
                return true;
            }
            else
                SetUpTasksWPFViewModel.Instance.ClearBadAccountCellList();
            return false;
        }

        private void SaveToQB()
        {
            int count = SetUpTasksWPFViewModel.Instance.Accounts.Count;
            if (count > 0)
            {
                AccountList accntList = new AccountList();
                accntList.AllAccounts = SetUpTasksWPFViewModel.Instance.Accounts.ToArray();

                string serializedXML = null;
                System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                XmlSerializer xs = new XmlSerializer(typeof(AccountList));
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memStream, Encoding.UTF8);
                xs.Serialize(xmlTextWriter, accntList);
                memStream = (MemoryStream)xmlTextWriter.BaseStream;
                serializedXML = UTF8ByteArrayToString(memStream.ToArray());
                // Drops the XML declaration and anything else before the element starting with
                // "<QBAccountsAdd". If that text is absent, IndexOf returns -1 and Substring
                // throws ArgumentOutOfRangeException.
                int pos = serializedXML.IndexOf("<QBAccountsAdd");
                serializedXML = serializedXML.Substring(pos);
                m_ProxyToQB.SaveQBAccounts(serializedXML);
            }
        }

        private String UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }
    }
}
