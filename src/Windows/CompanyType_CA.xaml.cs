/*
 * Same pick-and-return dialog with a different list of company types and no LLC sub-options.
 * strCompanyType is matched on load to pre-check a button, and on confirmation it is overwritten
 * with the chosen type. DataShow assigns string literals rather than reading button labels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SetUp.Utils;

namespace SetUp.Windows
{
    public partial class CompanyType_CA : Window
    {
        /// <summary>
        /// Read on Loaded to pre-select a button, so it must be set before the window is shown. It
        /// holds the chosen type after a confirmed close.
        /// </summary>
        public string strCompanyType;
        private ProxyToQB m_ProxyQB;

        public CompanyType_CA()
        {
            InitializeComponent();
            m_ProxyQB = new ProxyToQB();
            GetCompanyTypeInfo();
            this.Loaded += new RoutedEventHandler(CompanyType_Loaded);
        }

        /// <summary>
        /// These labels match the cases in GetCompanyType and the literals in DataShow. Note
        /// "Other/None" has no spaces, unlike the label in CompanyType.
        /// </summary>
        public void GetCompanyTypeInfo()
        {
            rdbSoleProp.Content = "Sole Proprietorship";
            rdbPartnership.Content = "Partnership";
            rdbCorporation.Content = "Corporation";
            rdbNonProfit.Content = "Non-Profit";
            rdbCharity.Content = "Charity";
            rdbOther.Content = "Other/None";
        }
        private void CompanyType_Loaded(object sender, RoutedEventArgs e)
        {
            GetCompanyType(strCompanyType);
        }
        /// <summary>
        /// A null, empty or unknown value leaves all buttons unchecked.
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
                    case "Partnership":
                        rdbPartnership.IsChecked = true;
                        break;
                   
                    case "Corporation":
                        rdbCorporation.IsChecked = true;
                        break;
                    case "Non-Profit":
                        rdbNonProfit.IsChecked = true;
                        break;
                    case "Charity":
                        rdbCharity.IsChecked = true;
                        break;
                    
                    case "Other/None":
                        rdbOther.IsChecked = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Cancel leaves strCompanyType as it was.
        /// </summary>
        private void CancelWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// The first checked button in this order decides the result. If none is checked, the
        /// window stays open with a prompt, so a confirmed close always sets one of these six
        /// strings.
        /// </summary>
        private void DataShow(object sender, RoutedEventArgs e)
        {
            if (rdbSoleProp.IsChecked == true)
            {
                strCompanyType = "Sole Proprietorship";
                
                Close();
            }
            else if (rdbPartnership.IsChecked == true)
            {
                strCompanyType = "Partnership";
                
                Close();
            }
            else if (rdbCorporation.IsChecked == true)
            {
                strCompanyType = "Corporation";
               
                Close();
            }
            else if (rdbNonProfit.IsChecked == true)
            {
                strCompanyType = "Non-Profit";
                
                Close();
            }
            else if (rdbCharity.IsChecked == true)
            {
                strCompanyType = "Charity";
                

                Close();
            }
            else if (rdbOther.IsChecked == true)
            {
                strCompanyType = "Other/None";
               
                Close();
            }
           
            else
            {
                MessageBox.Show("Please make a selection before continuing.");
            }
        }
    }
}
