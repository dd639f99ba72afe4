/*
 * Builds an in-memory MAPI profile once in the static constructor. The profile is handed to
 * Outlook through ApplicationClass.MAPIProfile before OutlookUtility.GetInstance is called, since
 * ApplicationClass throws when no profile is set. The tests then check which folders are offered,
 * how contact items map onto people and leads, and that a folder name not offered gives null.
 */
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using SetUp.Utils;
using Xunit;

namespace SetUp.Tests
{
    /// <summary>
    /// Import people and leads from Outlook, over a profile handed in as the host's Outlook has it.
    /// </summary>
    [Collection("view models")]
    public class OutlookTests
    {
        /// <summary>
        /// MailItem only needs to differ from olContactItem so that the Inbox is not a contact
        /// folder.
        /// </summary>
        const int ContactItem = (int)OlItemType.olContactItem;
        const int MailItem = 0;

        /// <summary>
        /// The profile is built and the instance fetched only once for the whole class, shared by
        /// every test.
        /// </summary>
        static readonly OutlookUtility Outlook;

        static OutlookTests()
        {
            var mailbox = new RDOStore { Name = "Mailbox" };
            var contacts = new RDOFolder { Name = "Contacts", DefaultItemType = ContactItem };
            contacts.Items.Add(new RDOContactItem
            {
                FirstName = "Jane", MiddleName = "Q", LastName = "Doe", Email1Address = "jane@example.com",
                Business2TelephoneNumber = "111", MobileTelephoneNumber = "222", HomeTelephoneNumber = "333",
                HomeAddress = "1 High St\r\nLeeds", HomeAddressStreet = "1 High St", HomeAddressCity = "Leeds",
                HomeAddressState = "WY", HomeAddressPostalCode = "LS1", WebPage = "jane.example.com", HomeFaxNumber = "444"
            });
            // A plain RDOMail in a contact folder is expected to be skipped, as is the empty
            // contact added below. That is why the folder's five items yield three people.
            contacts.Items.Add(new RDOMail());
            // When a company name is set it becomes the name, ahead of FullName, so this contact
            // appears as "Acme".
            contacts.Items.Add(new RDOContactItem { CompanyName = "Acme", FullName = "Bob Lee", JobTitle = "Buyer" });
            // With no name at all, the only e-mail address, even in the second slot, serves as
            // both the name and the address.
            contacts.Items.Add(new RDOContactItem { Email2Address = "only@example.com" });
            contacts.Items.Add(new RDOContactItem());
            var suppliers = new RDOFolder { Name = "Suppliers", DefaultItemType = ContactItem };
            suppliers.Items.Add(new RDOContactItem { FullName = "Sam Supplier" });
            contacts.Folders.Add(suppliers);
            // Deleted Items holds contacts but is expected to be left out of the folder list.
            var deleted = new RDOFolder { Name = "Deleted Items", DefaultItemType = ContactItem };
            mailbox.IPMRootFolder.Folders.Add(contacts);
            mailbox.IPMRootFolder.Folders.Add(new RDOFolder { Name = "Inbox", DefaultItemType = MailItem });
            mailbox.IPMRootFolder.Folders.Add(deleted);

            var archive = new RDOStore { Name = "Archive" };
            // A folder in the second store is listed after those of the first.
            archive.IPMRootFolder.Folders.Add(new RDOFolder { Name = "Old Contacts", DefaultItemType = ContactItem });

            var profile = new MAPIProfile();
            profile.Stores.Add(mailbox);
            profile.Stores.Add(archive);
            ApplicationClass.MAPIProfile = profile;
            Outlook = OutlookUtility.GetInstance();
        }

        [Fact]
        public void ImportPeopleFromOutlook()
        {
            // Contact folders of every store are listed, nested ones included, in the order they
            // are walked. The Inbox and Deleted Items are not listed.
            Assert.Equal(new[] { "Contacts", "Suppliers", "Old Contacts" }, Outlook.FolderCollection.Values.ToArray());

            var people = Outlook.GetContactItems("Contacts").ToArray();

            // The name is built as "Last, First Middle", as Jane's entry shows.
            Assert.Equal(new[] { "Doe, Jane Q", "Acme", "only@example.com" }, people.Select(c => c.Name));
            var jane = people[0];
            Assert.Equal("Jane", jane.FirstName);
            Assert.Equal("jane@example.com", jane.Email);
            // Phone takes Business2TelephoneNumber here, the only business number set on Jane.
            Assert.Equal("111", jane.Phone);
            // Street, City, State and Zip come from the separate HomeAddress fields, not from the
            // combined HomeAddress.
            Assert.Equal("1 High St", jane.Street);
            Assert.Equal("Leeds", jane.City);
            Assert.Equal("WY", jane.State);
            Assert.Equal("LS1", jane.Zip);
            Assert.Equal("Acme", people[1].CompanyName);
            Assert.Equal("only@example.com", people[2].Email);

            Assert.Equal(new[] { "Sam Supplier" }, Outlook.GetContactItems("Suppliers").Select(c => c.Name));
        }

        [Fact]
        public void ImportLeadsFromOutlook()
        {
            var leads = Outlook.GetLeadItems("Contacts").ToArray();

            Assert.Equal(new[] { "Doe, Jane Q", "Acme", "only@example.com" }, leads.Select(l => l.LeadName));
            var jane = leads[0];
            Assert.Equal("Jane", jane.ContactFirstName);
            Assert.Equal("Doe", jane.ContactLastName);
            Assert.Equal("jane@example.com", jane.ContactMainEmail);
            // For a lead, MainPhone stays empty. Business2 goes to WorkPhone, mobile to
            // ContactMobilePhone and home to ContactWorkPhone, while Address takes the whole
            // HomeAddress, line break included.
            Assert.Equal("", jane.MainPhone);
            Assert.Equal("111", jane.WorkPhone);
            Assert.Equal("222", jane.ContactMobilePhone);
            Assert.Equal("333", jane.ContactWorkPhone);
            Assert.Equal("1 High St\r\nLeeds", jane.Address);
            Assert.Equal("Leeds", jane.City);
            Assert.Equal("jane.example.com", jane.Website);
            Assert.Equal("444", jane.WorkFax);
            Assert.Equal("Buyer", leads[1].ContactJobTitle);
            Assert.Equal("only@example.com", leads[2].ContactMainEmail);
        }

        [Fact]
        public void AFolderNameThatNoFolderHas_GivesNull()
        {
            // The Inbox is not a contact folder and Deleted Items is not offered, so both give
            // null rather than an empty list.
            Assert.Null(Outlook.GetContactItems("Inbox"));
            Assert.Null(Outlook.GetLeadItems("Deleted Items"));
        }
    }
}
