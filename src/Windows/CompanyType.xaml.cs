/*
 * Lets the user pick a company type from a set of radio buttons and hands the choice back through
 * the public strCompanyType field. The constructor sets the button labels first, so the Loaded
 * handler can later match the incoming strCompanyType against those exact labels and pre-check a
 * button. DataShow writes the label of the chosen button back into the field and closes, or shows
 * a message and stays open. The LLC head button enables or disables its two sub-options and
 * chooses between them, and a help link logs a tracking event before opening a web page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SetUp.Utils;

namespace SetUp.Windows
{
    public partial class CompanyType : Window
    {
        /// <summary>
        /// Used both ways: it is read when the window loads to pre-select a button, so it must be
        /// set between construction and showing, and it holds the chosen label after DataShow
        /// closes the window.
        /// </summary>
        public string strCompanyType;
        private ProxyToQB m_ProxyQB;

        /// <summary>
        /// The labels must be assigned before Loaded fires, because the pre-selection on load
        /// matches strCompanyType against these same strings.
        /// </summary>
        public CompanyType()
        {
            InitializeComponent();
            m_ProxyQB= new ProxyToQB();
            GetCompanyTypeInfo();
            this.Loaded += new RoutedEventHandler(CompanyType_Loaded);
        }

        /// <summary>
        /// Each label is the exact string DataShow returns and GetCompanyType matches, so changing
        /// a label here also means changing its case below.
        /// </summary>
        public void GetCompanyTypeInfo()
        {
            rdbSoleProp.Content = "Sole Proprietorship";
            rdbPartnllb.Content = "Partnership or LLP";
            rdbllc.Content = "Single-Member LLC (Form-1040)";
            rdbllc2.Content = "Multi-Member LLC (Form-1065)";
            rdbCorp.Content = "Corporation";
            rdbScorp.Content = "S Corporation";
            rdbNonProfit.Content = "Non-Profit";
            rdbOther.Content = "Other / None";
            rdbllcHead.Content = "LLC";

        }
        private void CompanyType_Loaded(object sender, RoutedEventArgs e)
        {
            GetCompanyType(strCompanyType);
        }
        /// <summary>
        /// A null or empty string, or one that matches no label, leaves every button unchecked.
        /// </summary>
        private void GetCompanyType(string strCompany)
        {
            if (strCompany != "")
            {
                switch (strCompany)
                {
                    case "Sole Proprietorship":
                        rdbSoleProp.IsChecked = true;
                        break;
                    case "Partnership or LLP":
                        rdbPartnllb.IsChecked = true;
                        break;
                    // The head's label checks the head with its single-member default, as
                    // rdbllcHead_Click does.
                    case "LLC":
                        rdbllcHead.IsChecked = true;
                        rdbllc.IsChecked = true;
                        rdbllc.IsEnabled = true;
                        rdbllc2.IsEnabled = true;
                        break;
                    // Both LLC sub-options are enabled, so the user can move between single- and
                    // multi-member after the window opens.
                    case "Single-Member LLC (Form-1040)":
                        rdbllcHead.IsChecked = true;
                        rdbllc.IsChecked = true;
                        rdbllcHead.IsEnabled = true;
                        rdbllc.IsEnabled = true;
                        rdbllc2.IsEnabled = true;
                        break;
                    case "Multi-Member LLC (Form-1065)":
                        rdbllcHead.IsChecked = true;
                        rdbllcHead.IsEnabled = true;
                        rdbllc2.IsChecked = true;
                        rdbllc2.IsEnabled = true;
                        rdbllc.IsEnabled = true;
                        break;
                    case "Corporation":
                        rdbCorp.IsChecked = true;
                        break;
                    case "S Corporation":
                        rdbScorp.IsChecked = true;
                        break;
                    case "Non-Profit":
                        rdbNonProfit.IsChecked = true;
                        break;
                    case "Other / None":
                        rdbOther.IsChecked = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Closes without touching strCompanyType, so the caller gets back the value it passed in.
        /// </summary>
        private void CancelWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// The first checked button in this order wins. The LLC branches also need the head
        /// checked, which rdbllcHead_Click keeps true for any checked sub-option. For example, with
        /// the head and rdbllc2 checked, the result is "Multi-Member LLC (Form-1065)". With nothing
        /// checked, a message is shown and the window stays open.
        /// </summary>
        private void DataShow(object sender, RoutedEventArgs e)
        {
            if (rdbSoleProp.IsChecked==true)
            {
                strCompanyType = Convert.ToString(rdbSoleProp.Content);
                Close();
            }
            else if (rdbPartnllb.IsChecked==true)
            {
                strCompanyType = Convert.ToString(rdbPartnllb.Content);
                Close();
            }
            else if (rdbllc.IsChecked==true && rdbllcHead.IsChecked==true)
            {
                strCompanyType = Convert.ToString(rdbllc.Content);
                Close();
            }
            else if (rdbllc2.IsChecked==true && rdbllcHead.IsChecked==true)
            {
                strCompanyType = Convert.ToString(rdbllc2.Content);
                Close();
            }
            else if (rdbCorp.IsChecked==true)
            {
                strCompanyType = Convert.ToString(rdbCorp.Content);
                Close();
            }
            else if (rdbScorp.IsChecked==true)
            {
                strCompanyType = Convert.ToString(rdbScorp.Content);
                Close();
            }
            else if (rdbPartnllb.IsChecked==true)
            {
                strCompanyType = Convert.ToString(rdbPartnllb.Content);
                Close();
            }
            else if (rdbNonProfit.IsChecked==true)
            {
                strCompanyType = Convert.ToString(rdbNonProfit.Content);
                Close();
            }
            else if (rdbOther.IsChecked==true)
            {
                strCompanyType = Convert.ToString(rdbOther.Content);
                Close();
            }
            else
            {
                MessageBox.Show("Please make a selection before continuing.");
            }
        }
        /// <summary>
        /// The tracking call runs before the page is opened. Setting Handled stops the routed event
        /// from travelling further up the element tree.
        /// </summary>
        private void HandleQBPreferenceRequestNavigate(object sender, RoutedEventArgs e)
        {
            m_ProxyQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupHelpLinkClick);
            string strUrlToLaunch = "http://www.findaproadvisor.com/Ref-InProd_2009_Pro-Prem-ES_Interview-LeftNav";
            System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo(strUrlToLaunch);
            System.Diagnostics.Process.Start(sInfo);
            e.Handled = true;
        }

        /// <summary>
        /// Checking the head defaults to the single-member option. Unchecking it disables and
        /// clears both sub-options, so neither LLC branch in DataShow can match afterwards.
        /// </summary>
        private void rdbllcHead_Click(object sender, RoutedEventArgs e)
        {
            if (rdbllcHead.IsChecked == true)
            {
                rdbllc.IsEnabled = true;
                rdbllc2.IsEnabled = true;
                rdbllc.IsChecked = true;
                
            }
            else
            {
                rdbllc.IsEnabled = false;
                rdbllc2.IsEnabled = false;
                rdbllc.IsChecked = false;
                rdbllc2.IsChecked = false;

            }

        }
    }
}
