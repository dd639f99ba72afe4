/*
 * Wraps contacts for XML serialization under a Contacts root, writing each one as a Contact
 * element through ImportedContacts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;

namespace SetUp.ViewModel
{
    [XmlRoot("Contacts")]
    public class ContactList
    {
        private ArrayList emailContacts;
        public ContactList()
        {
            emailContacts = new ArrayList();
        }
        public Int32 Size
        {
            get
            {
                return emailContacts.Count;
            }
        }
        [XmlElement("Contact")]
        public Contact[] ImportedContacts
        {
            get
            {
                // Reading ImportedContacts copies the list into a new array. Assigning to it
                // replaces all contacts, and a null assignment is ignored, leaving the list as it
                // was.
                Contact[] contactArray = new Contact[emailContacts.Count];
                emailContacts.CopyTo(contactArray);

                return contactArray;
            }
            set
            {
                if (value == null) return;
                emailContacts.Clear();
                foreach (Contact c in value)
                    emailContacts.Add(c);
            }
        }
    }
}
