/*
 * Keeps the shared state behind the setup-task screens in one lazily created instance: the
 * imported items, accounts and contacts, lists of names parsed from XML strings, and counts of
 * customers, vendors, employees, accounts and item kinds. Each count setter recomputes a matching
 * Has flag, and those flag setters raise change notices for the flag and for its summary text
 * property, which builds a sentence from the counts when read. The two resolve methods move
 * entries out of Items or Contacts into the duplicate collections, either when a name repeats
 * within the source or when it matches a name parsed from qbItemsXML or contactNameXML. Those XML
 * properties therefore need to be set before resolving for the match against QB names to find
 * anything. A list of bad account row indexes and three event raisers link the instance to the
 * screens, and Cleanup drops the instance so the next Instance read starts from empty state.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using SetUp.Commands;
using SetUp.Controls;
using System.Collections.Generic;
using System.Linq;

namespace SetUp.ViewModel
{
    /// <summary>
    /// Only some properties raise NotifyPropertyChanged. Items, Accounts, the item duplicate
    /// collections, the count fields read by the summary text and the window position values change
    /// without notice, so bound views see them only when something else refreshes.
    /// </summary>
    public class SetUpTasksWPFViewModel : BaseItem
    {
        // ---------------------------------------
        // private variables
        // ---------------------------------------
        private int _startX;
        /// <summary>
        /// These and the other window-position fields are plain storage behind StartX, StartY,
        /// SWidth and SHeight; no code here reads them.
        /// </summary>
        private int _startY;
        private int _swidth;
        private int _sheight;
        /// <summary>
        /// These counts feed SetHasContactsFlag, SetHasAccountsFlag and SetHasItemsFlag, and the
        /// three summary text properties read them through their public properties.
        /// </summary>
        private int mCustomers;
        private int mVendors;
        private int mEmployees;
        private int mBankAccounts;
        private int mCCAccounts;
        private int mServItems;
        private int mNonInvItems;
        private int mInvItems;
        private bool _hasAccounts;
        private bool _hasContacts;
        private bool _hasItems;
        /// <summary>
        /// Shared single instance, created on the first Instance read and dropped by Cleanup.
        /// </summary>
        private static SetUpTasksWPFViewModel _ViewModel;
        private bool _needToLaunchQBPad;
        /// <summary>
        /// Returned unchanged by getHapID.
        /// </summary>
        private const string kHapId = "HAP_RPT_FIND";
        /// <summary>
        /// Same storage as accntNameXML; the field is public, so writes can skip the property.
        /// </summary>
        public string _AccntXML;
        /// <summary>
        /// Last string given to contactNameXML, kept so an identical string can skip parsing.
        /// </summary>
        private string _QBContactXML;
        /// <summary>
        /// Last string given to qbItemsXML, kept for the same equality check.
        /// </summary>
        private string _qbItemsXML;
        public bool _doContactNameValidation = true;
        public bool _showNonServColumn;
        public bool _showItemCheckBoxColumn;
        public bool _showInvOnlyColumn;
        private bool _showInventoryRadioButton;
        private bool _bIsMPaste;
        private bool _bAllowMPaste = true;    // when to enable or disable ability for multi-paste
        private EnhancedDataGrid _accntDataGrid;
        /// <summary>
        /// Names parsed from contactNameXML; step 3 of resolveContactsDuplicates moves a contact
        /// whose name is found here.
        /// </summary>
        private List<string> _QBContactsList = new List<string>();
        /// <summary>
        /// Names parsed from qbItemsXML, used the same way by resolveItemsDuplicates.
        /// </summary>
        private List<string> _QBItemsList = new List<string>();
        /// <summary>
        /// Row indexes of account cells marked bad; AddBadAccountCell keeps them non-negative and
        /// free of repeats.
        /// </summary>
        private IList<int> _BadAccountCellList = new List<int>();
        /// <summary>
        /// -1 is the starting value, before any row index is stored.
        /// </summary>
        private int _previousAccountCellRowIndex = -1;
        private ObservableCollection<Item> _Items = new ObservableCollection<Item>();
        private ObservableCollection<Item> _DuplicateItemsFromSource = new ObservableCollection<Item>();
        private ObservableCollection<Item> _DuplicateItemsFromQB = new ObservableCollection<Item>();
        /// <summary>
        /// Groups Items by exact ItemName; rebuilt from scratch by each resolveItemsDuplicates
        /// call.
        /// </summary>
        private Dictionary<string, List<Item>> _NameListOfItemsDictionary = new Dictionary<string, List<Item>>();
        private ObservableCollection<Account> _Accounts = new ObservableCollection<Account>();
        private ObservableCollection<Contact> _Contacts = new ObservableCollection<Contact>();
        private ObservableCollection<Contact> _DuplicateContactsFromSource = new ObservableCollection<Contact>();
        private ObservableCollection<Contact> _DuplicateContactsFromQB = new ObservableCollection<Contact>();
        /// <summary>
        /// Same grouping for Contacts by Name, rebuilt by resolveContactsDuplicates.
        /// </summary>
        private Dictionary<string, List<Contact>> _NameListOfContactsDictionary = new Dictionary<string, List<Contact>>();
        #region EventHandlers
        // ---------------------------------------
        // event handlers
        // ---------------------------------------
        public event EventHandler<ExecutedCommandEventArgs> SetUpTasksWPFCommandExecuted;
        /// <summary>
        /// Raised by RaiseLoadData.
        /// </summary>
        public event RoutedEventHandler SetupTasksLoadDataExecuted;
        /// <summary>
        /// Raised by RaiseSetupPosition.
        /// </summary>
        public event RoutedEventHandler SetupInitPositionExecuted;
        #endregion

        #region Singleton
        // ---------------------------------------
        // Singleton code
        // ---------------------------------------
        public static SetUpTasksWPFViewModel Instance
        {
            get
            {
                // Built on the first read and reused after that until Cleanup sets the field back
                // to null.
                if (_ViewModel == null)
                {
                    _ViewModel = new SetUpTasksWPFViewModel();
                }
                return _ViewModel;
            }
        }


        /// <summary>
        /// Private so that Instance is the only way to get an object.
        /// </summary>
        private SetUpTasksWPFViewModel()
        {
        }


        /// <summary>
        /// Make sure to call this when you are done with the class, otherwise _ViewModel is not always null when you want
        /// </summary>
        public static void Cleanup()
        {
            // References taken earlier still point to the old object; only later Instance reads
            // get a fresh one with empty collections and zero counts.
            _ViewModel = null;
        }
        #endregion


        #region Public
        public String getHapID()
        {
            return kHapId;
        }

        /// <summary>
        /// local items
        /// </summary>
        public ObservableCollection<Item> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                // Assigning a new collection raises no change notice, unlike Contacts.
                if (_Items != value)
                {
                    _Items = value;
                }
            }
        }

        public ObservableCollection<Account> Accounts
        {
            get
            {
                return _Accounts;
            }
            set
            {
                if (_Accounts != value)
                {
                    _Accounts = value;
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, so callers' changes are seen by resolveContactsDuplicates
        /// until it clears it.
        /// </summary>
        public Dictionary<string, List<Contact>> NameListOfContactsDictionary
        {
            get { return _NameListOfContactsDictionary;  }
        }

        public Dictionary<string, List<Item>> NameListOfItemsDictionary
        {
            get { return _NameListOfItemsDictionary; }
        }
        /// <summary>
        /// Clears only the item grouping; the contact dictionary is untouched.
        /// </summary>
        public void clearNameListOfItemsDictionary()
        {
            _NameListOfItemsDictionary.Clear();
        }

        /// <summary>
        /// Duplicate Contacts pulled from QB
        /// </summary>
        public ObservableCollection<Contact> DuplicateContactsFromQB
        {
            get
            {
                try
                {
                    // Each read first removes entries with a null or empty Name, so counts taken
                    // through this getter never include them.
                    for (int i = 0; i < _DuplicateContactsFromQB.Count; i++)
                    {
                        if (string.IsNullOrEmpty(_DuplicateContactsFromQB[i].Name))
                        {
                            // the next entry moves into this place and is read next
                            _DuplicateContactsFromQB.RemoveAt(i--);
                        }
                    }
                }
                catch (Exception)
                {

                }

                // Any exception in the pruning loop is swallowed, and the collection is returned
                // as it stands.
                return _DuplicateContactsFromQB;
            }
            set
            {
                _DuplicateContactsFromQB = value;
                // Only the setter notifies; removals made by the getter reach bindings through the
                // collection's own change events.
                NotifyPropertyChanged("DuplicateContactsFromQB");
            }
        }

        /// <summary>
        /// Duplicate Contacts in the source file
        /// </summary>
        public ObservableCollection<Contact> DuplicateContactsFromSource
        {
            get
            {
                try
                {
                    // Same pruning as DuplicateContactsFromQB, done on every read.
                    for (int i = 0; i < _DuplicateContactsFromSource.Count; i++)
                    {
                        if (string.IsNullOrEmpty(_DuplicateContactsFromSource[i].Name))
                        {
                            _DuplicateContactsFromSource.RemoveAt(i--);
                        }
                    }
                }
                catch (Exception)
                {

                }

                return _DuplicateContactsFromSource;
            }
            set
            {
                _DuplicateContactsFromSource = value;
                NotifyPropertyChanged("DuplicateContactsFromSource");
            }
        }

        /// <summary>
        /// Duplicate Items from QB
        /// </summary>
        public ObservableCollection<Item> DuplicateItemsFromQB
        {
            get
            {
                // Unlike the contact duplicates, item duplicates are returned without pruning
                // entries that have empty names.
                return _DuplicateItemsFromQB;
            }
            set
            {
                _DuplicateItemsFromQB = value;
            }
        }

        /// <summary>
        /// Duplicate Items in the source file
        /// </summary>
        public ObservableCollection<Item> DuplicateItemsFromSource
        {
            get
            {
                return _DuplicateItemsFromSource;
            }
            set
            {
                _DuplicateItemsFromSource = value;
            }
        }

        public int TotalUnresolvedContacts
        {
            get
            {
                // Reads through both pruning getters, so empty-named entries are removed before
                // counting; for example 2 left from QB plus 3 from the source gives 5.
                return DuplicateContactsFromQB.Count + DuplicateContactsFromSource.Count;
            }
        }

        public int TotalUnresolvedItems
        {
            get
            {
                // Item duplicate getters do no pruning, so this is the raw sum of both
                // collections.
                return DuplicateItemsFromQB.Count + DuplicateItemsFromSource.Count;
            }
        }

        /*
         * PNTOD 2475
         * Remove duplicate items from the source file so that selected item is displayed
         */
        public void resolveItemsDuplicates()
        {
            // clear dictionary first
            NameListOfItemsDictionary.Clear();

            // With Items empty, the dictionary has still been cleared but the duplicate
            // collections are left as they were.
            if (Items.Count > 0)
            {
                ItemList itemList = new ItemList();

                // newList is the same collection object as Items, so every Remove below changes
                // Items itself.
                ObservableCollection<Item> newList = Items;

                // Both duplicate collections are appended to and never cleared here, so entries
                // from earlier calls stay.
                ObservableCollection<Item> dupFromSource = DuplicateItemsFromSource;
                ObservableCollection<Item> dupFromQB = DuplicateItemsFromQB;

                ///step 1: records the dupicate items from the source file
                foreach (Item item in newList.ToArray())    // use toarray to avoid munipulation of the newlist
                {
                    // Null or unnamed items leave Items entirely and are not grouped.
                    if (item == null || string.IsNullOrEmpty(item.ItemName))
                    {
                        newList.Remove(item);
                        continue;
                    }

                    // Count the number of dup contacts pulled from source file
                    if (NameListOfItemsDictionary.ContainsKey(item.ItemName))
                    {
                        // The dictionary uses the default string comparer, which is
                        // case-sensitive, so "Bolt" and "bolt" form separate groups.
                        NameListOfItemsDictionary[item.ItemName].Add(item);
                    }
                    else
                    {
                        List<Item> list = new List<Item>();
                        list.Add(item);
                        NameListOfItemsDictionary.Add(item.ItemName, list);
                    }
                }

                ///step 2: takes out dupicates items from source file and populate list DuplicateCustomersFromSource
                foreach (Item contact in newList.ToArray())
                {
                    // Only names that occur more than once in the source take this branch.
                    if (contact != null && contact.ItemName != null && NameListOfItemsDictionary.ContainsKey(contact.ItemName)
                        && NameListOfItemsDictionary[contact.ItemName].Count > 1)
                    {
                        // Example: Items holds A, B, A. Group A has two entries, so the first A
                        // moves both A entries into dupFromSource and leaves only B in Items. The
                        // second A from the snapshot finds them already added, and its Remove
                        // calls find nothing to remove.
                        Item[] items = NameListOfItemsDictionary[contact.ItemName].ToArray();

                        foreach (Item i in items)
                        {
                            if (!dupFromSource.Contains(i))
                            {
                                dupFromSource.Add(i);
                            }
                            // Removing an item that is already gone does nothing, so later members
                            // of the same group are harmless.
                            newList.Remove(i);
                        }
                    }

                    ///step 3: takes out dupicates items from contact pulled from QB and populate list DuplicateCustomersFromQB
                    else if (QBItemsList.Contains(contact.ItemName))
                    {
                        dupFromQB.Add(contact);
                        newList.Remove(contact);
                    }
                }
            }
        }

        /*
         * PNTOD 2475
         * Remove duplicate contacts from the source file so that selected contact is displayed
         */
        public void resolveContactsDuplicates()
        {
            // clear dictionary first
            NameListOfContactsDictionary.Clear();

            // Works like resolveItemsDuplicates, but on Contacts and Name, and it also drops
            // contacts flagged NoneType.
            if (Contacts.Count > 0)
            {
                ContactList contactList = new ContactList();

                // Same object as Contacts, so removals here change the bound collection directly.
                ObservableCollection<Contact> newList = Contacts;

                ObservableCollection<Contact> dupFromSource = DuplicateContactsFromSource;
                ObservableCollection<Contact> dupFromQB = DuplicateContactsFromQB;

                ///step 1: records the dupicate contacts from the source file
                foreach (Contact contact in newList.ToArray())    // use toarray to avoid munipulation of the newlist
                {
                    // Null entries are taken out of Contacts and skipped.
                    if (contact == null)
                    {
                        newList.Remove(contact);
                        continue;
                    }

                    // NoneType contacts and unnamed contacts are removed from Contacts and left
                    // out of the grouping.
                    if (contact.NoneType || string.IsNullOrEmpty(contact.Name))
                    {
                        newList.Remove(contact);
                        continue;
                    }

                    // Count the number of dup contacts pulled from source file
                    if (NameListOfContactsDictionary.ContainsKey(contact.Name))
                    {
                        // Exact, case-sensitive name match under the default string comparer.
                        NameListOfContactsDictionary[contact.Name].Add(contact);
                    }
                    else
                    {
                        List<Contact> list = new List<Contact>();
                        list.Add(contact);
                        NameListOfContactsDictionary.Add(contact.Name, list);
                    }
                }

                ///step 2: takes out dupicates contacts from source file and populate list DuplicateCustomersFromSource
                foreach (Contact contact in newList.ToArray())
                {
                    // A name with two or more contacts sends every contact in that group to
                    // dupFromSource and removes them all from Contacts.
                    if (NameListOfContactsDictionary.ContainsKey(contact.Name) && NameListOfContactsDictionary[contact.Name].Count > 1)
                    {
                        Contact[] contacts = NameListOfContactsDictionary[contact.Name].ToArray();

                        foreach (Contact c in contacts)
                        {
                            if (!dupFromSource.Contains(c))
                            {
                                dupFromSource.Add(c);
                            }
                            newList.Remove(c);
                        }
                    }

                    ///step 3: takes out dupicates contacts from contact pulled from QB and populate list DuplicateCustomersFromQB
                    else if (QBContactsList.Contains(contact.Name))
                    {
                        dupFromQB.Add(contact);
                        newList.Remove(contact);
                    }
                }
            }
        }


        /// <summary>
        /// Filtered Customers from data source
        /// </summary>
        public ObservableCollection<Contact> CustomerList
        {
            get
            {
                // A new collection is built on every read, so adding to the result does not change
                // Contacts, and no notice is raised for this property when Contacts changes.
                ObservableCollection<Contact> _customerList = new ObservableCollection<Contact>();
                foreach (Contact con in this.Contacts)
                {
                    if (con.IsCustomer)
                        _customerList.Add(con);
                }
                return _customerList;
            }
            set
            {
                // We only provide a getter on this so we can filter on the contact being a customer
                return;
            }
        }

        /// <summary>
        /// Filtered Vendors from data source
        /// </summary>
        public ObservableCollection<Contact> VendorList
        {
            get
            {
                // Filtered copy rebuilt on each read in the same way as CustomerList.
                ObservableCollection<Contact> _venderList = new ObservableCollection<Contact>();
                foreach (Contact con in this.Contacts)
                {
                    if (con.IsVendor)
                        _venderList.Add(con);
                }
                return _venderList;
            }
            set
            {
                // We only provide a getter on this so we can filter on the contact being a vendor
                return;
            }
        }

        /// <summary>
        /// Contact list contains none customer, vendor, or employee contact types
        /// </summary>
        public ObservableCollection<Contact> Contacts
        {
            get
            {
                return _Contacts;
            }
            set
            {
                // The notice is raised only when a different collection object is assigned.
                if (_Contacts != value)
                {
                    _Contacts = value;
                    NotifyPropertyChanged("Contacts");
                }
            }
        }

        public bool needToLaunchQBPad
        {
            get
            {
                return _needToLaunchQBPad;
            }
            set
            {
                _needToLaunchQBPad = value;
            }
        }

        public string accntNameXML
        {
            get
            {
                // Returns the public _AccntXML field; no parsing happens for account XML.
                return _AccntXML;
            }
            set
            {
                _AccntXML = value;
            }
        }

        public string qbItemsXML
        {
            get
            {
                return _qbItemsXML;
            }
            set
            {
                // if the given _qbContactNameXML contains the same info then the old _qbContactNameXML then return as there is no need to parse same kind of xml
                if (_qbItemsXML != null && _qbItemsXML.Equals(value))
                    return;

                // XML that differs from the last value replaces the names already there.
                _qbItemsXML = value;
                // A different string replaces the old names completely. Malformed XML throws out
                // of this setter after the new string is stored and the list has been emptied,
                // because there is no try block here.
                QBItemsList.Clear();

                // get the customer from exceptions received for matching
                TextReader tr = new StringReader(_qbItemsXML);
                XmlReader reader = XmlReader.Create(tr);
                XPathDocument doc = new XPathDocument(reader);

                XPathNavigator xmlNavigator = doc.CreateNavigator();

                // parse the customer elements from CA message pulled out containing the compare result
                XPathNodeIterator custList = xmlNavigator.Select("QBItems/QBItemName");

                while (custList.MoveNext())
                {
                    XPathNodeIterator cust = custList.Current.SelectChildren(XPathNodeType.Element);
                    string param = cust.Current.Name;
                    string val = cust.Current.Value;

                    if (val != null)
                    {
                        // Each matched element adds one entry, and step 3 of
                        // resolveItemsDuplicates checks against these entries.
                        QBItemsList.Add(val);
                    }
                }
            }
        }

        public bool doContactNameValidation
        {
            get
            {
                return _doContactNameValidation;
            }
            set
            {
                _doContactNameValidation = value;
            }
        }

        public bool ShowNonServColumn
        {
            get
            {
                return _showNonServColumn;
            }
            set
            {
                _showNonServColumn = value;
                // Raises a notice on every set, even if the value is the same.
                NotifyPropertyChanged("ShowNonServColumn");
            }
        }

        public bool ShowItemCheckBoxColumn
        {
            get
            {
                return _showItemCheckBoxColumn;
            }
            set
            {
                _showItemCheckBoxColumn = value;
                NotifyPropertyChanged("ShowItemCheckBoxColumn");
            }
        }

        public int PreviousAccountCellRowIndex
        {
            get
            {
                return _previousAccountCellRowIndex;
            }
            set
            {
                // Plain storage; nothing in this class reads it.
                _previousAccountCellRowIndex = value;
            }
        }

        public EnhancedDataGrid AccntDataGrid
        {
            get
            {
                return _accntDataGrid;
            }
            set
            {
                // Holds a reference to the grid given by the caller; this class does not create
                // it.
                _accntDataGrid = value;
            }
        }

        public bool ShowInvOnlyColumn
        {
            get
            {
                return _showInvOnlyColumn;
            }
            set
            {
                _showInvOnlyColumn = value;
                NotifyPropertyChanged("ShowInvOnlyColumn");
            }
        }

        public bool ShowInventoryRadioButton
        {
            get
            {
                return _showInventoryRadioButton;
            }
            set
            {
                _showInventoryRadioButton = value;
                NotifyPropertyChanged("ShowInventoryRadioButton");
                // Both names are raised because DoNotShowInventoryRadioButton is computed from the
                // same field and has no setter of its own.
                NotifyPropertyChanged("DoNotShowInventoryRadioButton");
            }
        }

        public bool DoNotShowInventoryRadioButton
        {
            get
            {
                // Always the opposite of ShowInventoryRadioButton.
                return !_showInventoryRadioButton;
            }
        }

        public string contactNameXML
        {
            get
            {
                return _QBContactXML;
            }
            set
            {
                // if the given _qbContactNameXML contains the same info then the old _qbContactNameXML then return as there is no need to parse same kind of xml
                if (_QBContactXML != null && _QBContactXML.Equals(value))
                    return;

                _QBContactXML = value;


                // Parse the XML file from QuickBooks
                try
                {
                    DataSet ds = new DataSet();
                    TextReader tr = new StringReader(_QBContactXML);
                    XmlReader reader = XmlReader.Create(tr);
                    // DataSet.ReadXml infers tables from element names; the QBContactName table,
                    // if present, supplies the names.
                    ds.ReadXml(reader, XmlReadMode.Auto);
                    DataTable table = ds.Tables["QBContactName"];
                    if (table != null)
                    {
                        // The old names are cleared only when that table exists; with no such
                        // table the previous names remain.
                        _QBContactsList.Clear();
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            // Only the first column of each row is taken as the name.
                            string val = table.Rows[i][0].ToString();
                            if (val != null)
                            {
                                QBContactsList.Add(val);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public List<string> QBContactsList
        {
            get
            {
                // Returns the live list, not a copy.
                return _QBContactsList;
            }
        }

        public List<string> QBItemsList
        {
            get
            {
                return _QBItemsList;
            }
        }

        public bool BadAccountCellExist()
        {
            // True when at least one row index has been recorded.
            if (_BadAccountCellList.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// add cell row index, which is returned from UI, to bad account cell list.
        ///     we will use this list to set validation box status correctly in ImportAccountsWPFViewModel.
        ///     ref. commitRow(DataGridRowEditEndingEventArgs rowEditEndingEventArgs)
        /// </summary>
        /// <param name="cellRowIdxFromUI">cell's row index msg that is sent from UI</param>
        public void AddBadAccountCell(int cellRowIdxFromUI)
        {
            // Negative indexes are ignored.
            if (cellRowIdxFromUI < 0)
                return;

            // A linear scan prevents repeats: Add(3) twice still leaves one entry of 3.
            foreach (int cellRowIdx in _BadAccountCellList)
            {
                if (cellRowIdxFromUI == cellRowIdx)
                    return;
            }

            _BadAccountCellList.Add(cellRowIdxFromUI);
        }

        /// <summary>
        /// clear bad account cell list
        ///     after all accounts are OK in import set up, we should cleare bad account cell list
        /// </summary>
        public void ClearBadAccountCellList()
        {
            _BadAccountCellList.Clear();
        }

        /// <summary>
        /// query the cell with the given id whether it is bad account cell.
        /// 
        /// </summary>
        /// <param name="cellRowIdxFromUI">cell's row index msg that is sent from UI</param>
        /// <returns>true if the given cell is bad account cell in our list.</returns>
        public bool IsBadAccountCell(int cellRowIdxFromUI)
        {
            // Negative indexes are never stored, so they are rejected here without a scan.
            if (cellRowIdxFromUI < 0)
                return false;

            foreach (int cellRowIdx in _BadAccountCellList)
            {
                if (cellRowIdxFromUI == cellRowIdx)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// remove exisiting cell with the given id in bad account cell list
        /// </summary>
        /// <param name="cellRowIdxFromUI">cell's row index msg that is sent from UI</param>
        public void RemoveCellFromBadAccountCellList(int cellRowIdxFromUI)
        {
            if (cellRowIdxFromUI < 0)
                return;

            // List.Remove takes out only the first match, which is enough because
            // AddBadAccountCell never stores the same index twice.
            _BadAccountCellList.Remove(cellRowIdxFromUI);
        }

        private void SetHasAccountsFlag()
        {
            bool hasAccounts;

            // Example: 0 bank and 2 credit card accounts gives true, and only non-negative counts
            // all at zero give false.
            if (mBankAccounts > 0 || mCCAccounts > 0)
            {
                hasAccounts = true;
            }
            else
            {
                hasAccounts = false;
            }

            // Goes through the HasAccounts property, so notices are raised on every call even when
            // the flag is unchanged.
            HasAccounts = hasAccounts;
        }

        /// <summary>
        /// Sets all three fields first and then recomputes the flag once, whereas the individual
        /// property setters recompute after each field.
        /// </summary>
        public void setContacts(int customers, int vendors, int employees)
        {
            mCustomers = customers;
            mVendors = vendors;
            mEmployees = employees;
            SetHasContactsFlag();
        }

        public int BankAccounts
        {
            get
            {
                return mBankAccounts;
            }
            set
            {
                mBankAccounts = value;
                // Each count change recomputes HasAccounts right away.
                SetHasAccountsFlag();
            }
        }

        public int CCAccounts
        {
            get
            {
                return mCCAccounts;
            }
            set
            {
                mCCAccounts = value;
                SetHasAccountsFlag();
            }
        }

        private void SetHasItemsFlag()
        {
            bool hasItems;

            // Any one item kind above zero is enough to make HasItems true.
            if (mServItems > 0 || mNonInvItems > 0 || mInvItems > 0)
            {
                hasItems = true;
            }
            else
            {
                hasItems = false;
            }

            HasItems = hasItems;
        }

        public int ServiceItems
        {
            get
            {
                return mServItems;
            }
            set
            {
                mServItems = value;
                SetHasItemsFlag();
            }
        }

        public int NonInvItems
        {
            get
            {
                return mNonInvItems;
            }
            set
            {
                mNonInvItems = value;
                SetHasItemsFlag();
            }
        }

        public int InventoryItems
        {
            get
            {
                return mInvItems;
            }
            set
            {
                mInvItems = value;
                // Recomputes HasItems after every single count change.
                SetHasItemsFlag();
            }
        }

        public void setAccounts(int bankAccounts, int ccAccounts)
        {
            // Goes through the properties, so the flag is recomputed and notices are raised twice;
            // the final flag depends on both values.
            this.BankAccounts = bankAccounts;
            this.CCAccounts = ccAccounts;
        }

        private void SetHasContactsFlag()
        {
            bool hasContacts;

            // Any of the three contact counts above zero sets HasContacts.
            if (mCustomers > 0 || mVendors > 0 || mEmployees > 0)
            {
                hasContacts = true;
            }
            else
            {
                hasContacts = false;
            }
            this.HasContacts = hasContacts;
        }

        public void setItems(int serv, int nonInv, int inv)
        {
            // Like setContacts, writes the fields directly and recomputes HasItems once at the
            // end.
            mServItems = serv;
            mNonInvItems = nonInv;
            mInvItems = inv;
            SetHasItemsFlag();
        }

        public int Customers
        {
            get
            {
                return mCustomers;
            }
            set
            {
                mCustomers = value;
                // Each count change recomputes HasContacts.
                SetHasContactsFlag();
            }
        }

        public int Vendors
        {
            get
            {
                return mVendors;
            }
            set
            {
                mVendors = value;
                SetHasContactsFlag();
            }
        }

        public int Employees
        {
            get
            {
                return mEmployees;
            }
            set
            {
                mEmployees = value;
                SetHasContactsFlag();
            }
        }
        #endregion

        private void FinishedDataLoading()
        {
        }

        /// <summary>
        /// Object that gets bound to UI in SetUpTasks.xaml (i.e. DataContext)
        /// </summary>
        #region Public Properties
        public bool AllowMPaste
        {
            // The cancel and final continue paths of SetUpAccounts set this back to true.
            get { return _bAllowMPaste;  }
            set { _bAllowMPaste = value; }
        }

        public bool IsMPaste
        {
            get { return _bIsMPaste; }
            set { _bIsMPaste = value; }
        }

        /// <summary>
        /// Keeps track of any missing customer account info and is used to pass up to SetUpTasksWPFUserControl.
        /// </summary>
        public bool HasAccounts
        {
            get
            {
                return _hasAccounts;
            }
            set
            {
                // Raises notices on every set, even if the value is unchanged.
                _hasAccounts = value;
                NotifyPropertyChanged("HasAccounts");
                // The summary text is refreshed both ways, so it empties when the flag turns false.
                NotifyPropertyChanged("AccountInfoText");
            }
        }

        /// <summary>
        /// Keeps track of any missing customer account info and is used to pass up to SetUpTasksWPFUserControl.
        /// </summary>
        public bool HasItems
        {
            get
            {
                return _hasItems;
            }
            set
            {
                _hasItems = value;
                NotifyPropertyChanged("HasItems");
                // Like HasAccounts, ItemInfoText is refreshed both ways.
                NotifyPropertyChanged("ItemInfoText");
            }
        }

        public bool HasContacts
        {
            get
            {
                return _hasContacts;
            }
            set
            {
                _hasContacts = value;
                NotifyPropertyChanged("HasContacts");
                // ContactInfoText is refreshed both ways.
                NotifyPropertyChanged("ContactInfoText");
            }
        }

        public String ContactInfoText
        {
            get
            {
                // With HasContacts false the result is an empty string.
                String rtn = "";
                if (HasContacts)
                {
                    rtn = "You've added ";
                    if (Customers > 0)
                    {
                        // Example Customers=1, Vendors=1, Employees=1 gives "You've added 1
                        // customer , 1 supplier , and 1 employee ", with spaces before each comma
                        // and a trailing space.
                        rtn += Customers + " customer";
                        if (Customers > 1)
                            rtn += "s";
                        rtn += " ";
                    }
                    if (Vendors > 0)
                    {
                        if (Customers > 0)
                        {
                            rtn += ", ";
                            // "and" is added after the comma only when no employee part follows.
                            // For example, 2 customers and 1 vendor give "You've added 2 customers
                            // , and 1 supplier ".
                            if (Employees == 0)
                                rtn += "and ";
                        }
                        rtn += Vendors + " supplier";
                        if (Vendors > 1)
                            rtn += "s";
                        rtn += " ";
                    }
                    if (Employees > 0)
                    {
                        if (Vendors > 0 || Customers > 0)
                            rtn += ", and ";
                        rtn += Employees + " employee";
                        if (Employees > 1)
                            rtn += "s";
                        rtn += " ";
                    }
                }
                return rtn;
            }
        }

        public String ItemInfoText
        {
            get
            {
                // Empty unless HasItems is true.
                String rtn = "";
                if (HasItems)
                {
                    rtn = "You've added ";
                    if (ServiceItems > 0)
                    {
                        // Example ServiceItems=1, NonInvItems=0, InventoryItems=3 gives "You've
                        // added 1 service , and 3 stock parts", with no trailing space because the
                        // stock part adds none.
                        rtn += ServiceItems + " service";
                        if (ServiceItems > 1)
                            rtn += "s";
                        rtn += " ";
                    }


                    if (NonInvItems > 0)
                    {
                        if (ServiceItems > 0)
                        {
                            rtn += ", ";
                            // "and" is added here only when no stock part follows.
                            if (InventoryItems == 0)
                                rtn += "and ";
                        }
                        rtn += NonInvItems + " non-stock part";
                        if (NonInvItems > 1)
                            rtn += "s";
                        rtn += " ";
                    }
                    if (InventoryItems > 0)
                    {
                        if (NonInvItems > 0 || ServiceItems > 0)
                            rtn += ", and ";

                        rtn += InventoryItems + " stock part";
                        if (InventoryItems > 1)
                            rtn += "s";
                    }
                }
                return rtn;
            }
        }

        public String AccountInfoText
        {
            get
            {
                // Empty when HasAccounts is false.
                String rtn = "";
                // Bank accounts come first, then credit card accounts. Example: BankAccounts=1,
                // CCAccounts=2 gives "You've added 1 bank account and 2 credit card accounts".
                if (HasAccounts)
                {
                    rtn = "You've added ";
                    if (BankAccounts > 0)
                    {
                        rtn += BankAccounts + " bank account";
                        if (BankAccounts > 1)
                            rtn += "s";
                    }
                    if (CCAccounts > 0)
                    {
                        if (BankAccounts > 0)
                            rtn += " and ";
                        rtn += CCAccounts + " credit card account";
                        if (CCAccounts > 1)
                            rtn += "s";
                    }
                }
                return rtn;
            }
        }
        #endregion

        #region Output Event Raisers
        internal void RaiseLoadData()
        {
            // Subscribers run first and only when there is at least one; FinishedDataLoading is
            // called only in that case. SetUpAccounts calls this after saving accounts, before it
            // moves to the next page.
            if (this.SetupTasksLoadDataExecuted != null)
            {
                this.SetupTasksLoadDataExecuted(this, new RoutedEventArgs());
                this.FinishedDataLoading();
            }
        }

        internal void RaiseSetupPosition()
        {
            if (this.SetupInitPositionExecuted != null)
            {
                // Nothing happens when no handler is attached.
                this.SetupInitPositionExecuted(this, new RoutedEventArgs());
            }
        }

        internal void RaiseCommandExecuted(object item, CommandKind command)
        {
            if (this.SetUpTasksWPFCommandExecuted != null)
            {
                // The item argument, not this instance, is passed as the sender, and the command
                // kind travels in the event args.
                this.SetUpTasksWPFCommandExecuted(item, new ExecutedCommandEventArgs(command));
            }
        }
        #endregion

        #region Window Positioning

        public int StartX
        {
            get
            {
                return _startX;
            }
            set
            {
                // Plain storage with no change notice, like the other three position values.
                _startX = value;
            }
        }

        public int StartY
        {
            get
            {
                return _startY;
            }
            set
            {
                _startY = value;
            }
        }

        public int SWidth
        {
            get
            {
                return _swidth;
            }
            set
            {
                _swidth = value;
            }
        }

        public int SHeight
        {
            get
            {
                return _sheight;
            }
            set
            {
                _sheight = value;
            }
        }
        #endregion
    }
}
