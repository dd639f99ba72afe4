/*
 * Import-leads screen state kept as one shared instance. It holds the leads being imported, two
 * lists of leads set aside during duplicate checks, a lead count that drives a summary text, and
 * the window's start position and size. resolveLeadsDuplicates is the core step: it groups the
 * current Leads by name, then moves repeated, erroneous or already-existing leads out of Leads
 * into DuplicateLeadsFromSource or DuplicateLeadsFromQB. It relies on the lead request that
 * RaiseLoadData fetches from LeadCenterFactory. setLeads and LeadEntities set HasLeads, which
 * refreshes ContactInfoText, and the Raise methods fire events for the view or ask the lead
 * request for help.
 */
using System;
using System.Collections.Generic ;
using System.Linq;
using System.Collections.ObjectModel ;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows;

using SetUp.Commands;
using LeadCenter.Model;
using LeadCenter.Interfaces;
using LeadCenter.ViewModel;

namespace SetUp.ViewModel
{
    /// <summary>
    /// Singleton: the private constructor means every caller goes through Instance.
    /// </summary>
    public class ImportLeadsWPFViewModel : BaseItem
    {
        private const string kHapId = "HAP_RPT_FIND";

        /// <summary>
        /// Shared instance; null until Instance is first read, and null again after Cleanup.
        /// </summary>
        private static ImportLeadsWPFViewModel _ViewModel;
        private bool _needToLaunchQBPad;

        private string _QBContactXML;
        private string _qbItemsXML;

        /// <summary>
        /// Public field that doContactNameValidation also reads and writes, so both routes see the
        /// same value.
        /// </summary>
        public bool _doContactNameValidation = true;
        private bool _bAllowMPaste = true;
        private bool _bIsMPaste = false;

        public static ImportLeadsWPFViewModel Instance
        {
            get
            {
                // Created lazily on first read; after Cleanup the next read builds a new instance
                // with empty lead collections and the default window geometry from the
                // constructor.
                if ( _ViewModel == null )
                {
                    _ViewModel = new ImportLeadsWPFViewModel() ;
                }
                return _ViewModel ;
            }
        }

        /// <summary>
        /// Leaves in Leads only leads that are unique by name, have no errors, are not found by
        /// name through the lead request and are dirty. Example: Leads holds A, A and B, and B
        /// already exists. Both A entries leave Leads, going to DuplicateLeadsFromSource if dirty,
        /// and B moves to DuplicateLeadsFromQB. Any exception is traced and swallowed, so the
        /// collections may be left part-way through.
        /// </summary>
        public void resolveLeadsDuplicates()
        {
            try
            {
                //Cleans List for fresh Duplicate validation runs
                DuplicateLeadsFromSource.Clear();
                DuplicateLeadsFromQB.Clear();
                NameListOfLeadsDictionary.Clear();
                // Must run before the loop below, which calls IsLeadExistsByName on the lead
                // request this fetches.
                RaiseLoadData();

                if (Leads.Count > 0)
                {
                    ContactList cl = new ContactList();

                    //Gets all lead customers check di if duplicate check with lead count if same go with it 
                    ObservableCollection<ImportedLead> importedLead = Leads;
                    ObservableCollection<ImportedLead> duplicatesFromSrc = DuplicateLeadsFromSource;
                    ObservableCollection<ImportedLead> duplicatesFromQB = DuplicateLeadsFromQB;

                    // The loops walk a snapshot array because Leads itself is changed by Remove
                    // inside the second loop.
                    IEnumerable<ImportedLead> importedLeads = importedLead.ToArray();
                    foreach (ImportedLead a in importedLeads)
                    {
                        // Null entries are left out of the name index.
                        if (a == null) continue;

                        if (NameListOfLeadsDictionary.ContainsKey(a.LeadName))
                        {
                            NameListOfLeadsDictionary[a.LeadName].Add(a);
                        }
                        else
                        {
                            NameListOfLeadsDictionary.Add(a.LeadName, new List<ImportedLead> { a });
                        }
                    }

                    // Checks run in order, and the first match decides: name repeated within the
                    // import, then validation errors, then an existing lead with the same name,
                    // then unchanged leads.
                    foreach (ImportedLead importedLead1 in importedLeads)
                    {
                        //resolves duplicates and add to qb collection

                        if (NameListOfLeadsDictionary.ContainsKey(importedLead1.LeadName) && NameListOfLeadsDictionary[importedLead1.LeadName].Count > 1)
                        {
                            // A repeated name is handled as a whole group on its first member.
                            // Later members reach this branch again, where the Contains check
                            // stops double adds and removing an already-removed lead does nothing.
                            ImportedLead[] sourcelead = NameListOfLeadsDictionary[importedLead1.LeadName].ToArray();
                            foreach (ImportedLead p in sourcelead)
                            {
                                // Members of a repeated group that are not dirty are dropped from
                                // Leads without being recorded anywhere.
                                if (!duplicatesFromSrc.Contains(p) && p.IsDirty)
                                {
                                    duplicatesFromSrc.Add(p);
                                }
                                importedLead.Remove(p);
                            }
                        }
                        else if (importedLead1.HasErrors)
                        {
                            duplicatesFromSrc.Add(importedLead1);
                            importedLead.Remove(importedLead1);
                        }
                        else if(leadRequest.IsLeadExistsByName(importedLead1.LeadName))
                        {
                            // The name is already known to the lead request, so the lead is parked
                            // for the user instead of staying in the import list.
                            duplicatesFromQB.Add(importedLead1);
                            importedLead.Remove(importedLead1);
                        }
                        else if (!importedLead1.IsDirty)
                            importedLead.Remove(importedLead1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced; callers get no exception or result.
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error while resolving duplicates on Import Lead" + ex);
            }
        }

        private System.Collections.Generic.List<string> _QBLeadsList = new List<string>();
        private ObservableCollection<ImportedLead> _Leads = new ObservableCollection<ImportedLead>();
        private ObservableCollection<ImportedLead> _DuplicateLeadsFromSource = new ObservableCollection<ImportedLead>();
        private ObservableCollection<ImportedLead> _DuplicateLeadsFromQB = new ObservableCollection<ImportedLead>();
        private Dictionary<String, List<ImportedLead>> _NameListOfLeadsDictionary = new Dictionary<String, List<ImportedLead>>();

        /// <summary>
        /// Default window start at 120,120 with size 960 by 600, read back through StartX, StartY,
        /// SWidth and SHeight.
        /// </summary>
        private ImportLeadsWPFViewModel()
        {
            _startX = 120;
            _startY = 120;
            _swidth = 960;
            _sheight = 600;
        }
        /// <summary>
        /// Drops the shared instance so the next Instance read starts over; handlers attached to
        /// the old instance's events stay with the old object.
        /// </summary>
        public static void Cleanup()
        {
            // Clear the view model
            _ViewModel = null ;
        }

        public string getHapID()
        {
            return kHapId;
        }

        public Dictionary<String, List<ImportedLead>> NameListOfLeadsDictionary
        {
          get { return _NameListOfLeadsDictionary; }
        }
        public ObservableCollection<ImportedLead> DuplicateLeadsFromQB
        {
            get 
            { 
                return _DuplicateLeadsFromQB; 
            }
            set
            {
                _DuplicateLeadsFromQB = value;
                NotifyPropertyChanged("DuplicateLeadsFromQB");
            }
        }
        public ObservableCollection<ImportedLead> DuplicateLeadsFromSource
        {
            get 
            { 
                return _DuplicateLeadsFromSource; 
            }
            set
            {
                _DuplicateLeadsFromSource = value;
                NotifyPropertyChanged("DuplicateLeadsFromSource");
            }
        }

        /// <summary>
        /// Computed on each read from both set-aside lists; no change notification is raised for
        /// it.
        /// </summary>
        public int TotalUnresolvedLeads
        {
            get { return DuplicateLeadsFromQB.Count + DuplicateLeadsFromSource.Count; }
        }
        public ObservableCollection<ImportedLead> Leads
        {
            get 
            { 
                return _Leads; 
            }
            set
            {
                // Assigning the same collection again raises no notification.
                if (_Leads == value) return;
                _Leads = value;
                NotifyPropertyChanged("Leads");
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

        public List<string> QBLeadsList
        {
            get
            {
                return _QBLeadsList;
            }            
        }

        private int mCustomers ; // QuickBooks Customers
        private int mLeadEntities ; // Import Lead Entities
        private bool _hasLeads ;

        private int _startX;
        private int _startY;
        private int _swidth;
        private int _sheight;

        /// <summary>
        /// Same effect as setting LeadEntities: stores the count and recomputes HasLeads.
        /// </summary>
        public void setLeads(int 
            leadEntities)
        {
            mLeadEntities = leadEntities;
            SetHasLeadsFlag();
        }

        /// <summary>
        /// HasLeads is true only for a positive count; zero or a negative count gives false, and
        /// the setter notifies in both cases.
        /// </summary>
        private void SetHasLeadsFlag()
        {
            if (mLeadEntities > 0)
            {
                HasLeads = true;
                return;
            }
            HasLeads = false;
        }

        public int LeadEntities
        {
            get { return mLeadEntities; }
            set
            {
                mLeadEntities = value;
                SetHasLeadsFlag();
            }
        }

        private void FinishedDataLoading()
        {

        }

        public event System.EventHandler<ExecutedCommandEventArgs> SetUpTasksWPFCommandExecuted ;
        public event RoutedEventHandler SetupTasksLoadDataExecuted;

        /// <summary>
        /// Position Setup window to Start Location
        /// </summary>
        public event RoutedEventHandler SetupInitPositionExecuted;

        ILeadRequest leadRequest;
        /// <summary>
        /// Fetches a fresh lead request from the factory into leadRequest; resolveLeadsDuplicates
        /// calls this before it uses the field.
        /// </summary>
        internal void RaiseLoadData()
        {
            leadRequest = LeadCenterFactory.GetLeadRequest();
        }

        /// <summary>
        /// Keeps QBLeadsList in step with lead changes. Added or updated names are appended once
        /// and deleted names are removed; other operations leave the list unchanged.
        /// </summary>
        private void leadActionEvents_LeadChanged(object sender, LeadInformationArgs e)
        {
            if (e.LeadOperation == LeadOperation.Added || e.LeadOperation == LeadOperation.Updated)
            {
                if (!(_QBLeadsList.Contains(e.LeadItem.Model.LeadName)))
                {
                    _QBLeadsList.Add(e.LeadItem.Model.LeadName);
                }
            }
            if (e.LeadOperation == LeadOperation.Deleted)
            {
                if (_QBLeadsList.Contains(e.LeadItem.Model.LeadName))
                {
                    _QBLeadsList.Remove(e.LeadItem.Model.LeadName);
                }
            }
        }

        public bool AllowMPaste
        {
            get { return _bAllowMPaste; }
            set { _bAllowMPaste = value; }
        }
        public bool IsMPaste { 
            get { return _bIsMPaste; }
            set { _bIsMPaste = value; }
        }

        public bool HasLeads
        {
            get
            {
                return _hasLeads ;
            }
            // ContactInfoText is refreshed both ways, so it empties when the flag turns false.
            set
            {
                _hasLeads = value ;
                NotifyPropertyChanged("HasLeads") ;
                NotifyPropertyChanged( "ContactInfoText") ;
            }
        }

        /// <summary>
        /// Builds the summary from LeadEntities: a count of 1 gives "You've added 1 lead ", 3 gives
        /// "You've added 3 leads ", and the result is empty when HasLeads is false. If HasLeads is
        /// set true directly while the count is zero, only "You've added " is returned.
        /// </summary>
        public string ContactInfoText
        {
            get
            {
                string strInfo = "" ;

                if ( !HasLeads )
                {
                    return strInfo;
                }

                strInfo = "You've added " ;

                if ( LeadEntities > 0 )
                {
                    strInfo += LeadEntities + " lead";
                    if ( LeadEntities > 1 )
                    {
                        strInfo += "s";
                    }
                    strInfo += " ";
                }

                return strInfo ;
            }
        }

        internal void RaiseSetupPosition()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot make the call hit null.
            RoutedEventHandler setupInitHandler = SetupInitPositionExecuted;
            if (setupInitHandler != null)
                setupInitHandler(this, new RoutedEventArgs());
        }
        /// <summary>
        /// Raises SetUpTasksWPFCommandExecuted with item as the sender and the command wrapped in
        /// the event arguments.
        /// </summary>
        internal void RaiseCommandExecuted( Object item, CommandKind command )
        {
            System.EventHandler<ExecutedCommandEventArgs> handler =
                SetUpTasksWPFCommandExecuted ;

            if ( handler != null)
            {
                handler(item, new ExecutedCommandEventArgs(command));
            }
        }

        /// <summary>
        /// StartX, StartY, SWidth and SHeight are plain storage with no change notification.
        /// </summary>
        public int StartX
        {
            get
            {
                return _startX;
            }
            set
            {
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

        /// <summary>
        /// Uses its own lead request from the factory, leaving the leadRequest field untouched.
        /// </summary>
        internal void RaiseHelpQBCommand()
        {
            ILeadRequest leadRequest = LeadCenterFactory.GetLeadRequest();
            leadRequest.LaunchHelpForImportLeads();
        }
    }
}
