/*
 * Hosts the lead import screen in a window: the constructor links the embedded LeadsScreen back to
 * this window and asks the shared import view model to load data, F1 raises its help command, and
 * closing asks the lead center view model to refocus the parent.
 */
using System.ComponentModel;
using System.Windows;
using SetUp.Utils;
using SetUp.ViewModel;
using System.Windows.Input;
using LeadCenter.ViewModel;

namespace SetUp.Windows.ImportLeads
{
    /// <summary>
    /// Interaction logic for ImportLeadWindow.xaml
    /// </summary>
    public partial class ImportLeadWindow : Window
    {
        public ImportLeadWindow()
        {
            InitializeComponent();
            // Must be set here because the screen's cancel button closes the window through this
            // reference.
            this.LeadsScreen.HostImportLeadWindow = this;
            ImportLeadsWPFViewModel.Instance.RaiseLoadData();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1) {
                ImportLeadsWPFViewModel.Instance.RaiseHelpQBCommand();

            }
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            LeadCenterViewModel.Instance.RaiseSetFocusOnParent();
        }
    }
}
