/*
 * Final step of contact import: it shows counts of imported and duplicate contacts, opens
 * duplicate-fixing dialogs bound to the shared view model, and saves. saveQBContacts serializes
 * the view model's contacts to XML text on the UI thread. A BackgroundWorker then hands that text
 * to ProxyToQB while a progress window is shown. When the worker finishes, the window is closed,
 * any failure is reported and data is reloaded through getData.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using SetUp.ViewModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using SetUp.Utils;
using System.ComponentModel;
using ManagedCommon.Utils.Tracing;


namespace SetUp.Windows.ImportContacts
{
    /// <summary>
    /// Interaction logic for FixContactsScreen.xaml
    /// </summary>
    public partial class FixContactsScreen : UserControl
    {
        private SetUpContacts mainContactsScreen;
        private ProgressMessage progressMessage;
        public FixContactsScreen()
        {
            InitializeComponent();
        }
        public SetUpContacts SetUpContactsScreen
        {
            set
            {
                this.mainContactsScreen = value;
            }
        }

        public void saveQBContacts()
        {
            ObservableCollection<SetUp.ViewModel.Contact> contacts = SetUpTasksWPFViewModel.Instance.Contacts;
            // With no contacts, nothing is serialized and no progress window appears.
            if (contacts.Count == 0)
            {
                return;
            }
            else
            {
                ContactList contactList = new ContactList();
				contactList.ImportedContacts = contacts.ToArray();
                string xmlString = null;                
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(typeof(ContactList));
                XmlTextWriter textWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
                xs.Serialize(textWriter, contactList);
                memoryStream = (MemoryStream)textWriter.BaseStream;
                xmlString = UTF8ByteArrayToString(memoryStream.ToArray());
				// XmlTextWriter with Encoding.UTF8 writes a byte order mark and an XML declaration
				// ahead of the data, and the cut at "<Contacts" drops both. If that text were
				// absent, IndexOf would return -1 and Substring would throw.
				int contacstindex = xmlString.IndexOf("<Contacts");
				xmlString = xmlString.Substring(contacstindex);
                progressMessage = new ProgressMessage();
                progressMessage.ProgressText = "Hang on, we're adding your contacts... This may take a moment.";
                int maxProgress = 300;
                // Integer division runs first, so the rate moves in steps of 300. A Size of 250
                // gives 250 / 100 = 2, then 600, and any Size under 100 gives 0.
                int val = contactList.Size / 100 * maxProgress;
                progressMessage.TimePerPercent = val;

                // The XML text is built before this action runs, so the worker uses a fixed string
                // even if the view model's Contacts collection is replaced afterwards.
                Action action = delegate()
                {                    
                    BackgroundWorker bg = new BackgroundWorker();
                    // Every exception is caught and turned into a false Result, so the completion
                    // handler always receives a bool.
                    bg.DoWork += new DoWorkEventHandler((object o, DoWorkEventArgs e) =>
                    {
                        try 
                        {
                            TraceMessage.Info("Importing Contacts from Setup Window for a Customer/Vendor/Employee started.");
                            ProxyToQB proxyToQB = new ProxyToQB();
                            proxyToQB.SaveQBContacts(xmlString); 
                            e.Result = true;
                            TraceMessage.Info("Importing of contacts finished successfully");
                        }
                        catch (Exception error) { e.Result = false; TraceMessage.Error("Importing of Contacts failed:" + error.ToString()); }
                    });
                    // BackgroundWorker raises this on the dispatcher thread that called
                    // RunWorkerAsync, so closing the window and showing message boxes here happen
                    // on the UI thread. getData runs whether or not the import succeeded.
                    bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler((object o, RunWorkerCompletedEventArgs e) =>
                    {
                        try
                        {
                            TraceMessage.Info("Calling close on progressMessage window");
                            progressMessage.closeWindow(SetupWindow.Instance);
                            TraceMessage.Info("ProgressMessage window closed");
                            bool result = (bool)e.Result;
                            if (!result)
                            {
                                MessageBox.Show("Importing of Contacts failed", "Import Contacts");
                            }
                            ProxyToQB proxyToQB = new ProxyToQB();
                            proxyToQB.getData();
                        }
                        catch (Exception error) { TraceMessage.Error("Exception while the Backgroundworker thread returned after import contacts" + error); MessageBox.Show("Importing of Contacts failed", "Import Contacts"); }
                    });
                    bg.RunWorkerAsync();
                };
                // BeginInvoke queues the action at Send priority instead of running it here, and
                // showWindow is called right after queuing.
                progressMessage.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, action);
                progressMessage.showWindow(SetupWindow.Instance);
            }
        }

        private void dispatcherOp_Completed(Object sender, EventArgs e)
        {
            progressMessage.closeWindow(SetupWindow.Instance);
        }

        private String UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            // GetString keeps a leading byte order mark as a U+FEFF character; saveQBContacts
            // removes it together with the declaration.
            return encoding.GetString(characters);
        }

        private void FixSourceDuplicates_Click(object sender, RoutedEventArgs e)
        {
            // The dialog's DataContext is bound to the view model's property rather than given a
            // copy, so it follows that property if it is replaced. Counts are refreshed once
            // showModalDialog returns.
            DuplicateContacts fixContacts = new DuplicateContacts();
            fixContacts.DuplicateContactType = DuplicateType.FromSource;
            Binding sourceBinding = new Binding("DuplicateContactsFromSource");
            sourceBinding.Source = SetUpTasksWPFViewModel.Instance;
            fixContacts.SetBinding(UserControl.DataContextProperty, sourceBinding);
            SetupWindow.Instance.showModalDialog(fixContacts);
            ModifyStatusText();
        }

        private void FixQBDuplicates_Click(object sender, RoutedEventArgs e)
        {
            DuplicateContacts fixContacts = new DuplicateContacts();
            fixContacts.DuplicateContactType = DuplicateType.FromQB;
            Binding sourceBinding = new Binding("DuplicateContactsFromQB");
            sourceBinding.Source = SetUpTasksWPFViewModel.Instance;
            fixContacts.SetBinding(UserControl.DataContextProperty, sourceBinding);
            SetupWindow.Instance.showModalDialog(fixContacts);
            ModifyStatusText();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ModifyStatusText();
        }

        private void ModifyStatusText()
        {
            // Contacts.Count is shown as the resolved total, and the two duplicate lines show the
            // current lengths of the source and QuickBooks duplicate lists.
            this.ResolvedContacts.Content = SetUpTasksWPFViewModel.Instance.Contacts.Count;
            this.TotalunresolvedContacts.Content = SetUpTasksWPFViewModel.Instance.TotalUnresolvedContacts;
            UnresolvedFromSource.Content = SetUpTasksWPFViewModel.Instance.DuplicateContactsFromSource.Count + " contacts are duplicated in Email";
            UnresolvedFromQB.Content = SetUpTasksWPFViewModel.Instance.DuplicateContactsFromQB.Count + " contacts are duplicated from QuickBooks";

        }
        private void EnterOpeningBalance_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SetupWindow.Instance.showModalDialog(new OpeningBalances());
        }
    }
}
