/*
 * Signs in to Yahoo with three-legged OAuth 1.0 and turns the user's Yahoo contacts XML into
 * either Contact or ImportedLead collections. The constructor builds an OAuth session.
 * getAuthorizationLink then fetches a request token and keeps it in a field, and the caller shows
 * the link to the user. The user enters the out-of-band code into VerificationCode, and
 * getContacts or GetLeads exchanges the token and code for an access token and downloads all
 * contacts. parseContactsXML and ParseLeadsXML walk that XML by building 1-based XPath paths for
 * each contact and pairing each field's type with its value.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.XPath;
using DevDefined.OAuth.Consumer;
using DevDefined.OAuth.Framework;
using System.IO;
using SetUp.ViewModel;
using System.Windows.Forms;
using LeadCenter.Model;

namespace SetUp.Utils
{
    /// <summary>
    /// Holds one authorization flow: the request token and the verification code live on the
    /// instance, so the same object must be used from fetching the link through fetching the
    /// contacts.
    /// </summary>
    class YahooOAuth
    {
        /// <summary>
        /// Built once in the constructor from the three endpoint URLs; every token request and the
        /// contacts GET go through it.
        /// </summary>
        private IOAuthSession authSession;
        /// <summary>
        /// Set by getAuthorizationLink and read by getContacts and GetLeads; until the link has
        /// been fetched it is null.
        /// </summary>
        private IToken requestToken;
        private string verificationCode;

        /// <summary>
        /// Write-only; getContacts and GetLeads return null while the code is null or empty, so set
        /// it only after the user has authorized the application.
        /// </summary>
        public string VerificationCode
        {
            set { verificationCode = value; }
        }
        /// <summary>
        /// The three endpoint URLs are read only in the constructor, so changing them on an
        /// existing instance does not affect its session.
        /// </summary>
        public string requestUrl = "https://api.login.yahoo.com/oauth/v2/get_request_token";
        public string userAuthorizeUrl = "https://api.login.yahoo.com/oauth/v2/request_auth";
        public string accessUrl = "https://api.login.yahoo.com/oauth/v2/get_token";
	    public string callBackUrl = "oob"; /* "oob" tells yahoo to display the verificationCode after authorization
                                            * we then show a second view for the user to enter the OAuthv1.0 verification code received.*/

        /// <summary>
        /// Constructor - Initializes the session using the consumer keys assigned by Yahoo
        /// </summary>
        public YahooOAuth( )
        {
            // The consumer key and secret identify the application to Yahoo, and every request is
            // signed with HMAC-SHA1 using the secret.
            var consumerContext = new OAuthConsumerContext
                {
                    ConsumerKey = "YOUR_YAHOO_CONSUMER_KEY",
                    ConsumerSecret = "YOUR_YAHOO_CONSUMER_SECRET",
                    SignatureMethod = "HMAC-SHA1",
                };
            authSession = new OAuthSession(consumerContext, this.requestUrl, this.userAuthorizeUrl, this.accessUrl);

        }

        /// <summary>
        /// Retreives the AuthorizationLink through which Yahoo API allows the user to
        /// authenticate the application.
        /// </summary>
        /// <returns>AuthorizationLink which when opened in a browser allows the user to authenticate the application.</returns>
        public String getAuthorizationLink()
        {
            try
            {
                // The request token is kept because the later access-token exchange needs this
                // same token together with the user's code.
                requestToken = authSession.GetRequestToken();
                return authSession.GetUserAuthorizationUrlForToken(requestToken, callBackUrl);
            }
            catch (OAuthException ) { }
            catch (Exception e) { }
            // Any exception from either step ends here, so a null return is the only sign of
            // failure and callers must check for it.
            return null;
        }

        /// <summary>
        /// Fetches the contacts data from the Yahoo 'Get Contacts' endpoint and returns
        /// it as a collection of contacts.
        /// </summary>
        /// <returns>ObservableCollection of Contacts, or null when no verification code was entered</returns>
        public System.Collections.ObjectModel.ObservableCollection<Contact> getContacts()
        {
            ObservableCollection<Contact> contacts = null;

            // Returns null before any network call when no code has been entered; an empty
            // collection instead means the request succeeded but held no contacts.
            if (string.IsNullOrEmpty(verificationCode))
                return contacts;
            // Swaps the stored request token plus the user's code for an access token;
            // getAuthorizationLink must have run on this instance first.
            IToken accessToken = authSession.ExchangeRequestTokenForAccessToken(requestToken, verificationCode);

            // The GUID is read from the concrete TokenBase, so the cast throws
            // InvalidCastException if the session returns another IToken type. The GUID then
            // selects the user's contacts URL.
            string guid = ((TokenBase)accessToken).YahooGUID;
            // count=max asks for the maximum number of contacts in one response.
            string contactsEndpoint = "https://social.yahooapis.com/v1/user/" + guid + "/contacts?count=max" ;
            var response = authSession.Request().Get().ForUrl(contactsEndpoint);
            // The response's string form is what the parser receives as the XML body.
            string stringResponse = response.ToString();
            string responseString = stringResponse;

            return parseContactsXML(responseString );
        }

        /// <summary>
        /// Parses the contacts XML (from Yahoo Contacts API) and returns the
        /// ObservableCollection of contacts
        /// </summary>
        /// <param name="xmlString">XML-formatted string, result from Yahoo Contacts API</param>
        /// <returns>ObservableCollection of Contacts</returns>
        public ObservableCollection<Contact> parseContactsXML(string xmlString)
        {
            
            // The string is read through an XmlReader that ignores any DTD and has no resolver, so
            // no external entities or documents are loaded while parsing.
            StringReader stringReader = new StringReader(xmlString);
            /*Now the contacts XML is available as a string in xmlString variable
                * This has to be parsed (using XPath here) to extract the Contact details*/
            XPathDocument xmlDocument = new XPathDocument(XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
            XPathNavigator nav = xmlDocument.CreateNavigator();
            XmlNamespaceManager manager = new XmlNamespaceManager(nav.NameTable);
            // Yahoo's elements sit in this namespace, so every XPath step needs the yahoo prefix;
            // without it no node would match.
            manager.AddNamespace("yahoo", "http://social.yahooapis.com/v1/schema.rng");
            // Used only for its Count; each contact is later selected again by position with
            // absolute paths.
            XPathNodeIterator nodeIt = nav.Select("/yahoo:contacts/yahoo:contact", manager);
            
            nav.MoveToRoot();
            int numContacts = nodeIt.Count;
            // XML with no contact elements yields an empty collection, not null.
            ObservableCollection<Contact> extractedContactsList = new ObservableCollection<Contact>();
            // XPath positions are 1-based, so i=0 selects contact[1] and i=numContacts-1 selects
            // the last contact.
            for (int i = 0; i < numContacts; i++)
            {
                // Each contact has fields elements, each with a type and a value. The two
                // iterators list them in document order, and the loop advances them together so
                // that the nth type pairs with the nth value. This pairing holds only if every
                // fields element has exactly one type and one value.
                string typeNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields/yahoo:type";
                XPathNodeIterator typeValueNode = nav.Select(typeNodeString, manager);
                string valueNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields/yahoo:value";
                XPathNodeIterator valueNode = nav.Select(valueNodeString, manager);
                Contact contact = new Contact();
                // Phone and address parts are gathered across all of a contact's fields and copied
                // onto the Contact only after the loop, where the phone priority is applied.
                string mobilePhone = "";
                string workPhone = "";
                string homePhone = "";
                string address = "";
                string city = "";
                string state = "";
                string zip = "";
                string country = "";
                string street = "";
                while (typeValueNode.MoveNext())
                {
                    // Kept in step with the type iterator; its CurrentPosition is reused below as
                    // the index of the current fields element.
                    valueNode.MoveNext();
                    string type = typeValueNode.Current.Value;
                    // Type names are compared case-insensitively by lowering them; a type that
                    // matches none of the branches is skipped.
                    if (type.ToLower().Equals("email"))
                    {
                        contact.Email = valueNode.Current.Value;
                    }
                    else if (type.ToLower().Equals("name"))
                    {
                        // This path is not narrowed to the current field, so it finds the first
                        // givenName and familyName among all of the contact's field values. An
                        // empty name leaves the property unchanged.
                        string nameNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields/yahoo:value";
                        string firstNameNodeString = nameNodeString + "/yahoo:givenName";
                        string lastNameNodeString = nameNodeString + "/yahoo:familyName";

                        XPathNodeIterator firstNameNodeIterator = nav.Select(firstNameNodeString, manager);
                        XPathNodeIterator lastNameNodeIterator = nav.Select(lastNameNodeString, manager);
                        if (firstNameNodeIterator.Count > 0)
                        {
                            firstNameNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(firstNameNodeIterator.Current.Value))
                                contact.FirstName = firstNameNodeIterator.Current.Value;
                        }
                        if (lastNameNodeIterator.Count > 0)
                        {
                            lastNameNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(lastNameNodeIterator.Current.Value))
                                contact.LastName = lastNameNodeIterator.Current.Value;
                        }
                    }
                    else if (type.ToLower().Equals("phone"))
                    {
                        string phoneValue = valueNode.Current.Value;
                        // The value iterator's CurrentPosition serves as the index of the current
                        // fields element; for example, the third value in the contact reads
                        // fields[3]/flags.
                        string PhoneFlagsNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields[" + valueNode.CurrentPosition + "]/yahoo:flags";
                        XPathNodeIterator flags = nav.Select(PhoneFlagsNodeString, manager);

                        // Only the first flag counts. A phone with no flag or an unknown flag is
                        // dropped, and a later phone with the same flag overwrites an earlier one.
                        if (flags.Count > 0)
                        {
                            flags.MoveNext();
                            if (!String.IsNullOrEmpty(flags.Current.Value))
                            {
                                string fieldflag = flags.Current.Value;
                                switch (fieldflag.ToLower())
                                {
                                    case "mobile":
                                        mobilePhone = phoneValue;
                                        break;
                                    case "home":
                                        homePhone = phoneValue;
                                        break;
                                    case "work":
                                        workPhone = phoneValue;
                                        break;
                                    case "fax":
                                        // Fax is written straight onto the contact, unlike the
                                        // other three numbers, which wait for the priority step
                                        // after the loop.
                                        contact.Fax = phoneValue;
                                        break;
                                }
                            }
                        }
                    }
                    else if (type.ToLower().Equals("company"))
                    {
                        contact.CompanyName = valueNode.Current.Value;
                    }
                    else if (type.ToLower().Equals("address"))
                    {
                        // An address with no flag, or with a flag other than work or home, is
                        // still read below.
                        string addressFlagsNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields[" + valueNode.CurrentPosition + "]/yahoo:flags";
                        XPathNodeIterator flags = nav.Select(addressFlagsNodeString, manager);
                        if (flags.Count > 0)
                        {
                            flags.MoveNext();
                            if (!String.IsNullOrEmpty(flags.Current.Value))
                            {
                                string fieldflag = flags.Current.Value;
                                switch (fieldflag.ToLower())
                                {
                                    case "work":
                                        address = "work";
                                        break;
                                    case "home":
                                        // This continue applies to the enclosing while loop, so a
                                        // home address that follows a work address is skipped
                                        // before any of its parts are read.
                                        if (address.ToLower().Equals("work"))
                                            continue;
                                        else
                                            address = "home";
                                        break;
                                }
                            }
                        }


                        string addressValue = valueNode.Current.Value;
                        // Each part is looked up under the current field's value. A missing or
                        // empty part keeps whatever an earlier address set, so two addresses of
                        // one contact can mix: for example, a home city stays next to a work
                        // street when the later work address has no city.
                        string addrNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields[" + valueNode.CurrentPosition + "]/yahoo:value";
                        string streetAddrNodeString = addrNodeString + "/yahoo:street";
                        string cityNodeString = addrNodeString + "/yahoo:city";
                        string stateOrProvinceNodeString = addrNodeString + "/yahoo:stateOrProvince";
                        string postalCodeNodeString = addrNodeString + "/yahoo:postalCode";
                        string countryNodeString = addrNodeString + "/yahoo:country";
                        
                        XPathNodeIterator streetNodeIterator = nav.Select(streetAddrNodeString, manager);
                        XPathNodeIterator stateNodeIterator = nav.Select(stateOrProvinceNodeString, manager);
                        XPathNodeIterator zipNodeIterator = nav.Select(postalCodeNodeString, manager);
                        XPathNodeIterator cityNodeIterator = nav.Select(cityNodeString, manager);
                        XPathNodeIterator countryNodeIterator = nav.Select(countryNodeString, manager);
                        if (streetNodeIterator.Count > 0)
                        {
                            streetNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(streetNodeIterator.Current.Value))
                            {
                                street = streetNodeIterator.Current.Value;
                            }
                        }
                        if (cityNodeIterator.Count > 0)
                        {
                            cityNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(cityNodeIterator.Current.Value))
                            {
                                city = cityNodeIterator.Current.Value;
                            }
                        }
                        if (stateNodeIterator.Count > 0)
                        {
                            stateNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(stateNodeIterator.Current.Value))
                                state = stateNodeIterator.Current.Value;
                        }
                        if (countryNodeIterator.Count > 0)
                        {
                            countryNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(countryNodeIterator.Current.Value))
                            {
                                country = countryNodeIterator.Current.Value;
                            }
                        }
                        if (zipNodeIterator.Count > 0)
                        {
                            zipNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(zipNodeIterator.Current.Value))
                            {
                                zip = zipNodeIterator.Current.Value;
                            }
                        }
                    }
                }
                // The primary phone is chosen in the order work, then mobile, then home. For
                // example, with no work number, mobile 555-0100 and home 555-0199, Phone becomes
                // 555-0100.
                if (!String.IsNullOrEmpty(workPhone))
                {
                    contact.Phone = workPhone;
                }
                else if (!String.IsNullOrEmpty(mobilePhone))
                {
                    contact.Phone = mobilePhone;
                }
                else if (!String.IsNullOrEmpty(homePhone))
                {
                    contact.Phone = homePhone;
                }
                // AltPhone is the next number down from the one chosen: after work it is mobile,
                // or else home; after mobile it is home; after home it stays unset. In the example
                // above, AltPhone becomes 555-0199.
                if (!String.IsNullOrEmpty(contact.Phone) && contact.Phone.Equals(workPhone))
                {
                    if (!String.IsNullOrEmpty(mobilePhone))
                    {
                        contact.AltPhone = mobilePhone;
                    }
                    else if (!String.IsNullOrEmpty(homePhone))
                    {
                        contact.AltPhone = homePhone;
                    }
                }
                else if (!String.IsNullOrEmpty(contact.Phone) && contact.Phone.Equals(mobilePhone))
                {
                    if (!String.IsNullOrEmpty(homePhone))
                    {
                        contact.AltPhone = homePhone;
                    }
                }
                // The display name falls back in order: company, then first and last name joined
                // by a space, then email, and otherwise the literal None.
                contact.Name = "None";
                if (!String.IsNullOrEmpty(contact.CompanyName))
                {
                    contact.Name = contact.CompanyName;
                }
                else if (!String.IsNullOrEmpty(contact.LastName) || !String.IsNullOrEmpty(contact.FirstName))
                {
                    contact.Name = contact.FirstName + " " + contact.LastName;
                    contact.ContactName = contact.FirstName + " " + contact.LastName;
                }
                else if (!String.IsNullOrEmpty(contact.Email))
                {
                    contact.Name = contact.Email;
                }
                // ContactName is set whenever either name part is present, even when the company
                // supplied Name. With an empty first name and a last name of Smith it becomes "
                // Smith".
                if (!String.IsNullOrEmpty(contact.LastName) || !String.IsNullOrEmpty(contact.FirstName))
                {
                    contact.ContactName = contact.FirstName + " " + contact.LastName;
                }
                // The address parts stay empty strings when the contact had no address field.
                contact.Street = street;
                contact.City = city;
                contact.State = state;
                contact.Zip = zip;
                contact.Country = country;
                extractedContactsList.Add(contact);
            }
            return extractedContactsList;
        }

        /// <summary>
        /// Follows the same flow as getContacts: null without a verification code, then a token
        /// exchange and one GET of all contacts. The XML is mapped to ImportedLead objects instead.
        /// </summary>
        public ObservableCollection<ImportedLead> GetLeads()
        {
            ObservableCollection<ImportedLead> leads = null;

            if (string.IsNullOrEmpty(verificationCode))
                return leads;
            IToken accessToken = authSession.ExchangeRequestTokenForAccessToken(requestToken, verificationCode);

            string guid = ((TokenBase)accessToken).YahooGUID;
            string contactsEndpoint = "https://social.yahooapis.com/v1/user/" + guid + "/contacts?count=max";
            var response = authSession.Request().Get().ForUrl(contactsEndpoint);
            string stringResponse = response.ToString();
            string responseString = stringResponse;

            return ParseLeadsXML(responseString);
        }


        /// <summary>
        /// Walks the XML exactly as parseContactsXML does, with the same positional pairing of
        /// types and values and the same address precedence. It fills ImportedLead properties and
        /// joins the address into one string.
        /// </summary>
        public ObservableCollection<ImportedLead> ParseLeadsXML(string xmlString)
        {

            StringReader stringReader = new StringReader(xmlString);
            /*Now the contacts XML is available as a string in xmlString variable
                * This has to be parsed (using XPath here) to extract the Contact details*/
            XPathDocument xmlDocument = new XPathDocument(XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
            XPathNavigator nav = xmlDocument.CreateNavigator();
            XmlNamespaceManager manager = new XmlNamespaceManager(nav.NameTable);
            manager.AddNamespace("yahoo", "http://social.yahooapis.com/v1/schema.rng");
            XPathNodeIterator nodeIt = nav.Select("/yahoo:contacts/yahoo:contact", manager);

            nav.MoveToRoot();
            int numContacts = nodeIt.Count;
            ObservableCollection<ImportedLead> extractedContactsList = new ObservableCollection<ImportedLead>();
            for (int i = 0; i < numContacts; i++)
            {
                string typeNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields/yahoo:type";
                XPathNodeIterator typeValueNode = nav.Select(typeNodeString, manager);
                string valueNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields/yahoo:value";
                XPathNodeIterator valueNode = nav.Select(valueNodeString, manager);
                ImportedLead contact = new ImportedLead();
                string mobilePhone = "";
                string workPhone = "";
                string homePhone = "";
                string address = "";
                string city = "";
                string state = "";
                string zip = "";
                string country = "";
                string street = "";
                while (typeValueNode.MoveNext())
                {
                    valueNode.MoveNext();
                    string type = typeValueNode.Current.Value;
                    if (type.ToLower().Equals("email"))
                    {
                        // Email goes to ContactMainEmail, and a later email field overwrites an
                        // earlier one.
                        contact.ContactMainEmail = valueNode.Current.Value;
                    }
                    else if (type.ToLower().Equals("name"))
                    {
                        string nameNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields/yahoo:value";
                        string firstNameNodeString = nameNodeString + "/yahoo:givenName";
                        string lastNameNodeString = nameNodeString + "/yahoo:familyName";

                        XPathNodeIterator firstNameNodeIterator = nav.Select(firstNameNodeString, manager);
                        XPathNodeIterator lastNameNodeIterator = nav.Select(lastNameNodeString, manager);
                        if (firstNameNodeIterator.Count > 0)
                        {
                            firstNameNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(firstNameNodeIterator.Current.Value))
                                contact.ContactFirstName = firstNameNodeIterator.Current.Value;
                        }
                        if (lastNameNodeIterator.Count > 0)
                        {
                            lastNameNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(lastNameNodeIterator.Current.Value))
                                contact.ContactLastName = lastNameNodeIterator.Current.Value;
                        }
                    }
                    else if (type.ToLower().Equals("phone"))
                    {
                        string phoneValue = valueNode.Current.Value;
                        string PhoneFlagsNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields[" + valueNode.CurrentPosition + "]/yahoo:flags";
                        XPathNodeIterator flags = nav.Select(PhoneFlagsNodeString, manager);

                        if (flags.Count > 0)
                        {
                            flags.MoveNext();
                            if (!String.IsNullOrEmpty(flags.Current.Value))
                            {
                                string fieldflag = flags.Current.Value;
                                switch (fieldflag.ToLower())
                                {
                                    case "mobile":
                                        mobilePhone = phoneValue;
                                        break;
                                    case "home":
                                        homePhone = phoneValue;
                                        break;
                                    case "work":
                                        workPhone = phoneValue;
                                        break;
                                    // Fax numbers are recognized here but not stored on a lead.
                                    case "fax":
                                        break;
                                }
                            }
                        }
                    }
                    else if (type.ToLower().Equals("company"))
                    {
                        contact.CompanyName = valueNode.Current.Value;
                    }
                    else if (type.ToLower().Equals("address"))
                    {
                        string addressFlagsNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields[" + valueNode.CurrentPosition + "]/yahoo:flags";
                        XPathNodeIterator flags = nav.Select(addressFlagsNodeString, manager);
                        if (flags.Count > 0)
                        {
                            flags.MoveNext();
                            if (!String.IsNullOrEmpty(flags.Current.Value))
                            {
                                string fieldflag = flags.Current.Value;
                                switch (fieldflag.ToLower())
                                {
                                    case "work":
                                        address = "work";
                                        break;
                                    case "home":
                                        // As in parseContactsXML, this continue skips a home
                                        // address once a work address has been read.
                                        if (address.ToLower().Equals("work"))
                                            continue;
                                        else
                                            address = "home";
                                        break;
                                }
                            }
                        }


                        string addressValue = valueNode.Current.Value;
                        string addrNodeString = "/yahoo:contacts/yahoo:contact[" + (i + 1) + "]/yahoo:fields[" + valueNode.CurrentPosition + "]/yahoo:value";
                        string streetAddrNodeString = addrNodeString + "/yahoo:street";
                        string cityNodeString = addrNodeString + "/yahoo:city";
                        string stateOrProvinceNodeString = addrNodeString + "/yahoo:stateOrProvince";
                        string postalCodeNodeString = addrNodeString + "/yahoo:postalCode";
                        string countryNodeString = addrNodeString + "/yahoo:country";

                        XPathNodeIterator streetNodeIterator = nav.Select(streetAddrNodeString, manager);
                        XPathNodeIterator stateNodeIterator = nav.Select(stateOrProvinceNodeString, manager);
                        XPathNodeIterator zipNodeIterator = nav.Select(postalCodeNodeString, manager);
                        XPathNodeIterator cityNodeIterator = nav.Select(cityNodeString, manager);
                        XPathNodeIterator countryNodeIterator = nav.Select(countryNodeString, manager);
                        if (streetNodeIterator.Count > 0)
                        {
                            streetNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(streetNodeIterator.Current.Value))
                            {
                                street = streetNodeIterator.Current.Value;
                            }
                        }
                        if (cityNodeIterator.Count > 0)
                        {
                            cityNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(cityNodeIterator.Current.Value))
                            {
                                city = cityNodeIterator.Current.Value;
                            }
                        }
                        if (stateNodeIterator.Count > 0)
                        {
                            stateNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(stateNodeIterator.Current.Value))
                                state = stateNodeIterator.Current.Value;
                        }
                        if (countryNodeIterator.Count > 0)
                        {
                            countryNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(countryNodeIterator.Current.Value))
                            {
                                country = countryNodeIterator.Current.Value;
                            }
                        }
                        if (zipNodeIterator.Count > 0)
                        {
                            zipNodeIterator.MoveNext();
                            if (!String.IsNullOrEmpty(zipNodeIterator.Current.Value))
                            {
                                zip = zipNodeIterator.Current.Value;
                            }
                        }
                    }
                }
                // Unlike the contact parser, no priority is applied here: each flagged number goes
                // to its own property, with work to MainPhone, mobile to ContactMobilePhone and
                // home to ContactWorkPhone.
                if (!String.IsNullOrEmpty(workPhone))
                {
                    contact.MainPhone = workPhone;
                }
                if (!String.IsNullOrEmpty(mobilePhone))
                {
                    contact.ContactMobilePhone = mobilePhone;
                }
                if (!String.IsNullOrEmpty(homePhone))
                {
                    contact.ContactWorkPhone = homePhone;
                }
                // When MainPhone holds the work number, WorkPhone receives homePhone. homePhone
                // starts as an empty string, so WorkPhone is empty if no home-flagged phone was
                // seen.
                if (!String.IsNullOrEmpty(contact.MainPhone) && contact.MainPhone.Equals(workPhone))
                {
                    if (homePhone != null)
                    {
                        contact.WorkPhone = homePhone;
                    }
                }
                // Uses the same fallback as for contacts: company, then first and last name, then
                // email, and otherwise None.
                contact.LeadName = "None";
                if (!String.IsNullOrEmpty(contact.CompanyName))
                {
                    contact.LeadName = contact.CompanyName;
                }
                else if (!String.IsNullOrEmpty(contact.ContactLastName) || !String.IsNullOrEmpty(contact.ContactFirstName))
                {
                    contact.LeadName = contact.ContactFirstName + " " + contact.ContactLastName;
                }
                else if (!String.IsNullOrEmpty(contact.ContactMainEmail))
                {
                    contact.LeadName = contact.ContactMainEmail;
                }
                // Address parts are appended in the order street, city, state, zip, country,
                // separated by ", ", and empty ones are skipped.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                
                if (!String.IsNullOrEmpty(street))
                {
                    sb.Append(street);
                }
                if (!String.IsNullOrEmpty(city))
                {
                    sb.Append(sb.Length > 0 ? ", " : "").Append(city);
                }
                if (!String.IsNullOrEmpty(state))
                {
                    sb.Append(sb.Length > 0 ? ", " : "").Append(state);
                }
                if (!String.IsNullOrEmpty(zip))
                {
                    sb.Append(sb.Length > 0 ? ", " : "").Append(zip);
                }
                if (!String.IsNullOrEmpty(country))
                {
                    sb.Append(sb.Length > 0 ? ", " : "").Append(country);
                }
                // For example, street 1 Main St, no city, state CA and country US gives "1 Main
                // St, CA, US"; with no parts at all, Address is an empty string.
                contact.Address = sb.ToString();
                // City is the only part also stored on its own; street, state, zip and country
                // exist only inside Address.
                contact.City = city;
         
                extractedContactsList.Add(contact);
            }
            return extractedContactsList;
        }
    }
}
