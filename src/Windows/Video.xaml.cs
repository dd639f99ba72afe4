/*
 * Plays a web-hosted video in a modal window containing a WebBrowser. Both Show overloads build
 * the window and set a special icon for SKUs containing "bel". They then assign Url, which starts
 * navigation at once, record the parent and call showWindow, which blocks until the window closes.
 * closeWindow disposes the browser, closes the window and clears the parent's Effect; the
 * hyperlink in the window calls it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using SetUp.Utils;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;

using SetUp.ViewModel;
using System.Resources;
using ManagedCommon.Utils.Tracing;

namespace SetUp.Windows
{
    public partial class Video : Window
    {
        public Video()
        {
            InitializeComponent();
        }

        private Window parentWindow;

        public Window ParentWindow
        {
            get { return this.parentWindow;  }
            set { this.parentWindow = value; }
        }

        public static Video Show(Window window, string url, string title)
        {
            Video wnd = new Video();
            string skuName = QuickSetupViewModel.Instance.SKU;
            // Icon loading failures are traced and ignored, leaving the default icon.
            if (!string.IsNullOrEmpty(skuName) && skuName.Contains("bel"))
            {
                try
                {
                    Uri uri1 = new Uri("pack://application:,,,/SetUp;Component/Resources/Images/qbbel.ico");
                    wnd.Icon = BitmapFrame.Create(uri1);
                }
                catch (Exception ex)
                {
                    TraceMessage.Info("Bel Logo not found:" + ex.ToString());
                }
            }

            wnd.Url = url;
            wnd.parentWindow = window;
            // Only this overload sets a title; the other keeps whatever the markup defines.
            wnd.Title = title;

            wnd.showWindow();

            return wnd;
        }

        public static Video Show(Window window, string url)
        {
            Video wnd = new Video();
            string skuName = QuickSetupViewModel.Instance.SKU;
            if (!string.IsNullOrEmpty(skuName) && skuName.Contains("bel"))
            {
                try
                {
                    Uri uri1 = new Uri("pack://application:,,,/SetUp;Component/Resources/Images/qbbel.ico");
                    wnd.Icon = BitmapFrame.Create(uri1);
                }
                catch (Exception ex)
                {
                    TraceMessage.Info("Bel Logo not found:" + ex.ToString());
                }
            }
            wnd.Url = url;
            wnd.parentWindow = window;
            wnd.showWindow();

            return wnd;
        }

        public void closeWindow()
        {
            // The browser is disposed before the window closes, so it cannot navigate again
            // afterwards.
            VideoBrowser.Dispose();
            this.Close();

            if (parentWindow != null)
                parentWindow.Effect = null;
        }


        public void showWindow()
        {
            // Without a parent nothing is shown, and Show returns a window that was never
            // displayed.
            if (parentWindow == null) 
                return;
            
            

            parentWindow.Opacity = 0.15;
            this.Top = parentWindow.Top + (parentWindow.Height - this.Height) / 2;
            this.Left = parentWindow.Left + (parentWindow.Width - this.Width) / 2;
            this.ShowDialog();
            parentWindow.Opacity = 1;
        }

        public string Url
        {
            set
            {
                // The string must be an absolute URI; new Uri throws UriFormatException otherwise.
                Uri theUri = new Uri(value);
                VideoBrowser.Navigate(theUri);
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            this.closeWindow();


        }

        private void VideoBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // Once a page loads, its root element's overflow is set to hidden through the MSHTML
            // interop types, which removes the page's scrollbars.
            mshtml.HTMLDocumentClass doc = (mshtml.HTMLDocumentClass)VideoBrowser.Document;
            doc.documentElement.style.overflow = "hidden";
            
        }
    }
}
