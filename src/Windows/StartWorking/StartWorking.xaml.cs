using System;

namespace SetUp.Windows.StartWorking
{
    public partial class StartWorking : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Created once in the constructor and shared by every handler below. Each handler that
        /// logs a click calls TrackFormObjEvent before its command or browser call, so the click is
        /// recorded before anything is opened.
        /// </summary>
        private Utils.ProxyToQB m_ProxyToQB;
        public StartWorking()
        {
            InitializeComponent();
            m_ProxyToQB = new Utils.ProxyToQB();
        }

        /// <summary>
        /// It opens find user setup window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GotosetupLabel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartGoToSetup);
            // The "qbw:" string is passed to ExecQBCommand unchanged. The tracking code and the
            // command are chosen separately, so changing one link means updating both.
            m_ProxyToQB.ExecQBCommand("qbw:SetUpTasks");
        }

        /// <summary>
        /// It opens Online banking window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadLabel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartDownloadTxnLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:online_banking_select");
        }

        /// <summary>
        /// It opens the url in browser.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetStartedLabel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string url;
            // The URL is fixed here. Only the tracking code tells these three browser links apart
            // in the logs.
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartGetStartedRightLinkClick);
            url = @"http://redirects.vendor.example/quickbooks/uk/getstartedright";
            SendToBrowser(url);
        }

        /// <summary>
        /// It forwards the url to browser.
        /// </summary>
        /// <param name="startUrl">URL string that has to be forwarded to browser.</param>
        private void SendToBrowser(string startUrl)
        {
            // First asks the shell to open the URL with its default handler.
            try
            {
                System.Diagnostics.Process.Start(startUrl);
            }
            catch (Exception)
            {
                // If the shell open throws, the same URL is given to IExplore.exe as an argument.
                // Errors from this second attempt are caught as well, so a click that cannot reach
                // a browser raises nothing to the UI and shows nothing.
                try
                {
                    System.Diagnostics.Process.Start("IExplore.exe", startUrl);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// It opens the url in browser.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LabelTopMistakes_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string url;
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartTopMistakesToAvoidLinkClick);
            url = @"http://redirects.vendor.example/quickbooks/uk/topmistakes";
            SendToBrowser(url);
        }

        /// <summary>
        /// It opens the url in browser.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewuserLabel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string url;
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartNewUserResourceCenterLinkClick);
            url = @"http://redirects.vendor.example/quickbooks/uk/nucenter";
            SendToBrowser(url);
        }

        /// <summary>
        /// It opens Report Navigator window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReportLabel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartRunReportLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:ReportNavigator");
        }

        /// <summary>
        /// It opens Backup window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackupLabel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartBackupLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:backuponly_wizard");
        }

        /// <summary>
        /// It opens learning center in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Learningcenter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs the same command as TurtorialsLabel_MouseDown but records no tracking event.
            m_ProxyToQB.ExecQBCommand("qbw:parachute");
        }


        /// <summary>
        /// It opens learning center in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TurtorialsLabel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartLearnCenterTutorials);
            m_ProxyToQB.ExecQBCommand("qbw:parachute");
        }

        /// <summary>
        /// It opens CustomSalesForm in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomSalesForm_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            m_ProxyToQB.CustomSalesForm();
        }


        /// <summary>
        /// Tnis function help to Launch Launchpad
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AS_MouseDwon(object sender, System.Windows.RoutedEventArgs e)
        {
            m_ProxyToQB.LaunchQBLaunchPad();
        }


        /// <summary>
        /// It plays the money out video.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoneyOut_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The title string passed with the URL goes to Video.Show with the host window.
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartTrackMoneyOutVideoLinkClick);
            string strUrl = "http://redirects.vendor.example/quickbooks/uk/tutorial_setup_money_out";
            LaunchVideo(strUrl, "Tracking money out");
        }

        /// <summary>
        /// It plays the getting around video.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetAroundTextBlock_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartGetAroundQuickBooksLinkClick);
            string strURL = "http://redirects.vendor.example/quickbooks/uk/tutorial_setup_getting_around";
            LaunchVideo(strURL, "Getting around in QuickBooks");
        }

        /// <summary>
        /// Launches video with given url and title.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="title"></param>
        private void LaunchVideo(string url, string title)
        {

            // The host window is created for each video and is shown before Video.Show receives
            // it.
            SetUp.Windows.TransparentHostWindowForVideo transparentHostWindow = new SetUp.Windows.TransparentHostWindowForVideo();

            transparentHostWindow.Show();
            try
            {
                Windows.Video videoDisplayWindow = Video.Show(transparentHostWindow, url, title);
                // The video window is closed before its host, so the host always outlives the window
                // it was given to.
                videoDisplayWindow.closeWindow();
            }
            finally
            {
                // The maximized host window is closed even when the video fails.
                transparentHostWindow.Close();
            }
        }

        /// <summary>
        /// It plays the money in video.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MondyIn_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartTrackMoneyInVideoLinkClick);
            string strUrl = "http://redirects.vendor.example/quickbooks/uk/tutorial_setup_money_in";
            LaunchVideo(strUrl, "Tracking money in");
        }

        /// <summary>
        /// It opens Add invoice window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InvoiceImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The invoice image and the invoice text block both send code 64, so the logs count
            // them as a single link.
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartCreateInvoicesLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:invoice");
        }

        /// <summary>
        /// It opens Add Invoice window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InvoiceTextBlock_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartCreateInvoicesLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:invoice");
        }

        /// <summary>
        /// It opens SalesReceipt window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SalesReceiptImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The image and the text block share code 65, so the logs count them as a single link.
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartEnterSalesReceiptsLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:cashsale");
        }

        /// <summary>
        /// It opens SalesReceipt window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaleRcptTextBlock_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartEnterSalesReceiptsLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:cashsale");
        }

        /// <summary>
        /// It opens Customer window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The image and the text block share code 66, so the logs count them as a single link.
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartViewCustomersLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:customer_domain");
        }

        /// <summary>
        /// It opens Customer domain window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustTextBlock_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartViewCustomersLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:customer_domain");
        }

        /// <summary>
        /// It opens check window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The XAML wires the cheque text block to this handler as well. The bill, register and
            // vendor text blocks likewise reuse their image handlers, so each of those pairs logs
            // one code.
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartWriteChecksLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:check");
        }

        /// <summary>
        /// It opens OpenAccountRegister window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartCheckRegisterLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:OpenAccountRegister");
        }

        /// <summary>
        /// It opens Vendor domain window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VendImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartViewVendorsLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:vendor_domain");
        }

        /// <summary>
        /// It opens Bill window in QuickBooks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BillImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ProxyToQB.TrackFormObjEvent(Utils.Constants.TrackingCode.QuickStartEnterBillsLinkClick);
            m_ProxyToQB.ExecQBCommand("qbw:bill");
        }

        private void Label_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
    }
}
