/*
 * Shows a message and a circular progress indicator in a modal window over a parent window. Show
 * creates the window, sets the text and calls showWindow. showWindow dims the parent, centres
 * itself and blocks in ShowDialog until the window is closed, then restores the parent's opacity.
 * Because Show does not return until then, closeWindow has to be invoked from code that runs while
 * the dialog is open.
 */
using System.Windows;
using System.Windows.Media.Effects;
using System;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils.Tracing;

namespace SetUp.Windows
{
    public partial class ProgressMessage : Window
    {
        public ProgressMessage()
        {
            this.InitializeComponent();
        }

        string progressText = "";
        public string ProgressText
        {
            get { return progressText; }
            set 
            {
                progressText = value;
                progressMessage.Text = progressText;
            }
        }

        private int timePerPercent;
        public int TimePerPercent
        {
            get { return timePerPercent; }
            set 
            { 
                timePerPercent = value;
                // Forwarded unchanged to the circular progress control.
                circularProgress.TimePerPercent = timePerPercent;
            }
        }

        public static void Show(Window window, string text)
        {
            ProgressMessage wnd = new ProgressMessage();
            wnd.ProgressText = text;
            wnd.showWindow(window);
           
        }

        public void closeWindow(Window window)
        {
            TraceMessage.Info("IN CloseWindow");
            try{
            Close();
            TraceMessage.Info("After this.Close: CloseWindow");
            if (window != null)
            {
                TraceMessage.Error("window is not null");
                window.Effect = null;
            }
            TraceMessage.Info("Out CloseWindow");
            }
			catch(Exception e)
			{
				TraceMessage.Error("Exception in ProgressMessage.CloseWindow" + e);
				throw e;
			}
        }

        public void showWindow(Window window)
        {

            var blur = new BlurEffect { Radius = 20 };

            if (window != null)
            {
                window.Opacity = 0.15;
                // Centring example: a parent with Top 100 and Height 600 and this window's Height
                // 200 give Top 100 + (600 - 200) / 2 = 300.
                Top = window.Top + (window.Height - this.Height) / 2;
                Left = window.Left + (window.Width - this.Width) / 2;
            }
            TraceMessage.Info("Before ShowDialog");
            ShowDialog();
            TraceMessage.Info("After ShowDialog");
            if(window != null)
            window.Opacity = 1;
        }


    }
}
