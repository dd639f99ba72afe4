/*
 * Offers the ways to begin company setup. Express Start logs a tracking event and raises
 * ScreenChanged so the owner can move to the next screen. The guided option runs the
 * "qbw:new_company" command through ProxyToQB. Clicking the video panel plays a tutorial in a
 * Video window over a transparent host window, and the help link opens a support page whose
 * address depends on IsJalmelio. The logo is picked from the SKU held by QuickSetupViewModel when
 * the control loads.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using SetUp.Utils;
using SetUp.ViewModel;
using ManagedCommon.Utils.Tracing;
using System.Windows.Threading;
using System.Diagnostics;
using SetUp.Resources;
using System.Linq;

namespace SetUp.Windows
{
    /// <summary>
    /// Interaction logic for SetupScreenUserControl.xaml
    /// </summary>
    public partial class SetupScreenUserControl : UserControl
    {
        const string kOpenFile = "Open Existing File";
        const string kQuicken = "Convert Quicken Data";
        const string kOpenOther = "Convert Other Accounting Software Data";
        const string kCreateexisting = "Create From Existing Company File";
        const string kSeparator = "-";
        private readonly ProxyToQB m_ProxyToQB;
	    public event btn_QuickSetup_ScreenChanged ScreenChanged;

	    public SetupScreenUserControl()
        {
            InitializeComponent();
            btnExpressStart.Click += new RoutedEventHandler(btnExpressStart_Click);
            m_ProxyToQB = new ProxyToQB();
            // Focus set here may not take before the control is loaded, so UserControl_Loaded sets
            // it again.
            btnExpressStart.Focus();
        }

        void SetupScreenUserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
      
        }

        void ShowQBLogo()
        {
            string skuName = QuickSetupViewModel.Instance.SKU;
            Uri uri = null;
	            // Assumes SKU is non-null; a SKU containing "bel" selects the Logo_ES image, and
	            // any other SKU selects the default logo.
	            if (skuName.Contains("bel"))
	            {
		            uri = new Uri(@"/SetUp;Component/Resources/Images/Logo_ES.png", UriKind.Relative);
	            }
	            else
	            {
		            uri = new Uri(@"/SetUp;Component/Resources/Images/Logo.png", UriKind.Relative);
	            }
	            var src = new BitmapImage(uri);
	            SKUimage.Source = src;
	        }

        private void btnExpressStart_Click(object sender, RoutedEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupExpressStart);
            // Raised with a null sender and null arguments. A handler must already be attached,
            // because raising an event with no subscriber throws NullReferenceException.
            ScreenChanged(null, null);
        }

        private void btnGuidedInterview_Click(object sender, RoutedEventArgs e)
        {
            m_ProxyToQB.GetADRContent("Interview");
            m_ProxyToQB.ExecQBCommand("qbw:new_company");
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                m_ProxyToQB.GetADRContent("Interview");
                m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupGuidedStart);
                // The host window is closed before the new-company command runs. A failure in any
                // of these calls is only traced, so the user sees nothing.
                Window.GetWindow(this).Close();
                m_ProxyToQB.ExecQBCommand("qbw:new_company");

            }
            catch (System.Exception exc)
            {
                
                TraceMessage.Info("qbw:new_company failed :" +exc.ToString());
            }
        }

        private void stackPanel1_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TransparentHostWindowForVideo thwnd = null;
            try {
                thwnd = new TransparentHostWindowForVideo();
                m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupVideoLinkClick);
                thwnd.Show();
                // Video.Show blocks in ShowDialog until the player closes, so the two close calls
                // run only after viewing ends.
                Video v = Video.Show(thwnd, "http://redirects.vendor.example/quickbooks/uk/tutorial_setup_new_user_setup", "Express Start");
                v.closeWindow();
                thwnd.Close();
            }
            catch (System.Exception err)
            {
                TraceMessage.Info("Video.Show: failed couldn't show video :" +err.ToString());
                // The maximized host window is not left over the screen.
                if (thwnd != null)
                {
                    thwnd.Close();
                }
            }
        }

        private void HandleRequestNavigate(object sender, RoutedEventArgs e)
        {
            try {
                m_ProxyToQB.TrackFormObjEvent(Constants.TrackingCode.QuickBooksSetupHelpLinkClick);
                string url = "http://redirects.vendor.example/quickbooks/uk/contactsupport";
                // A return value of exactly 1 switches to the alternative support page; any other
                // value keeps the default.
                if (1 == m_ProxyToQB.IsJalmelio())
                    url = "http://redirects.vendor.example/quickbooks/uk/bbm_advisors";
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url));
                // Marked handled only when the process started; on failure the exception is traced
                // and the event continues to route.
                e.Handled = true;
            }
            catch (System.Exception err)
            {
                TraceMessage.Info("HandleRequestNavigate: failed couldn't create the process:" +err.ToString());
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ShowQBLogo();
            btnExpressStart.Focus();
  
        }
    }
}
