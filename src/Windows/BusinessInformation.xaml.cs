/*
 * Drives a setup screen that collects business details and prepares a default account list for the
 * chosen industry. The constructor fetches two XML payloads through ProxyToQB, which leaves each
 * one in QuickSetupViewModel.Instance.ADRContent, and stores them on that shared view model. Each
 * time the control becomes visible, BindGridDataAccounts rebuilds dttblIndustryAccountList from
 * the starter-file XML for strSelectedIndustry. GetDefaultChartofAccounts then derives account IDs
 * from that table unless edits from the review popup still apply. The popup gets copies of these
 * tables, and its Closed handler writes the chosen accounts, the edited table and the folder path
 * back into the fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Data;
using ManagedCommon.Utils.Tracing;
using System.ComponentModel;
using SetUp.Utils;
using SetUp.ViewModel;
using System.Xml;
using System.Linq;

namespace SetUp.Windows
{
    /// <summary>
    /// Interaction logic for BusinessInformation.xaml
    /// </summary>
    public partial class BusinessInformation : UserControl
    {
        /// <summary>
        /// Proxy used to fetch the XML payloads, record tracking codes and run commands; created
        /// once in the constructor and used by the handlers.
        /// </summary>
        ProxyToQB m_ProxyQB;

        #region Enumerations

        /// <summary>
        /// Countries shown in CmbBox_CountryName. The numeric values are not contiguous, because
        /// btnCreateCompany_Click stores the number itself in CountryID; for example, a selection
        /// that maps to COUNTRY_AU gives "19", not its position in the list.
        /// </summary>
        private enum CountryList
        {
            [Description("U.S.")]
            COUNTRY_US = 0,
            [Description("Other")]
            COUNTRY_OTHER = 1,
            [Description("Canada")]
            COUNTRY_CANADA = 2,
            [Description("UK")]
            COUNTRY_UK = 3,
            [Description("Australia")]
            COUNTRY_AU = 19,
            [Description("Belgium")]
            COUNTRY_BE = 5,
            [Description("Germany")]
            COUNTRY_DE = 9,
            [Description("France")]
            COUNTRY_FR = 8,
            [Description("Greece")]
            COUNTRY_EL = 10,
            [Description("Ireland")]
            COUNTRY_IE = 11,
            [Description("Italy")]
            COUNTRY_IT = 12,
            [Description("Netherlands")]
            COUNTRY_NL = 14,
            [Description("Portugal")]
            COUNTRY_PT = 15,
            [Description("Spain")]
            COUNTRY_ES = 16,
            [Description("South Africa")]
            COUNTRY_SA = 18,
            [Description("New Zealand")]
            COUNTRY_NZ = 20,
            [Description("Cyprus")]
            COUNTRY_CY = 21,
            [Description("India")]
            COUNTRY_IN = 22,
            [Description("Kenya")]
            COUNTRY_KE = 23,
            [Description("Malta")]
            COUNTRY_MT = 24,
            [Description("Mauritius")]
            COUNTRY_MU = 25,
            [Description("Mozambique")]
            COUNTRY_MZ = 26,
            [Description("Nigeria")]
            COUNTRY_NG = 27,
            [Description("Pakistan")]
            COUNTRY_PK = 28,
            [Description("Switzerland")]
            COUNTRY_CH = 29,
            [Description("Thailand")]
            COUNTRY_TH = 30,
            [Description("United Arab Emirates")]
            COUNTRY_AE = 31,
            [Description("EC (not UK)")]
            COUNTRY_ECNOTUK = 41,
        } 
        /// <summary>
        /// Two-letter state codes with values 1 to 52, numbered in the alphabetical order of the
        /// codes; DC and PR are included.
        /// </summary>
        private enum StateList
        {
            [Description("AK")]
            STATE_AK = 1,
            [Description("AL")]
            STATE_AL = 2,
            [Description("AR")]
            STATE_AR = 3,
            [Description("AZ")]
            STATE_AZ = 4,
            [Description("CA")]
            STATE_CA = 5,
            [Description("CO")]
            STATE_CO = 6,
            [Description("CT")]
            STATE_CT = 7,
            [Description("DC")]
            STATE_DC = 8,
            [Description("DE")]
            STATE_DE = 9,
            [Description("FL")]
            STATE_FL = 10,
            [Description("GA")]
            STATE_GA = 11,
            [Description("HI")]
            STATE_HI = 12,
            [Description("IA")]
            STATE_IA = 13,
            [Description("ID")]
            STATE_ID = 14,
            [Description("IL")]
            STATE_IL = 15,
            [Description("IN")]
            STATE_IN = 16,
            [Description("KS")]
            STATE_KS = 17,
            [Description("KY")]
            STATE_KY = 18,
            [Description("LA")]
            STATE_LA = 19,
            [Description("MA")]
            STATE_MA = 20,
            [Description("MD")]
            STATE_MD = 21,
            [Description("ME")]
            STATE_ME = 22,
            [Description("MI")]
            STATE_MI = 23,
            [Description("MN")]
            STATE_MN = 24,
            [Description("MO")]
            STATE_MO = 25,
            [Description("MS")]
            STATE_MS = 26,
            [Description("MT")]
            STATE_MT = 27,
            [Description("NC")]
            STATE_NC = 28,
            [Description("ND")]
            STATE_ND = 29,
            [Description("NE")]
            STATE_NE = 30,
            [Description("NH")]
            STATE_NH = 31,
            [Description("NJ")]
            STATE_NJ = 32,
            [Description("NM")]
            STATE_NM = 33,
            [Description("NV")]
            STATE_NV = 34,
            [Description("NY")]
            STATE_NY = 35,
            [Description("OH")]
            STATE_OH = 36,
            [Description("OK")]
            STATE_OK = 37,
            [Description("OR")]
            STATE_OR = 38,
            [Description("PA")]
            STATE_PA = 39,
            [Description("PR")]
            STATE_PR = 40,
            [Description("RI")]
            STATE_RI = 41,
            [Description("SC")]
            STATE_SC = 42,
            [Description("SD")]
            STATE_SD = 43,
            [Description("TN")]
            STATE_TN = 44,
            [Description("TX")]
            STATE_TX = 45,
            [Description("UT")]
            STATE_UT = 46,
            [Description("VA")]
            STATE_VA = 47,
            [Description("VT")]
            STATE_VT = 48,
            [Description("WA")]
            STATE_WA = 49,
            [Description("WI")]
            STATE_WI = 50,
            [Description("WV")]
            STATE_WV = 51,
            [Description("WY")]
            STATE_WY = 52,
            
        }
        #endregion

        /// <summary>
        /// IDs of the accounts in the chart. Filled by GetDefaultChartofAccounts and replaced with
        /// the popup's result when the review popup closes.
        /// </summary>
        public int[] ChartofAccounts;
        /// <summary>
        /// Account rows for the selected industry, grouped by account type; rebuilt by
        /// BindGridDataAccounts and passed as copies to the review popup.
        /// </summary>
        public DataTable dttblIndustryAccountList;
        public BusinessInformation()
        {
            InitializeComponent();
            // ProxyToQB returns each payload through the shared
            // QuickSetupViewModel.Instance.ADRContent. Each result must be copied out before the
            // next GetADRContent call, or the second fetch would overwrite the first.
            m_ProxyQB = new ProxyToQB();

            m_ProxyQB.GetADRContent("Interview");
            QuickSetupViewModel.Instance.interviewADR = QuickSetupViewModel.Instance.ADRContent;
            // Cleared after copying, so a later reader of ADRContent cannot pick up this payload
            // by mistake.
            QuickSetupViewModel.Instance.ADRContent = null;
            m_ProxyQB.GetADRContent("StarterFiles");
            QuickSetupViewModel.Instance.starterFilesADR = QuickSetupViewModel.Instance.ADRContent;
            QuickSetupViewModel.Instance.ADRContent = null;

            this.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(BusinessInformation_IsVisibleChanged);
           
            // The names are sorted before binding, so the combo box shows them alphabetically
            // rather than in enum order.
            string[] countryList = (string[])LORRITORUtility.EnumToList(typeof(CountryList));

            CmbBox_CountryName.DataContext = from name in countryList 
                                             orderby name 
                                             select name;

            
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(BusinessInformation_IsVisibleChanged);

        }

        /// <summary>
        /// Acts only when the control becomes visible, since e.NewValue is the new IsVisible value.
        /// It rebuilds the account table each time, so an industry chosen on an earlier screen is
        /// picked up on return.
        /// </summary>
        private void BusinessInformation_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (Convert.ToBoolean(e.NewValue))
            {
                BindGridDataAccounts();
                // Must run after BindGridDataAccounts, because it reads the table that call
                // rebuilds. Choices made in the preview are kept while its edited table still
                // applies, that is while the industry has not changed since.
                if (ChangedDatatable == null || previousSelectedIndustry != strSelectedIndustry)
                {
                    // The defaults are the non-core account IDs from the table just rebuilt; see
                    // GetDefaultChartofAccounts.
                    ChartofAccounts = GetDefaultChartofAccounts();
                }
                if (FolderPath == null)
                {
                    // FolderPath is filled only while it is null, so a path chosen in the review
                    // popup survives later visibility changes.
                    FolderPath = QuickSetupViewModel.Instance.defaultFilePath;
                }
                // With no country chosen yet, "UK" is selected. If "UK" is missing, IndexOf
                // returns -1 and the selection stays cleared.
                if (CmbBox_CountryName.SelectedIndex < 0)
                {
                    int index = CmbBox_CountryName.Items.IndexOf("UK");
                    CmbBox_CountryName.SelectedIndex = index;
                }
                // The empty string marks "never shown". The first showing records the industry,
                // and later showings compare against it to tell whether the popup's edited table
                // is stale.
                if (previousSelectedIndustry == string.Empty)
                {
                    previousSelectedIndustry = strSelectedIndustry;
                }
            }
        }

        /// <summary>
        /// Builds dttblIndustryAccountList from the StarterFile element whose ID attribute equals
        /// strSelectedIndustry. With no industry selected nothing is rebuilt, and the earlier table
        /// stays. Any exception is logged and the earlier table also stays, because the new table
        /// is assigned only after every account has been read. A missing StarterFile element, or a
        /// SubAccount lacking Name, Type, ID or Group, ends the build this way.
        /// </summary>
        public void BindGridDataAccounts()
        {
            string strInterviewXML = QuickSetupViewModel.Instance.starterFilesADR;
            try
            {
                // Each child is re-parsed into its own document, so the XPath "Account" and
                // "SubAccount" lookups below match a root element of that name.
                XmlDocument xmldocSamples = new XmlDocument();
                XmlDocument xmldoc = new XmlDocument();
                XmlDocument xmldocSubAccounts = new XmlDocument();
                string strParentAccountGroup = "";
                string strParentAccountName = "";
                string strParentAccountType = "";
                bool bDefault = false;
                string strAccountType = "";
                int iParentAccountID = 0;
                int index = 0;

                xmldocSamples.LoadXml(strInterviewXML);
                if (!string.IsNullOrEmpty(strSelectedIndustry))
                {
                    XmlNode StarterFile = xmldocSamples.SelectSingleNode("//AppDef/StarterFile[@ID='" + strSelectedIndustry + "']");
                    DataTable dtAccount = new DataTable();
                    // Column order matters: later code reads rows by position through ItemArray,
                    // as 0 ID, 1 AccountName, 2 Type, 3 Group, 4 IsSelected, 5 AccountType.
                    dtAccount.Columns.Add("ID", typeof(Int32));
                    dtAccount.Columns.Add("AccountName", typeof(String));
                    dtAccount.Columns.Add("Type", typeof(String));
                    dtAccount.Columns.Add("Group", typeof(String));
                    dtAccount.Columns.Add("IsSelected", typeof(Boolean));
                    dtAccount.Columns.Add("AccountType", typeof(String));

                    for (int idx = 0; idx < StarterFile.ChildNodes.Count; idx++)
                    {
                        string strAccountXML = StarterFile.ChildNodes[idx].OuterXml;
                        try
                        {
                            // A child that fails to parse, such as a comment, is logged and
                            // skipped, so the previous child's account is not added again.
                            xmldoc.LoadXml(strAccountXML);
                        }
                        catch (Exception ex)
                        {
                            TraceMessage.Error("error occured at BindGridDataAccounts in LoadXML: " + ex.ToString());
                            continue;
                        }
                        XmlNode Account = xmldoc.SelectSingleNode("Account");

                        if (Account != null)
                        {
                            // Only Account elements that have a Group attribute are added; one
                            // without it is skipped together with all its SubAccount children.
                            if (Account.Attributes["Group"] != null)
                            {
                                strParentAccountName = Account.Attributes["Name"].Value;
                                strParentAccountType = Account.Attributes["Type"].Value;
                                iParentAccountID = Convert.ToInt32(Account.Attributes["ID"].Value);
                                strParentAccountGroup = Account.Attributes["Group"].Value;
                                // IsSelected marks accounts in the "core" group.
                                // GetDefaultChartofAccounts later leaves these out of the ID list
                                // and takes only the rest.
                                if (Account.Attributes["Group"].Value == "core")
                                {
                                    bDefault = true;
                                }
                                else
                                {
                                    bDefault = false;
                                }
                                strAccountType = GetAccountType(strParentAccountType);
                                dtAccount.Rows.Add(iParentAccountID, strParentAccountName, strParentAccountType, strParentAccountGroup, bDefault, strAccountType);
                                if (StarterFile.ChildNodes[idx].HasChildNodes)
                                {
                                    for (int subIdx = 0; subIdx < StarterFile.ChildNodes[idx].ChildNodes.Count; subIdx++)
                                    {
                                        // Only SubAccount children are read; a comment or any
                                        // other child is skipped.
                                        if (StarterFile.ChildNodes[idx].ChildNodes[subIdx].Name != "SubAccount")
                                        {
                                            continue;
                                        }
                                        string strSubAccountXML = StarterFile.ChildNodes[idx].ChildNodes[subIdx].OuterXml;
                                        xmldocSubAccounts.LoadXml(strSubAccountXML);
                                        XmlNode SubAccount = xmldocSubAccounts.SelectSingleNode("SubAccount");
                                        // Sub-accounts are indented by three spaces. After the
                                        // two-space prefix added when the rows are copied, a
                                        // sub-account shows five leading spaces and its parent
                                        // two.
                                        strParentAccountName = "   " + SubAccount.Attributes["Name"].Value;
                                        strParentAccountType = SubAccount.Attributes["Type"].Value;
                                        iParentAccountID = Convert.ToInt32(SubAccount.Attributes["ID"].Value);
                                        strParentAccountGroup = SubAccount.Attributes["Group"].Value;
                                        if (SubAccount.Attributes["Group"].Value == "core")
                                        {
                                            bDefault = true;
                                        }
                                        else
                                        {
                                            bDefault = false;
                                        }
                                        strAccountType = GetAccountType(strParentAccountType);
                                        dtAccount.Rows.Add(iParentAccountID, strParentAccountName, strParentAccountType, strParentAccountGroup, bDefault, strAccountType);
                                    }
                                }
                            }
                        }
                    }
                    dtAccount.DefaultView.Sort = "Type ASC";
                // Clone copies only the column layout, so the new table starts empty with the same
                // six columns.
                dttblIndustryAccountList=new DataTable();
                dttblIndustryAccountList = dtAccount.Clone();   
                // Rows are copied one account type at a time, in the order Income,
                // CostofGoodsSold, Expense, OtherIncome, OtherExpense. Rows of any other type,
                // such as FixedAsset, are not copied into dttblIndustryAccountList.
                DataRow[] foundRowsIncome = dtAccount.Select("Type='Income'");

                if (foundRowsIncome.Length > 0)
                {
                    for (index = 0; index < foundRowsIncome.Length; index++)
                    {
                        dttblIndustryAccountList.Rows.Add(Convert.ToInt32(foundRowsIncome[index].ItemArray[0]), "  " + Convert.ToString(foundRowsIncome[index].ItemArray[1]), Convert.ToString(foundRowsIncome[index].ItemArray[2]), Convert.ToString(foundRowsIncome[index].ItemArray[3]), Convert.ToBoolean(foundRowsIncome[index].ItemArray[4]), Convert.ToString(foundRowsIncome[index].ItemArray[5]));
                    }

                }

                DataRow[] foundRowsCostofGoods = dtAccount.Select("Type='CostofGoodsSold'");
                if (foundRowsCostofGoods.Length > 0)
                {
                    for (index = 0; index < foundRowsCostofGoods.Length; index++)
                    {
                        dttblIndustryAccountList.Rows.Add(Convert.ToInt32(foundRowsCostofGoods[index].ItemArray[0]), "  " + Convert.ToString(foundRowsCostofGoods[index].ItemArray[1]), Convert.ToString(foundRowsCostofGoods[index].ItemArray[2]), Convert.ToString(foundRowsCostofGoods[index].ItemArray[3]), Convert.ToBoolean(foundRowsCostofGoods[index].ItemArray[4]), Convert.ToString(foundRowsCostofGoods[index].ItemArray[5]));
                    }
                }
                DataRow[] foundRowsExpense = dtAccount.Select("Type='Expense'");
                if (foundRowsExpense.Length > 0)
                {
                    for (index = 0; index < foundRowsExpense.Length; index++)
                    {
                        dttblIndustryAccountList.Rows.Add(Convert.ToInt32(foundRowsExpense[index].ItemArray[0]), "  " + Convert.ToString(foundRowsExpense[index].ItemArray[1]), Convert.ToString(foundRowsExpense[index].ItemArray[2]), Convert.ToString(foundRowsExpense[index].ItemArray[3]), Convert.ToBoolean(foundRowsExpense[index].ItemArray[4]), Convert.ToString(foundRowsExpense[index].ItemArray[5]));
                    }
                }

                DataRow[] foundRowsOtherIncome = dtAccount.Select("Type='OtherIncome'");
                if (foundRowsOtherIncome.Length > 0)
                {
                    for (index = 0; index < foundRowsOtherIncome.Length; index++)
                    {
                        dttblIndustryAccountList.Rows.Add(Convert.ToInt32(foundRowsOtherIncome[index].ItemArray[0]), "  " + Convert.ToString(foundRowsOtherIncome[index].ItemArray[1]), Convert.ToString(foundRowsOtherIncome[index].ItemArray[2]), Convert.ToString(foundRowsOtherIncome[index].ItemArray[3]), Convert.ToBoolean(foundRowsOtherIncome[index].ItemArray[4]), Convert.ToString(foundRowsOtherIncome[index].ItemArray[5]));
                    }
                    
                }

                DataRow[] foundRowsOtherExpense = dtAccount.Select("Type='OtherExpense'");
                if (foundRowsOtherExpense.Length > 0)
                {
                    for (index = 0; index < foundRowsOtherExpense.Length; index++)
                    {
                        dttblIndustryAccountList.Rows.Add(Convert.ToInt32(foundRowsOtherExpense[index].ItemArray[0]), "  " + Convert.ToString(foundRowsOtherExpense[index].ItemArray[1]), Convert.ToString(foundRowsOtherExpense[index].ItemArray[2]), Convert.ToString(foundRowsOtherExpense[index].ItemArray[3]), Convert.ToBoolean(foundRowsOtherExpense[index].ItemArray[4]), Convert.ToString(foundRowsOtherExpense[index].ItemArray[5]));
                    }

                }


                }
               
            }
            catch (Exception ex)
            {
                TraceMessage.Error("error occured at BindGridDataAccounts: " + ex.ToString());
            }
        }

        /// <summary>
        /// Maps a type code from the starter-file XML to its display label; for example,
        /// "CostofGoodsSold" gives "Cost of Goods Sold". An empty code gives an empty label, and
        /// any code not listed gives "Other".
        /// </summary>
        public string GetAccountType(string strAccountType)
        {
            string strGrpAccount = "";
            if(strAccountType != "")
            {
                switch(strAccountType)
                {
                    case "Income":
                        strGrpAccount = "Income";
                        break;
                    case "FixedAsset":
                        strGrpAccount = "Fixed Asset";
                        break;
                    case "CostofGoodsSold":
                        strGrpAccount = "Cost of Goods Sold";
                        break;
                    case "Expense":
                        strGrpAccount = "Expense";
                        break;
                    case "OtherIncome":
                        strGrpAccount = "Other Income";
                        break;
                    case "OtherExpense":
                        strGrpAccount = "Other Expense";
                        break;
                    case "OtherCurrentAsset":
                        strGrpAccount = "Other Current Asset";
                        break;
                    default:
                        strGrpAccount = "Other";
                        break;
                }
            }
            return strGrpAccount;
        }

        #region Events

        #region Button Events

        /// <summary>
        /// Records the tracking code first, then raises BackScreenNavigation with null arguments;
        /// raising it with no subscriber would throw a NullReferenceException.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            m_ProxyQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupBackToBusinessInfo);
            this.BackScreenNavigation(null, null);
        }


        private void btnCreateCompany_Click(object sender, RoutedEventArgs e)
        {
            m_ProxyQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupCreateCompanyFile);
            // Turns the selected combo item's text back into the enum value. SelectedItem must not
            // be null here, which the visibility handler ensures when "UK" is present.
            CountryList countryList = (CountryList)LORRITORUtility.enumValueOf(CmbBox_CountryName.SelectedItem.ToString(), typeof(CountryList));
            CountryID = Convert.ToInt32(countryList).ToString();
            // For U.S. and Canada a warning is shown first, and navigation still goes ahead after
            // it; every other country navigates without a message.
            if (countryList.Equals(CountryList.COUNTRY_US))
            {
                LORRITORUtility.ShowWarningMessage("Intuit Inc. has developed a fully American version of QuickBooks and QuickBooks Pro. If you would like integrated sales tax and payroll, you should call 1-800-555-0100 to exchange your product for the American version.\r\n\r\nIf you wish to keep THIS version, please be aware that you will not be able to convert your data to the American edition at a later time.");
            }
            else if (countryList.Equals(CountryList.COUNTRY_CANADA))
            {
                LORRITORUtility.ShowWarningMessage("Intuit Canada ULC has developed a fully Canadian version of QuickBooks and QuickBooks Pro. If you would like integrated GST or HST handling and Canadian payroll, please call 1-800-555-0101 to purchase the Canadian version.\r\n\r\nIf you would like to return this product, please call 1-800-555-0100.\r\n\r\nIf you wish to keep THIS version, please be aware that you will not be able to convert your data to the Canadian edition at a later time.");
            }
            this.NextScreenNavigation(null, null);
        }

        private void Click_ReviewCompanySettings(object sender, RoutedEventArgs e)
        {
            m_ProxyQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupPreviewYourSettings);
            // Setting the interop owner to LORRITORConstants.QBParent ties the popup to that
            // parent window's handle, because the owner is not a WPF Window.
            ReviewCompanySettings popupReviewCompanySettings = new ReviewCompanySettings();
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(popupReviewCompanySettings);
            helper.Owner = LORRITORConstants.QBParent;
            // Copies are passed so that edits in the popup do not change this control's tables;
            // changes come back only through PopupReviewCompanySettings_Closed.
            popupReviewCompanySettings.DefaultdtIndustryList = dttblIndustryAccountList.Copy();
            // The table edited last time is offered again only if the industry is unchanged.
            // Otherwise a fresh copy is used and the current industry is recorded as the one the
            // edits will belong to.
            if (ChangedDatatable == null || previousSelectedIndustry != strSelectedIndustry)
            {
                popupReviewCompanySettings.dttIndustryList = dttblIndustryAccountList.Copy();
                previousSelectedIndustry = strSelectedIndustry;
            }
            else
            {
                popupReviewCompanySettings.dttIndustryList = ChangedDatatable.Copy();
            }
            popupReviewCompanySettings.strSelectedIndustry = strNameSelectedIndustry;
            popupReviewCompanySettings.ChartofAccounts = ChartofAccounts;
            popupReviewCompanySettings.FolderPath = FolderPath;
            popupReviewCompanySettings.Closed += new EventHandler(PopupReviewCompanySettings_Closed);
            LORRITORMainUserControl.Instance.showModalDialog(popupReviewCompanySettings);
        }



        #endregion


        #region Other Events

        /// <summary>
        /// Takes the popup's results back into this control's state. A null table from the popup
        /// clears ChangedDatatable, so the next time the control is shown the default chart of
        /// accounts is rebuilt.
        /// </summary>
        private void PopupReviewCompanySettings_Closed(object sender, EventArgs e)
        {
            ReviewCompanySettings view = (ReviewCompanySettings)sender;
            ChartofAccounts = view.ChartofAccounts;
            if (view.dttIndustryList != null)
            {
                ChangedDatatable = view.dttIndustryList.Copy();
            }
            else
            {
                ChangedDatatable = null;
            }
            FolderPath = view.FolderPath;
        }

        /// <summary>
        /// Returns the IDs of rows whose IsSelected column (index 4) is false, that is, accounts
        /// whose group is not "core", in table order. For example, rows with IDs 10 (core), 11 and
        /// 12 give [11, 12]. On an error the IDs gathered so far are returned after the error is
        /// logged, so the result may be partial or empty.
        /// </summary>
        private int[] GetDefaultChartofAccounts()
        {
            List<int> accounts = new List<int>();
            try
            {
                for (int index = 0; index < dttblIndustryAccountList.Rows.Count; index++)
                {
                    if (!Convert.ToBoolean(dttblIndustryAccountList.Rows[index].ItemArray[4]))
                    {
                        accounts.Add(Convert.ToInt32(dttblIndustryAccountList.Rows[index].ItemArray[0]));
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("error occured at GetDefaultChartofAccounts: " + ex.ToString());
            }
            return accounts.ToArray();

        }

        private void Image_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Looks up the command ID registered under "HAP_LEGAL_NAME" and runs it through the
            // proxy.
            string qbHapId = LORRITORUtility.GetQBHAPId("HAP_LEGAL_NAME");
            m_ProxyQB.ExecQBCommand(qbHapId);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Compares the text form of the new IsVisible value, so the body runs only when the
            // control becomes visible.
            if (e.NewValue.ToString() == Boolean.TrueString)
            {
                // Queued at ApplicationIdle priority so the focus change runs after the dispatcher
                // has finished higher-priority work such as layout and rendering. The caret is
                // then placed after the existing legal name text.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Threading.ThreadStart(() =>
                {
                    txtBoxLegalName.Focus();
                    txtBoxLegalName.SelectionStart = txtBoxLegalName.Text.Length;
                }));
            }
        }

        private void CmbBox_CountryName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #endregion

        #region Events Declarations

        /// <summary>
        /// Raised by btnCreateCompany_Click after the country is stored; the subscriber moves to
        /// the next screen.
        /// </summary>
        public event btnCreateCompany_BusinessInfoScreenNavigate NextScreenNavigation;
        /// <summary>
        /// Raised by btnBack_Click; the subscriber moves to the previous screen.
        /// </summary>
        public event btnBack_BusinessInfoScreenNavigate BackScreenNavigation;
        #endregion //Events Declarations

        #endregion //End Events
        /// <summary>
        /// Copy of the account table as edited in the review popup. Null means no edits are kept,
        /// and the next display or preview then starts from dttblIndustryAccountList.
        /// </summary>
        private DataTable ChangedDatatable = null;
       

        /// <summary>
        /// Industry ID matched against the StarterFile ID attribute in the starter-file XML; it
        /// also decides whether ChangedDatatable is still valid.
        /// </summary>
        public string strSelectedIndustry;
        /// <summary>
        /// Industry name handed to the review popup; the XML lookup uses strSelectedIndustry
        /// instead.
        /// </summary>
        public string strNameSelectedIndustry;
        /// <summary>
        /// String Variable CountryID for storing Country ID
        /// </summary>
        public string CountryID;
        /// <summary>
        /// String Variable StateID for storing State ID
        /// </summary>
        public string StateID;
        /// <summary>
        /// string variable StateName for storing State Name
        /// </summary>
        public string StateName;
        /// <summary>
        /// Folder passed to and returned from the review popup; null until the control is first
        /// shown.
        /// </summary>
        public string FolderPath;
        /// <summary>
        /// Industry for which ChangedDatatable was made. It is compared with strSelectedIndustry to
        /// decide whether popup edits still apply.
        /// </summary>
        private string previousSelectedIndustry = string.Empty;
    }
}
