/*
 * Dialog that offers a short list of company types and returns the choice in strCompanyType. The
 * field is read when the window loads to pre-check the matching button, and it is overwritten by
 * DataShow when the user confirms. Cancelling closes without changing it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SetUp.Utils;

namespace SetUp.Windows
{
    public partial class CompanyType_UK : Window
    {
        /// <summary>
        /// Set this before showing the window, because it is read on Loaded. Read it after close to
        /// get the selection.
        /// </summary>
        public string strCompanyType;
        private ProxyToQB m_ProxyQB;

        public CompanyType_UK()
        {
            InitializeComponent();
            m_ProxyQB = new ProxyToQB();
            GetCompanyTypeInfo();
            this.Loaded += new RoutedEventHandler(CompanyType_Loaded);
        }

        /// <summary>
        /// The labels, the cases in GetCompanyType and the literals in DataShow are separate copies
        /// of the same strings and must be kept identical.
        /// </summary>
        public void GetCompanyTypeInfo()
        {
            rdbSoleTrader.Content = "Sole Trader";
            rdbPartnership.Content = "Partnership";
            rdbCompany.Content = "Company - Limited liability or unlimited";
            rdbNonProfit.Content = "Non-Profit";
            rdbOther.Content = "Other/None";
        }
        private void CompanyType_Loaded(object sender, RoutedEventArgs e)
        {
            GetCompanyType(strCompanyType);
        }
        /// <summary>
        /// Only an exact match checks a button. Null, empty or other text leaves the group
        /// unselected.
        /// </summary>
        private void GetCompanyType(string strCompany)
        {
            if (strCompany != "")
            {
                switch (strCompany)
                {
                    case "Sole Trader":
                        rdbSoleTrader.IsChecked = true;
                        break;
                    case "Partnership":
                        rdbPartnership.IsChecked = true;
                        break;
                    case "Company - Limited liability or unlimited":
                        rdbCompany.IsChecked = true;
                        break;
                    case "Non-Profit":
                        rdbNonProfit.IsChecked = true;
                        break;

                    case "Other/None":
                        rdbOther.IsChecked = true;
                        break;
                }
            }
        }
        private void CancelWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// The first checked button in order wins. For example, with rdbCompany checked the result
        /// is "Company - Limited liability or unlimited". With no selection, a message is shown and
        /// the window remains open.
        /// </summary>
        private void DataShow(object sender, RoutedEventArgs e)
        {
            if (rdbSoleTrader.IsChecked == true)
            {
                strCompanyType = "Sole Trader";
               
                Close();
            }
            else if (rdbPartnership.IsChecked == true)
            {
                strCompanyType = "Partnership";
               
                Close();
            }
            else if (rdbCompany.IsChecked == true)
            {
                strCompanyType = "Company - Limited liability or unlimited";
               
                Close();
            }

            else if (rdbNonProfit.IsChecked == true)
            {
                strCompanyType = "Non-Profit";
               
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
