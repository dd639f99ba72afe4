/*
 * Fills the add-on's singleton view models with sample host data, then runs a WPF application
 * showing the window named by the first argument. It also registers a callback with the native
 * bridge that supplies ADR documents by name, seeds the Lead Center's lead list and sets up a MAPI
 * profile. All of this happens before the Application and the window are created, so every value
 * is already in place when the chosen window is constructed. The handler delegate lives in a
 * static field so that the garbage collector does not reclaim it while native code holds a pointer
 * to it. The process ends when the shown window closes, and Main returns Run's exit code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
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
        /// <summary>
        /// Each list is a root element whose child elements hold one name each.
        /// </summary>
        const string ContactNames = "<QBContacts><QBContactName>Alex Sample</QBContactName><QBContactName>Jo Example</QBContactName></QBContacts>";
        /// <summary>
        /// Unlike the other two lists, the item list starts with an inventory flag, set to 1, ahead
        /// of the item names.
        /// </summary>
        const string ItemNames = "<QBItems><QBInventoryIsOn>1</QBInventoryIsOn><QBItemName>Bolt</QBItemName><QBItemName>Consulting</QBItemName></QBItems>";
        const string AccountNames = "<QBAccounts><QBAccountName>Checking</QBAccountName><QBAccountName>Savings</QBAccountName></QBAccounts>";

        // The host's ADR documents by name, in the shapes the interview reads.
        static readonly Dictionary<string, string> ADRDocuments = new Dictionary<string, string>
        {
            { "Interview", @"<AppDef>
  <Industry Name=""Accounting or Bookkeeping"" IsSubIndustry=""false""><ChartOfAccounts Name=""Accounting"" Type=""services""/></Industry>
  <Industry Name=""Construction"" IsSubIndustry=""false""><ChartOfAccounts Name=""Construction"" Type=""products""/></Industry>
  <Industry Name=""General Service-based Business"" IsSubIndustry=""false""><ChartOfAccounts Name=""GeneralService"" Type=""services""/></Industry>
  <DefaultPreferenceSettingsList>
    <DefaultPreferenceSettings Industry=""Accounting or Bookkeeping"" SalesType=""services"" Estimates=""No"" ProgressInvoices=""No"" Invoices=""Yes"" TrackAP=""Yes"" SalesTax=""Yes"" Statements=""No"" TimeTracking=""Yes""/>
    <DefaultPreferenceSettings Industry=""Construction"" SalesType=""products"" Estimates=""Yes"" ProgressInvoices=""Yes"" Invoices=""Yes"" TrackAP=""Yes"" SalesTax=""Yes"" Statements=""No"" TimeTracking=""Yes""/>
    <DefaultPreferenceSettings Industry=""General Service-based Business"" SalesType=""services"" Estimates=""No"" ProgressInvoices=""No"" Invoices=""Yes"" TrackAP=""No"" SalesTax=""No"" Statements=""Yes"" TimeTracking=""No""/>
  </DefaultPreferenceSettingsList>
</AppDef>" },
            { "StarterFiles", @"<AppDef>
  <StarterFile ID=""Accounting"">
    <Account ID=""101"" Name=""Accounting Fees"" Type=""Income"" Group=""core""/>
    <Account ID=""102"" Name=""Bank Service Charges"" Type=""Expense"" Group=""core""><SubAccount ID=""103"" Name=""Card Fees"" Type=""Expense"" Group=""core""/></Account>
    <Account ID=""104"" Name=""Interest Income"" Type=""OtherIncome"" Group=""noncore""/>
  </StarterFile>
  <StarterFile ID=""Construction"">
    <Account ID=""201"" Name=""Construction Income"" Type=""Income"" Group=""core""/>
    <Account ID=""202"" Name=""Job Materials"" Type=""CostofGoodsSold"" Group=""core""/>
    <Account ID=""203"" Name=""Tools and Machinery"" Type=""Expense"" Group=""noncore""/>
  </StarterFile>
  <StarterFile ID=""GeneralService"">
    <Account ID=""301"" Name=""Service Income"" Type=""Income"" Group=""core""/>
    <Account ID=""302"" Name=""Rent Expense"" Type=""Expense"" Group=""core""/>
    <Account ID=""303"" Name=""Other Expenses"" Type=""OtherExpense"" Group=""noncore""/>
  </StarterFile>
</AppDef>" },
        };

        /// <summary>
        /// The host's part of GetADRContent: puts the named document into the view model while
        /// the add-on waits in the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate bool ADRContentHandler(string file);

        /// <summary>
        /// The DLL is loaded on the first call to SetADRContentHandler in Main; if it cannot be
        /// found, that call throws DllNotFoundException and the program stops before any window
        /// opens.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        static extern void SetADRContentHandler(ADRContentHandler handler);

        // kept in a field so that the delegate lives as long as the bridge may call it
        static readonly ADRContentHandler PutADRContent = file =>
        {
            string content;
            // A name with no document returns false and leaves ADRContent as it was. For example,
            // "StarterFiles" succeeds and any other name such as "Other" fails.
            if (!ADRDocuments.TryGetValue(file, out content))
                return false;
            // This writes into the same singleton that Main configures, so the content is set
            // before the bridge's call returns to the add-on.
            QuickSetupViewModel.Instance.ADRContent = content;
            return true;
        };

        /// <summary>
        /// WPF requires a single-threaded apartment; without this attribute, creating the
        /// Application or a Window throws InvalidOperationException.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // With no argument, or with a name the switch below does not match, the setup window
            // opens. For example, "interview" opens the interview, while "foo" falls through to
            // the default.
            string window = args.Length > 0 ? args[0] : "setup";
            SetUpTasksWPFViewModel tasks = SetUpTasksWPFViewModel.Instance;
            tasks.contactNameXML = ContactNames;
            tasks.qbItemsXML = ItemNames;
            tasks.accntNameXML = AccountNames;
            // These are the window bounds given to the tasks view: origin (100, 100), 960 wide and
            // 600 high.
            tasks.StartX = 100;
            tasks.StartY = 100;
            tasks.SWidth = 960;
            tasks.SHeight = 600;
            tasks.setContacts(1, 0, 0);
            tasks.setItems(0, 0, 1);
            tasks.setAccounts(1, 0);
            // Each handler only prints, so the console shows which commands and events the windows
            // raise; the sender is printed through its ToString.
            tasks.SetUpTasksWPFCommandExecuted += (sender, e) => Console.WriteLine("command: " + e.Command + " " + sender);
            tasks.SetupTasksLoadDataExecuted += (sender, e) => Console.WriteLine("load data");
            tasks.SetupInitPositionExecuted += (sender, e) => Console.WriteLine("init position");

            QuickSetupViewModel setup = QuickSetupViewModel.Instance;
            setup.SKU = "pro";
            setup.flavor = "uk";
            // The user's Documents folder serves as the default file path.
            setup.defaultFilePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // The handler is registered before any window opens, so an ADR request from the
            // interview already finds it.
            SetADRContentHandler(PutADRContent);

            ImportLeadsWPFViewModel leads = ImportLeadsWPFViewModel.Instance;
            leads.StartX = 120;
            leads.StartY = 120;
            leads.SWidth = 900;
            leads.SHeight = 560;
            // These lines carry a "lead" prefix so that the console output of the two view models
            // can be told apart.
            leads.SetUpTasksWPFCommandExecuted += (sender, e) => Console.WriteLine("lead command: " + e.Command + " " + sender);
            leads.SetupTasksLoadDataExecuted += (sender, e) => Console.WriteLine("lead load data");
            leads.SetupInitPositionExecuted += (sender, e) => Console.WriteLine("lead init position");
            // the leads already in the host's Lead Center
            LeadCenter.Model.LeadCenterFactory.GetLeadRequest().ImportLeads(new ObservableCollection<LeadCenter.Model.ImportedLead>
            {
                new LeadCenter.Model.ImportedLead { LeadName = "Pat Prospect" },
                new LeadCenter.Model.ImportedLead { LeadName = "Northwind Traders" },
            });

            // the user's Outlook profile, for the import from Outlook
            Redemption.RDOFolder contacts = new Redemption.RDOFolder { Name = "Contacts", DefaultItemType = (int)Microsoft.Office.Interop.Outlook.OlItemType.olContactItem };
            // The profile is built from the inside out: the contact goes into the folder, the
            // folder under the store's root folder, and the store into the profile, which is then
            // set on ApplicationClass.MAPIProfile.
            contacts.Items.Add(new Redemption.RDOContactItem { FullName = "Sam Sample", Email1Address = "sam@example.com" });
            Redemption.RDOStore mailbox = new Redemption.RDOStore { Name = "Mailbox" };
            mailbox.IPMRootFolder.Folders.Add(contacts);
            Redemption.MAPIProfile profile = new Redemption.MAPIProfile();
            profile.Stores.Add(mailbox);
            Microsoft.Office.Interop.Outlook.ApplicationClass.MAPIProfile = profile;

            Application application = new Application();
            // With OnExplicitShutdown, closing windows does not end the application on its own;
            // only the Closed handler below ends it, when the shown window closes.
            application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            Window shown;
            switch (window)
            {
                case "leads":
                    // The leads window is the same SetupWindowMain class with an extra true
                    // argument; the default case passes only false.
                    shown = new SetupWindowMain(false, true);
                    break;
                case "interview":
                    shown = new LORRITORMainUserControl(IntPtr.Zero);
                    break;
                case "startworking":
                    // The StartWorking content is placed in a plain Window of its own, 845 by 520,
                    // titled Start Working.
                    shown = new Window { Title = "Start Working", Width = 845, Height = 520, Content = new SetUp.Windows.StartWorking.StartWorking() };
                    break;
                default:
                    shown = new SetupWindowMain(false);
                    break;
            }
            // Shutdown with no argument sets exit code 0; Run returns it, and Main passes it on as
            // the process's exit code.
            shown.Closed += (sender, e) => application.Shutdown();
            return application.Run(shown);
        }
    }
}
