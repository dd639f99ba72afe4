/*
 * Shows a sign-in page in an embedded web browser and picks up a verification code from it. The
 * caller sets Url to start navigation; after each page load the window looks for an element with
 * id shortCode, and once it has text, stores that text for VerificationCode and closes itself.
 * VerificationCode stays null if the window is closed first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using DevDefined.OAuth.Consumer;
using DevDefined.OAuth.Framework;

namespace SetUp.Windows.ImportContacts
{
  /// <summary>
  /// Interaction logic for YahooSignIn.xaml
  /// </summary>
  public partial class YahooSignIn : Window
  {
    #region Members
    private string verificationcode;
    #endregion

    #region Constructors

    public YahooSignIn()
    {
      InitializeComponent();
    }
    #endregion

    public string VerificationCode { get { return this.verificationcode; } }
    /// <summary>
    /// new Uri throws for a value that is not an absolute URI, before any navigation starts.
    /// </summary>
    public string Url { set { Uri uri = new Uri(value);  this.oAuthWebBrowser.Navigate(uri); } }
  
    private void oAuthWebBrowser_LoadCompleted(object sender, NavigationEventArgs e)
    {
      //below code hides the horizontal scrollbars of the web page loaded      
      mshtml.HTMLDocumentClass htmlDocument = (mshtml.HTMLDocumentClass)this.oAuthWebBrowser.Document;
      if (htmlDocument != null)
        htmlDocument.body.style.overflow = "hidden";
      mshtml.IHTMLElement verificationCodeElement = ((mshtml.HTMLDocumentClass)this.oAuthWebBrowser.Document).getElementById("shortCode");
      // Pages without the element, or with it empty, leave the window open for the next
      // navigation.
      if (verificationCodeElement != null && !string.IsNullOrEmpty(verificationCodeElement.innerHTML))
      {
        this.verificationcode = verificationCodeElement.innerHTML;
        this.Close();
      }
    }

    private void closeButton_MouseDown(object sender, MouseButtonEventArgs e)
    {
      this.Close();
    }         

    private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      this.DragMove();
    }
   
  }
}
