/*
 * Reads contacts out of the local Outlook profile and turns them into Contact or ImportedLead
 * objects for the rest of the program. A single shared instance starts Outlook and attaches an RDO
 * session to Outlook's own MAPI session. At construction it walks every store except the one named
 * PUBLIC_FOLDERS and collects each contact-type folder into FolderCollection. Callers then pick a
 * folder, either as an object or by a name matched against that collection. The item loops walk
 * the folder's items and convert each contact item through a per-item mapper that names it with
 * GetDisplayName; items that end up with no name are dropped. The constructor is private, so
 * GetInstance is the only way in.
 */
using System;
using System.Collections.Generic;
using Redemption;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using LeadCenter.Model;
using SetUp.ViewModel;

namespace SetUp.Utils
{

    /// <summary>
    /// This class will create a Singleton object for the Toolkit.
    /// </summary>
    public class OutlookUtility
    {
        /// <summary>
        /// The MS Outlook application object.
        /// </summary>
        private static Outlook.Application m_oApplication = null;

        /// <summary>
        /// Single instance of the toolkit.
        /// </summary>
        private static OutlookUtility m_singleInstance = null;
       
        /// <summary>
        /// RDO session that shares Outlook's logged-on MAPI session; the store walk and the address
        /// lookup in this class go through it.
        /// </summary>
        private RDOSession m_rSession;
        /// <summary>
        /// Contact-type folders keyed by their folder objects, with each folder's name as the
        /// value. It is assigned only in the constructor, so it reflects the folders present when
        /// the instance was built.
        /// </summary>
        private Dictionary<RDOFolder, string> folderCollection;
        public Dictionary<RDOFolder, string> FolderCollection
        {
            get
            {
                return folderCollection;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private OutlookUtility()
        {
            // Outlook is started first because the session below borrows this application's MAPI
            // session.
            m_oApplication = new Outlook.ApplicationClass();

            m_rSession = new RDOSessionClass();
            // Handing over Outlook's MAPIOBJECT makes the RDO session work on the same profile
            // instead of logging on by itself.
            m_rSession.MAPIOBJECT = m_oApplication.Session.MAPIOBJECT;      
            // Runs last because the folder walk needs the attached session.
            folderCollection = GetFolderCollection();
        }

        /// <summary>
        /// Returns the singleton instance
        /// </summary>
        /// <returns>instance of the toolkit</returns>
        public static OutlookUtility GetInstance()
        {
            // If starting Outlook or building the folder list throws, the caller gets null.
            // m_singleInstance is not assigned in that case, so the next call tries to construct
            // again.
            try
            {
                if (m_singleInstance == null)
                {
                    m_singleInstance = new OutlookUtility();
                }
            }
            catch (Exception)
            {
                return null;
            }
            return m_singleInstance;
        }

         /// <summary>
        /// Get Email address of given email entry id
        /// </summary>
        /// <param name="emailEntryId"></param>
        /// <returns></returns>
        public virtual string GetSmtpAddress(string emailEntryId)
        {
            // Resolves the entry ID to an address entry in the shared session and returns its SMTP
            // address.
            string smtpAddress = null;
            smtpAddress = m_rSession.GetAddressEntryFromID(emailEntryId, false).SMTPAddress;
            return smtpAddress;
        }


        /// <summary>
        /// Scans the top-level folders under each store's IPM root and skips three named special
        /// folders. It then recursively collects every folder whose default item type is contact.
        /// Keys are folder objects, so same-named folders in different stores get separate entries.
        /// The by-name lookups elsewhere take the first match in enumeration order.
        /// </summary>
        public virtual Dictionary<RDOFolder, string> GetFolderCollection()
        {
            Dictionary<RDOFolder, string> hTable = new Dictionary<RDOFolder, string>();
            RDOFolders rFolders;
            RDOStores rStores = m_rSession.Stores;

            if (rStores != null && rStores.Count > 0)
            {
                foreach (RDOStore rStore in rStores)
                {
                    // Only a COMException is caught, and it is caught per store. A failing store
                    // is passed over and the rest are still scanned, and folders already added
                    // from that store stay in the table.
                    try
                    {
                        if (rStore.Name != Constants.PUBLIC_FOLDERS)
                        {
                            rFolders = rStore.IPMRootFolder.Folders;
                            if (rFolders != null && rFolders.Count > 0)
                            {
                                foreach (RDOFolder givenRDOFolder in rFolders)
                                {
                                    // A folder skipped here is also not recursed into, so its
                                    // whole subtree is left out. Below this level, folder names
                                    // are not filtered.
                                    if (givenRDOFolder.Name != Constants.SYNCH_ISSUES && givenRDOFolder.Name != Constants.SEARCH_FOLDERS && givenRDOFolder.Name != Constants.DELETED_ITEMS)
                                    {
                                        if (givenRDOFolder.DefaultItemType == (int)Outlook.OlItemType.olContactItem)
                                        {
                                            hTable.Add(givenRDOFolder, givenRDOFolder.Name);
                                        }
                                        // Recurses whatever this folder's type is, because a
                                        // contact folder can sit under a folder that holds other
                                        // items.
                                        QuerySubFolders(givenRDOFolder, hTable, rStore);
                                    }
                                }
                            }
                        }
                    }
                    catch (COMException ex)
                    {
                        int errorCode = ex.ErrorCode;
                    }
                }
            }
            return hTable;
        }


        /// <summary>
        /// Depth-first: each contact-type child is added before its own children are searched.
        /// </summary>
        private void QuerySubFolders(RDOFolder givenRDOFolder, Dictionary<RDOFolder, string> hTable, RDOStore rStore)
        {
            if (givenRDOFolder.Folders != null && givenRDOFolder.Folders.Count > 0)
            {
                foreach (RDOFolder subFolder in givenRDOFolder.Folders)
                {
                    if (subFolder.DefaultItemType == (int)Outlook.OlItemType.olContactItem)
                    {
                        hTable.Add(subFolder, subFolder.Name);
                    }
                    QuerySubFolders(subFolder, hTable, rStore);
                }
            }
        }

        /// <summary>
        /// Compares names with case-sensitive ordinal equality and takes the first collected folder
        /// that matches. It returns null, not an empty collection, when no folder has that name.
        /// </summary>
        public virtual ObservableCollection<Contact> GetContactItems(string folderName)
        {
            foreach (var folder in FolderCollection.Keys)
            {
                if (folder.Name.Equals(folderName))
                {
                    return GetContactItems(folder);
                }
            }
            return null;
        }

        /// <summary>
        /// Maps one contact item to a Contact, or returns null for a null item or one with no
        /// display name. Email, phone, fax and address each take their first non-empty source in a
        /// fixed order. A field with no source keeps the Contact default.
        /// </summary>
        private Contact getContactItem(RDOContactItem contactItem)
        {
            if (contactItem == null)
            {
                return null;
            }
            Contact contact = new Contact();
            // display name
            string rContactName = GetDisplayName(contactItem);
            // The display name doubles as the keep-or-drop test: an empty result discards the
            // whole item.
            if (!string.IsNullOrEmpty(rContactName))
                contact.Name = rContactName;
            else
                return null;
            // first name
            contact.FirstName = contactItem.FirstName;
            // last name
            contact.LastName = contactItem.LastName;
            // company name
            contact.CompanyName = contactItem.CompanyName;

            // email
            if (!string.IsNullOrEmpty(contactItem.Email1Address))
                contact.Email = contactItem.Email1Address;
            else if (!string.IsNullOrEmpty(contactItem.Email2Address))
                contact.Email = contactItem.Email2Address;
            else if (!string.IsNullOrEmpty(contactItem.Email3Address))
                contact.Email = contactItem.Email3Address;

            // Phone order is business, business 2, mobile, home, then home 2. For example, an item
            // with only a mobile and a home number gets the mobile number.
            if (!string.IsNullOrEmpty(contactItem.BusinessTelephoneNumber))
                contact.Phone = contactItem.BusinessTelephoneNumber;
            else if (!string.IsNullOrEmpty(contactItem.Business2TelephoneNumber))
                contact.Phone = contactItem.Business2TelephoneNumber;
            else if (!string.IsNullOrEmpty(contactItem.MobileTelephoneNumber))
                contact.Phone = contactItem.MobileTelephoneNumber;
            else if (!string.IsNullOrEmpty(contactItem.HomeTelephoneNumber))
                contact.Phone = contactItem.HomeTelephoneNumber;
            else if (!string.IsNullOrEmpty(contactItem.Home2TelephoneNumber))
                contact.Phone = contactItem.Home2TelephoneNumber;

            // Fax falls back in order: business, other, home, as for leads.
            if (!string.IsNullOrEmpty(contactItem.BusinessFaxNumber))
                contact.Fax = contactItem.BusinessFaxNumber;
            else if (!string.IsNullOrEmpty(contactItem.OtherFaxNumber))
                contact.Fax = contactItem.OtherFaxNumber;
            else if (!string.IsNullOrEmpty(contactItem.HomeFaxNumber))
                contact.Fax = contactItem.HomeFaxNumber;

            // work address /home/other
            if (!string.IsNullOrEmpty(contactItem.BusinessAddress))
            {
                // Street, city, state and zip are all taken from the block whose full address
                // string is non-empty, business first, so parts of different addresses are never
                // mixed.
                contact.Street = contactItem.BusinessAddressStreet;
                contact.City = contactItem.BusinessAddressCity;
                contact.State = contactItem.BusinessAddressState;
                contact.Zip = contactItem.BusinessAddressPostalCode;
            }
            else if (!string.IsNullOrEmpty(contactItem.HomeAddress))
            {
                contact.Street = contactItem.HomeAddressStreet;
                contact.City = contactItem.HomeAddressCity;
                contact.State = contactItem.HomeAddressState;
                contact.Zip = contactItem.HomeAddressPostalCode;
            }
            else if (!string.IsNullOrEmpty(contactItem.OtherAddress))
            {
                contact.Street = contactItem.OtherAddressStreet;
                contact.City = contactItem.OtherAddressCity;
                contact.State = contactItem.OtherAddressState;
                contact.Zip = contactItem.OtherAddressPostalCode;
            }
            return contact;
        }

        /// <summary>
        /// Get all the contact of the given RDOFolder
        /// </summary>
        /// <param name="rContactsFolder"></param>
        /// <returns></returns>
        public virtual ObservableCollection<Contact> GetContactItems(RDOFolder rContactsFolder)
        {
            // if RDOContactItem
            ObservableCollection<Contact> rCol = new ObservableCollection<Contact>();
            RDOItems rItems = null;
            rCol = new ObservableCollection<Contact>();
            // Reads items with GetFirst and then GetNext. An empty folder returns an empty
            // collection.
            if (rContactsFolder.Items.Count > 0)
            {
                rItems = rContactsFolder.Items;
                // GetFirst is called again on the next line, which returns the first item again.
                // The following GetNext calls therefore continue from the second item.
                if (rItems.GetFirst() is RDOContactItem)
                {
                    RDOContactItem rContactItem = (RDOContactItem)rItems.GetFirst();
                    Contact rContactItemPlain = getContactItem(rContactItem);
                    // A null result means the item had no usable name, so the name check here
                    // agrees with the mapper's own test.
                    if (rContactItemPlain != null  && !string.IsNullOrEmpty(rContactItemPlain.Name))
                    {
                        rCol.Add(rContactItemPlain);
                    }
                }
                // Starts at 1 because the first item was handled above. With a Count of 3, GetNext
                // runs for i = 1 and 2, covering items two and three.
                for (int i = 1; i < rContactsFolder.Items.Count; i++)
                {
                    RDOMail rMail = rItems.GetNext();
                    // Items that are not contacts, such as distribution lists, are skipped, but
                    // GetNext has still moved past them.
                    if (rMail is RDOContactItem)
                    {
                        RDOContactItem rContactItem = (RDOContactItem)rMail;
                        Contact rContactItemPlain = getContactItem(rContactItem);
                        if (rContactItemPlain != null && !string.IsNullOrEmpty(rContactItemPlain.Name))
                        {
                            rCol.Add(rContactItemPlain);
                        }
                    }
                }
            }
            return rCol;
        }


        /// <summary>
        /// Builds leads from the Contact mapping rather than from GetLeadItem, so only name,
        /// company, phone and fax carry over. The single chosen phone fills both MainPhone and
        /// WorkPhone.
        /// </summary>
        public virtual ObservableCollection<ImportedLead> GetImportedLeadItemsTemp(RDOFolder rContactsFolder)
        {
            
            ObservableCollection<Contact> rCol = GetContactItems(rContactsFolder);
            ObservableCollection<ImportedLead> leads = new ObservableCollection<ImportedLead>();
            ImportedLead lead;
            foreach (var ct in rCol)
            {
                lead = new ImportedLead();
                lead.LeadName = ct.Name;
                lead.CompanyName = ct.CompanyName;
                lead.MainPhone = ct.Phone;
                lead.WorkPhone = ct.Phone;
                lead.WorkFax = ct.Fax;
                leads.Add(lead);
            }
            return leads;
        }
        /// <summary>
        /// Same exact, case-sensitive name lookup as the Contact overload, returning null when no
        /// collected folder matches.
        /// </summary>
        public virtual ObservableCollection<ImportedLead> GetLeadItems(string folderName)
        {
            foreach (var folder in FolderCollection.Keys)
            {
                if (folder.Name.Equals(folderName))
                {
                    return GetLeadItems(folder);
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the Contact mapping, phones are not one fallback chain. Business goes to
        /// MainPhone, business 2 to WorkPhone, mobile to ContactMobilePhone, and home then home 2
        /// to ContactWorkPhone, so several phone fields can be set at once.
        /// </summary>
        private ImportedLead GetLeadItem(RDOContactItem contactItem)
        {
            if (contactItem == null)
            {
                return null;
            }
            ImportedLead importedLead = new ImportedLead();

            // display name
            string rContactName = GetDisplayName(contactItem);
            // An empty display name drops the item here, matching the LeadName check made by the
            // caller.
            if (!string.IsNullOrEmpty(rContactName))
                importedLead.LeadName = rContactName;
            else
                return null;
            // first name
            importedLead.ContactFirstName = contactItem.FirstName;
            // last name
            importedLead.ContactLastName = contactItem.LastName;
            // title
            importedLead.ContactSalutation = contactItem.Title;
            // job title
            importedLead.ContactJobTitle = contactItem.JobTitle;
            // company name
            importedLead.CompanyName = contactItem.CompanyName;
            // email
            if (!string.IsNullOrEmpty(contactItem.Email1Address))
                importedLead.ContactMainEmail = contactItem.Email1Address;
            else if (!string.IsNullOrEmpty(contactItem.Email2Address))
                importedLead.ContactMainEmail = contactItem.Email2Address;
            else if (!string.IsNullOrEmpty(contactItem.Email3Address))
                importedLead.ContactMainEmail = contactItem.Email3Address;
            // Main Phone
            if (!string.IsNullOrEmpty(contactItem.BusinessTelephoneNumber))
                importedLead.MainPhone = contactItem.BusinessTelephoneNumber;
            // Work phone
            if (!string.IsNullOrEmpty(contactItem.Business2TelephoneNumber))
                importedLead.WorkPhone = contactItem.Business2TelephoneNumber;

            //Cell Phone
            if (!string.IsNullOrEmpty(contactItem.MobileTelephoneNumber))
                importedLead.ContactMobilePhone = contactItem.MobileTelephoneNumber;

            //Work Phone 
            if (!string.IsNullOrEmpty(contactItem.HomeTelephoneNumber))
                importedLead.ContactWorkPhone = contactItem.HomeTelephoneNumber;
            else if (!string.IsNullOrEmpty(contactItem.Home2TelephoneNumber))
                importedLead.ContactWorkPhone = contactItem.Home2TelephoneNumber;
            // address //didn't handle address in detail, just handle city and address
            if (!string.IsNullOrEmpty(contactItem.BusinessAddress))
            {
                // Address takes the whole formatted address string and City the matching city,
                // both from the first non-empty block of business, home and other.
                importedLead.City = contactItem.BusinessAddressCity;
                importedLead.Address = contactItem.BusinessAddress;
            }
            else if (!string.IsNullOrEmpty(contactItem.HomeAddress))
            {
                importedLead.City = contactItem.HomeAddressCity;
                importedLead.Address = contactItem.HomeAddress;
            }
            else if (!string.IsNullOrEmpty(contactItem.OtherAddress))
            {
                importedLead.City = contactItem.OtherAddressCity;
                importedLead.Address = contactItem.OtherAddress;
            }

            //Lead Website
            if (!string.IsNullOrEmpty(contactItem.WebPage))
                importedLead.Website = contactItem.WebPage;
            // Work Fax
            if (!string.IsNullOrEmpty(contactItem.BusinessFaxNumber))
                importedLead.WorkFax = contactItem.BusinessFaxNumber;
            else if (!string.IsNullOrEmpty(contactItem.OtherFaxNumber))
                importedLead.WorkFax = contactItem.OtherFaxNumber;
            else if (!string.IsNullOrEmpty(contactItem.HomeFaxNumber))
                importedLead.WorkFax = contactItem.HomeFaxNumber;

            return importedLead;
        }

        /// <summary>
        /// Get all the contact of the given RDOFolder
        /// </summary>
        /// <param name="rContactsFolder"></param>
        /// <returns></returns>
        public virtual ObservableCollection<ImportedLead> GetLeadItems(RDOFolder rContactsFolder)
        {                    
            // if RDOContactItem
            RDOItems rItems = null;
            ObservableCollection<ImportedLead> rCol = new ObservableCollection<ImportedLead>();
            // Same GetFirst/GetNext walk as the Contact version, with each item mapped through
            // GetLeadItem. An empty folder gives an empty collection, while the name overload
            // gives null for an unknown name.
            if (rContactsFolder.Items.Count > 0)
            {
                rItems = rContactsFolder.Items;
                if (rItems.GetFirst() is RDOContactItem)
                {
                    RDOContactItem rContact = (RDOContactItem)rItems.GetFirst();
                    ImportedLead lead = GetLeadItem(rContact);
                    if (lead != null && !string.IsNullOrEmpty(lead.LeadName))
                    {
                        rCol.Add(lead);
                    }
                }
                for (int i = 1; i < rContactsFolder.Items.Count; i++)
                {
                    RDOMail rMail = rItems.GetNext();
                    if (rMail is RDOContactItem)
                    {
                        RDOContactItem rContact = (RDOContactItem)rMail;
                        ImportedLead lead = GetLeadItem(rContact);
                        if (lead != null && !string.IsNullOrEmpty(lead.LeadName))
                        {
                            rCol.Add(lead);
                        }
                    }
                }
            }
            return rCol;
        }

        /// <summary>
        /// Picks a name in priority order: company, then full name, then a built "Last, First
        /// Middle" form, then the first non-empty email. It returns an empty string rather than
        /// null when every source is empty.
        /// </summary>
        public string GetDisplayName(RDOContactItem rContact)
        {
            string rName = "";
            string comp = rContact.CompanyName;
            string fullName = rContact.FullName;
            string firstName = rContact.FirstName;
            string lastName = rContact.LastName;
            string middleName = rContact.MiddleName;
            string email = rContact.Email1Address;
            string email2 = rContact.Email2Address;
            string email3 = rContact.Email3Address;

            // A company name wins over a person's name, so a contact with a company is listed
            // under the company.
            if (!string.IsNullOrEmpty(comp))
                return comp;
            else if (!string.IsNullOrEmpty(fullName))
                return fullName;
            else if (!string.IsNullOrEmpty(lastName))
            {
                // The comma is added only when a first or middle name will follow. For example,
                // last Smith with first Ann gives "Smith, Ann", and a lone Smith gives "Smith".
                if (!string.IsNullOrEmpty(firstName) || !string.IsNullOrEmpty(middleName))
                    rName += lastName + ", ";
                else
                    rName += lastName;
            }
            if (!string.IsNullOrEmpty(firstName))
            {
                // A space goes after the first name only when a middle name follows. First Ann
                // with middle Lee gives "Ann Lee".
                if (!string.IsNullOrEmpty(middleName))
                    rName += firstName + " ";
                else
                    rName += firstName;
            }
            if (!string.IsNullOrEmpty(middleName))
                rName += middleName;
            //if still empty
            if (string.IsNullOrEmpty(rName))
            {
                // Emails are used only when no name part exists at all.
                if (!string.IsNullOrEmpty(email))
                    return email;
                else if (!string.IsNullOrEmpty(email2))
                    return email2;
                else if (!string.IsNullOrEmpty(email3))
                    return email3;
            }
            return rName;
        }
    }
}
