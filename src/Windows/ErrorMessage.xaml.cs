using System.Windows;

namespace SetUp.Windows
{
    /// <summary>
    /// Interaction logic for ErrorMessage.xaml
    /// </summary>
    public partial class ErrorMessage : Window
    {
        private string errorText = "";

        public ErrorMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Show Window for error message
        /// </summary>
        /// <param name="window">parent window for modal display</param>
        /// <param name="text"> Error message to display</param>
        public static void Show(Window window, string text)
        {
            // The object initializer runs the ErrorText setter after the constructor, so
            // errorMessage already exists when the text is assigned.
            ErrorMessage message = new ErrorMessage { ErrorText = text };

            message.showWindow(window);
        }

        /// <summary>
        /// Displays the Error Message in parent window
        /// </summary>
        /// <param name="window"> Application main window</param>
        public void showWindow(Window window)
        {
            // A null parent is allowed. The dialog then opens at its default position and no
            // opacity is touched.
            if (window != null)
            {
                // mute the main window during showing the error message
                window.Opacity = 0.15;

                // Show tha message box at the center of main window
                Top = window.Top + (window.Height - Height) / 2;
                // Centering uses the XAML size of 400 x 180. For example, a parent at Left 100
                // with Width 1000 gives Left = 100 + (1000 - 400) / 2 = 400.
                Left = window.Left + (window.Width - Width) / 2;
            }

            // ShowDialog blocks until the OK button closes this window, so the parent's opacity is
            // restored only after that.
            ShowDialog();

            if (window != null)
                window.Opacity = 1;
        }

        /// <summary>
        /// Message text to display
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                errorMessage.Text = errorText;
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
