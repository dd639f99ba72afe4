/*
 * Shows the review step of the setup flow and passes its Back and Create buttons to the host
 * through two events. The host must subscribe to both events, because each click raises its event
 * with a null sender and null arguments. Choosing a folder here only sets a private field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using SetUp.Utils;
using ManagedCommon.Utils.Tracing;
using SetUp.ViewModel;
using System.Windows.Threading;

namespace SetUp.Windows
{
    /// <summary>
    /// Handler shapes for the two navigation events; they match the routed click signature.
    /// </summary>
    public delegate void btnBack_ReviewScreenNavigate(object sender, RoutedEventArgs e);
    public delegate void btnCreateCompany_ReviewScreenNavigate(object sender, RoutedEventArgs e);

    /// <summary>
    /// Interaction logic for ReviewScreen.xaml
    /// </summary>
    public partial class ReviewScreen : System.Windows.Controls.UserControl
    {
        string FolderPath;
        public event btnBack_ReviewScreenNavigate BackScreenNavigation;
        public event btnCreateCompany_ReviewScreenNavigate NextScreenNavigation;
        ProxyToQB m_ProxyQB;

        public ReviewScreen()
        {
           
            InitializeComponent();
            m_ProxyQB = new ProxyToQB();
            // The create button is enabled as soon as the control is built.
            btn_CreateCompanyFile.IsEnabled = true;
        }

        /// <summary>
        /// Opens a folder dialog at a fixed starting folder and keeps the choice only when the user
        /// confirms it.
        /// </summary>
        private void btn_Change_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = "C:\\Users\\Public\\Documents\\Intuit\\QuickBooks\\Company Files";

            DialogResult result = dlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                FolderPath = dlg.SelectedPath;
            }
        }

        private void btn_Back_Click(object sender, RoutedEventArgs e)
        {
            // Raised with null sender and arguments; with no subscriber this call throws.
            BackScreenNavigation(null, null);
        }

        private void btn_CreateCompanyFile_Click(object sender, RoutedEventArgs e)
        {
          NextScreenNavigation(null, null);
        }
    }

}
