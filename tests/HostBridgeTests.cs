/*
 * Calls each host entry point on ProxyToQB once and checks the boolean it returns. The contact,
 * item and account XML comes from SetupTasksTests.Serialize, so each starts at the root element
 * that the setup screens send.
 */
using SetUp.Utils;
using SetUp.ViewModel;
using Xunit;

namespace SetUp.Tests
{
    /// <summary>
    /// The calls to the host through ProxyToQB, answered by the FeaturesBridge.DLL stand-in that the
    /// tests project builds beside the tests.
    /// </summary>
    public class HostBridgeTests
    {
        [Fact]
        public void TheHostTakesTheImportsAndCommands()
        {
            ProxyToQB proxy = new ProxyToQB();
            Contact alex = new Contact { Name = "Alex", IsCustomer = true };
            Item bolt = new Item { ItemName = "Bolt" };

            // Each list is serialized from its own root: Contacts, Items and QBAccountsAdd.
            Assert.True(proxy.SaveQBContacts(SetupTasksTests.Serialize(new ContactList { ImportedContacts = new[] { alex } }, "Contacts")));
            Assert.True(proxy.SaveQBItems(SetupTasksTests.Serialize(new ItemList { AllItems = new[] { bolt } }, "Items"), 1));
            Assert.True(proxy.SaveQBAccounts(SetupTasksTests.Serialize(new AccountList { AllAccounts = new[] { SetupTasksTests.AccountRow("Checking") } }, "QBAccountsAdd")));
            Assert.True(proxy.ExecQBCommand("qbw:SetUpTasks"));
        }

        [Fact]
        public void CreateACompany_ReadsAPositiveCodeAsCreated()
        {
            ProxyToQB proxy = new ProxyToQB();
            int[] deselected = { 4, 7 };

            // The deselected ids are passed together with their count as a separate argument.
            Assert.True(proxy.CreateCompany(@"C:\Data\Acme", "<BusinessContact BusinessName=\"Acme\" />", deselected, deselected.Length));
        }

        [Fact]
        public void ThePayrollLicenceIsNotHeld()
        {
            Assert.False(new ProxyToQB().HasPayrollLicense());
        }
    }
}
