/*
 * Shows the Google sign-in page in a browser control and captures the verification code shown
 * after the user approves access. Setting Url starts navigation. Each completed load hides the
 * page's scrollbars, and on the approval page the handler stores bold text as VerificationCode and
 * closes the window. A window that closes without a code therefore means sign-in did not finish.
 */
using System.Windows;
using System.Windows.Controls;
using System;

using SetUp.Utils;

namespace SetUp.Windows.ImportContacts
{
    /// <summary>
    /// Interaction logic for GoogleSignIn.xaml
    /// </summary>
    public partial class GoogleSignIn : Window
    {
        private string verificationcode;

        public GoogleSignIn()
        {
            InitializeComponent();
        }

        public string VerificationCode
        {
            get { return verificationcode; }
        }

        public string Url
        {
            set
            {
                // new Uri throws if the value is null or malformed.
                Uri target = new Uri(value);
                oAuthWebBrowser.Navigate(target);
            }
        }

        private void oAuthWebBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            
            mshtml.HTMLDocumentClass m_Doc = oAuthWebBrowser.Document as mshtml.HTMLDocumentClass;
            if (m_Doc != null)
                m_Doc.body.style.overflow = "hidden";


            // Only the approval page is searched for the code.
            if (((mshtml.HTMLDocumentClass)oAuthWebBrowser.Document).url.StartsWith("https://accounts.google.com/o/oauth1/approval"))
            {
                mshtml.IHTMLElementCollection col = ((mshtml.HTMLDocumentClass)oAuthWebBrowser.Document).getElementsByTagName("b");

                foreach (mshtml.IHTMLElement element in col)
                {
                    if (!string.IsNullOrEmpty(element.innerText))
                    {
                        string innerText = element.innerText;
                        // Bold text that contains "@" or "quickbooks" (case-insensitive) is
                        // skipped; any other non-empty bold text is stored as the code and the
                        // window is closed.
                        if (!innerText.Contains("@") && !innerText.ToLower().Contains("quickbooks"))
                        {
                            verificationcode = innerText;
                            this.Close();
                        }
                    }
                }
            }
        }

        private void closeButton_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Closing here leaves VerificationCode null, which the caller treats as failed
            // authentication.
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Lets the user drag the borderless window by clicking anywhere that does not handle
            // the mouse itself.
            this.DragMove();
        }
    }
}
