/*
 * An account row that is edited in a grid and written to XML attributes. Its typed properties,
 * OpenBal and OpenBalDate, fill string fields that are exposed as XML attributes. The setters of
 * those attribute properties set only the strings, so the typed values are not rebuilt from them.
 * The AccntName setter checks new names through the view model, records bad cells and rejects a
 * name by throwing ArgumentException. Every setter raises a change notification through
 * NotifyPropertyChanged.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace SetUp.ViewModel
{
    public class Account : BaseItem
    {
        private String _accntNumber;
        private String _accntname;
        /// <summary>
        /// Upper limit for an opening balance; larger values mark IsValidOpenBalance false.
        /// </summary>
        private const double sMaxOpenBalance = 9999999999999.99;
        String _dayxml;
        String _monxml;
        String _yearxml;
        String _openBalStr;

        /// <summary>
        /// The typed value is not written to XML; the XmlIgnore on OpenBal keeps it out, and
        /// OpeningBalanceStr carries the text instead.
        /// </summary>
        [NonSerialized]
        private Nullable<double> _openBal;

        [NonSerialized]
        private Nullable<DateTime> _openBalDate;
        private readonly Regex accntBalEx = new Regex(@"^([-]|[0-9])[0-9]*\.?[0-9]?[0-9]?$");
        /// <summary>
        /// Starts true, so an account never given a balance counts as valid.
        /// </summary>
        private bool _isValidOpenBalance = true;

        public Account()
            : base()
        { }

        [XmlAttribute("AccountName")]
        public String AccntName
        {
            get
            {
                return _accntname;
            }

            set
            {
                if (value != null && value != String.Empty)
                {
                    // Validation runs only while a grid exists and the name actually changes;
                    // setting the same name again would otherwise match its own entry in Accounts.
                    if ((SetUpTasksWPFViewModel.Instance.AccntDataGrid != null) && (value != _accntname))
                    {
                        Boolean isValidName = true;
                        // During a multi-paste, the duplicate lookup is skipped and the name
                        // counts as valid.
                        if (!SetUpTasksWPFViewModel.Instance.IsMPaste)
                        {
                            isValidName = Utils.Utility.IsValidAccntName(value);
                        }
                        // Copies the result to AllowMPaste, so a rejected name sets it to false.
                        SetUpTasksWPFViewModel.Instance.AllowMPaste = isValidName;
                        if (!isValidName)
                        {
                            SetUpTasksWPFViewModel.Instance.AddBadAccountCell(SetUpTasksWPFViewModel.Instance.PreviousAccountCellRowIndex);
                            String msg = Resources.Resource.errMsgAccntNameExistsInQB;
                            System.Windows.MessageBox.Show(msg);
                            // A rejected name is still stored and announced as typed, without the
                            // colon stripping or length cap, before the exception is thrown.
                            _accntname = value;
                            NotifyPropertyChanged("AccntName");
                            throw new ArgumentException("Please correct Account Name");
                        }
                        else
                            SetUpTasksWPFViewModel.Instance.RemoveCellFromBadAccountCellList(SetUpTasksWPFViewModel.Instance.PreviousAccountCellRowIndex);
                    }
                    // Colons are removed and the name is cut to 31 characters, so "Bank:Checking"
                    // becomes "BankChecking"; the duplicate check above ran on the raw value.
                    var newValue = value.Replace(":", "");
                    if (newValue.Length > 31)
                    {
                        newValue = newValue.Substring(0, 31);
                    }
                    _accntname = newValue;
                    NotifyPropertyChanged("AccntName");
                }
                else if (!SetUpTasksWPFViewModel.Instance.IsMPaste)
                {
                    // An empty or null name is stored and then rejected outside a multi-paste;
                    // during a multi-paste the old name stays and nothing is thrown.
                    _accntname = value;
                    NotifyPropertyChanged("AccntName");
                    throw new ArgumentException("Account Name is required");
                }
            }
        }

        [XmlAttribute("AccountNo")]
        public String AccntNumber
        {
            get
            {
                return _accntNumber;
            }
            set
            {
                _accntNumber = value;
                // Null is allowed; longer numbers are cut to their first 25 characters.
                if (_accntNumber != null && _accntNumber.Length > 25)
                {
                    _accntNumber = _accntNumber.Substring(0, 25);
                }
                NotifyPropertyChanged("AccntNumber");

            }
        }

        [XmlIgnore]
        public Nullable<double> OpenBal
        {
            get
            {
                return _openBal;
            }
            set
            {
                _openBal = value;
                // Clearing the balance clears its XML text as well.
                if (!value.HasValue)
                {
                    _openBalStr = "";
                }
                else
                {

                    double check = (double)_openBal;
                    // For example, 10000000000000 exceeds the limit and is flagged invalid; there
                    // is no lower bound for negative values.
                    if (check > sMaxOpenBalance)
                    {
                        IsValidOpenBalance = false;
                    }
                    else
                    {
                        IsValidOpenBalance = true;
                    }

                    if (IsValidOpenBalance)
                    {
                        // Convert.ToString uses the current culture, so the decimal separator in
                        // the XML text follows it.
                        _openBalStr = Convert.ToString(check);
                    }
                    else
                    {
                        // An over-limit balance is written as "0", while _openBal still holds the
                        // large value.
                        _openBalStr = "0";
                    }
                }
                NotifyPropertyChanged("OpenBal");
            }
        }

        // for xml serialization only.
        [XmlAttribute("AccountOpenBal")]
        public String OpeningBalanceStr
        {
            get
            {
                return _openBalStr;
            }
            set
            {
                // Sets only the text; OpenBal is not updated, so it stays null after the text is
                // read back from XML.
                _openBalStr = value;
            }
        }

        [XmlIgnore]
        public Nullable<DateTime> OpenBalDate
        {
            get
            {
                return _openBalDate;
            }
            set
            {
                _openBalDate = value;
                if (value.HasValue)
                {
                    // The date is split into separate parts without zero padding, so day 5 becomes
                    // "5" and not "05".
                    DateTime dt = (DateTime)_openBalDate;
                    _dayxml = Convert.ToString(dt.Day);
                    _monxml = Convert.ToString(dt.Month);
                    _yearxml = Convert.ToString(dt.Year);
                }
                else
                {
                    // Clearing the date empties all three XML parts together.
                    _dayxml = "";
                    _monxml = "";
                    _yearxml = "";
                }
                NotifyPropertyChanged("OpenBalDate");
            }
        }

        // for xml serialization only.
        [XmlAttribute("AccountOpenDay")]
        public String DayXML
        {
            get
            {
                return _dayxml;

            }
            set
            {
                // Sets only the day text; OpenBalDate is not rebuilt from it.
                _dayxml = value;
            }
        }

        // for xml serialization only.
        [XmlAttribute("AccountOpenMon")]
        public String MonXML
        {
            get
            {
                return _monxml;

            }
            set
            {
                _monxml = value;
            }
        }

        // for xml serialization only.
        [XmlAttribute("AccountOpenYear")]
        public String year
        {
            get
            {
                return _yearxml;

            }
            set
            {
                _yearxml = value;
            }
        }

        public bool IsValidOpenBalance
        {
            get
            {
                return _isValidOpenBalance;
            }
            set
            {
                // Raises a change notification even when the value is unchanged, since OpenBal
                // sets it on every non-null assignment.
                _isValidOpenBalance = value;
                NotifyPropertyChanged("IsValidOpenBalance");
            }
        }

    }
}
