/*
 * Holds accounts for XML serialization under a QBAccountsAdd root, writing each account as a
 * QBAccount element through the AllAccounts array property.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;

namespace SetUp.ViewModel
{
    [XmlRoot("QBAccountsAdd")]
    public class AccountList
    {
        private ArrayList _allAccounts;
        public AccountList()
        {
            _allAccounts = new ArrayList();
        }

        public Int32 Size
        {
            get
            {
                return _allAccounts.Count;
            }
        }

        [XmlElement("QBAccount")]
        public Account[] AllAccounts
        {
            get
            {
                // The getter returns a new array each time, so changing it leaves the list
                // untouched; the setter replaces the whole contents and ignores null.
                Account[] accountsArray = new Account[_allAccounts.Count];
                _allAccounts.CopyTo(accountsArray);
                return accountsArray;
            }
            set
            {
                if (value == null) return;
                _allAccounts.Clear();
                foreach (Account a in value)
                {
                    _allAccounts.Add(a);
                }
            }
        }
    }
}
