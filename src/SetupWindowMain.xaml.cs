/*
 * A host window that, once loaded, opens one of two modal dialogs: the import-leads window or the
 * setup tasks window. Each dialog is owned by the native window handle held in QBParent. The
 * constructors store the launch-later flag on the shared SetUpTasksWPFViewModel singleton, which
 * the Loaded handler also uses for dialog placement and shutdown. When the setup dialog returns
 * false, the host sends the close command through the view model, calls the view model's Cleanup
 * and closes itself.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace SetUp
{
    /// <summary>
    /// window to show during QuickBook's first run and launchpad
    /// </summary>
    public partial class SetupWindowMain : Window
    {
        /// <summary>
        /// Command string passed to RaiseCommandExecuted when the setup dialog closes with a false
        /// result.
        /// </summary>
        private const string kQBCommandCloseWPFContainer = "qbw:CloseSetUpTasks";
        /// <summary>
        /// Native owner handle for the dialogs; zero until a caller assigns QBParent.
        /// </summary>
        private IntPtr _qbParent = new IntPtr(0);
        private bool launchImportLeads = false;

        public SetupWindowMain(Boolean launchQBPadLater)
        {
            InitializeComponent();
            // The dialogs are opened from the Loaded handler, after this window has loaded, not
            // from the constructor.
            this.Loaded += new RoutedEventHandler(SetUpWindowMain_Loaded);

            ViewModel.SetUpTasksWPFViewModel.Instance.needToLaunchQBPad = launchQBPadLater;
        }

        public SetupWindowMain(Boolean launchQBPadLater, Boolean launchImportLeads)
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SetUpWindowMain_Loaded);

            ViewModel.SetUpTasksWPFViewModel.Instance.needToLaunchQBPad = launchQBPadLater;
            this.launchImportLeads = launchImportLeads;
        }

        private void SetUpWindowMain_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs before either dialog reads StartX, StartY, SWidth and SHeight from its view
            // model.
            ViewModel.SetUpTasksWPFViewModel.Instance.RaiseSetupPosition();
            if (launchImportLeads)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("Loading Import Leads screen");
                var importLeadsWindow = new Windows.ImportLeads.ImportLeadWindow();
                importLeadsWindow.Title = "Import Leads";
                importLeadsWindow.Top = ViewModel.ImportLeadsWPFViewModel.Instance.StartX;
                importLeadsWindow.Left = ViewModel.ImportLeadsWPFViewModel.Instance.StartY;
                importLeadsWindow.Width = ViewModel.ImportLeadsWPFViewModel.Instance.SWidth;
                importLeadsWindow.Height = ViewModel.ImportLeadsWPFViewModel.Instance.SHeight;
                WindowInteropHelper helper2 = new WindowInteropHelper(importLeadsWindow);
                // Makes the native window the owner of the WPF dialog through its interop handle.
                helper2.Owner = QBParent;
                ManagedCommon.Utils.Tracing.TraceMessage.Info("Doing  ImportLeadWindow.ShowDialog");
                // Because of lifted operators, this test is true only when ShowDialog returns
                // false; a true or null result leaves the host window open.
                if (!importLeadsWindow.ShowDialog() == true)
                {
                    this.Close();
                }
                ManagedCommon.Utils.Tracing.TraceMessage.Info("ImportLeadWindow Closed");
            }
            else
            {
                SetupWindow win = new SetupWindow();
                win.Top = ViewModel.SetUpTasksWPFViewModel.Instance.StartX;
                win.Left = ViewModel.SetUpTasksWPFViewModel.Instance.StartY;
                win.Width = ViewModel.SetUpTasksWPFViewModel.Instance.SWidth;
                win.Height = ViewModel.SetUpTasksWPFViewModel.Instance.SHeight;
                WindowInteropHelper helper = new WindowInteropHelper(win);
                helper.Owner = QBParent;

                // Same test as above; the shutdown below runs only on a false dialog result.
                if (!win.ShowDialog() == true)
                {
                    SetUp.Utils.InternetConnection.allowAddonsToRunOnWebBrowserControl();
                    SetUp.ViewModel.SetUpTasksWPFViewModel.Instance.RaiseCommandExecuted(kQBCommandCloseWPFContainer, SetUp.Commands.CommandKind.ExecuteQBCommand);
                    // Cleanup runs after the close command is raised, so the raise still goes
                    // through the live singleton.
                    SetUp.ViewModel.SetUpTasksWPFViewModel.Cleanup();
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Must be set before the Loaded event fires, because the handler reads it to set each
        /// dialog's owner.
        /// </summary>
        public IntPtr QBParent
        {
            get { return _qbParent; }
            set { _qbParent = value; }
        }
    }
}
