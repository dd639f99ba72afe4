// Stand-in for Redemption, a commercial COM library of RDO objects over MAPI that no registry
// serves. It holds only what the add-on calls, over a profile kept in memory (MAPIProfile): its
// stores, folders, contacts and address entries are handed in by whoever plays the host (a test,
// or the example), through Outlook's Session.MAPIOBJECT.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Redemption
{
    /// <summary>A logged-on MAPI profile: its stores and its address book.</summary>
    public class MAPIProfile
    {
        public RDOStores Stores { get; } = new RDOStores();
        public List<RDOAddressEntry> AddressEntries { get; } = new List<RDOAddressEntry>();
    }

    public interface RDOSession
    {
        object MAPIOBJECT { get; set; }
        RDOStores Stores { get; }
        RDOAddressEntry GetAddressEntryFromID(string entryID, object flags);
    }

    public class RDOSessionClass : RDOSession
    {
        private MAPIProfile _profile;

        /// <summary>Logs on to the profile behind the MAPI session that is handed in.</summary>
        public object MAPIOBJECT
        {
            get { return _profile; }
            set { _profile = (MAPIProfile)value; }
        }

        public RDOStores Stores
        {
            get { return _profile == null ? null : _profile.Stores; }
        }

        public RDOAddressEntry GetAddressEntryFromID(string entryID, object flags)
        {
            if (_profile != null)
            {
                foreach (RDOAddressEntry entry in _profile.AddressEntries)
                {
                    if (entry.EntryID == entryID)
                        return entry;
                }
            }
            throw new COMException("MAPI_E_NOT_FOUND", unchecked((int)0x8004010F));
        }
    }

    public class RDOAddressEntry
    {
        public string EntryID { get; set; }
        public string SMTPAddress { get; set; }
    }

    /// <summary>A collection of RDO objects, enumerable and counted.</summary>
    public class RDOCollection<T> : IEnumerable
    {
        private readonly List<T> _items = new List<T>();

        public int Count
        {
            get { return _items.Count; }
        }

        public void Add(T item)
        {
            _items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class RDOStores : RDOCollection<RDOStore>
    {
    }

    public class RDOStore
    {
        public string Name { get; set; }
        public RDOFolder IPMRootFolder { get; set; } = new RDOFolder();
    }

    public class RDOFolders : RDOCollection<RDOFolder>
    {
    }

    public class RDOFolder
    {
        public string Name { get; set; }

        /// <summary>The OlItemType of the items the folder holds.</summary>
        public int DefaultItemType { get; set; }
        public RDOFolders Folders { get; } = new RDOFolders();
        public RDOItems Items { get; } = new RDOItems();
    }

    /// <summary>The items of a folder, walked with GetFirst and GetNext.</summary>
    public class RDOItems
    {
        private readonly List<RDOMail> _items = new List<RDOMail>();
        private int _position = -1;

        public int Count
        {
            get { return _items.Count; }
        }

        public void Add(RDOMail item)
        {
            _items.Add(item);
        }

        public RDOMail GetFirst()
        {
            _position = 0;
            return _items.Count > 0 ? _items[0] : null;
        }

        public RDOMail GetNext()
        {
            _position++;
            return _position < _items.Count ? _items[_position] : null;
        }
    }

    /// <summary>An item of a folder: a message, or one of the kinds below.</summary>
    public class RDOMail
    {
    }

    public class RDOContactItem : RDOMail
    {
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string JobTitle { get; set; }
        public string CompanyName { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string HomeFaxNumber { get; set; }
        public string OtherFaxNumber { get; set; }
        public string WebPage { get; set; }
        public string BusinessAddress { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string HomeAddress { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string OtherAddress { get; set; }
        public string OtherAddressStreet { get; set; }
        public string OtherAddressCity { get; set; }
        public string OtherAddressState { get; set; }
        public string OtherAddressPostalCode { get; set; }
    }
}
