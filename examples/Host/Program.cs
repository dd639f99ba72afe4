using System;
using System.Windows;
using SetUp;
using SetUp.ViewModel;
using SetUp.Windows;

namespace Host
{
    /// <summary>
    /// Plays the host's part: puts its data into the view models, prints what the view models
    /// raise, and opens the window its argument names: setup, leads, interview or startworking.
    /// On the host's own system it runs beside FeaturesBridge.DLL.
    /// </summary>
    public static class Program
    {
        const string ContactNames = "<QBContacts><QBContactName>Alex Sample</QBContactName></QBContacts>";
        const string ItemNames = "<QBItems><QBInventoryIsOn>1</QBInventoryIsOn><QBItemName>Bolt</QBItemName></QBItems>";
        const string AccountNames = "<QBAccounts><QBAccountName>Checking</QBAccountName></QBAccounts>";
        const string Interview =
            "<AppDef>" +
            "<Industry Name=\"Accounting or Bookkeeping\" IsSubIndustry=\"false\"><ChartOfAccounts Name=\"Accounting\" Type=\"services\"/></Industry>" +
            "<DefaultPreferenceSettingsList><DefaultPreferenceSettings Industry=\"Accounting or Bookkeeping\" SalesType=\"services\"" +
            " Estimates=\"No\" Invoices=\"Yes\" TrackAP=\"Yes\" SalesTax=\"Yes\" Statements=\"No\" TimeTracking=\"Yes\"/></DefaultPreferenceSettingsList>" +
            "</AppDef>";

        [STAThread]
        public static int Main(string[] args)
        {
            string window = args.Length > 0 ? args[0] : "setup";
            SetUpTasksWPFViewModel tasks = SetUpTasksWPFViewModel.Instance;
            tasks.contactNameXML = ContactNames;
            tasks.qbItemsXML = ItemNames;
            tasks.accntNameXML = AccountNames;
            tasks.StartX = 100;
            tasks.StartY = 100;
            tasks.SWidth = 960;
            tasks.SHeight = 600;
            tasks.setContacts(1, 0, 0);
            tasks.setItems(0, 0, 1);
            tasks.setAccounts(1, 0);
            tasks.SetUpTasksWPFCommandExecuted += (sender, e) => Console.WriteLine("command: " + e.Command + " " + sender);
            tasks.SetupTasksLoadDataExecuted += (sender, e) => Console.WriteLine("load data");
            tasks.SetupInitPositionExecuted += (sender, e) => Console.WriteLine("init position");

            QuickSetupViewModel setup = QuickSetupViewModel.Instance;
            setup.SKU = "pro";
            setup.flavor = "uk";
            setup.defaultFilePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            setup.ADRContent = Interview;

            // the user's Outlook profile, for the import from Outlook
            Redemption.RDOFolder contacts = new Redemption.RDOFolder { Name = "Contacts", DefaultItemType = (int)Microsoft.Office.Interop.Outlook.OlItemType.olContactItem };
            contacts.Items.Add(new Redemption.RDOContactItem { FullName = "Sam Sample", Email1Address = "sam@example.com" });
            Redemption.RDOStore mailbox = new Redemption.RDOStore { Name = "Mailbox" };
            mailbox.IPMRootFolder.Folders.Add(contacts);
            Redemption.MAPIProfile profile = new Redemption.MAPIProfile();
            profile.Stores.Add(mailbox);
            Microsoft.Office.Interop.Outlook.ApplicationClass.MAPIProfile = profile;

            Application application = new Application();
            application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            Window shown;
            switch (window)
            {
                case "leads":
                    shown = new SetupWindowMain(false, true);
                    break;
                case "interview":
                    shown = new LORRITORMainUserControl(IntPtr.Zero);
                    break;
                case "startworking":
                    shown = new Window { Title = "Start Working", Width = 845, Height = 520, Content = new SetUp.Windows.StartWorking.StartWorking() };
                    break;
                default:
                    shown = new SetupWindowMain(false);
                    break;
            }
            shown.Closed += (sender, e) => application.Shutdown();
            return application.Run(shown);
        }
    }
}
