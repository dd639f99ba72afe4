/*
 * Checks how the Google and Yahoo parsers turn a fixed contacts feed into Contact records and into
 * leads. Each feed holds the same three people: a full entry, an entry with only an email, and a
 * company entry. Each test parses its feed and calls ToArray so the results can be indexed in feed
 * order, then checks them field by field. The constructor and Dispose both reset the static
 * view-model state around every test.
 */
using System;
using System.Linq;
using SetUp.Utils;
using SetUp.ViewModel;
using Xunit;

namespace SetUp.Tests
{
    /// <summary>
    /// Import people and leads from Gmail and Yahoo: the feeds the services send, parsed as the
    /// program parses them after the sign-in.
    /// </summary>
    [Collection("view models")]
    public class WebContactsTests : IDisposable
    {
        /// <summary>
        /// Three entries: Ann with work and mobile numbers and a two-line postal address, an
        /// untitled entry whose name must come from its email, and a "Last, First" title with an
        /// organisation and only a home number.
        /// </summary>
        const string GoogleFeed =
            "<feed xmlns='http://www.w3.org/2005/Atom' xmlns:gd='http://schemas.google.com/g/2005'>" +
            "<entry><title>Ann Lee</title><gd:email address='ann@example.com'/>" +
            "<gd:phoneNumber rel='http://schemas.google.com/g/2005#work'>111</gd:phoneNumber>" +
            "<gd:phoneNumber rel='http://schemas.google.com/g/2005#mobile'>222</gd:phoneNumber>" +
            "<gd:postalAddress>1 High St\nLeeds LS1</gd:postalAddress></entry>" +
            "<entry><title></title><gd:email address='only@example.com'/></entry>" +
            "<entry><title>Lee, Bob</title><gd:organization><gd:orgName>Acme</gd:orgName></gd:organization>" +
            "<gd:phoneNumber rel='http://schemas.google.com/g/2005#home'>333</gd:phoneNumber></entry>" +
            "</feed>";

        /// <summary>
        /// The same three people as GoogleFeed in Yahoo's shape: each field is typed by a type
        /// element, and phones and addresses are told apart by their flags; Ann also carries a fax
        /// and both a work and a home address.
        /// </summary>
        const string YahooFeed =
            "<contacts xmlns='http://social.yahooapis.com/v1/schema.rng'>" +
            "<contact>" +
            "<fields><type>name</type><value><givenName>Ann</givenName><familyName>Lee</familyName></value></fields>" +
            "<fields><type>email</type><value>ann@example.com</value></fields>" +
            "<fields><type>phone</type><value>111</value><flags>WORK</flags></fields>" +
            "<fields><type>phone</type><value>222</value><flags>MOBILE</flags></fields>" +
            "<fields><type>phone</type><value>999</value><flags>FAX</flags></fields>" +
            "<fields><type>address</type><value><street>1 High St</street><city>Leeds</city><stateOrProvince>WY</stateOrProvince>" +
            "<postalCode>LS1</postalCode><country>UK</country></value><flags>WORK</flags></fields>" +
            "<fields><type>address</type><value><street>2 Low Rd</street><city>York</city></value><flags>HOME</flags></fields>" +
            "</contact>" +
            "<contact><fields><type>email</type><value>only@example.com</value></fields></contact>" +
            "<contact><fields><type>company</type><value>Acme</value></fields>" +
            "<fields><type>name</type><value><givenName>Bob</givenName></value></fields>" +
            "<fields><type>phone</type><value>444</value><flags>WORK</flags></fields>" +
            "<fields><type>phone</type><value>333</value><flags>HOME</flags></fields></contact>" +
            "</contacts>";

        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test and keeps
        /// state left by an earlier test from reaching this one.
        /// </summary>
        public WebContactsTests()
        {
            SetUpTasksWPFViewModel.Cleanup();
        }

        /// <summary>
        /// Runs after each test, so the view-model state is cleared even when an assertion fails.
        /// </summary>
        public void Dispose()
        {
            SetUpTasksWPFViewModel.Cleanup();
        }

        [Fact]
        public void ImportPeopleFromGmail()
        {
            var contacts = new GoogleOAuth().parseContactsXML(GoogleFeed).ToArray();

            // The empty title does not drop its entry: all three come back, in feed order.
            Assert.Equal(3, contacts.Length);
            Contact ann = contacts[0];
            Assert.Equal("Ann Lee", ann.Name);
            Assert.Equal("Ann", ann.FirstName);
            Assert.Equal("Lee", ann.LastName);
            Assert.Equal("ann@example.com", ann.Email);
            // The work number is expected as Phone and the mobile number as AltPhone.
            Assert.Equal("111", ann.Phone);
            Assert.Equal("222", ann.AltPhone);
            // The postal address is split at its line break: the first line becomes Address and
            // the rest becomes CityStZip.
            Assert.Equal("1 High St", ann.Address);
            Assert.Equal("Leeds LS1", ann.CityStZip);

            // With an empty title, the email stands in as the name.
            Assert.Equal("only@example.com", contacts[1].Name);
            Assert.Equal("only@example.com", contacts[1].Email);

            Contact acme = contacts[2];
            // The organisation name takes precedence over the title for Name.
            Assert.Equal("Acme", acme.Name);
            Assert.Equal("Acme", acme.CompanyName);
            // "Lee, Bob" is split at the comma: the part before it is LastName, and the part after
            // it keeps its leading space as FirstName.
            Assert.Equal(" Bob", acme.FirstName);
            Assert.Equal("Lee", acme.LastName);
            // The only number, a home one, fills Phone and leaves AltPhone null.
            Assert.Equal("333", acme.Phone);
            Assert.Null(acme.AltPhone);
        }

        [Fact]
        public void ImportLeadsFromGmail()
        {
            var leads = new GoogleOAuth().ParseLeadsXML(GoogleFeed).ToArray();

            Assert.Equal(new[] { "Ann Lee", "only@example.com", "Acme" }, leads.Select(l => l.LeadName));
            Assert.Equal("ann@example.com", leads[0].ContactMainEmail);
            Assert.Equal("111", leads[0].MainPhone);
            Assert.Equal("222", leads[0].ContactMobilePhone);
            // The mobile number is expected in WorkPhone as well as in ContactMobilePhone.
            Assert.Equal("222", leads[0].WorkPhone);
            // Unlike the Contact parse, the lead keeps the whole postal address, line break
            // included, while City takes the second line.
            Assert.Equal("1 High St\nLeeds LS1", leads[0].Address);
            Assert.Equal("Leeds LS1", leads[0].City);
            Assert.Equal("Acme", leads[2].CompanyName);
            // Acme has only a home number, and it is expected as ContactWorkPhone.
            Assert.Equal("333", leads[2].ContactWorkPhone);
        }

        [Fact]
        public void ImportPeopleFromYahoo()
        {
            var contacts = new YahooOAuth().parseContactsXML(YahooFeed).ToArray();

            Assert.Equal(3, contacts.Length);
            Contact ann = contacts[0];
            // Name is givenName and familyName joined by a space.
            Assert.Equal("Ann Lee", ann.Name);
            Assert.Equal("Ann Lee", ann.ContactName);
            Assert.Equal("ann@example.com", ann.Email);
            Assert.Equal("111", ann.Phone);
            Assert.Equal("222", ann.AltPhone);
            // The FAX-flagged phone goes to Fax rather than to either phone slot.
            Assert.Equal("999", ann.Fax);
            // the home address that follows a work address is skipped
            Assert.Equal("1 High St", ann.Street);
            Assert.Equal("Leeds", ann.City);
            Assert.Equal("WY", ann.State);
            Assert.Equal("LS1", ann.Zip);
            Assert.Equal("UK", ann.Country);

            Assert.Equal("only@example.com", contacts[1].Name);

            Contact acme = contacts[2];
            Assert.Equal("Acme", acme.Name);
            // Bob has no familyName, so the joined name keeps its trailing space, while Name still
            // takes the company.
            Assert.Equal("Bob ", acme.ContactName);
            // with no mobile number, the home number is the second one
            Assert.Equal("444", acme.Phone);
            Assert.Equal("333", acme.AltPhone);
        }

        [Fact]
        public void ImportLeadsFromYahoo()
        {
            var leads = new YahooOAuth().ParseLeadsXML(YahooFeed).ToArray();

            // Lead names follow the same rules as contact names: the full name, then the email as
            // a fallback, then the company.
            Assert.Equal(new[] { "Ann Lee", "only@example.com", "Acme" }, leads.Select(l => l.LeadName));
            Assert.Equal("Ann", leads[0].ContactFirstName);
            Assert.Equal("Lee", leads[0].ContactLastName);
            Assert.Equal("ann@example.com", leads[0].ContactMainEmail);
            Assert.Equal("111", leads[0].MainPhone);
            Assert.Equal("222", leads[0].ContactMobilePhone);
            Assert.Equal("Leeds", leads[0].City);
            // The lead address joins street, city, state, postal code and country with a comma and
            // a space.
            Assert.Equal("1 High St, Leeds, WY, LS1, UK", leads[0].Address);
            Assert.Equal("Acme", leads[2].CompanyName);
            Assert.Equal("333", leads[2].ContactWorkPhone);
        }
    }
}
