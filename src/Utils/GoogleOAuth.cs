/*
 * Reads a signed-in user's Google contacts feed over three-legged OAuth 1.0 and turns each Atom
 * entry into either a Contact or an ImportedLead. Calls must come in a set order: the constructor
 * builds the session, getAuthorizationLink fetches a request token and returns the page URL where
 * the user approves access, and the caller then passes the code Google displays through
 * VerificationCode. After that, getContacts or GetLeads trades the request token and code for an
 * access token, downloads up to 1000 entries, and hands the XML to the matching parser. The two
 * parsers extract the same fields with per-entry XPath queries and differ only in how those fields
 * are mapped.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using DevDefined.OAuth.Consumer;
using DevDefined.OAuth.Framework;
using LeadCenter.Model;
using SetUp.ViewModel;

namespace SetUp.Utils
{
    /// <summary>
    /// Holds one OAuth session per instance, so the token from getAuthorizationLink and the code
    /// set later must belong to the same object that fetches the feed.
    /// </summary>
    internal class GoogleOAuth
    {
        /// <summary>
        /// Built once in the constructor and used by every network call in this class.
        /// </summary>
        private IOAuthSession authSession;
        /// <summary>
        /// Set by getAuthorizationLink and used again when it is exchanged for an access token, so
        /// that method must run before getContacts or GetLeads.
        /// </summary>
        private IToken requestToken;
        /// <summary>
        /// Holds the code the user copies from Google's approval page; while it is null or empty,
        /// both fetch methods return null without any network call.
        /// </summary>
        private String verificationCode;

        /// <summary>
        /// Write-only, because the code is only ever read inside this class.
        /// </summary>
        public String VerificationCode { set { verificationCode = value; } }

        /// <summary>
        /// These three endpoints are passed in this order as the request-token, user-authorization
        /// and access-token URLs of the session.
        /// </summary>
        private String requestUrl = "https://www.google.com/accounts/OAuthGetRequestToken";
        private String userAuthorizeUrl = "https://www.google.com/accounts/OAuthAuthorizeToken";
        private String accessUrl = "https://www.google.com/accounts/OAuthGetAccessToken";
        /// <summary>
        /// In OAuth 1.0a, "oob" asks the provider to show the verifier to the user instead of
        /// redirecting, which is why the code arrives through VerificationCode.
        /// </summary>
        private String callBackUrl = "oob";

        public GoogleOAuth()
        {
            // HMAC-SHA1 signs each OAuth request with the consumer secret.
            var consumerContext = new OAuthConsumerContext
            {
                ConsumerKey = "anonymous",
                ConsumerSecret = "anonymous",
                SignatureMethod = "HMAC-SHA1"
            };

            // The extra parameters request the contacts-feed scope and supply a display name for
            // the approval page.
            this.authSession = new OAuthSession(
                consumerContext, this.requestUrl, this.userAuthorizeUrl, this.accessUrl)
                .WithQueryParameters(new { scope = "https://www.google.com/m8/feeds", xoauth_displayname = "QuickBooks" });
        }

        /// <summary>
        /// Returns the URL the user must open to grant access, or null if any exception occurs
        /// while fetching the request token or building the URL.
        /// </summary>
        public String getAuthorizationLink()
        {
            try
            {
                // Stores the token before the URL is built, because the same token is exchanged
                // later in getContacts or GetLeads.
                this.requestToken = this.authSession.GetRequestToken();
                return this.authSession.GetUserAuthorizationUrlForToken(this.requestToken, this.callBackUrl);
            }
            catch (DevDefined.OAuth.Framework.OAuthException)
            {
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns null when no verification code has been set; otherwise it authorizes, downloads,
        /// and parses the feed in a single call.
        /// </summary>
        public ObservableCollection<Contact> getContacts()
        {
            if (String.IsNullOrEmpty(this.verificationCode))
                return null;

            // Upgrades the session from the request token to an access token; without this step
            // the feed request below would not be authorized.
            this.authSession.ExchangeRequestTokenForAccessToken(this.requestToken, this.verificationCode);
            // The URL asks for at most 1000 entries, so entries past that limit are not returned
            // by this call; ToString yields the response body as text.
            String xmlFeed = this.authSession.Request().Get().ForUrl("https://www.google.com/m8/feeds/contacts/default/base?max-results=1000").ToString();
            return this.parseContactsXML(xmlFeed);
        }

        /// <summary>
        /// Maps each Atom entry to a Contact; entries keep document order, and an entry with no
        /// usable fields still yields a Contact named "None".
        /// </summary>
        public ObservableCollection<Contact> parseContactsXML(String xmlString)
        {
            StringReader stream = new StringReader(xmlString);
            // DTDs are skipped and no resolver is set, so parsing does not fetch external
            // resources.
            XPathDocument doc = new XPathDocument(XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
            XPathNavigator nav = doc.CreateNavigator();
            XmlNamespaceManager nsManager = new XmlNamespaceManager(nav.NameTable);
            // The feed's elements are in the Atom namespace, so every XPath step needs a prefix;
            // the prefix text is arbitrary as long as the URI matches.
            nsManager.AddNamespace("google", "http://www.w3.org/2005/Atom");
            nsManager.AddNamespace("gd", "http://schemas.google.com/g/2005");
            // Used only to count entries; each field is then read by its own absolute path built
            // from the entry's position.
            XPathNodeIterator nodes = nav.Select("/google:feed/google:entry", nsManager);
            nav.MoveToRoot();
            int count = nodes.Count;
            ObservableCollection<Contact> contacts = new ObservableCollection<Contact>();
            for (int i = 0; i < count; i++)
            {
                Contact contact = new Contact();
                String fullnameInOneLine = "";
                String email = "";
                String workPhone = "";
                String homePhone = "";
                String phoneNumber = "";
                String address = "";
                String orgName = "";
                // XPath positions start at 1, so loop index 0 selects entry[1], and so on.
                String titlePath = "/google:feed/google:entry[" + (i + 1) + "]/google:title";
                XPathNodeIterator titleIterator = nav.Select(titlePath, nsManager);
                if (titleIterator.Count > 0)
                {
                    titleIterator.MoveNext();
                    fullnameInOneLine = titleIterator.Current.Value;
                }

                String emailPath = "/google:feed/google:entry[" + (i + 1) + "]/gd:email/@address";
                XPathNodeIterator emailIterator = nav.Select(emailPath, nsManager);
                if (emailIterator.Count > 0)
                {
                    emailIterator.MoveNext();
                    email = emailIterator.Current.Value;
                }

                String phoneNumberPath = "/google:feed/google:entry[" + (i + 1) + "]/gd:phoneNumber";
                XPathNodeIterator phoneNumberIterator = nav.Select(phoneNumberPath, nsManager);
                // Every phoneNumber element is visited, and a later number of the same kind
                // overwrites an earlier one.
                while (phoneNumberIterator.MoveNext())
                {
                    // Kind is chosen by searching the element's whole lowercased markup, including
                    // attributes and text: "mobile" wins over "work", and anything else counts as
                    // home.
                    if (phoneNumberIterator.Current.OuterXml.ToLower().Contains("mobile"))
                        phoneNumber = phoneNumberIterator.Current.Value;
                    else if (phoneNumberIterator.Current.OuterXml.ToLower().Contains("work"))
                        workPhone = phoneNumberIterator.Current.Value;
                    else
                        homePhone = phoneNumberIterator.Current.Value;
                }

                String addressPath = "/google:feed/google:entry[" + (i + 1) + "]/gd:postalAddress";
                XPathNodeIterator addressIterator = nav.Select(addressPath, nsManager);
                if (addressIterator.Count > 0)
                {
                    addressIterator.MoveNext();
                    address = addressIterator.Current.Value;
                }

                String orgNamePath = "/google:feed/google:entry[" + (i + 1) + "]/gd:organization/gd:orgName";
                XPathNodeIterator orgNameIterator = nav.Select(orgNamePath, nsManager);
                if (orgNameIterator.Count > 0)
                {
                    orgNameIterator.MoveNext();
                    orgName = orgNameIterator.Current.Value;
                }

                // Display name priority is organization, then title, then email, then the literal
                // "None".
                if (!String.IsNullOrEmpty(orgName))
                    contact.Name = orgName;
                else if (!String.IsNullOrEmpty(fullnameInOneLine))
                    contact.Name = fullnameInOneLine;
                else if (!String.IsNullOrEmpty(email))
                    contact.Name = email;
                else
                    contact.Name = "None";

                if (!String.IsNullOrEmpty(orgName))
                    contact.CompanyName = orgName;
                if (!String.IsNullOrEmpty(email))
                    contact.Email = email;
                if (!String.IsNullOrEmpty(fullnameInOneLine))
                {
                    // Only a title that contains a space or comma is split; a single word becomes
                    // both FirstName and ContactName, and LastName stays unset.
                    if (fullnameInOneLine.Contains(' ') || fullnameInOneLine.Contains(','))
                    {
                        // A comma means "Last,First": "Doe,John" gives FirstName "John", LastName
                        // "Doe", ContactName "John Doe". Parts are not trimmed, so "Doe, John"
                        // gives FirstName " John".
                        var tempArray = fullnameInOneLine.Split(',');
                        if (tempArray.Length > 1)
                        {
                            contact.FirstName = tempArray[1];
                            contact.LastName = tempArray[0];
                            contact.ContactName = tempArray[1] + " " + tempArray[0];
                        }
                        else
                        {
                            // Without a comma, the first two words are used: "Mary Ann Smith"
                            // gives FirstName "Mary" and LastName "Ann", and the third word is
                            // dropped.
                            tempArray = fullnameInOneLine.Split(' ');
                            if (tempArray.Length > 1)
                            {
                                contact.FirstName = tempArray[0];
                                contact.LastName = tempArray[1];
                                contact.ContactName = tempArray[0] + " " + tempArray[1];
                            }
                        }
                    }
                    else
                    {
                        contact.FirstName = contact.ContactName = fullnameInOneLine;
                    }
                }

                // Phone takes the first non-empty number in the order work, mobile, home.
                if (!String.IsNullOrEmpty(workPhone))
                    contact.Phone = workPhone;
                else if (!String.IsNullOrEmpty(phoneNumber))
                    contact.Phone = phoneNumber;
                else if (!String.IsNullOrEmpty(homePhone))
                    contact.Phone = homePhone;

                // AltPhone takes the next number after the one chosen for Phone: with work
                // present, mobile or else home; without work, home only when mobile also exists.
                // For example, mobile plus home gives Phone = mobile and AltPhone = home.
                if (!String.IsNullOrEmpty(workPhone))
                {
                    if (!String.IsNullOrEmpty(phoneNumber))
                        contact.AltPhone = phoneNumber;
                    else if (!String.IsNullOrEmpty(homePhone))
                        contact.AltPhone = homePhone;
                }
                else if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(homePhone))
                    contact.AltPhone = homePhone;

                if (!String.IsNullOrEmpty(address))
                {
                    var tempArray = address.Split('\n');
                    if (tempArray.Length > 0)
                        contact.Address = tempArray[0];
                    if (tempArray.Length > 1)
                        contact.CityStZip = tempArray[1];
                }
                contacts.Add(contact);
            }
            return contacts;
        }


        /// <summary>
        /// Same flow as getContacts, including the token exchange, but returns ImportedLead objects
        /// from ParseLeadsXML.
        /// </summary>
        public ObservableCollection<ImportedLead> GetLeads()
        {
            if (String.IsNullOrEmpty(this.verificationCode))
                return null;

            this.authSession.ExchangeRequestTokenForAccessToken(this.requestToken, this.verificationCode);
            String xmlFeed = this.authSession.Request().Get().ForUrl("https://www.google.com/m8/feeds/contacts/default/base?max-results=1000").ToString();
            return this.ParseLeadsXML(xmlFeed);
        }

        /// <summary>
        /// Extracts fields exactly as parseContactsXML does; only the mapping onto ImportedLead
        /// differs, in the steps noted below.
        /// </summary>
        public ObservableCollection<ImportedLead> ParseLeadsXML(String xmlString)
        {
            StringReader stream = new StringReader(xmlString);
            XPathDocument doc = new XPathDocument(XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
            XPathNavigator nav = doc.CreateNavigator();
            XmlNamespaceManager nsManager = new XmlNamespaceManager(nav.NameTable);
            nsManager.AddNamespace("google", "http://www.w3.org/2005/Atom");
            nsManager.AddNamespace("gd", "http://schemas.google.com/g/2005");
            XPathNodeIterator nodes = nav.Select("/google:feed/google:entry", nsManager);
            nav.MoveToRoot();
            int count = nodes.Count;
            var leads = new ObservableCollection<ImportedLead>();
            for (int i = 0; i < count; i++)
            {
                var lead = new ImportedLead();
                string fullnameInOneLine = "";
                string email = "";
                string workPhone = "";
                string homePhone = "";
                string phoneNumber = "";
                string address = "";
                string orgName = "";
                string titlePath = "/google:feed/google:entry[" + (i + 1) + "]/google:title";
                XPathNodeIterator titleIterator = nav.Select(titlePath, nsManager);
                if (titleIterator.Count > 0)
                {
                    titleIterator.MoveNext();
                    fullnameInOneLine = titleIterator.Current.Value;
                }

                string emailPath = "/google:feed/google:entry[" + (i + 1) + "]/gd:email/@address";
                XPathNodeIterator emailIterator = nav.Select(emailPath, nsManager);
                if (emailIterator.Count > 0)
                {
                    emailIterator.MoveNext();
                    email = emailIterator.Current.Value;
                }

                string phoneNumberPath = "/google:feed/google:entry[" + (i + 1) + "]/gd:phoneNumber";
                XPathNodeIterator phoneNumberIterator = nav.Select(phoneNumberPath, nsManager);
                while (phoneNumberIterator.MoveNext())
                {
                    if (phoneNumberIterator.Current.OuterXml.ToLower().Contains("mobile"))
                        phoneNumber = phoneNumberIterator.Current.Value;
                    else if (phoneNumberIterator.Current.OuterXml.ToLower().Contains("work"))
                        workPhone = phoneNumberIterator.Current.Value;
                    else
                        homePhone = phoneNumberIterator.Current.Value;
                }

                string addressPath = "/google:feed/google:entry[" + (i + 1) + "]/gd:postalAddress";
                XPathNodeIterator addressIterator = nav.Select(addressPath, nsManager);
                if (addressIterator.Count > 0)
                {
                    addressIterator.MoveNext();
                    address = addressIterator.Current.Value;
                }

                string orgNamePath = "/google:feed/google:entry[" + (i + 1) + "]/gd:organization/gd:orgName";
                XPathNodeIterator orgNameIterator = nav.Select(orgNamePath, nsManager);
                if (orgNameIterator.Count > 0)
                {
                    orgNameIterator.MoveNext();
                    orgName = orgNameIterator.Current.Value;
                }

                // Same priority as the contact name: organization, title, email, then "None".
                if (!String.IsNullOrEmpty(orgName))
                    lead.LeadName = orgName;
                else if (!String.IsNullOrEmpty(fullnameInOneLine))
                    lead.LeadName = fullnameInOneLine;
                else if (!String.IsNullOrEmpty(email))
                    lead.LeadName = email;
                else
                    lead.LeadName = "None";

                if (!String.IsNullOrEmpty(orgName))
                    lead.CompanyName = orgName;
                if (!String.IsNullOrEmpty(email))
                    lead.ContactMainEmail = email;

                if (!String.IsNullOrEmpty(fullnameInOneLine))
                {
                    // Splits names the same way as for contacts, but no combined contact name is
                    // built.
                    if (fullnameInOneLine.Contains(' ') || fullnameInOneLine.Contains(','))
                    {
                        var tempArray = fullnameInOneLine.Split(',');
                        if (tempArray.Length > 1)
                        {
                            lead.ContactFirstName = tempArray[1];
                            lead.ContactLastName = tempArray[0];
                        }
                        else
                        {
                            tempArray = fullnameInOneLine.Split(' ');
                            if (tempArray.Length > 1)
                            {
                                lead.ContactFirstName = tempArray[0];
                                lead.ContactLastName = tempArray[1];
                            }
                        }
                    }
                    else
                    {
                        // A one-word title fills both first and last name here, unlike the contact
                        // mapping, which leaves LastName unset.
                        lead.ContactFirstName = lead.ContactLastName = fullnameInOneLine;
                    }
                }

                // Each number kind fills its own field as it stands: work goes to MainPhone,
                // mobile to ContactMobilePhone, and home to ContactWorkPhone.
                if (!String.IsNullOrEmpty(workPhone))
                    lead.MainPhone = workPhone;

                if (!String.IsNullOrEmpty(phoneNumber))
                    lead.ContactMobilePhone = phoneNumber;

                if (!String.IsNullOrEmpty(homePhone))
                    lead.ContactWorkPhone = homePhone;

                // WorkPhone gets the same fallback choice that AltPhone gets for contacts, so a
                // number can appear both here and in one of the fields above.
                if (!String.IsNullOrEmpty(workPhone))
                {
                    if (!String.IsNullOrEmpty(phoneNumber))
                        lead.WorkPhone = phoneNumber;
                    else if (!String.IsNullOrEmpty(homePhone))
                        lead.WorkPhone = homePhone;
                }
                else if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(homePhone))
                    lead.WorkPhone = homePhone;

                // The full multi-line address is kept in Address, and only the second line is
                // copied to City; a one-line address leaves City unset.
                if (!String.IsNullOrEmpty(address))
                {
                    lead.Address = address;
                    var tempArray = address.Split('\n');
                    if (tempArray.Length > 1)
                        lead.City = tempArray[1];
                }
                leads.Add(lead);
            }
            return leads;
        }
    }
}
