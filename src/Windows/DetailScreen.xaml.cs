/*
 * Drives one wizard step that collects a business name, an industry, a company type and an
 * optional VAT number, and enables Continue only when these pass its checks. Each time the control
 * becomes visible, industry names are read from the interview XML held by QuickSetupViewModel into
 * two word lists and a table. The industry text box's TextChanged handler shows or hides a
 * suggestion list built from those names. Choosing a name by mouse, by Return or Tab, or through
 * the industry dialog writes it into the text box and fills StrIDIndustryList. Every edit reruns
 * CheckButtonState and raises the view model's showWarn flag, and Continue checks the VAT number,
 * records the choices through ProxyToQB and raises the next-screen event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SetUp.Utils;
using System.Xml;
using System.Collections.Generic;
using System.Data;
using SetUp.ViewModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Diagnostics;
using System.Linq;
using System.IO;
using DevDefined.OAuth.Framework;
using System.Windows.Interop;
using ManagedCommon.Utils.Tracing;
using comnMang = ManagedCommon;
using System.Threading;
using System.Windows.Threading;

namespace SetUp.Windows
{
    public partial class DetailScreen : UserControl
    {
        #region Private Member Variables
        private ProxyToQB m_ProxyQB;
        /// <summary>
        /// Company type strings from EnumToList, reordered by SortCompanyType; set in the
        /// constructor as the tax-structure combo's DataContext.
        /// </summary>
        private string[] ComboBoxItems;
        private btn_Back_ScreenChanged myBtnBackClick;
        private btn_Next_ScreenChanged myBtnNextClick;
        /// <summary>
        /// Industry names used as the suggestion list's ItemsSource; BindGridDataIndustryList skips
        /// names already present, so showing the screen again adds no duplicates.
        /// </summary>
        private List<string> wordList = new List<string>();
        /// <summary>
        /// Filled the same way as wordList, but used only by IsStringMatching for the exact,
        /// case-sensitive name check.
        /// </summary>
        private List<string> completeWordList = new List<string>();
        /// <summary>
        /// btnContinue_Click maps the selected combo text back to a member and stores its numeric
        /// value as decimal text, so Partnership yields "1613".
        /// </summary>
        private enum CompanyTypeID
        {
            [Description("Sole Trader")]
            SoleTrader = 3,
            [Description("Partnership")]
            Partnership = 1613,
            [Description("Company - Limited liability or unlimited")]
            Company = 3000,
            [Description("Non-Profit")]
            NonProfit = 2000,
            [Description("Other/None")]
            Other = 9990
        };
        #endregion
        #region Public Member Variables

        public string FileName;
        /// <summary>
        /// Rebuilt on each BindGridDataIndustryList call with columns IndustryName, IsSubIndustry,
        /// ChartAcName and Type; the selection handlers search it by column 0 and read column 2.
        /// </summary>
        private DataTable dttblIndustryInfo;
        public event btn_Back_ScreenChanged BackScreenNavigation
        {
            // Subscriptions are changed under lock(this), so adds and removes from different
            // threads cannot lose one another's handlers.
            add { lock (this) { myBtnBackClick += value; } }
            remove { lock (this) { myBtnBackClick -= value; } }
        }
        public event btn_Next_ScreenChanged NextScreenNavigation
        {
            add { lock (this) { myBtnNextClick += value; } }
            remove { lock (this) { myBtnNextClick -= value; } }

        }
        /// <summary>
        /// Holds the ChartAcName value of the chosen industry's row, or the StrIdIndustryList value
        /// returned by the industry dialog.
        /// </summary>
        public string StrIDIndustryList
        {
            get;
            set;
        }
        public string StrIDCompanyType
        {
            get;
            set;
        }
        public string StrNameIndustryList
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Wires every field's handler in code, then fills the tax-structure combo with the
        /// reordered company types.
        /// </summary>
        public DetailScreen()
        {
            InitializeComponent();
            m_ProxyQB = new ProxyToQB();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(DetailScreen_IsVisibleChanged);
            txtBox_BusinessName.TextChanged += new TextChangedEventHandler(txtBox_BusinessName_TextChanged);
            txtBox_IndustryList.TextChanged += new TextChangedEventHandler(txtBox_IndustryList_TextChanged);
            txtBox_IndustryList.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(txtBox_IndustryList_LostKeyboardFocus);
            txtBox_IndustryList.KeyUp += new KeyEventHandler(txtBox_IndustryList_KeyUp);
            lstBox_Industry.MouseUp += new MouseButtonEventHandler(lstBox_Industry_MouseUp);
            lstBox_Industry.KeyDown += new KeyEventHandler(lstBox_Industry_KeyDown);
            lstBox_Industry.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(lstBox_Industry_LostKeyboardFocus);
            txtBox_TaxID.TextChanged += new TextChangedEventHandler(txtBox_TaxID_TextChanged);
            cmbBox_TaxStructure.SelectionChanged += new SelectionChangedEventHandler(cmbBox_TaxStructure_SelectionChanged);
            ComboBoxItems = SortCompanyType((string[])(LORRITORUtility.EnumToList(typeof(CompanyTypeID))));
            cmbBox_TaxStructure.DataContext = ComboBoxItems;
        }

        #region  Select industry from DropDown Code
        /// <summary>
        /// Leaves the suggestion list open when focus moves into one of its ListBoxItems, so the
        /// Down arrow can reach it; any other new focus closes it and updates the error label. A
        /// null NewFocus does nothing.
        /// </summary>
        private void txtBox_IndustryList_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus != null)
            {
                Type newFocusControlType = e.NewFocus.GetType();
                if (!newFocusControlType.Equals(typeof(ListBoxItem)))
                {
                    ManageIndustryStatus(false);
                }
            }
        }
        private void lstBox_Industry_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Closes the list only when focus moves to an element of a different type, so moving
            // between two ListBoxItems keeps it open.
            if (e.NewFocus != null && e.NewFocus.GetType() != e.OldFocus.GetType())
            {
                ManageIndustryStatus(false);
            }
        }
        /// <summary>
        /// With false, shows the error label when the text is non-blank and is not an exact entry
        /// in completeWordList, and shows the normal label when the text is blank or matches. It
        /// then hides the list. CheckButtonState runs for either argument.
        /// </summary>
        private void ManageIndustryStatus(bool bInsideList)
        {
            if (!bInsideList)
            {
                string esrText = txtBox_IndustryList.Text;
                if (!IsTextBoxBlank(esrText) && IsStringMatching())
                {
                    SetIndustryError(true);
                }
                else if (IsTextBoxBlank(esrText))
                {
                    SetIndustryError(false);
                }
                else if (!IsTextBoxBlank(esrText) && !IsStringMatching())
                {
                    SetIndustryError(false);
                }
                lstBox_Industry.Visibility = Visibility.Hidden;
            }
            CheckButtonState();
        }
        /// <summary>
        /// Commits the clicked suggestion only when a list is bound and an item is selected. Button
        /// state and the showWarn flag are refreshed even when nothing is chosen.
        /// </summary>
        private void lstBox_Industry_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (lstBox_Industry.ItemsSource != null && lstBox_Industry.SelectedIndex != -1)
                {
                    // TextChanged is detached while Text is set, so the handler cannot reopen and
                    // rebind the list for the name just chosen.
                    txtBox_IndustryList.TextChanged -= new TextChangedEventHandler(txtBox_IndustryList_TextChanged);
                    lstBox_Industry.Visibility = Visibility.Hidden;
                    txtBox_IndustryList.Text = StrNameIndustryList = lstBox_Industry.SelectedItem.ToString();
                    // The loop does not stop at a match, so when several rows share the name, the
                    // last row's ChartAcName wins.
                    for (int iIndustryIndex = 0; iIndustryIndex < dttblIndustryInfo.Rows.Count; iIndustryIndex++)
                    {
                        if (txtBox_IndustryList.Text == dttblIndustryInfo.Rows[iIndustryIndex].ItemArray[0].ToString())
                        {
                            StrIDIndustryList = (string)dttblIndustryInfo.Rows[iIndustryIndex].ItemArray[2];
                        }
                    }
                    txtBox_IndustryList.TextChanged += new TextChangedEventHandler(txtBox_IndustryList_TextChanged);
                    ManageIndustryStatus(false);
                }
                CheckButtonState();
                SetFieldDataChanged();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error occured at lstBox_Industry_MouseUp: " + ex.ToString());
            }
        }
        /// <summary>
        /// Down arrow moves keyboard focus to the first suggestion, but only when the list is
        /// visible and its first item container has been generated. Otherwise ContainerFromIndex
        /// gives null and nothing happens.
        /// </summary>
        private void txtBox_IndustryList_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                ListBoxItem item = lstBox_Industry.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
                if (item != null)
                {
                    if (lstBox_Industry.Visibility != Visibility.Hidden)
                    {
                        lstBox_Industry.SelectedIndex = 0;
                        item.Focus();
                        Keyboard.Focus(item);
                    }
                }
            }
        }
        /// <summary>
        /// True shows the error label in place of the normal one; false does the reverse. Exactly
        /// one of the two is visible afterwards.
        /// </summary>
        private void SetIndustryError(bool bError)
        {
            if (bError)
            {
                lblNormalIndustry.Visibility = System.Windows.Visibility.Hidden;
                lblErrorIndustry.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                lblErrorIndustry.Visibility = System.Windows.Visibility.Hidden;
                lblNormalIndustry.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Return or Tab on a selected suggestion commits it the same way as a click, then moves
        /// focus to the tax-structure combo. Escape, or Tab with nothing committed, closes the list
        /// and moves focus there as well.
        /// </summary>
        private void lstBox_Industry_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                bool bItemChosen = false;
                if (lstBox_Industry.ItemsSource != null && lstBox_Industry.SelectedIndex != -1)
                {
                    if (e.Key == Key.Return || e.Key == Key.Tab)
                    {
                        txtBox_IndustryList.TextChanged -= new TextChangedEventHandler(txtBox_IndustryList_TextChanged);
                        lstBox_Industry.Visibility = Visibility.Hidden;
                        txtBox_IndustryList.Text = StrNameIndustryList = lstBox_Industry.SelectedItem.ToString();
                        for (int iIndustryIndex = 0; iIndustryIndex < dttblIndustryInfo.Rows.Count; iIndustryIndex++)
                        {
                            if (txtBox_IndustryList.Text == dttblIndustryInfo.Rows[iIndustryIndex].ItemArray[0].ToString())
                            {
                                StrIDIndustryList = (string)dttblIndustryInfo.Rows[iIndustryIndex].ItemArray[2];
                            }
                        }
                        txtBox_IndustryList.TextChanged += new TextChangedEventHandler(txtBox_IndustryList_TextChanged);
                        ManageIndustryStatus(false);
                        cmbBox_TaxStructure.Focus();
                        bItemChosen = true;
                    }
                }

                // bItemChosen stops a committing Tab from being handled a second time as a plain
                // close.
                if (!bItemChosen && (e.Key == Key.Escape || e.Key == Key.Tab))
                {
                    cmbBox_TaxStructure.Focus();
                    lstBox_Industry.Visibility = Visibility.Hidden;
                    ManageIndustryStatus(false);
                }
                CheckButtonState();
                SetFieldDataChanged();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error occured at lstBox_Industry_KeyDown: " + ex.ToString());
            }
        }
        /// <summary>
        /// Parses the interview XML again on every call. Each Industry element must carry Name and
        /// IsSubIndustry attributes, and its inner XML must parse as one document whose root is
        /// ChartOfAccounts with Name and Type attributes. Any failure, such as a missing attribute
        /// or malformed XML, is logged. Rows added before the failure remain in the table, and
        /// ItemsSource is then not updated.
        /// </summary>
        public void BindGridDataIndustryList()
        {
            string strInterviewXML = QuickSetupViewModel.Instance.interviewADR;

            try
            {

                XmlDocument xmlData = new XmlDocument();
                XmlDocument xmlChartInfo = new XmlDocument();
                string strIndustryName = string.Empty;
                string blEachSubIndstry = string.Empty;

                string strCoAName = string.Empty;
                string strType = string.Empty;

                xmlData.LoadXml(strInterviewXML);
                XmlNodeList IndustryList = xmlData.GetElementsByTagName("Industry");
                dttblIndustryInfo = new DataTable();
                dttblIndustryInfo.Columns.Add("IndustryName", typeof(string));
                dttblIndustryInfo.Columns.Add("IsSubIndustry", typeof(string));
                dttblIndustryInfo.Columns.Add("ChartAcName", typeof(string));
                dttblIndustryInfo.Columns.Add("Type", typeof(string));


                //Added to bind IndustryList
                for (int iDisplayIndex = 0; iDisplayIndex < IndustryList.Count; iDisplayIndex++)
                {
                    strIndustryName = IndustryList[iDisplayIndex].Attributes["Name"].Value;
                    blEachSubIndstry = IndustryList[iDisplayIndex].Attributes["IsSubIndustry"].Value;
                    if (!wordList.Contains(strIndustryName))
                    {
                        wordList.Add(strIndustryName);
                    }

                    #region Create Grid

                    if (!completeWordList.Contains(strIndustryName))
                    {
                        completeWordList.Add(strIndustryName);
                    }
                    string strChartChildInterviewXML = IndustryList[iDisplayIndex].InnerXml;
                    // Each Industry element's inner XML is loaded as a standalone document, so it
                    // needs a single root element; a second child element makes LoadXml throw.
                    xmlChartInfo.LoadXml(strChartChildInterviewXML);
                    XmlNode ChartNode = xmlChartInfo.SelectSingleNode("ChartOfAccounts");
                    strCoAName = ChartNode.Attributes["Name"].Value;
                    strType = ChartNode.Attributes["Type"].Value;
                    dttblIndustryInfo.Rows.Add(strIndustryName, blEachSubIndstry, strCoAName, strType);
                    #endregion
                }
                lstBox_Industry.ItemsSource = dttblIndustryInfo.DefaultView;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("error Occured at BindGridDataIndustryList() of Detail Screen: " + ex.ToString());
            }
        }

        private void grid_IndustryList(object sender, MouseButtonEventArgs e)
        {
            OpenIndustryListWindow();
        }

        #region tax id
        private void txtBox_TaxID_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetFieldDataChanged();
        }
        #endregion

        /// <summary>
        /// Shows the list for any non-empty text and binds it to wordList, or clears the binding
        /// for empty text. The visibility is then decided again by how many names the text picks
        /// out.
        /// </summary>
        private void txtBox_IndustryList_TextChanged(object sender, TextChangedEventArgs e)
        {

            lstBox_Industry.Visibility = txtBox_IndustryList.Text != "" ? Visibility.Visible : Visibility.Hidden;

            if (lstBox_Industry.Visibility == System.Windows.Visibility.Visible)
            {
                lstBox_Industry.ItemsSource = wordList;
            }
            else
            {
                lstBox_Industry.DataContext = null;
                lstBox_Industry.ItemsSource = null;
            }

            int iCount = CountNonSpaceChars(txtBox_IndustryList.Text);
            // When there is exactly one non-space character, names are matched by prefix,
            // otherwise by substring. With names Retail and Farming, "r" matches only Retail by
            // prefix, so the list shows. "ar" matches only Farming by substring, so the list shows
            // too. The list is hidden when no name matches or when every name matches.
            if (iCount == 1)
            {
                System.Collections.Generic.IEnumerable<string> exists = wordList.Where(w => w.StartsWith(txtBox_IndustryList.Text.ToLower(), StringComparison.CurrentCultureIgnoreCase));
                int len = exists.Count();
                if (len < 1 || (len == wordList.Count))
                    lstBox_Industry.Visibility = System.Windows.Visibility.Hidden;
                else
                    lstBox_Industry.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                System.Collections.Generic.IEnumerable<string> exists = wordList.Where(w => w.ToLower().Contains(txtBox_IndustryList.Text.ToLower()));
                int len = exists.Count();
                if (len < 1 || (len == wordList.Count))
                    lstBox_Industry.Visibility = System.Windows.Visibility.Hidden;
                else
                    lstBox_Industry.Visibility = System.Windows.Visibility.Visible;
            }
            CheckButtonState();
            SetFieldDataChanged();
        }

        /// <summary>
        /// Counts characters that are not whitespace, so " a b " gives 2. A null string throws when
        /// enumerated.
        /// </summary>
        public int CountNonSpaceChars(string s)
        {
            int count = 0;
            foreach (char c in s)
            {
                if (!Char.IsWhiteSpace(c))
                    count++;
            }
            return count;
        }
        #endregion

        private void cmbBox_TaxStructure_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CheckButtonState();
            SetFieldDataChanged();
        }

        #region Business Name 
        private void txtBox_BusinessName_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckButtonState();
            SetFieldDataChanged();
        }
        #endregion

        /// <summary>
        /// Runs each time the control becomes visible. It reloads the industry data, hands a
        /// default view of wordList and the industry text box to AutoSuggestAlgorithm, hides the
        /// list and refreshes button state.
        /// </summary>
        private void DetailScreen_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Convert.ToBoolean(e.NewValue))
            {
                BindGridDataIndustryList();
                AutoSuggestAlgorithm autocomplete;
                ICollectionView view = CollectionViewSource.GetDefaultView(wordList);
                autocomplete = new AutoSuggestAlgorithm(view, txtBox_IndustryList);
                lstBox_Industry.Visibility = Visibility.Hidden;
                CheckButtonState();
                SetFieldDataChanged();
            }
        }

        /// <summary>
        /// Continue is enabled only when a company type is selected, the industry text is non-empty
        /// and exactly equals a loaded name, and the business name is non-blank and has no
        /// character that Path.GetInvalidFileNameChars rejects. For example, "A/B Ltd" disables it
        /// because of the slash.
        /// </summary>
        private void CheckButtonState()
        {
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            if (cmbBox_TaxStructure.SelectedItem != null && txtBox_IndustryList.Text != "" && !IsTextBoxBlank(txtBox_BusinessName.Text) && txtBox_BusinessName.Text.IndexOfAny(invalidFileNameChars) == -1 && !IsStringMatching())
                btn_Continue.IsEnabled = true;
            else
                btn_Continue.IsEnabled = false;
        }
        /// <summary>
        /// Raises showWarn once any field holds input. Nothing in this control sets it back to
        /// false.
        /// </summary>
        private void SetFieldDataChanged()
        {
            if (cmbBox_TaxStructure.SelectedItem != null || !IsTextBoxBlank(txtBox_BusinessName.Text)
                || !IsTextBoxBlank(txtBox_IndustryList.Text) || !string.IsNullOrEmpty(txtBox_TaxID.Text))
            {
                QuickSetupViewModel.Instance.showWarn = true;
            }
        }
        /// <summary>
        /// Returns true when the industry text is not an exact, case-sensitive entry in
        /// completeWordList. So "retail" against a loaded "Retail" returns true, which shows the
        /// error label and disables Continue.
        /// </summary>
        private bool IsStringMatching()
        {
            bool isMatching = true;
            string result = completeWordList.Find(str => str.Equals(txtBox_IndustryList.Text));
            if (result != null)
                isMatching = false;
            return isMatching;
        }

        /// <summary>
        /// Whitespace-only text counts as blank; a null argument throws on Trim.
        /// </summary>
        private bool IsTextBoxBlank(string Text)
        {
            return Text.Trim().Length == 0;
        }
        /// <summary>
        /// The business name is copied to FileName and to the view model before the VAT check, so
        /// both are set even when validation fails. The tracking message is sent and the
        /// next-screen event raised only after a valid VAT number. Exceptions are logged and
        /// rethrown, and the finally block logs the field values either way.
        /// </summary>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FileName = txtBox_BusinessName.Text;
                StrIDCompanyType = Convert.ToInt32(LORRITORUtility.enumValueOf(cmbBox_TaxStructure.SelectedItem.ToString(), typeof(CompanyTypeID))).ToString();
                //To check the tax id number
                bool bTaxIDValid = IsVATRegistrationNumberValid();

                QuickSetupViewModel.Instance.FileName = txtBox_BusinessName.Text;
                if (bTaxIDValid)
                {
                    string strTrackMsg = "CompanyName='" + FileName + "' Industry='" + txtBox_IndustryList.Text + "' Company Type='" + cmbBox_TaxStructure.SelectedItem.ToString() + "' VAT Registration Number='" + txtBox_TaxID.Text + "' Business Number='" + txtBox_BusinessNumber.Text + "'";
                    m_ProxyQB.TrackUserSelection(strTrackMsg);
                    myBtnNextClick(null, null);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("error occured at btnContinue_Click: " + ex.ToString());
                throw;
            }
            finally
            {
                TraceMessage.Info("Business Name: " + FileName);
                TraceMessage.Info("Company Type: " + cmbBox_TaxStructure.SelectedItem.ToString());
                TraceMessage.Info("Selected Industry: " + StrNameIndustryList);
                TraceMessage.Info("Tax ID: " + txtBox_TaxID.Text);
            }
        }

        /// <summary>
        /// An empty VAT number is accepted, because the field is optional. Any other text is passed
        /// to LORRITORUtility.ValidatePattern with the nine-digit pattern \d{9}. For example,
        /// "123456789" fits the pattern.
        /// </summary>
        private bool IsVATRegistrationNumberValid()
        {
            bool bTaxIDValid = false;
            if (txtBox_TaxID.Text.Length == 0)
            {
                bTaxIDValid = true;
            }
            else
            {
                bTaxIDValid = LORRITORUtility.ValidatePattern(txtBox_TaxID.Text, @"\d{9}", true, "The VAT Registration Number you entered is invalid. Enter your number using the following format:\r\n\r\n\t123456789\r\n\r\n\t* Enter numbers without spaces or other characters.\r\n\t* Check your number with HM Revenue & Customs.\r\n\r\nIf you don't have your VAT number, leave this field empty. You can always add it after you finish the interview.");
            }
            return bTaxIDValid;
        }

        /// <summary>
        /// Records the back-navigation tracking code before raising the back-screen event with null
        /// arguments.
        /// </summary>
        private void btn_Back_Click(object sender, RoutedEventArgs e)
        {
            m_ProxyQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupBackToHome);
            myBtnBackClick(null, null);
        }
        /// <summary>
        /// Setting WindowInteropHelper.Owner parents the dialog to the host's native window. The
        /// current selection is passed in, and PopupCompanyType_Closed reads the dialog's
        /// strCompanyType back into the combo.
        /// </summary>
        private void PopupCompanyType(object sender, RoutedEventArgs e)
        {
            m_ProxyQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupSeeDescriptions);
            CompanyType_UK objCompanyType = new CompanyType_UK();
            var helper = new WindowInteropHelper(objCompanyType);
            helper.Owner = LORRITORConstants.QBParent;
            objCompanyType.Closed += new EventHandler(PopupCompanyType_Closed);
            if (cmbBox_TaxStructure.SelectedIndex > -1)
            {
                objCompanyType.strCompanyType = Convert.ToString(cmbBox_TaxStructure.SelectedItem);
            }
            LORRITORMainUserControl.Instance.showModalDialog(objCompanyType);
        }
        private void PopupCompanyType_Closed(object sender, EventArgs e)
        {
            CompanyType_UK objCompanyType = (CompanyType_UK)sender;
            // IndexOf returns -1 when the returned text is not a combo item, and setting
            // SelectedIndex to -1 clears the selection.
            int iIndex = cmbBox_TaxStructure.Items.IndexOf(objCompanyType.strCompanyType);
            cmbBox_TaxStructure.SelectedIndex = iIndex;
        }
        private void PopupIndustryList(object sender, RoutedEventArgs e)
        {

            OpenIndustryListWindow();
            ManageIndustryStatus(false);
        }
        /// <summary>
        /// Pre-fills the dialog with the current industry text when there is any, and parents it to
        /// the host window the same way as the company-type popup.
        /// </summary>
        private void OpenIndustryListWindow()
        {
            IndustryList objIndustryList = new IndustryList();
            var helper = new WindowInteropHelper(objIndustryList);
            helper.Owner = LORRITORConstants.QBParent;
            if (txtBox_IndustryList.Text != "")
            {
                objIndustryList.strIndustryList = txtBox_IndustryList.Text;
            }
            objIndustryList.Closed += new EventHandler(PopupIndustry_Closed);
            LORRITORMainUserControl.Instance.showModalDialog(objIndustryList);
        }
        /// <summary>
        /// Replaces the text only when the dialog returns a non-empty name, but always overwrites
        /// StrIDIndustryList. Setting Text here fires TextChanged, which can show the list again,
        /// so the list is hidden afterwards when the text is an exact match.
        /// </summary>
        private void PopupIndustry_Closed(object sender, EventArgs e)
        {
            IndustryList objIndustry = (IndustryList)sender;
            if (objIndustry.strIndustryList != "")
            {
                txtBox_IndustryList.Text = StrNameIndustryList = objIndustry.strIndustryList;
                ManageIndustryStatus(false);
            }
            StrIDIndustryList = objIndustry.StrIdIndustryList;
            if( !IsStringMatching( ))
            {
                lstBox_Industry.Visibility = Visibility.Hidden;
            }
        }

        private void txtBox_TaxID_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }
        /// <summary>
        /// Returns false at the first letter; digits, spaces and punctuation pass, so "12-3" gives
        /// true and "12a" false. An empty string gives true.
        /// </summary>
        private bool AreAllValidNumericChars(string str)
        {
            foreach (Char c in str)
            {
                if (Char.IsLetter(c))
                {
                    return false;

                }
            }
            return true;
        }
        private void HandleRequestNavigate(object sender, RoutedEventArgs e)
        {
            m_ProxyQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupHelpLinkClick);
            string URL = @"http://redirects.example/help/uk/contactsupport";
            // A different help page is opened when IsJalmelio returns 1.
            if(1 == m_ProxyQB.IsJalmelio( ) )
            {
                URL = @"http://redirects.example/help/uk/advisors";
            }
            Process.Start(new ProcessStartInfo(URL));
            // Marking the event handled stops it from routing further after the browser has been
            // started.
            e.Handled = true;
        }

        /// <summary>
        /// Keeps indexes 0, 1 and 4 in place and swaps 2 and 3, so [a,b,c,d,e] becomes [a,b,d,c,e].
        /// An input with fewer than five elements throws IndexOutOfRangeException.
        /// </summary>
        public string[] SortCompanyType(string[] CompanyTypeArray)
        {
            List<string> lstResult = new List<string>();
            lstResult.Add(CompanyTypeArray[0]);
            lstResult.Add(CompanyTypeArray[1]);
            lstResult.Add(CompanyTypeArray[3]);
            lstResult.Add(CompanyTypeArray[2]);
            lstResult.Add(CompanyTypeArray[4]);
            return lstResult.ToArray();
        }
        private void VATNumHelp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            string sHAPId = LORRITORUtility.GetQBHAPId("HAP_TAX_ID");
            // Opens help inside the host application, using the ID looked up from LORRITORUtility for
            // this field.
            m_ProxyQB.ExecQBCommand(sHAPId);
        }
        private void BusinessNumHelp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same help call as the VAT field, with the business-number key.
            string sHAPId = LORRITORUtility.GetQBHAPId("HAP_SETUP_ID_NUMBERS_INTL");
            m_ProxyQB.ExecQBCommand(sHAPId);
        }

        /// <summary>
        /// Focus is deferred to ApplicationIdle so it is applied after layout has finished. The
        /// caret is then placed after any existing business name.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue.ToString() == bool.TrueString)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                new ThreadStart(() =>
                {
                    this.txtBox_BusinessName.Focus();
                    this.txtBox_BusinessName.SelectionStart = this.txtBox_BusinessName.Text.Length;
                }));
            }
        }


    }
}
