/*
 * Shows a settings review window for a new company file: a feature list built from the interview
 * XML, a chart-of-accounts list with checkboxes, and a folder for saving the file. The caller
 * fills FolderPath, dttIndustryList and DefaultdtIndustryList before showing it. On load,
 * BindFeatures turns matching XML preference nodes into rows that the feature list shows, and
 * BindChartOfAccountList binds a copy of the industry table to the accounts list. The OK button
 * reads the checkboxes into ChartofAccounts and copies the chosen folder and the edited table back
 * into the public members. Cancel leaves them as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SetUp.Utils;
using ManagedCommon.Utils.Tracing;
using SetUp.ViewModel;
using System.Xml;
using System.Data;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Resources;

namespace SetUp.Windows
{
    /// <summary>
    /// Interaction logic for ReviewCompanySettings.xaml
    /// </summary>
    public partial class ReviewCompanySettings : Window
    {


        /// <summary>
        /// Input and output: the caller sets the starting folder, and btnclickOk_Click writes back
        /// whatever the text block holds at that point.
        /// </summary>
        public string FolderPath;
        public string FileName;
        /// <summary>
        /// Used for tracking events, the payroll license check and running commands by id.
        /// </summary>
        private ProxyToQB m_ProxyToQB;
        /// <summary>
        /// Working copy bound to lstviewaccounts; built from one of the two industry tables so that
        /// edits never touch the caller's tables until OK.
        /// </summary>
        private DataTable UpdatedDataTable;
        public string strSelectedIndustry;
        /// <summary>
        /// Output only, filled by GetChartOfAccounts with the ids of rows whose checkbox is
        /// unchecked.
        /// </summary>
        public int[] ChartofAccounts
        {
            get;
            set;
        }
        /// <summary>
        /// Starting account table, and on OK it is replaced by a copy of the edited working table,
        /// or set to null if no table was ever bound.
        /// </summary>
        public DataTable dttIndustryList
        {
            get;
            set;
        }
        /// <summary>
        /// Source used by the restore button; it is only ever copied, never changed.
        /// </summary>
        public DataTable DefaultdtIndustryList
        {
            get;
            set;
        }
        public ReviewCompanySettings()
        {
            InitializeComponent();
            m_ProxyToQB = new ProxyToQB();
            this.Loaded += new RoutedEventHandler(ReviewCompanySettings_Loaded);
            // Rows are coloured and the first row is selected only once their containers exist, so
            // the work is hooked to the generator's status.
            lstviewSettings.ItemContainerGenerator.StatusChanged += new EventHandler(ItemContainerGenerator_StatusChanged);
        }

        /// <summary>
        /// Runs on every generator status change but acts only once containers are generated. A row
        /// whose third column (IsSelected) is empty is greyed. The first row with a value is
        /// selected and focused, and every other row with a value is black. Example: rows Employees
        /// "Yes", Estimates "", Invoices "Yes" give Employees selected, Estimates grey and Invoices
        /// black.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            
                try
                {
                    
                    if (lstviewSettings.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                    {
                        ItemContainerGenerator scl = lstviewSettings.ItemContainerGenerator;
                        int count = 0;
                        if (scl != null)
                        {
                            for (int i = 0; i < lstviewSettings.Items.Count; i++)
                            {
                                // Get all the container UI elements 
                                ListViewItem t = (ListViewItem)scl.ContainerFromIndex(i);
                                // Rows without a realized container are skipped, so they keep the
                                // default foreground.
                                if (t != null)
                                {
                                    //for foreground
                                    DataRow dr = ((DataRowView)t.Content).Row;
                                    string s = Convert.ToString(dr.ItemArray[2]);
                                    if (s == "")
                                    {
                                        t.Foreground = Brushes.Gray;
                                    }
                                    else
                                    {
                                        // count stays at 1 after the first match, so only one row
                                        // gets selection and focus.
                                        if (count == 0)
                                        {
                                            t.IsSelected = true;
                                            t.Focus();
                                            count = count + 1;
                                        }
                                        t.Foreground = Brushes.Black;
                                    }




                                }

                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Errors are logged, not shown; colouring may then be partly applied.
                    TraceMessage.Error(exp.ToString());
                }
        }

        /// <summary>
        /// Shows the incoming folder and fills the feature list; the argument passed here does not
        /// change which rows are built.
        /// </summary>
        private void ReviewCompanySettings_Loaded(object sender, RoutedEventArgs e)
        {
            txtBlock_FolderPath.Text = FolderPath;
            GetFeatures("services");
        }


        /// <summary>
        /// Builds a four-column table (display name, resource key, "Yes" or empty, section) from
        /// the interview XML held by the view model. Only DefaultPreferenceSettings nodes with the
        /// fixed Industry value and SalesType "services" add rows. For each feature attribute that
        /// is present, the value "No" gives an empty IsSelected and any other value gives "Yes".
        /// Absent attributes add no row. If any step throws, a message box shows the error and the
        /// rows added so far are still returned.
        /// </summary>
        public DataTable BindFeatures()
        {
            string LORRITORInterviewDoc = QuickSetupViewModel.Instance.interviewADR;

            DataTable dt_Features = new DataTable();
            try
            {
                XmlDocument xmlLORRITORDoc = new XmlDocument();
                // With no resolver set, loading the XML cannot fetch external resources.
                xmlLORRITORDoc.XmlResolver = null;

                dt_Features.Columns.Add("FeatureName", typeof(string));
                dt_Features.Columns.Add("FeatureID", typeof(string));
                dt_Features.Columns.Add("IsSelected", typeof(string));
                dt_Features.Columns.Add("Section", typeof(string));
                xmlLORRITORDoc.LoadXml(LORRITORInterviewDoc);
                string industryType = "Accounting or Bookkeeping";
                // The industry is a fixed literal joined into the XPath, so nodes for other
                // industries are never selected.
                XmlNodeList xmlFeatureDetails = xmlLORRITORDoc.SelectNodes(@"//AppDef/DefaultPreferenceSettingsList/DefaultPreferenceSettings[@Industry='" + industryType + "']");
                foreach (XmlNode node in xmlFeatureDetails)
                {
                    // A node without a SalesType attribute throws here, which ends the loop and
                    // goes to the catch.
                    if (Convert.ToString(node.Attributes["SalesType"].Value) == "services")
                    {
                        // Employees depends only on the payroll license, not on the XML, and is
                        // always marked "Yes"; it comes first when present.
                        if (m_ProxyToQB.HasPayrollLicense())
                        {
                            dt_Features.Rows.Add("Employees", "Employees_UK", "Yes", "services");
                        }
                        if (node.Attributes["Estimates"] != null)
                        {

                            if (Convert.ToString(node.Attributes["Estimates"].Value) == "No")
                            {
                                dt_Features.Rows.Add("Estimates", "Estimates", "", "services");
                            }
                            else
                            {
                                dt_Features.Rows.Add("Estimates", "Estimates", "Yes", "services");
                            }



                        }
                        if (node.Attributes["ProgressInvoices"] != null)
                        {
                            if (Convert.ToString(node.Attributes["ProgressInvoices"].Value) == "No")
                            {
                                // The two leading spaces are part of the shown name;
                                // lstviewSettings_SelectionChanged trims them for its label.
                                dt_Features.Rows.Add("  Progress Invoicing", "ProgressInvoices", "", "services");
                            }
                            else
                            {
                                dt_Features.Rows.Add("  Progress Invoicing", "ProgressInvoices", "Yes", "services");
                            }
                        }
                        if (node.Attributes["Invoices"] != null)
                        {
                            if (Convert.ToString(node.Attributes["Invoices"].Value) == "No")
                            {
                                dt_Features.Rows.Add("Invoices", "Invoices", "", "services");
                            }
                            else
                            {
                                dt_Features.Rows.Add("Invoices", "Invoices", "Yes", "services");
                            }



                        }
                        if (node.Attributes["TrackAP"] != null)
                        {
                            if (Convert.ToString(node.Attributes["TrackAP"].Value) == "No")
                            {
                                dt_Features.Rows.Add("Managing Bills", "TrackAP", "", "services");

                            }
                            else
                            {
                                dt_Features.Rows.Add("Managing Bills", "TrackAP", "Yes", "services");

                            }

                        }


                        if (node.Attributes["SalesTax"] != null)
                        {
                            if (Convert.ToString(node.Attributes["SalesTax"].Value) == "No")
                            {
                                dt_Features.Rows.Add("VAT", "VAT", "", "services");
                            }
                            else
                            {
                                dt_Features.Rows.Add("VAT", "VAT", "Yes", "services");
                            }



                        }


                        if (node.Attributes["Statements"] != null)
                        {
                            if (Convert.ToString(node.Attributes["Statements"].Value) == "No")
                            {
                                dt_Features.Rows.Add("Statements", "Statements", "", "services");
                            }
                            else
                            {
                                dt_Features.Rows.Add("Statements", "Statements", "Yes", "services");
                            }
                        }
                        if (node.Attributes["TimeTracking"] != null)
                        {
                            if (Convert.ToString(node.Attributes["TimeTracking"].Value) == "No")
                            {
                                dt_Features.Rows.Add("Time Tracking", "TimeTracking_UK", "", "services");
                            }
                            else
                            {
                                dt_Features.Rows.Add("Time Tracking", "TimeTracking_UK", "Yes", "services");
                            }
                        }



                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return dt_Features;
        }

        /// <summary>
        /// Rebuilds the feature rows and binds their default view; the container status handler
        /// then colours and selects the rows.
        /// </summary>
        public void GetFeatures(string strSaleType)
        {
            DataTable dtFeatures = new DataTable();
            DataTable dt_Features = new DataTable();

            dtFeatures = BindFeatures();
            lstviewSettings.ItemsSource = dtFeatures.DefaultView;
        }


        /// <summary>
        /// Index 1 (FeatureID) is used as the key into LORRITORInterviewResource, and the result is
        /// trimmed. Every FeatureID therefore needs an entry there.
        /// </summary>
        private void lstviewSettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 is the shown name. Both reads assume a row is selected.
            string s_FeatureName = Convert.ToString((((DataRowView)lstviewSettings.SelectedItem).Row).ItemArray[0]);
            string s_resourcefilepropertyname = Convert.ToString((((DataRowView)lstviewSettings.SelectedItem).Row).ItemArray[1]);
            string strFullPath = AppDomain.CurrentDomain.BaseDirectory.ToString();
            string strMessage = string.Empty;
            strMessage = SetUp.Resources.LORRITORInterviewResource.ResourceManager.GetString(s_resourcefilepropertyname);
            // Trim throws if the key has no resource entry, because GetString then returns null.
            lblFeatureNote.Text = strMessage.Trim();
            lblFeatureNameDesc.Content = s_FeatureName.Trim();
            ImageInfo.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Clears every CheckBox found in the accounts list's visual tree, which covers only
        /// realized rows, and then rebinds from a fresh copy of the default table.
        /// </summary>
        private void btnRestoreRecom_Click(object sender, RoutedEventArgs e)
        {
            List<CheckBox> chks = this.GetVisualChildCollection<CheckBox>(lstviewaccounts);
            foreach (CheckBox chk in chks)
            {
                chk.IsChecked = false;
            }

            BindChartOfAccountList(true);
        }

        /// <summary>
        /// With isRestore false the working table is copied from dttIndustryList, and with true it
        /// is copied from DefaultdtIndustryList. A null or empty source leaves UpdatedDataTable as
        /// it was: for example, restoring with an empty default table keeps the current edits and
        /// rebinds them. If no table has ever been set, the list is not bound.
        /// </summary>
        public void BindChartOfAccountList(bool isRestore)
        {
            if (!isRestore)
            {
                if (dttIndustryList != null && dttIndustryList.Rows.Count > 0)
                {
                    UpdatedDataTable = dttIndustryList.Copy();
                }
            }
            else
            {
                if (DefaultdtIndustryList != null && DefaultdtIndustryList.Rows.Count > 0)
                {
                    UpdatedDataTable = DefaultdtIndustryList.Copy();
                }
            }
            if (UpdatedDataTable != null)
            {
                lstviewaccounts.ItemsSource = UpdatedDataTable.DefaultView;
            }
        }

        /// <summary>
        /// Collects the first-column id of every row whose ChkSelect checkbox is unchecked. For
        /// example, ids 10, 20, 30 with only 20 checked give [10, 30]. A checkbox whose state is
        /// null is not counted. On any exception ChartofAccounts keeps its previous value.
        /// </summary>
        private void GetChartOfAccounts()
        {
            List<int> coaList = new List<int>();

            try
            {
                for (int selectedIndex = 0; selectedIndex < lstviewaccounts.Items.Count; ++selectedIndex)
                {

                    ListViewItem item = this.lstviewaccounts.ItemContainerGenerator.ContainerFromIndex(selectedIndex) as ListViewItem;
                    // Virtualized rows have no container until scrolled into view, so the row is
                    // brought into view and layout is forced before the lookup is retried.
                    if (item == null)
                    {
                        lstviewaccounts.ScrollIntoView(lstviewaccounts.Items[selectedIndex]);
                        lstviewaccounts.UpdateLayout();
                        item = this.lstviewaccounts.ItemContainerGenerator.ContainerFromIndex(selectedIndex) as ListViewItem;
                    }

                    CheckBox ch = LORRITORUtility.GetDescendantByType(item, typeof(CheckBox), "ChkSelect") as CheckBox;
                    if (ch.IsChecked == false)
                    {
                        Object objselectedcoaid = ((DataRowView)item.Content).Row.ItemArray[0];
                        // The first column must convert to Int32, or the whole read ends in the
                        // empty catch.
                        coaList.Add(Convert.ToInt32(objselectedcoaid));
                    }
                }
                ChartofAccounts = coaList.ToArray();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Picks a new folder starting from FolderPath; only the text block changes here, and
        /// FolderPath is updated when OK is pressed.
        /// </summary>
        private void btn_Change_Click(object sender, RoutedEventArgs e)
        {
            

            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.SelectedPath = FolderPath;
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // The tracking event is sent only when the user confirms a folder.
                m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupChangeLocation);
                txtBlock_FolderPath.Text = dlg.SelectedPath;
              
            }
        }

        /// <summary>
        /// Reads the checkboxes before Close, because they are read from the list's live
        /// containers. The public members are set here so the caller can read them after the window
        /// closes.
        /// </summary>
        private void btnclickOk_Click(object sender, RoutedEventArgs e)
        {
            GetChartOfAccounts();

            FolderPath = txtBlock_FolderPath.Text;
            if (UpdatedDataTable == null)
            {
                dttIndustryList = null;
            }
            else
            {
                // A copy is handed back so later rebinding in this window cannot change the
                // caller's table.
                dttIndustryList = UpdatedDataTable.Copy();
            }
            this.Close();
        }

        /// <summary>
        /// Records a tracking event and starts a process for a fixed web address. Marking the event
        /// handled stops it from routing any further.
        /// </summary>
        private void HandleRequestNavigate(object sender, RoutedEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupHelpLinkClick);
            string fullAddress = "http://www.findaproadvisor.com/Ref-InProd_2009_Pro-Prem-ES_Interview-LeftNav";
            Process.Start(new ProcessStartInfo(fullAddress));
            e.Handled = true;

        }

        /// <summary>
        /// Looks up a command id for a fixed key and passes it to the proxy to run.
        /// </summary>
        private void HandleQBPreferenceRequestNavigate(object sender, RoutedEventArgs e)
        {
            string strSessionBegin = LORRITORUtility.GetQBHAPId("HAP_INFO_SETUP_PREFS");
            m_ProxyToQB.ExecQBCommand(strSessionBegin);
        }

        private void HandleCOARequestNavigate(object sender, RoutedEventArgs e)
        {
            string strSessionBegin = LORRITORUtility.GetQBHAPId("HAP_WHY_COA_IMPORTANT");
            m_ProxyToQB.ExecQBCommand(strSessionBegin);
        }

        /// <summary>
        /// Closes without writing FolderPath, dttIndustryList or ChartofAccounts.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Binds the accounts list from the caller's table; any error is logged and the list stays
        /// unbound.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                BindChartOfAccountList(false);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("BindChartOfAccountList: Some error occured:  " + ex.ToString());
            }
        }
        
        /// <summary>
        /// Checks every row's ChkSelect, realizing each container by scrolling as
        /// GetChartOfAccounts does, then scrolls back to the first row. With no rows, Items[0]
        /// throws and the error is logged.
        /// </summary>
        private void ChkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int selectedIndex = 0; selectedIndex < lstviewaccounts.Items.Count; ++selectedIndex)
                {
                    ListViewItem item = this.lstviewaccounts.ItemContainerGenerator.ContainerFromIndex(selectedIndex) as ListViewItem;
                    if (item == null)
                    {
                        lstviewaccounts.ScrollIntoView(lstviewaccounts.Items[selectedIndex]);
                        lstviewaccounts.UpdateLayout();
                        item = this.lstviewaccounts.ItemContainerGenerator.ContainerFromIndex(selectedIndex) as ListViewItem;
                    }
                    CheckBox ch = LORRITORUtility.GetDescendantByType(item, typeof(CheckBox), "ChkSelect") as CheckBox;

                    ch.IsChecked = true;

                }
                lstviewaccounts.ScrollIntoView(lstviewaccounts.Items[0]);
                lstviewaccounts.UpdateLayout();
            }

            catch (Exception ex)
            {
                TraceMessage.Error("COA ChkAll checked  " + ex.ToString());
            }
        }

        /// <summary>
        /// Mirror of ChkSelectAll_Checked that clears every row's checkbox.
        /// </summary>
        private void ChkSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int selectedIndex = 0; selectedIndex < lstviewaccounts.Items.Count; ++selectedIndex)
                {
                    ListViewItem item = this.lstviewaccounts.ItemContainerGenerator.ContainerFromIndex(selectedIndex) as ListViewItem;
                    if (item == null)
                    {
                        lstviewaccounts.ScrollIntoView(lstviewaccounts.Items[selectedIndex]);
                        lstviewaccounts.UpdateLayout();
                        item = this.lstviewaccounts.ItemContainerGenerator.ContainerFromIndex(selectedIndex) as ListViewItem;
                    }
                    CheckBox ch = LORRITORUtility.GetDescendantByType(item, typeof(CheckBox), "ChkSelect") as CheckBox;

                    ch.IsChecked = false;

                }
                lstviewaccounts.ScrollIntoView(lstviewaccounts.Items[0]);
                lstviewaccounts.UpdateLayout();
            }

            catch (Exception ex)
            {
                TraceMessage.Error("COA unchecked " + ex.ToString());
            }
        }

        private void lstviewaccounts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// Returns every visual descendant of type T in depth-first order; a matching element's own
        /// children are not searched.
        /// </summary>
        public List<T> GetVisualChildCollection<T>(object parent) where T : Visual
        {
            List<T> visualCollection = new List<T>();
            this.GetVisualChildCollection(parent as DependencyObject, visualCollection);
            return visualCollection;
        }
        /// <summary>
        /// Recursion helper that adds into the shared list; parent must not be null because the
        /// child count is read from it directly.
        /// </summary>
        private void GetVisualChildCollection<T>(DependencyObject parent, List<T> visualCollection) where T : Visual
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    visualCollection.Add(child as T);
                }
                else if (child != null)
                {
                    GetVisualChildCollection(child, visualCollection);
                }
            }
        }

        /// <summary>
        /// Returns the first visual descendant of type T, searching each child's subtree before its
        /// next sibling, or null if there is none. Every child is cast to Visual.
        /// </summary>
        private T GetVisualChild<T>(DependencyObject parent) where T : Visual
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

        /// <summary>
        /// Same depth-first search for any DependencyObject type, returning at the first match or
        /// null.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
                           where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
    }
}
