/*
 * Shows counts of resolved and unresolved imported leads, opens DuplicateLeads to fix either kind
 * of duplicate, and saves the leads. saveQBLeads sends the shared Leads collection to the lead
 * request on a background worker behind a progress window. It then reports the result in a message
 * box and closes the host import window on success. SetUpLeadsScreen must be set before
 * saveQBLeads runs, because the host window is reached through it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SetUp.Utils;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using SetUp.ViewModel;

namespace SetUp.Windows.ImportLeads
{
    public partial class FixLeadsScreen : System.Windows.Controls.UserControl
    {
        private SetUpLeads mainLeadsScreen;
        public SetUpLeads SetUpLeadsScreen
        {
            set
            {
                mainLeadsScreen = value;
            }
        }
        

        public FixLeadsScreen()
        {

            InitializeComponent();
            
        }

        private ProgressMessage progressMessage;

        /// <summary>
        /// Does nothing for an empty list, so no progress window appears in that case.
        /// </summary>
        public void saveQBLeads()
        {
            System.Collections.ObjectModel.ObservableCollection<LeadCenter.Model.ImportedLead> listOfImportedLeads = ImportLeadsWPFViewModel.Instance.Leads;

            if (listOfImportedLeads.Count == 0)
            {
                return;
            }

            progressMessage = new ProgressMessage();
            progressMessage.ProgressText = "Hang on, we're adding your leads... This may take a moment.";
            int averagebatchSize = 300;
            // Integer division truncates first: 250 leads gives 250 / 100 = 2, times 300 = 600,
            // and fewer than 100 leads gives 0.
            int timePerPercent = listOfImportedLeads.Count / 100 * averagebatchSize;
            progressMessage.TimePerPercent = timePerPercent;
            // BeginInvoke returns at once, so the progress window is shown below before the queued
            // action creates and starts the worker.
            progressMessage.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
            {
                var leadRequest = LeadCenter.Model.LeadCenterFactory.GetLeadRequest();

                System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
                bw.DoWork += (o, e) =>
                {
                    // Catching every exception turns a failed import into a false Result, so the
                    // completion handler's cast always finds a bool.
                    try
                    {                        
                        leadRequest.ImportLeads(listOfImportedLeads);
                        e.Result = true;
                    }
                    catch (Exception)
                    {
                        e.Result = false;
                    }

                };

                bw.RunWorkerCompleted += (o, e) =>
                {
                    progressMessage.closeWindow(mainLeadsScreen.HostImportLeadWindow);
                    // Once the progress window is closed, a false result shows the failure message
                    // and the host window stays open.
                    bool result = (bool)e.Result;
                    if (!result)
                    {
                        MessageBox.Show("Importing of leads failed due to some error in data",
                            "Import Leads");
                        return;
                    }
                    
                    string importCompleteMessage = String.Format("Import of {0} lead(s) completed successfully.", listOfImportedLeads.Count);
                    MessageBox.Show(importCompleteMessage, "Import Leads");
                    // Success closes the whole host import window, ending the wizard.
                    mainLeadsScreen.HostImportLeadWindow.Close();
                };

                bw.RunWorkerAsync();
            }));
            progressMessage.showWindow(mainLeadsScreen.HostImportLeadWindow);
        }

        private void dispatcherOp_Completed(object sender, EventArgs e)
        {
            progressMessage.closeWindow(SetupWindow.Instance);
        }
        
        private void FixSourceDuplicates_Click(object sender, RoutedEventArgs e)
        {
            if (ImportLeadsWPFViewModel.Instance.DuplicateLeadsFromSource.Count == 0)
            {
                MessageBox.Show("There are no duplicate leads to be fixed.", "Import Leads");
                return;
            }
            DuplicateLeads duplicate = new DuplicateLeads();
            duplicate.DuplicateLeadType = DuplicateType.FromSource;
            // Binding DataContext to the view model property lets DuplicateLeads read the current
            // duplicate collection when it loads.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("DuplicateLeadsFromSource");
            binding.Source = ImportLeadsWPFViewModel.Instance;
            duplicate.SetBinding(DuplicateLeads.DataContextProperty, binding);
            duplicate.ShowDialog();
            // Runs after the modal dialog closes, so the counts reflect whatever that dialog moved
            // or resolved.
            ModifyStatusText();
        }

        private void FixQBDuplicates_Click(object sender, RoutedEventArgs e)
        {
            if (ImportLeadsWPFViewModel.Instance.DuplicateLeadsFromQB.Count == 0)
            {
                MessageBox.Show("There are no duplicate leads from Quickbooks to be fixed.", "Import Leads");
                return;
            }
            DuplicateLeads duplicate = new DuplicateLeads();
            duplicate.DuplicateLeadType = DuplicateType.FromQB;
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("DuplicateLeadsFromQB");
            binding.Source = ImportLeadsWPFViewModel.Instance;
            duplicate.SetBinding(DuplicateLeads.DataContextProperty, binding);
            // Same flow as the source-duplicates button, but bound to the QuickBooks duplicates
            // with the matching header text.
            duplicate.ShowDialog();
            ModifyStatusText();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Refreshes the counts every time visibility changes, whether the control is shown or
            // hidden.
            ModifyStatusText();           
        }

        private void ModifyStatusText()
        {
            // The resolved count is simply the current size of the shared Leads list.
            ResolvedImportedLeads.Content = ImportLeadsWPFViewModel.Instance.Leads.Count;
            TotalunresolvedLeads.Content = ImportLeadsWPFViewModel.Instance.TotalUnresolvedLeads;
            UnresolvedFromSource.Content = ImportLeadsWPFViewModel.Instance.DuplicateLeadsFromSource.Count + " duplicates exist in the import list.";
            UnresolvedFromQB.Content = ImportLeadsWPFViewModel.Instance.DuplicateLeadsFromQB.Count + " leads already exist in QuickBooks.";
        }

        private void EnterOpeningBalance_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
