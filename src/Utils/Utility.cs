/*
 * Tells whether a proposed account name is free to use. It compares the name, ignoring case under
 * the current culture, with two sources: the existing account names held as XML in the view model,
 * and the names of the accounts already queued in the view model's Accounts. It returns false at
 * the first match and true otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

using SetUp.ViewModel;

namespace SetUp.Utils
{
    class Utility
    {

        public static bool IsValidAccntName(String acctName)
        {
            // The empty string skips both checks and returns true; a null name also passes this
            // test and reaches the loops below.
            if (acctName != "")
            {
                // check the account list in QB
                String accnts = SetUpTasksWPFViewModel.Instance.accntNameXML;
                DataSet ds = new DataSet();
                // Create a reader that points at the XML.

                TextReader txtReader = new StringReader(accnts);
                XmlReader xmlReader = XmlReader.Create(txtReader);
                // XmlReadMode.Auto infers the schema, so repeated QBAccountName elements become a
                // table of that name.
                ds.ReadXml(xmlReader, XmlReadMode.Auto);

                // If the XML has no such table, the check against existing names is skipped.
                DataTable t = ds.Tables["QBAccountName"];
                if (t != null)
                {
                    for (int i = 0; i < t.Rows.Count; i++)
                    {
                        // Only the first column of each row is read as the account name.
                        String account = t.Rows[i][0].ToString();
                        // Case-insensitive, so "cash" matches an existing "Cash" and returns
                        // false.
                        if (string.Equals(account, acctName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            return false;
                        }
                    }
                }

                // check the list of accounts to be added
                IEnumerable<Account> accounts = SetUpTasksWPFViewModel.Instance.Accounts;
                foreach (Account account in accounts)
                {
                    var accId = account.AccntName;
                    // Queued accounts with no name yet are skipped.
                    if (accId == null)
                    {
                        continue;
                    }
                    if (string.Equals(accId, acctName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return false;
                    }
                }

            }
            return true;
        }

    }
}
