/*
 * Exercises the setup-tasks view model, a shared singleton reset by Cleanup before and after each
 * test. It covers duplicate resolution of contacts and items against names the host lists as XML,
 * the bank-account name check, the summary texts, and the XML the contact, item and account lists
 * serialize to. The helpers AccountRow and Serialize are internal so HostBridgeTests can build the
 * same XML.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using SetUp.Utils;
using SetUp.ViewModel;
using Xunit;

namespace SetUp.Tests
{
    /// <summary>
    /// The setup tasks: people, products and services, bank accounts, and the XML handed to the host.
    /// </summary>
    [Collection("view models")]
    public class SetupTasksTests : IDisposable
    {
        public SetupTasksTests()
        {
            SetUpTasksWPFViewModel.Cleanup();
        }

        public void Dispose()
        {
            SetUpTasksWPFViewModel.Cleanup();
        }

        /// <summary>
        /// An account row as the grid leaves it. The AccntName setter reaches WPF's MessageBox,
        /// which does not load here, so the name is put in its field.
        /// </summary>
        internal static Account AccountRow(string name)
        {
            Account account = new Account();
            // The field name must match Account's private field. If it is renamed, GetField
            // returns null and this line throws.
            typeof(Account).GetField("_accntname", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(account, name);
            return account;
        }

        static Contact Customer(string name)
        {
            // IsCustomer is set because a contact with no type chosen is not imported.
            return new Contact { Name = name, IsCustomer = true };
        }

        /// <summary>Serializes as FixContactsScreen, FixItemsScreen and AddAccounts do it.</summary>
        internal static string Serialize<T>(T list, string root)
        {
            MemoryStream memoryStream = new MemoryStream();
            XmlSerializer xs = new XmlSerializer(typeof(T));
            // The UTF-8 writer puts a declaration, and possibly a byte-order mark, ahead of the
            // root.
            XmlTextWriter textWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
            xs.Serialize(textWriter, list);
            string xml = new UTF8Encoding().GetString(((MemoryStream)textWriter.BaseStream).ToArray());
            // Everything before the root element is cut. If root is not the name the serializer
            // writes, IndexOf gives -1 and Substring throws ArgumentOutOfRangeException.
            return xml.Substring(xml.IndexOf("<" + root));
        }

        [Fact]
        public void AddingPeople_SortsOutNamesInTheBooksAndNamesTypedTwice()
        {
            var vm = SetUpTasksWPFViewModel.Instance;
            // This is the host's list of names already in the books. "Alex Sample" matches a
            // contact typed below.
            vm.contactNameXML = "<QBContacts><QBContactName>Alex Sample</QBContactName><QBContactName>Bea Jones</QBContactName></QBContacts>";
            Contact alex = Customer("Alex Sample"), carl1 = Customer("Carl"), carl2 = Customer("Carl"), dora = Customer("Dora");
            Contact untyped = new Contact { Name = "Eve" };
            // The null entry checks that an empty slot in the grid is skipped without an error.
            foreach (var c in new[] { alex, carl1, null, carl2, dora, untyped })
                vm.Contacts.Add(c);

            vm.resolveContactsDuplicates();

            Assert.Equal(new[] { alex }, vm.DuplicateContactsFromQB.ToArray());
            Assert.Equal(new[] { carl1, carl2 }, vm.DuplicateContactsFromSource.ToArray());
            // a contact with no type chosen, and an empty entry, are not imported at all
            Assert.Equal(new[] { dora }, vm.Contacts.ToArray());
            // 3 is Alex from the books plus both Carl rows, since each copy of a name typed twice
            // is reported.
            Assert.Equal(3, vm.TotalUnresolvedContacts);
        }

        [Fact]
        public void AddingProductsAndServices_SortsOutNamesInTheBooksAndNamesTypedTwice()
        {
            var vm = SetUpTasksWPFViewModel.Instance;
            // The items check follows the contacts check. Bolt is already in the books, Gear is
            // typed twice, and the unnamed item is dropped.
            vm.qbItemsXML = "<QBItems><QBItemName>Bolt</QBItemName><QBItemName>Nut</QBItemName></QBItems>";
            Item bolt = new Item { ItemName = "Bolt" }, gear1 = new Item { ItemName = "Gear" }, gear2 = new Item { ItemName = "Gear" };
            Item washer = new Item { ItemName = "Washer" }, blank = new Item();
            foreach (var i in new[] { bolt, gear1, blank, gear2, washer })
                vm.Items.Add(i);

            vm.resolveItemsDuplicates();

            Assert.Equal(new[] { bolt }, vm.DuplicateItemsFromQB.ToArray());
            Assert.Equal(new[] { gear1, gear2 }, vm.DuplicateItemsFromSource.ToArray());
            Assert.Equal(new[] { washer }, vm.Items.ToArray());
            // 3 is Bolt plus both Gear rows, leaving only Washer to import.
            Assert.Equal(3, vm.TotalUnresolvedItems);
        }

        [Fact]
        public void AddingBankAccounts_RefusesANameAlreadyHeld()
        {
            var vm = SetUpTasksWPFViewModel.Instance;
            // IsValidAccntName is static and reads both this XML and the Accounts rows from the
            // singleton, so both are set on Instance first.
            vm.accntNameXML = "<QBAccounts><QBAccountName>Checking</QBAccountName><QBAccountName>Savings</QBAccountName></QBAccounts>";
            vm.Accounts.Add(AccountRow("Petty Cash"));

            // The name check ignores case, both against the books ("checking") and against rows
            // already in the grid ("PETTY CASH").
            Assert.False(Utility.IsValidAccntName("checking"));
            Assert.False(Utility.IsValidAccntName("PETTY CASH"));
            Assert.True(Utility.IsValidAccntName("Payroll"));
        }

        [Fact]
        public void AddingBankAccounts_WithNoAccountsInTheBooks_ChecksTheRowsOnly()
        {
            var vm = SetUpTasksWPFViewModel.Instance;
            // An empty list from the books still leaves the grid rows to check against.
            vm.accntNameXML = "<QBAccounts></QBAccounts>";
            vm.Accounts.Add(AccountRow("Petty Cash"));

            Assert.False(Utility.IsValidAccntName("Petty Cash"));
            Assert.True(Utility.IsValidAccntName("Checking"));
        }

        [Fact]
        public void TheSetupWindowSummaries_CountWhatTheHostHolds()
        {
            var vm = SetUpTasksWPFViewModel.Instance;
            Assert.Equal("", vm.ContactInfoText);

            // A count of zero leaves its part out, 1 takes the singular and anything else the
            // plural. For example, (2, 1, 0) gives customers and a supplier, with ", and " between
            // them.
            vm.setContacts(2, 1, 0);
            vm.setItems(1, 0, 2);
            vm.setAccounts(0, 2);

            // The space before the comma and the trailing space are part of the expected text.
            Assert.Equal("You've added 2 customers , and 1 supplier ", vm.ContactInfoText);
            Assert.Equal("You've added 1 service , and 2 stock parts", vm.ItemInfoText);
            Assert.Equal("You've added 2 credit card accounts", vm.AccountInfoText);
            vm.setAccounts(1, 0);
            Assert.Equal("You've added 1 bank account", vm.AccountInfoText);
        }

        [Fact]
        public void TheXmlHandedToTheHost_CarriesWhatWasTypedIn()
        {
            // The colon is expected to be stripped from the written name, giving "AlexSample".
            Contact alex = Customer("Alex:Sample");
            alex.OpeningBalance = 125.5;
            Contact bea = new Contact { Name = "Bea", IsVendor = true };
            bea.OpeningBalance = 1e14; // over the limit: sent as 0
            var contacts = XElement.Parse(Serialize(new ContactList { ImportedContacts = new[] { alex, bea } }, "Contacts"));
            var sent = contacts.Elements("Contact").ToArray();
            Assert.Equal("AlexSample", (string)sent[0].Attribute("name"));
            // contacttype follows IsCustomer or IsVendor.
            Assert.Equal("Customer", (string)sent[0].Attribute("contacttype"));
            Assert.Equal(125.5, (double)sent[0].Attribute("openingBalance"));
            Assert.Equal("Vendor", (string)sent[1].Attribute("contacttype"));
            Assert.Equal(0, (double)sent[1].Attribute("openingBalance"));

            // amounts and dates are written the same on a machine that writes 2,5
            CultureInfo culture = CultureInfo.CurrentCulture;
            // A clone of the invariant culture with a comma as decimal separator stands in for a
            // machine that writes decimals that way.
            CultureInfo decimalComma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            decimalComma.NumberFormat.NumberDecimalSeparator = ",";
            CultureInfo.CurrentCulture = decimalComma;
            Item bolt;
            try
            {
                // The item is built under the comma culture but serialized after the culture is
                // restored. So the checks below cover values formatted when they are set, which
                // must not take the current culture.
                bolt = new Item { ItemName = "Bolt", Description = "M6 bolt", SalesPrice = 2.5, AsOfDate = new DateTime(2026, 3, 31) };
            }
            finally
            {
                // Restored in finally so that a throwing constructor cannot leave the comma
                // culture on this thread for later tests.
                CultureInfo.CurrentCulture = culture;
            }
            var items = XElement.Parse(Serialize(new ItemList { AllItems = new[] { bolt } }, "Items"));
            Assert.Equal("Bolt", (string)items.Element("Item").Attribute("itemname"));
            Assert.Equal("M6 bolt", (string)items.Element("Item").Attribute("description"));
            Assert.Equal("2.5", (string)items.Element("Item").Attribute("salespricexml"));
            // The date is written month/day/year without leading zeros.
            Assert.Equal("3/31/2026", (string)items.Element("Item").Attribute("asofdatexml"));

            Account checking = AccountRow("Checking");
            checking.AccntNumber = "1001";
            checking.OpenBal = 300;
            var accounts = XElement.Parse(Serialize(new AccountList { AllAccounts = new[] { checking } }, "QBAccountsAdd"));
            Assert.Equal("Checking", (string)accounts.Element("QBAccount").Attribute("AccountName"));
            Assert.Equal("1001", (string)accounts.Element("QBAccount").Attribute("AccountNo"));
            // A whole opening balance is written with no decimal part.
            Assert.Equal("300", (string)accounts.Element("QBAccount").Attribute("AccountOpenBal"));
        }
    }
}
