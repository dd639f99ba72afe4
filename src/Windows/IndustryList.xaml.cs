/*
 * A dialog for picking an industry: it lists every industry from the interview data and, for the
 * highlighted industry, shows that industry's core accounts grouped under type headings, taken
 * from the starter-file data. The constructor fetches both data sets through the proxy into the
 * shared QuickSetupViewModel singleton before anything reads them, then gets the flavor's default
 * industry and binds the list. A text box with a suggestion list built from the same industry
 * names lets the user type a name; choosing a suggestion, pressing Return or pressing Tab
 * highlights the matching row, or the flavor default if none matches. OK copies the chosen name
 * and chart-of-accounts name into public members and closes; Cancel closes without touching them.
 * Several handlers detach a sibling handler while they change the text or the selection in code,
 * so those changes do not set off filtering or a commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Windows.Input;
using SetUp.Utils;
using System.Data;
using SetUp.ViewModel;
using System.Windows.Data;
using System.Diagnostics;
using System.Windows.Media.Animation;

namespace SetUp.Windows
{
	public partial class IndustryList : Window
	{
        /// <summary>
        /// Defining the proxyobject and declaring the public variables of IndustryList page
        /// </summary>        
        private ProxyToQB m_ProxyQB;
        /// <summary>
        /// Name of the chosen industry. DataShowIndustry sets it, and Window_Loaded reads it to
        /// preselect that row when the window opens.
        /// </summary>
        public string strIndustryList;
        /// <summary>
        /// Default industry name for the current flavor, from GetFlavour. GetIndustryList and
        /// Window_Loaded highlight it when nothing else matches.
        /// </summary>
        private string strIndustryFlavor;
        public string FileName;
       

        //Getter setter property to store the Industry Id
        public string StrIdIndustryList { get; set; }

        //Industry names used for the autocomplete suggestions
        private List<string> wordList = new List<string>();

        /// <summary>
        /// IndustryList Constructor which initialises the components and
        /// invokes the required methods
        /// </summary>
        public IndustryList()
		{
			this.InitializeComponent();
            m_ProxyQB = new ProxyToQB();
            // GetADRContent leaves its result in the singleton's shared ADRContent slot. Each
            // result is copied into its own member right after the call, and the slot is cleared
            // before the next fetch, so the starter-file copy can never pick up the interview data
            // left over from the first call.
            m_ProxyQB.GetADRContent("Interview");
            SetUp.ViewModel.QuickSetupViewModel.Instance.interviewADR = SetUp.ViewModel.QuickSetupViewModel.Instance.ADRContent;
            SetUp.ViewModel.QuickSetupViewModel.Instance.ADRContent = null;
            m_ProxyQB.GetADRContent("StarterFiles");
            SetUp.ViewModel.QuickSetupViewModel.Instance.starterFilesADR = SetUp.ViewModel.QuickSetupViewModel.Instance.ADRContent;
            SetUp.ViewModel.QuickSetupViewModel.Instance.ADRContent = null;
            // The flavor's default industry is read from the interview data stored above.
            strIndustryFlavor = GetFlavour();
            // Must run after interviewADR is set above. Besides binding the grid, it fills
            // wordList, which the suggestion view below is built on.
            BindGridDataIndustryList();
            txtBox_Industry.TextChanged +=new TextChangedEventHandler(txtBox_Industry_TextChanged);
            lstBox_Industry.SelectionChanged += new SelectionChangedEventHandler(lstBox_Industry_SelectionChanged);
            lstBox_Industry.MouseUp += new System.Windows.Input.MouseButtonEventHandler(lstBox_Industry_MouseUp);
            
            // The default view of wordList is the same view the suggestion ListBox shows once its
            // ItemsSource is set to wordList, so whatever AutoSuggestAlgorithm does to this view
            // applies to the visible suggestions.
            System.ComponentModel.ICollectionView view = CollectionViewSource.GetDefaultView(wordList);
            new AutoSuggestAlgorithm(view, txtBox_Industry);
            txtBox_Industry.KeyUp +=new KeyEventHandler(txtBox_Industry_KeyUp);
            lstBox_Industry.KeyUp +=new KeyEventHandler(lstBox_Industry_KeyUp);
            lstBox_Industry.KeyDown +=new KeyEventHandler(lstBox_Industry_KeyDown);
            lstIndustryList.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(lstIndustryList_GotKeyboardFocus);
            lstIndustryList.KeyUp +=new KeyEventHandler(lstIndustryList_KeyUp);            
		}
        /// <summary>
        /// Event which gets invoked when a autocomplete(mouse) suggestion list item is selected
        /// </summary>        
        private void lstBox_Industry_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // If no item is selected, SelectedItem is null and the exception is logged.
                // Setting Text raises TextChanged, which can make the suggestion list visible
                // again, so the list is hidden only after the text is set.
                this.txtBox_Industry.Text = (sender as ListBox).SelectedItem.ToString();
                this.lstBox_Industry.Visibility = Visibility.Hidden;
                for (int i = 0; i < lstIndustryList.Items.Count; i++)
                {
                    // Column 0 is IndustryName. The comparison is exact and case-sensitive, and
                    // the first match wins; with no match the current selection stays as it is.
                    if (((System.Data.DataRowView)(lstIndustryList.Items[i])).Row.ItemArray[0].ToString() == this.txtBox_Industry.Text)
                    {
                        lstIndustryList.SelectedIndex = i;
                        lstIndustryList.ScrollIntoView(lstIndustryList.Items[lstIndustryList.SelectedIndex]);
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error occurred while selecting the industry" +
                ex.ToString());
            }
        }

        /// <summary>
        /// Event triggers when a key is pressed on the key board after the lstIndustryList(Industry list) is focused
        /// </summary>        
        private void lstIndustryList_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return on the industry list does the same thing as the OK button.
                this.DataShowIndustry(null, null);
            }
        }

        /// <summary>
        /// Event triggers when the cusror is entered on any list item on the autocomplete list
        /// </summary>        
        private void ListBoxItem_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The selection handler is detached while focus moves to the hovered item, so hovering
            // only moves focus and never copies the item into the text box. Removing a freshly
            // created delegate works because delegates compare equal by target and method.
            lstBox_Industry.SelectionChanged -= new SelectionChangedEventHandler(lstBox_Industry_SelectionChanged);
            Keyboard.Focus(sender as ListBoxItem);
            lstBox_Industry.SelectionChanged += new SelectionChangedEventHandler(lstBox_Industry_SelectionChanged);
        }

        /// <summary>
        /// Event triggers when the industry list gets the keyboard focus and moves the focus
        /// to the selected item unless the mouse button is pressed
        /// </summary>        
        private void lstIndustryList_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When the list gets focus by keyboard, focus goes on to the selected row's container,
            // so arrow keys move on from the current selection. During a left-button press this is
            // skipped, so the clicked row keeps focus.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                // ContainerFromItem returns null when nothing is selected or the row's container
                // has not been generated yet; then focus stays on the list itself.
                var focusedItem = lstIndustryList.ItemContainerGenerator.ContainerFromItem(lstIndustryList.SelectedItem) as ListViewItem;
                if (focusedItem != null)
                {
                    focusedItem.Focus();
                    Keyboard.Focus(focusedItem);
                }
            }            
        }

        /// <summary>
        /// Event triggers when a key is pressed on the key board after the lstBox_Industry(Selection list) is focused
        /// </summary>
        private void lstBox_Industry_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The selection handler does not use its arguments, so nulls are passed. It copies
                // the highlighted suggestion into the text box, and GetIndustryList then
                // highlights that industry, or the flavor default if the text matches no row.
                this.lstBox_Industry_SelectionChanged(null, null);
                GetIndustryList(null, null);
            }
        }
        /// <summary>
        /// Event selects the suggested industry when return/tab is pressed and hides the
        /// autosuggest selection list when escape/tab is pressed
        /// </summary> 
        private void lstBox_Industry_KeyDown(object sender, KeyEventArgs e)
        {
            // On key down, Return or Tab commits only when a suggestion is actually highlighted.
            if (this.lstBox_Industry.ItemsSource != null && this.lstBox_Industry.SelectedIndex != -1)
            {
                if (e.Key == Key.Return || e.Key == Key.Tab)
                {

                    this.lstBox_Industry_SelectionChanged(null, null);
                    GetIndustryList(null, null);
                }
            }
            // Escape or Tab hides the suggestion list even when nothing is highlighted.
            if (e.Key == Key.Escape || e.Key == Key.Tab)
            {
                this.lstBox_Industry.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Event triggers when a key is pressed on the key board after the text box is focused
        /// </summary>        
        private void txtBox_Industry_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+V and Ctrl+C are carried out explicitly on key up.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                (sender as TextBox).Paste();
            }
            if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                (sender as TextBox).Copy();
            }
            if (e.Key == Key.Right)
            {
                (sender as TextBox).SelectionStart = (sender as TextBox).SelectionStart + 1;
            }
            // The guard keeps SelectionStart from going below zero, which TextBox rejects with an
            // exception.
            if (e.Key == Key.Left && (sender as TextBox).SelectionStart > 0)
            {
                (sender as TextBox).SelectionStart = (sender as TextBox).SelectionStart - 1;
            }
            // IsStringMatching returns true when the text is not exactly an industry name. So
            // Return on text such as "Bakery Shop", which is not in the list, runs
            // GetIndustryList, which then falls back to the flavor default. Return on an exact
            // name does nothing here.
            if (e.Key == Key.Return && IsStringMatching())
            {
                GetIndustryList(null, null);
            }
            if (e.Key == Key.Down)
            {
                // Down moves into the suggestion list. The selection handler is detached so that
                // selecting index 0 only highlights the first suggestion and does not commit it.
                lstBox_Industry.SelectionChanged -= new SelectionChangedEventHandler(lstBox_Industry_SelectionChanged);
                // ContainerFromIndex(0) is null when the list is empty or its items have not been
                // generated; then nothing is selected or focused.
                var focusedItem = lstBox_Industry.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
                if (focusedItem != null)
                {
                    lstBox_Industry.SelectedIndex = 0;
                    focusedItem.Focus();
                    Keyboard.Focus(focusedItem);
                }
                lstBox_Industry.SelectionChanged += new SelectionChangedEventHandler(lstBox_Industry_SelectionChanged);
            }
        }
        /// <summary>
        /// Function to check the string entered and the string in industiry list
        /// </summary> 
        private bool IsStringMatching()
        {
            bool result = true;
            // Find looks for an exact, case-sensitive match and returns null when there is none,
            // so the result below is true only for text that is not an industry name; for example,
            // "retail" does not match "Retail".
            string existentStr = wordList.Find(str => str.Equals(this.txtBox_Industry.Text));
            if (existentStr != null)
            {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Event triggers when the "Cancel" button is clicked and closes the IndustryList page
        /// </summary>        
        private void CancelWindowIndustry(object sender, RoutedEventArgs e)
        {
            // Closing here leaves strIndustryList and StrIdIndustryList as they were.
            this.Close();
        }

        /// <summary>
        /// Event triggers when the "Ok" button is clicked, which gets the selected industry,
        /// stores the name and id of selected industry and closes the IndustryList page
        /// </summary>       
        private void DataShowIndustry(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no row selected, OK does nothing and the window stays open.
                if (lstIndustryList.SelectedIndex > -1)
                {
                    string industryname = ((System.Data.DataRowView)(lstIndustryList.SelectedItems[0])).Row.ItemArray[0].ToString();
                    strIndustryList = industryname;
                    // Column 2 holds the ChartOfAccounts Name attribute, the same value
                    // BindGridDataAccounts matches against a StarterFile ID.
                    StrIdIndustryList = ((System.Data.DataRowView)(lstIndustryList.SelectedItems[0])).Row.ItemArray[2].ToString();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("error occured at DataShowIndustry: " +
                ex.ToString());
            }
        }

        /// <summary>
        /// Method to fetch the industry details from ADR and bind the data to IndustryList grid
        /// and wordlist which fetches the required word on autocomplete(mouse) list
        /// </summary>
        public void BindGridDataIndustryList()
        {
            // Reads the interview data stored by the constructor. If loading or parsing fails, the
            // exception is logged and the industry list stays unbound.
            string strADRData = SetUp.ViewModel.QuickSetupViewModel.Instance.interviewADR;
            try
            {
                XmlDocument m_XMLDoc = new XmlDocument();
                // With no resolver, no external DTDs or entities are fetched while the document
                // loads.
                m_XMLDoc.XmlResolver = null;
                XmlDocument XMLDoc_Childnodes = new XmlDocument();
                XMLDoc_Childnodes.XmlResolver = null;

                string strIndustry = "";
                string strIsSubIndustry = "";
                string strChartAccount = "";
                string strChartAccountType = "";
                m_XMLDoc.LoadXml(strADRData);
                // GetElementsByTagName returns Industry elements at any depth, in document order.
                XmlNodeList nodeListIndustries = m_XMLDoc.GetElementsByTagName("Industry");
                DataTable dt = new DataTable();
                dt.Columns.Add("IndustryName", typeof(System.String));
                dt.Columns.Add("IsSubIndustry", typeof(System.String));
                dt.Columns.Add("ChartAcName", typeof(System.String));
                dt.Columns.Add("Type", typeof(System.String));
                for (int i = 0; i < nodeListIndustries.Count; i++)
                {
                    // A missing Name or IsSubIndustry attribute throws and stops the whole loop.
                    // The table is then never bound, but wordList keeps the names added before the
                    // failure.
                    strIndustry = nodeListIndustries[i].Attributes["Name"].Value;
                    strIsSubIndustry = nodeListIndustries[i].Attributes["IsSubIndustry"].Value;
                    wordList.Add(strIndustry);

                    String strIndustryXML = nodeListIndustries[i].InnerXml;
                    // The industry's inner XML is loaded as a document of its own, so it must be
                    // exactly one root element, and that root must be ChartOfAccounts for
                    // SelectSingleNode to find it.
                    XMLDoc_Childnodes.LoadXml(strIndustryXML);
                    XmlNode nodeChartOfAccounts = XMLDoc_Childnodes.SelectSingleNode("ChartOfAccounts");
                    strChartAccount = nodeChartOfAccounts.Attributes["Name"].Value;
                    strChartAccountType = nodeChartOfAccounts.Attributes["Type"].Value;

                    // For example, Industry Name="Retail" IsSubIndustry="false" wrapping
                    // ChartOfAccounts Name="R1" Type="T" gives the row ("Retail", "false", "R1",
                    // "T").
                    dt.Rows.Add(strIndustry, strIsSubIndustry, strChartAccount, strChartAccountType);
                }
                // Rows are read back elsewhere through DataRowView by position: 0 is the name and
                // 2 is the chart-of-accounts name.
                lstIndustryList.ItemsSource = dt.DefaultView;
            }
            catch (Exception e)
            {             
                ManagedCommon.Utils.Tracing.TraceMessage.Error("error occured at BindGridDataIndustryList: " +
                e.ToString()); 
            }
        }

        /// <summary>
        /// Method to fetch the accounts associated with industry from ADR to lstIndustryListaccounts
        /// </summary>        
        public void BindGridDataAccounts(string strIndustryId)
        {
            // Starter-file data stored by the constructor. The accounts of the industry whose
            // chart-of-accounts name is strIndustryId are read from it.
            string strADRData = SetUp.ViewModel.QuickSetupViewModel.Instance.starterFilesADR;

            try
            {
                XmlDocument m_XMLDoc = new XmlDocument();
                m_XMLDoc.XmlResolver = null;
                XmlDocument XMLDoc_Account = new XmlDocument();
                XMLDoc_Account.XmlResolver = null;
                XmlDocument XMLDoc_SubAccount = new XmlDocument();
                XMLDoc_SubAccount.XmlResolver = null;

                string strGroup = "";
                string strChartAccount = "";
                string strChartAccountType = "";
                int accountId = 0;                
               
                m_XMLDoc.LoadXml(strADRData);
                // If no StarterFile has this ID, the node is null and the loop below throws. The
                // exception is logged and the accounts list keeps whatever it showed before.
                XmlNode nodeStarterFile = m_XMLDoc.SelectSingleNode("//AppDef/StarterFile[@ID='" + strIndustryId + "']");
                DataTable dtAccount = new DataTable();
                dtAccount.Columns.Add("ID", typeof(System.Int32));
                dtAccount.Columns.Add("AccountName", typeof(System.String));
                dtAccount.Columns.Add("Type", typeof(System.String));
                dtAccount.Columns.Add("Group", typeof(System.String));
               
                // Walks the direct children of the starter file, including non-element nodes such
                // as comments and whitespace.
                for (int i = 0; i < nodeStarterFile.ChildNodes.Count; i++)
                {
                    String strAccountXML;
                    strAccountXML = nodeStarterFile.ChildNodes[i].OuterXml;
                    // A child that is not well-formed XML on its own (a comment or text node, for
                    // instance) is logged and skipped, so the previous account is not added again.
                    try
                    {
                        XMLDoc_Account.LoadXml(strAccountXML);
                    }
                    catch(Exception e)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("error occured at BindGridDataAccounts: " +e.ToString()); 
                        continue;
                    }
                    // A child element with any name other than Account gives null here and is
                    // skipped.
                    XmlNode nodeAccount = XMLDoc_Account.SelectSingleNode("Account");
                    if (nodeAccount != null && nodeAccount.Attributes["Group"] != null)
                    {
                        // Only accounts in the "core" group become rows. A non-core account that
                        // has a Group attribute still has its sub-accounts scanned below.
                        if (nodeAccount.Attributes["Group"].Value == "core")
                        {
                            strChartAccount = nodeAccount.Attributes["Name"].Value;
                            strChartAccountType = nodeAccount.Attributes["Type"].Value;
                            // An ID that is not numeric throws a FormatException, which ends the
                            // whole binding through the outer catch.
                            accountId = Convert.ToInt32(nodeAccount.Attributes["ID"].Value);
                            strGroup = nodeAccount.Attributes["Group"].Value;
                            dtAccount.Rows.Add(accountId, strChartAccount, strChartAccountType,strGroup);
                        }

                        if (nodeStarterFile.ChildNodes[i].HasChildNodes)
                        {
                            for (int j = 0; j < nodeStarterFile.ChildNodes[i].ChildNodes.Count; j++)
                            {
                                // Only SubAccount children are read; a comment or any other
                                // child is skipped.
                                if (nodeStarterFile.ChildNodes[i].ChildNodes[j].Name != "SubAccount")
                                {
                                    continue;
                                }
                                String strSubAccountXML;
                                strSubAccountXML = nodeStarterFile.ChildNodes[i].ChildNodes[j].OuterXml;
                                // A SubAccount element is always well-formed on its own, so this
                                // load fits its OuterXml.
                                XMLDoc_SubAccount.LoadXml(strSubAccountXML);
                                XmlNode nodeSubAccount = XMLDoc_SubAccount.SelectSingleNode("SubAccount");
                                // Every SubAccount is expected to carry a Group attribute.
                                if (nodeSubAccount.Attributes["Group"].Value == "core")
                                {
                                    // Three leading spaces mark a sub-account as nested under its
                                    // parent in the displayed name.
                                    strChartAccount = "   " + nodeSubAccount.Attributes["Name"].Value;
                                    strChartAccountType = nodeSubAccount.Attributes["Type"].Value;
                                    accountId = Convert.ToInt32(nodeSubAccount.Attributes["ID"].Value);
                                    strGroup = nodeSubAccount.Attributes["Group"].Value;
                                    dtAccount.Rows.Add(accountId, strChartAccount, strChartAccountType, strGroup);
                                }
                            }
                        }
                    }
                }

                dtAccount.DefaultView.Sort = "Type ASC";
                DataTable dtAccountSorted = new DataTable();
                dtAccountSorted.Columns.Add("ID", typeof(System.Int32));
                dtAccountSorted.Columns.Add("AccountName", typeof(System.String));
                dtAccountSorted.Columns.Add("Type", typeof(System.String));
                dtAccountSorted.Columns.Add("Group", typeof(System.String));
                
                // The accounts are regrouped by type in a fixed order. Each type that has rows
                // gets a heading row followed by its accounts. For example, two Income accounts
                // give three rows: "Income Accounts" and then the two accounts.
                DataRow[] foundRowsIncome = dtAccount.Select("Type='Income'");
                if (foundRowsIncome.Length > 0)
                {
                    // The heading's ID "1" is converted to Int32 by the column type. Every heading
                    // shares ID 1 and has Type "Head".
                    dtAccountSorted.Rows.Add("1", "Income Accounts", "Head", "core");
                    for(int i=0;i<foundRowsIncome.Length;i++)
                    {
                        // Two more spaces indent accounts under their heading, so a top-level
                        // "Sales" shows as "  Sales" and a sub-account "Sales" as "     Sales"
                        // (two plus three spaces).
                        dtAccountSorted.Rows.Add(Convert.ToInt32(foundRowsIncome[i].ItemArray[0]), "  "+Convert.ToString(foundRowsIncome[i].ItemArray[1]), Convert.ToString(foundRowsIncome[i].ItemArray[2]), Convert.ToString(foundRowsIncome[i].ItemArray[3]));
                    }
                }
                // Cost of goods sold comes second, after income.
                DataRow[] foundRowsCostofGoods = dtAccount.Select("Type='CostofGoodsSold'");
                if (foundRowsCostofGoods.Length > 0)
                {
                    dtAccountSorted.Rows.Add("1", "Cost of Goods Sold Accounts", "Head", "core");
                    for (int i = 0; i < foundRowsCostofGoods.Length; i++)
                    {
                        dtAccountSorted.Rows.Add(Convert.ToInt32(foundRowsCostofGoods[i].ItemArray[0]), "  " + Convert.ToString(foundRowsCostofGoods[i].ItemArray[1]), Convert.ToString(foundRowsCostofGoods[i].ItemArray[2]), Convert.ToString(foundRowsCostofGoods[i].ItemArray[3]));
                    }
                }
                DataRow[] foundRowsExpense = dtAccount.Select("Type='Expense'");
                if (foundRowsExpense.Length > 0)
                {
                    dtAccountSorted.Rows.Add("1", "Expense Accounts", "Head", "core");
                    for (int i = 0; i < foundRowsExpense.Length; i++)
                    {
                        dtAccountSorted.Rows.Add(Convert.ToInt32(foundRowsExpense[i].ItemArray[0]), "  " + Convert.ToString(foundRowsExpense[i].ItemArray[1]), Convert.ToString(foundRowsExpense[i].ItemArray[2]), Convert.ToString(foundRowsExpense[i].ItemArray[3]));
                    }
                }

                DataRow[] foundRowsOtherIncome = dtAccount.Select("Type='OtherIncome'");
                if (foundRowsOtherIncome.Length > 0)
                {
                    dtAccountSorted.Rows.Add("1", "Other Income Accounts", "Head", "core");
                    for (int i = 0; i < foundRowsOtherIncome.Length; i++)
                    {
                        dtAccountSorted.Rows.Add(Convert.ToInt32(foundRowsOtherIncome[i].ItemArray[0]), "  " + Convert.ToString(foundRowsOtherIncome[i].ItemArray[1]), Convert.ToString(foundRowsOtherIncome[i].ItemArray[2]), Convert.ToString(foundRowsOtherIncome[i].ItemArray[3]));
                    }
                }
                DataRow[] foundRowsOtherExpense = dtAccount.Select("Type='OtherExpense'");
                if (foundRowsOtherExpense.Length > 0)
                {
                    dtAccountSorted.Rows.Add("1", "Other Expense Accounts", "Head", "core");
                    for (int i = 0; i < foundRowsOtherExpense.Length; i++)
                    {
                        dtAccountSorted.Rows.Add(Convert.ToInt32(foundRowsOtherExpense[i].ItemArray[0]), "  " + Convert.ToString(foundRowsOtherExpense[i].ItemArray[1]), Convert.ToString(foundRowsOtherExpense[i].ItemArray[2]), Convert.ToString(foundRowsOtherExpense[i].ItemArray[3]));
                    }
                }
                // Other current assets come last. Any account type outside these six groups never
                // reaches the sorted table.
                DataRow[] foundRowsOtherCurrentAsset = dtAccount.Select("Type='OtherCurrentAsset'");
                if (foundRowsOtherCurrentAsset.Length > 0)
                {
                    dtAccountSorted.Rows.Add("1", "Other Current Asset Accounts", "Head", "core");
                    for (int i = 0; i < foundRowsOtherCurrentAsset.Length; i++)
                    {
                        dtAccountSorted.Rows.Add(Convert.ToInt32(foundRowsOtherCurrentAsset[i].ItemArray[0]), "  " + Convert.ToString(foundRowsOtherCurrentAsset[i].ItemArray[1]), Convert.ToString(foundRowsOtherCurrentAsset[i].ItemArray[2]), Convert.ToString(foundRowsOtherCurrentAsset[i].ItemArray[3]));
                    }
                }    

                // Only the regrouped table is shown; dtAccount is used just to collect the rows.
                lstIndustryListaccounts.ItemsSource = dtAccountSorted.DefaultView;
            }
            catch (Exception e)
            {               
                ManagedCommon.Utils.Tracing.TraceMessage.Error("error occured at BindGridDataAccounts: " +
               e.ToString()); 
            }
        }

        /// <summary>
        /// Event triggers when the selection changes on lstIndustryList grid
        /// </summary>        
        private void lstIndustryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var dataGrid = sender as ListView;
                // When the selection is cleared, SelectedItem is null and the exception is
                // swallowed without logging, so the accounts list keeps its last contents.
                DataRow dr = ((System.Data.DataRowView)(dataGrid.SelectedItem)).Row;
                // Column 2 (the chart-of-accounts name) is passed on as the starter-file ID.
                string strIndustryListId = dr.ItemArray[2].ToString();
                BindGridDataAccounts(strIndustryListId);
            }            
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Selects the industry that is typed in, or the default industry of the flavor
        /// when no industry matches
        /// </summary>        
        public void GetIndustryList(object sender, RoutedEventArgs e)
        {
            bool b = false;
            for (int i = 0; i < lstIndustryList.Items.Count; i++)
            {
                // The match is exact and case-sensitive, and the first match wins. Setting
                // SelectedIndex raises the list's SelectionChanged event.
                if (((System.Data.DataRowView)(lstIndustryList.Items[i])).Row.ItemArray[0].ToString() == txtBox_Industry.Text)
                {
                    lstIndustryList.SelectedIndex = i;
                    b = true;
                    break;
                }
            }
            if (b == false)
            {
                // Runs only when the typed text matched no row. If the flavor default is missing
                // too, the selection stays unchanged.
                for (int i = 0; i < lstIndustryList.Items.Count; i++)
                {
                    //If it doesn't find a matching industry then highlight generic industry.

                    if (((System.Data.DataRowView)(lstIndustryList.Items[i])).Row.ItemArray[0].ToString() == strIndustryFlavor)
                    {
                        lstIndustryList.SelectedIndex = i;
                        break;
                    }
                }
            }
            lstIndustryList.ScrollIntoView(lstIndustryList.SelectedItem);
        }

        /// <summary>
        /// Event triggers when the selection changes on lstBox_Industry grid and gets the value
        /// of selected item and sets the same in the textbox and also hides
        /// the lstBox_Industry
        /// </summary>        
        private void lstBox_Industry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // While Down or Up is held, arrow keys only move the highlight, so browsing the
                // suggestions does not commit each one.
                if (this.lstBox_Industry.ItemsSource != null && this.lstBox_Industry.SelectedIndex != -1 &&
                !Keyboard.IsKeyDown(Key.Down) && !Keyboard.IsKeyDown(Key.Up))
                {
                    // TextChanged is detached while the text is set, so copying the suggestion in
                    // does not run the filter and show the list again.
                    this.txtBox_Industry.TextChanged -= new TextChangedEventHandler(txtBox_Industry_TextChanged);
                    this.lstBox_Industry.Visibility = Visibility.Hidden;
                    this.txtBox_Industry.Text = this.lstBox_Industry.SelectedItem.ToString();
                    this.lstBox_Industry.Visibility = Visibility.Hidden;
                    this.txtBox_Industry.TextChanged += new TextChangedEventHandler(txtBox_Industry_TextChanged);
                    for (int i = 0; i < lstIndustryList.Items.Count; i++)
                    {
                        if (((System.Data.DataRowView)(lstIndustryList.Items[i])).Row.ItemArray[0].ToString() == this.txtBox_Industry.Text)
                        {
                            lstIndustryList.SelectedIndex = i;
                            lstIndustryList.ScrollIntoView(lstIndustryList.Items[lstIndustryList.SelectedIndex]);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error while selecting the industry "+ex.ToString());
            }
        }
        
        /// <summary>
        /// Event triggers when text in the Focused Textbox is changed
        /// Checks for the atleast one matching string from the word list
        /// if there is atleast one match, populate the list with matching items
        /// Else hide the suggestion list.
        /// </summary>        
        private void txtBox_Industry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text hides the list and removes its items; any other text shows the whole word
            // list before the match count below decides.
            lstBox_Industry.Visibility = (this.txtBox_Industry.Text != "") ? Visibility.Visible : Visibility.Hidden;
            if (lstBox_Industry.Visibility == Visibility.Visible)
            {
                // A plain list as ItemsSource is shown through its default view, the one handed to
                // AutoSuggestAlgorithm in the constructor.
                lstBox_Industry.ItemsSource = wordList;                
            }
            else
            {
                lstBox_Industry.DataContext = null;
                lstBox_Industry.ItemsSource = null;
            }
            // CountWords counts non-whitespace characters, not words, so one typed character takes
            // the prefix test and anything longer takes the substring test.
            int wordCount = CountWords(this.txtBox_Industry.Text);
            if (wordCount == 1)
            {
                // A case-insensitive prefix test. For "r", names starting with R or r match.
                var enumerableWords = from w in wordList
                                      where w.StartsWith(this.txtBox_Industry.Text.ToLower(), StringComparison.CurrentCultureIgnoreCase)
                                      select w;
                int matchCount = enumerableWords.Count<string>();
                // The list is hidden when nothing matches, and also when everything matches, since
                // the suggestions would then narrow nothing. Empty text counts 0, goes to the
                // substring test, and matches every name, so it too ends hidden.
                if (matchCount < 1 || matchCount == wordList.Count)
                {
                    this.lstBox_Industry.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.lstBox_Industry.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // A lower-cased substring test. For "ep", "Auto Repair" matches.
                var enumerableWords = from w in wordList
                                      where w.ToLower().Contains(this.txtBox_Industry.Text.ToLower())
                                      select w;
                int matchCount = enumerableWords.Count<string>();
                if (matchCount < 1 || matchCount == wordList.Count)
                {
                    this.lstBox_Industry.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.lstBox_Industry.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Function Returns the Count of non-whitespace characters
        /// </summary>        
        public int CountWords(string s)
        {
            // For example, "Auto Repair" gives 10, because the space is not counted.
            int c = 0;
            foreach (char ch in s)
                if (!Char.IsWhiteSpace(ch))
                    c++;
            return c;            
        }

        /// <summary>
        /// Event triggers when the window is loaded and highlight and scoll the lstindustrylist grid
        /// to the industry that is already selected
        /// </summary>        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // When a name was already chosen, that row is preselected; otherwise the flavor
            // default is.
            if (strIndustryList != null)
            {
                for (int i = 0; i < lstIndustryList.Items.Count; i++)
                {
                    if (((System.Data.DataRowView)(lstIndustryList.Items[i])).Row.ItemArray[0].ToString() == strIndustryList)
                    {
                        lstIndustryList.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < lstIndustryList.Items.Count; i++)
                {
                    if (((System.Data.DataRowView)(lstIndustryList.Items[i])).Row.ItemArray[0].ToString() == strIndustryFlavor)
                    {
                        lstIndustryList.SelectedIndex = i;
                        break;
                    }
                }
            }
            // Brings the preselected row into view.
            lstIndustryList.ScrollIntoView(lstIndustryList.SelectedItem);
        }

        /// <summary>
        /// Function to get the default industry name for the Flavour selected
        /// </summary>        
        private string GetFlavour()
        {
            // The current flavor picks its default industry mapping from the interview data.
            string strFlavor = SetUp.ViewModel.QuickSetupViewModel.Instance._flavor;
            string industryName = "";
            string strADRData = SetUp.ViewModel.QuickSetupViewModel.Instance.interviewADR;
            XmlDocument m_XMLDoc = new XmlDocument();
            m_XMLDoc.XmlResolver = null;
            XmlNode nodeProperty;
            // This fallback is returned whenever the data cannot be loaded, no mapping exists for
            // the flavor, or the mapping has no Industry attribute.
            industryName = "General Service-based Business";
            try
            {
                m_XMLDoc.LoadXml(strADRData);
                // The flavor value is placed inside the XPath attribute test in single quotes.
                nodeProperty = m_XMLDoc.SelectSingleNode("//AppDef/FlavorDefaultIndustryList/FlavorIndustryMapping[@Flavor='" + strFlavor + "']");
                if (nodeProperty != null)
                {
                    industryName = nodeProperty.Attributes["Industry"].Value;
                }
            }
            catch (Exception e)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("error occured at GetFlavour: " +
                e.ToString()); 
            }
            return industryName;
        }

        /// <summary>
        /// Event triggers when the Support link is clicked and navigates to the respective URL 
        /// </summary>        
        private void HandleQBPreferenceRequestNavigate(object sender, RoutedEventArgs e)
        {
            // The help-link click is recorded through the proxy before the page opens.
            m_ProxyQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupHelpLinkClick);
            string ipString = "http://www.help-directory.example/Ref-InProd_2009_Pro-Prem-ES_Interview-LeftNav";
            // Starting a process from a URL lets the shell open it in the default handler.
            Process.Start(new ProcessStartInfo(ipString));
            // Marks the event as handled so it is not routed further.
            e.Handled = true;
        }

        /// <summary>
        /// Event triggers when text in the Focused Textbox is changed
        /// Shows the suggestion list when text is entered, else hides it.
        /// </summary>        
        private void txtBox_Industry_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            // Shows the whole word list whenever there is text and hides it when the text is
            // empty, without the match-count check of txtBox_Industry_TextChanged.
            lstBox_Industry.Visibility = (this.txtBox_Industry.Text != "") ? Visibility.Visible : Visibility.Hidden;
            if (lstBox_Industry.Visibility == Visibility.Visible)
            {
                lstBox_Industry.ItemsSource = wordList;
            }
            else
            {
                lstBox_Industry.DataContext = null;
                lstBox_Industry.ItemsSource = null;
            }
        }
    }
}
