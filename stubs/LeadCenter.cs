// Stand-in for the host program's Lead Center module (LeadCenter.Model, LeadCenter.Interfaces,
// LeadCenter.ViewModel), a part of the host that no registry serves. It holds only what the add-on
// calls: the lead a row of the import grid edits, the request that checks and imports leads (kept
// in memory, as the host's lead list), and the host view model's focus call, which is traced.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using LeadCenter.Interfaces;
using ManagedCommon.Utils.Tracing;

namespace LeadCenter.Model
{
    /// <summary>
    /// A lead as the import grid edits it. A row whose fields are all blank is not dirty; a dirty
    /// row without a lead name has errors and is not valid.
    /// </summary>
    public class ImportedLead : INotifyPropertyChanged, IDataErrorInfo
    {
        private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

        public event PropertyChangedEventHandler PropertyChanged;

        private string Get(string name)
        {
            string value;
            return _fields.TryGetValue(name, out value) ? value : string.Empty;
        }

        private void Set(string name, string value)
        {
            _fields[name] = value ?? string.Empty;
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
                handler(this, new PropertyChangedEventArgs("IsDirty"));
                handler(this, new PropertyChangedEventArgs("HasErrors"));
                handler(this, new PropertyChangedEventArgs("IsValid"));
            }
        }

        public string LeadName { get { return Get("LeadName"); } set { Set("LeadName", value); } }
        public string CompanyName { get { return Get("CompanyName"); } set { Set("CompanyName", value); } }
        public string MainPhone { get { return Get("MainPhone"); } set { Set("MainPhone", value); } }
        public string WorkPhone { get { return Get("WorkPhone"); } set { Set("WorkPhone", value); } }
        public string WorkFax { get { return Get("WorkFax"); } set { Set("WorkFax", value); } }
        public string ContactFirstName { get { return Get("ContactFirstName"); } set { Set("ContactFirstName", value); } }
        public string ContactLastName { get { return Get("ContactLastName"); } set { Set("ContactLastName", value); } }
        public string ContactSalutation { get { return Get("ContactSalutation"); } set { Set("ContactSalutation", value); } }
        public string ContactJobTitle { get { return Get("ContactJobTitle"); } set { Set("ContactJobTitle", value); } }
        public string ContactMainEmail { get { return Get("ContactMainEmail"); } set { Set("ContactMainEmail", value); } }
        public string ContactMobilePhone { get { return Get("ContactMobilePhone"); } set { Set("ContactMobilePhone", value); } }
        public string ContactWorkPhone { get { return Get("ContactWorkPhone"); } set { Set("ContactWorkPhone", value); } }
        public string City { get { return Get("City"); } set { Set("City", value); } }
        public string Address { get { return Get("Address"); } set { Set("Address", value); } }
        public string Website { get { return Get("Website"); } set { Set("Website", value); } }

        /// <summary>Some field holds text.</summary>
        public bool IsDirty
        {
            get
            {
                foreach (string value in _fields.Values)
                {
                    if (!string.IsNullOrWhiteSpace(value))
                        return true;
                }
                return false;
            }
        }

        public bool HasErrors
        {
            get { return IsDirty && string.IsNullOrWhiteSpace(LeadName); }
        }

        public bool IsValid
        {
            get { return !HasErrors; }
        }

        public string Error
        {
            get { return this["LeadName"]; }
        }

        public string this[string columnName]
        {
            get { return columnName == "LeadName" && HasErrors ? "Lead name is required" : null; }
        }
    }

    public static class LeadCenterFactory
    {
        private static readonly LeadRequest _request = new LeadRequest();

        /// <summary>Every request works on the one lead list of the host.</summary>
        public static ILeadRequest GetLeadRequest()
        {
            return _request;
        }

        private class LeadRequest : ILeadRequest
        {
            private readonly HashSet<string> _leadNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            public bool IsLeadExistsByName(string leadName)
            {
                lock (_leadNames)
                {
                    return leadName != null && _leadNames.Contains(leadName);
                }
            }

            public void ImportLeads(ObservableCollection<ImportedLead> leads)
            {
                lock (_leadNames)
                {
                    foreach (ImportedLead lead in leads)
                    {
                        if (lead != null && lead.IsDirty && lead.IsValid)
                        {
                            _leadNames.Add(lead.LeadName);
                            TraceMessage.Info("LeadCenter: imported lead " + lead.LeadName);
                        }
                    }
                }
            }

            public void LaunchHelpForImportLeads()
            {
                TraceMessage.Info("LeadCenter: help for importing leads requested");
            }
        }
    }
}

namespace LeadCenter.Interfaces
{
    public interface ILeadRequest
    {
        bool IsLeadExistsByName(string leadName);
        void ImportLeads(ObservableCollection<LeadCenter.Model.ImportedLead> leads);
        void LaunchHelpForImportLeads();
    }
}

namespace LeadCenter.ViewModel
{
    public enum LeadOperation
    {
        Added,
        Updated,
        Deleted
    }

    /// <summary>The host's view of one lead; the add-on reads its model.</summary>
    public class LeadItemViewModel
    {
        public LeadCenter.Model.ImportedLead Model { get; set; }
    }

    public class LeadInformationArgs : EventArgs
    {
        public LeadOperation LeadOperation { get; set; }
        public LeadItemViewModel LeadItem { get; set; }
    }

    /// <summary>The host's Lead Center view model: here it only records the focus request.</summary>
    public class LeadCenterViewModel
    {
        private static readonly LeadCenterViewModel _instance = new LeadCenterViewModel();

        public static LeadCenterViewModel Instance
        {
            get { return _instance; }
        }

        public void RaiseSetFocusOnParent()
        {
            TraceMessage.Info("LeadCenter: focus back to the Lead Center");
        }
    }
}
