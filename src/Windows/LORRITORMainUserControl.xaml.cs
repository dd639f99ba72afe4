/*
 * Runs a setup wizard window that shows one screen at a time (start, detail, business information
 * and review) by collapsing the current screen and making the next one visible from navigation
 * events wired in the constructor. The constructor records the window in a static instance,
 * prepares a proxy and hands the parent handle to LORRITORConstants. The business information
 * step's next action gathers fields from the detail and business information screens into a
 * BusinessContact, serializes it to UTF-8 XML and asks the proxy to create the company file. The
 * showWarn flag set from that result decides whether closing the window asks the user for
 * confirmation.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using SetUp.ViewModel;
using SetUp.Utils;
using ManagedCommon.Utils.Tracing;

namespace SetUp.Windows
{
    public partial class LORRITORMainUserControl : Window
    {
        #region Private Members
        /// <summary>
        /// Created and initialized once in the constructor, then used by the company-creation step
        /// for CreateCompany and ExecQBCommand.
        /// </summary>
        private ProxyToQB m_ProxyToQB;
        #endregion
        #region Instance

        static LORRITORMainUserControl instance;
        /// <summary>
        /// Returns the most recently constructed window, or null if none has been constructed yet.
        /// </summary>
        public static LORRITORMainUserControl Instance
        {
            get { return instance; }
        }
        
        #endregion
        #region Ctor()
        
        IntPtr _qbParent = (IntPtr)0;
        
        public LORRITORMainUserControl(IntPtr Parent )
        {
            // Assigned before InitializeComponent, so any code reached during initialization that
            // reads Instance already gets this window.
            instance = this;
            InitializeComponent();
            this.Closing += new CancelEventHandler(FormClosingEventCancle_Closing);
            // The start screen is shown first, and each navigation handler below hides one screen
            // and shows its neighbour.
            SetupScreenUserControl.Visibility = Visibility.Visible;

            #region Subsribing to events

            // Forward order is start, detail, business information. Back from business information
            // or review returns to detail, and back from detail returns to start.
            SetupScreenUserControl.ScreenChanged += new btn_QuickSetup_ScreenChanged(SetupScreenUserControl_ScreenChanged);
            DetailScreen.BackScreenNavigation += new btn_Back_ScreenChanged(DetailScreen_BackScreenNavigation);
            DetailScreen.NextScreenNavigation += new btn_Next_ScreenChanged(DetailScreen_NextScreenNavigation);
            ReviewScreen.BackScreenNavigation += new btnBack_ReviewScreenNavigate(ReviewScreen_BackScreenNavigation);
            ReviewScreen.NextScreenNavigation += new btnCreateCompany_ReviewScreenNavigate(ReviewScreen_NextScreenNavigation);
            BusinessInformation.NextScreenNavigation += new btnCreateCompany_BusinessInfoScreenNavigate(BusinessInformation_NextScreenNavigation);
            BusinessInformation.BackScreenNavigation += new btnBack_BusinessInfoScreenNavigate(BusinessInformation_BackScreenNavigation);
            
            #endregion
            m_ProxyToQB = new ProxyToQB();
            m_ProxyToQB.QuickSetupInitializeMiscFields();
            // LORRITORConstants.QBParent is set here. The QBParent property reads the separate
            // _qbParent field, which stays zero unless set.
            LORRITORConstants.QBParent = Parent;

            // A SKU containing "bel" (ordinal, case-sensitive match) switches the window icon. A
            // null or empty SKU keeps the default icon.
            string skuValue = QuickSetupViewModel.Instance.SKU;
            if (!string.IsNullOrEmpty(skuValue) && skuValue.Contains("bel"))
            {
                try
                {
                    var uri = new System.Uri("pack://application:,,,/SetUp;Component/Resources/Images/qbbel.ico", UriKind.RelativeOrAbsolute);
                    this.Icon = BitmapFrame.Create(uri);
                }
                catch (Exception ex)
                {

                    // A missing or unreadable icon resource is only logged, and the window keeps
                    // its default icon.
                    TraceMessage.Info("Bel Logo not found:" + ex.ToString());
                }
            }
               
        }

        #endregion
        #region Private Methods

        private void BusinessInformation_BackScreenNavigation(object sender, RoutedEventArgs e)
        {
            BusinessInformation.Visibility = Visibility.Collapsed;
            DetailScreen.Visibility = Visibility.Visible;
        }

        private void BusinessInformation_NextScreenNavigation(object sender, RoutedEventArgs e)
        {
            // Declared outside the try so the finally block can dispose it on every path.
            MemoryStream stream = new MemoryStream();
            XmlSerializer xmlser = null;
            XmlTextWriter xmltxtwrt = null;
            try
            {
                BusinessContact _objContact = new BusinessContact();

                _objContact.BusinessName = DetailScreen.txtBox_BusinessName.Text;
                _objContact.FolderPath = BusinessInformation.FolderPath;
                _objContact.IndustryListID = DetailScreen.StrIDIndustryList;
                _objContact.IndustryName = DetailScreen.StrNameIndustryList;
                _objContact.CompanyType = DetailScreen.StrIDCompanyType;
                _objContact.LegalName = BusinessInformation.txtBoxLegalName.Text;
                _objContact.Address1 = BusinessInformation.txtBoxAddress1.Text;
                _objContact.Address2 = BusinessInformation.txtBoxAddress2.Text;
                _objContact.City = BusinessInformation.txtBoxCity.Text;
                _objContact.TaxId = DetailScreen.txtBox_TaxID.Text;
                _objContact.County = BusinessInformation.txtBoxCounty.Text;
                _objContact.BusinessNumber = DetailScreen.txtBox_BusinessNumber.Text;
                // A null country becomes an empty string.
                if (BusinessInformation.CountryID != null)
                {
                    _objContact.Country = BusinessInformation.CountryID;
                }
                else
                {
                    _objContact.Country = string.Empty;
                }
                _objContact.Email = BusinessInformation.txtBoxEmail.Text;
                _objContact.Website = BusinessInformation.txtBoxWebsite.Text;
                _objContact.Zip = BusinessInformation.txtBoxZip.Text;
                _objContact.Phone = BusinessInformation.txtBoxPhone.Text;

                xmlser = new XmlSerializer(typeof(BusinessContact));
                xmltxtwrt = new XmlTextWriter(stream, Encoding.UTF8);
                xmlser.Serialize(xmltxtwrt, _objContact);
                // BaseStream is the MemoryStream passed to the writer, so its bytes are the
                // serialized XML.
                stream = (MemoryStream)xmltxtwrt.BaseStream;
                string businessInfo = LORRITORUtility.UTF8ByteArrayToString(stream.ToArray());

                TraceMessage.Info("Business Info XML: " + businessInfo);

                // The chart-of-accounts ints are joined only for tracing, e.g. {1, 5, 9} is logged
                // as "COA: 1,5,9".
                string[] countArray = Array.ConvertAll(BusinessInformation.ChartofAccounts, new Converter<int, string>(ConvertIntToString));
                string arrayString = string.Join(",",countArray);
                TraceMessage.Info("COA: " + arrayString);

                // The company path is the folder, a backslash and the business name, e.g.
                // "C:\Data" and "Acme" give "C:\Data\Acme". The array is passed with its length.
                bool success = m_ProxyToQB.CreateCompany(_objContact.FolderPath + "\\" + _objContact.BusinessName, businessInfo, BusinessInformation.ChartofAccounts, BusinessInformation.ChartofAccounts.Length);

                if (!success)
                {
                    // On failure the window stays open, and this flag makes a later close ask for
                    // confirmation.
                    QuickSetupViewModel.Instance.showWarn = true;
                }
                else
                {
                    // Cleared before Close so that the Closing handler does not prompt when setup
                    // succeeded.
                    QuickSetupViewModel.Instance.showWarn = false;
                    Window.GetWindow(this).Hide();
                    Window.GetWindow(this).Close();

                    // Runs only after the company was created and the window closed.
                    m_ProxyToQB.ExecQBCommand("qbw:SetUpTasks");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the wizard stays on the business
                // information screen.
                TraceMessage.Error(ex.ToString());
            }
            finally
            {
                stream.Dispose();
                if (xmltxtwrt != null)
                {
                    xmltxtwrt.Flush();
                }
            }
        }

        /// <summary>
        /// Dims this window to 30% opacity while the given window runs modally, centered on this
        /// one as its owner. Full opacity is restored once ShowDialog returns.
        /// </summary>
        public void showModalDialog(Window modelWin)
        {
            this.Opacity = 0.3;
            modelWin.Owner = this;
            modelWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            modelWin.ShowDialog();
            this.Opacity = 1;
        }

        private string ConvertIntToString(int intParameter)
        {
            return intParameter.ToString();
        }

        private void ReviewScreen_NextScreenNavigation(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Prompts only while showWarn is true. Answering No cancels the close, and Yes lets it
        /// continue.
        /// </summary>
        private void FormClosingEventCancle_Closing(object sender, CancelEventArgs e)
        {
            // ask for confirmation
            if (QuickSetupViewModel.Instance.showWarn == true)
            {
                if (System.Windows.MessageBoxResult.No == MessageBox.Show("If you leave the QuickBooks Setup now, none of your information will be saved. Click Yes to leave the setup.", "QuickBooks Setup", MessageBoxButton.YesNo))
                    e.Cancel = true;
            }
        }

        private void ReviewScreen_BackScreenNavigation(object sender, RoutedEventArgs e)
        {
            ReviewScreen.Visibility = Visibility.Collapsed;
            DetailScreen.Visibility = Visibility.Visible;
        }

        private void DetailScreen_NextScreenNavigation(object sender, RoutedEventArgs e)
        {
            DetailScreen.Visibility = Visibility.Collapsed;
            // Legal name defaults to the business name only when it is empty, so a legal name the
            // user already typed survives going back and forward.
            if (BusinessInformation.txtBoxLegalName.Text == "")
            {
                BusinessInformation.txtBoxLegalName.Text = this.DetailScreen.txtBox_BusinessName.Text;
            }
            // Industry ID and name are copied again on every forward move, so a changed industry
            // choice reaches the business information screen.
            BusinessInformation.strSelectedIndustry = DetailScreen.StrIDIndustryList;
            BusinessInformation.strNameSelectedIndustry = DetailScreen.StrNameIndustryList;
            BusinessInformation.Visibility = Visibility.Visible;
        }

        private void DetailScreen_BackScreenNavigation(object sender, RoutedEventArgs e)
        {
            DetailScreen.Visibility = Visibility.Collapsed;
            SetupScreenUserControl.Visibility = Visibility.Visible;
        }

        private void SetupScreenUserControl_ScreenChanged(object sender, RoutedEventArgs e)
        {
            SetupScreenUserControl.Visibility = Visibility.Collapsed;
            DetailScreen.Visibility = Visibility.Visible;
        }

        #endregion

        /// <summary>
        /// Reads and writes only _qbParent. The constructor's parent handle goes to
        /// LORRITORConstants.QBParent instead.
        /// </summary>
        public IntPtr QBParent
        {
            get { return _qbParent; }
            set { _qbParent = value; }
        }
    }
}
