/*
 * Holds one imported contact as a bindable record that XmlSerializer writes as attributes. Most
 * setters store the value, re-run validateMe and raise a change notification. validateMe sets
 * HasErrors when the name is empty but other details are filled in. The flags IsCustomer,
 * IsVendor, IsEmployee and NoneType clear one another when set true and write the matching
 * ContactType text. The opening balance is checked against a cap and written out through
 * OpeningBalanceValue, and its date through the day, month and year attributes, while Index reads
 * two static counters shared by every instance.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace SetUp.ViewModel
{
	public class Contact : BaseItem
    {
		#region Data Members

        [NonSerialized]
        private bool _nonetype = true;
        /// <summary>
        /// Upper bound for OpeningBalance: a larger value marks the balance invalid, and
        /// OpeningBalanceValue then reports 0.
        /// </summary>
        const Double sMaxOpenBalance = 9999999999999.99;
		[NonSerialized]
		private bool _iscustomer;
		[NonSerialized]
		private bool _isvendor;
		[NonSerialized]
		private bool _isemployee;
		/// <summary>
		/// _index and count are static, so every Contact reads and advances the same pair through
		/// Index until ResetIndexCount restores 0 and 1.
		/// </summary>
		[NonSerialized]
		private static int _index = 0;
		[NonSerialized]
		private static int count = 1;
		private string _name;
		private string _oldName;
		private string _companyName;
		private string _firstName;
		private string _lastName;
		private string _email;
		private string _phone;
		private string _altphone;
		private string _fax;
		private string _address;
		private string _citystzip;
		private string _contactname;
        /// <summary>
        /// _contactType, _state, _zip and _country start as text rather than null; validateMe
        /// treats "" and null alike.
        /// </summary>
        private string _contactType = "NoneType";
        private string _state = "";
        private string _zip = "";
        private string _country = "";
		private string _source;
		private bool _hasErrors;
		private string _street;
		private string _city;

		//Helper
		void validateMe()
		{
			// A named contact never has errors. An unnamed one has errors only when at least one
			// listed field is non-empty. AltPhone, Fax, Country and ContactType are not checked,
			// so setting only those leaves HasErrors false, and a wholly blank contact also
			// passes.
			if (String.IsNullOrEmpty(_name))
			{
				if (!(String.IsNullOrEmpty(_companyName) &&
						String.IsNullOrEmpty(_firstName) &&
						String.IsNullOrEmpty(_email) &&
						String.IsNullOrEmpty(_phone) &&
						String.IsNullOrEmpty(_address) &&
						String.IsNullOrEmpty(_city) &&
						String.IsNullOrEmpty(_citystzip) &&
						String.IsNullOrEmpty(_contactname) &&
						String.IsNullOrEmpty(_lastName) &&
						String.IsNullOrEmpty(_state) &&
						String.IsNullOrEmpty(_street) &&
                        String.IsNullOrEmpty(_zip)))
				{
					HasErrors = true;
				}
				else
				{
					HasErrors = false;
				}
			}
			else
			{
				HasErrors = false;
			}
		}

		private double? _openingBalance = 0;
		[NonSerialized]
		private DateTime _openBalDate = DateTime.Today;
		private bool _isValidOpenBalance = true;
		#endregion

		#region Public Properties

		#region Name
		[XmlAttribute("name")]
		public string Name
		{
			set
			{
				// _oldName takes the previous stored value on every set, even when the new value
				// is equal. The comparison is against the cleaned stored name, so setting "A:B"
				// when "AB" is stored still goes through the cleaning branch.
				_oldName = _name;
				if (value != _name)
				{
                    if (value != null && value != string.Empty)
                    {
                        string str = value;
                        // Colons are removed from non-empty names. A name longer than 41
                        // characters is then cut to 41.
                        string appended = str.Replace(":", "");
                        _name = appended;
						// A non-empty name sets AllowMPaste on the shared view model and clears
						// HasErrors directly instead of calling validateMe.
						SetUpTasksWPFViewModel.Instance.AllowMPaste = true;
						HasErrors = false;
                    }
                    else
                    {
                        // Null or empty is stored as given, so validateMe decides HasErrors from
                        // the other fields.
                        _name = value;
						validateMe();
                    }
                    if (_name != null && _name.Length > 41)
                    {
                        _name = _name.Substring(0, 41);
                    }
				}
				else _name = value;

				NotifyPropertyChanged("Name");
			}
			get
			{
				return _name;
			}
		}
		public string OldName
		{
			get
			{
				return _oldName;
			}
		}
		public bool HasErrors
		{
			set
			{
				_hasErrors = value;
				NotifyPropertyChanged("HasErrors");
			}
			get
			{
				return _hasErrors;
			}
		}
		#endregion
		#region Company
		[XmlAttribute("companyname")]
		public string CompanyName
		{
			set
			{
				_companyName = value;
				validateMe();
				NotifyPropertyChanged("CompanyName");
			}
			get
			{
				return _companyName;
			}
		}
		#endregion
		#region FirstName
		[XmlAttribute("firstname")]
		public string FirstName
		{
			set
			{
				_firstName = value;
				validateMe();
				NotifyPropertyChanged("FirstName");
			}
			get
			{
				return _firstName;
			}
		}
		#endregion
		#region LastName
		[XmlAttribute("lastname")]
		public string LastName
		{
			set
			{
				_lastName = value;
				validateMe();
				NotifyPropertyChanged("LastName");
			}
			get
			{
				return _lastName;
			}
		}
		#endregion
		#region Email
		[XmlAttribute("email")]
		public string Email
		{
			set
			{
				_email = value;
				validateMe();
				NotifyPropertyChanged("Email");
			}
			get
			{
				return _email;
			}

		}
		#endregion
		#region Phone
		[XmlAttribute("phone")]
		public string Phone
		{
			set
			{
				_phone = value;
				validateMe();
				NotifyPropertyChanged("Phone");
			}
			get
			{
				return _phone;
			}
		}
		#endregion
		#region AltPhone
		[XmlAttribute("altphone")]
		public string AltPhone
		{
			set
			{
				_altphone = value;
				validateMe();
				NotifyPropertyChanged("AltPhone");
			}
			get
			{
				return _altphone;
			}
		}
		#endregion
		#region Fax
		[XmlAttribute("fax")]
		public string Fax
		{
			set
			{
				_fax = value;
				validateMe();
				NotifyPropertyChanged("Fax");
			}
			get
			{
				return _fax;
			}
		}
		#endregion
		#region Address
		[XmlAttribute("address")]
		public string Address
		{
			set
			{
				_address = value;
				validateMe();
				NotifyPropertyChanged("Address");
			}
			get
			{
				// An empty address falls back to Street, and the fallback is stored. Once filled,
				// it no longer follows later Street changes.
				if (String.IsNullOrEmpty(_address))
                {
                    _address = this.Street;
                }
                return _address;
			}
		}
		#endregion
        #region CityStZip
		[XmlAttribute("citystatezip")]
        public string CityStZip
        {
            set
            {
                _citystzip = value;
				validateMe();
                NotifyPropertyChanged("CityStZip");
            }
			get
			{
                if (String.IsNullOrEmpty(_citystzip))
                {
                    // Built only when City, State or Zip has text, and then cached. Missing parts
                    // stay as empty slots, e.g. City "Springfield" with State and Zip empty gives
                    // "Springfield, , ".
                    if (!String.IsNullOrEmpty(this.City) || !String.IsNullOrEmpty(this.State) || !String.IsNullOrEmpty(this.Zip))
                        _citystzip = this.City + ", " + this.State + ", " + this.Zip;
                }
                return _citystzip;
			}
		}
		#endregion
		#region Street
		[XmlAttribute("street")]
		public string Street
		{
			set
			{
				_street = value;
				validateMe();
				NotifyPropertyChanged("Street");
			}
			get
			{
				return _street;
			}
		}
		#endregion
		#region City
		[XmlAttribute("city")]
		public string City
		{
			set
			{
				_city = value;
				validateMe();
				NotifyPropertyChanged("City");
			}
			get
			{
				return _city;
			}
		}
		#endregion
		#region State
		[XmlAttribute("state")]
		public string State
		{
			set
			{
				_state = value;
				validateMe();
				NotifyPropertyChanged("State");
			}
			get
			{
				return _state;
			}
		}
		#endregion
		#region Zip
		[XmlAttribute("zip")]
		public string Zip
		{
			set
			{
				_zip = value;
				validateMe();
				NotifyPropertyChanged("Zip");
			}
			get
			{
				return _zip;
			}
		}
		#endregion
		#region Country
		[XmlAttribute("country")]
		public string Country
		{
			set
			{
				_country = value;
				validateMe();
				NotifyPropertyChanged("Country");
			}
			get
			{
				return _country;
			}
		}
		#endregion
		#region ContactName
		[XmlAttribute("contactname")]
		public string ContactName
		{
			set
			{
				_contactname = value;
				validateMe();
				NotifyPropertyChanged("ContactName");
			}
			get
			{
				return _contactname;
			}
		}
		#endregion
		#region OpeningBalance
		[XmlAttribute("openingBalance")]
		public double OpeningBalanceValue
		{
			set
			{
				this.OpeningBalance = value;
			}
			get
			{
				// This is the serialized form of the balance, and null or an over-cap balance
				// becomes 0. For example, 10000000000000 exceeds sMaxOpenBalance, so
				// IsValidOpenBalance is false and 0 is written.
				if (this.OpeningBalance == null || IsValidOpenBalance == false)
				{
					return 0F;
				}
				else
				{
					return (double)this.OpeningBalance;
				}

			}
		}


		[XmlIgnore]
		public double? OpeningBalance
		{
			set
			{
				// Only a non-null value rechecks the cap. Setting null stores null but leaves
				// IsValidOpenBalance as it was.
				if (value != null)
				{
					_openingBalance = (double?)value;
					if ((double)_openingBalance > sMaxOpenBalance)
					{
						IsValidOpenBalance = false;
					}
					else
					{
						IsValidOpenBalance = true;
					}
				}
				_openingBalance = value;
				NotifyPropertyChanged("OpeningBalance");
			}
			get
			{
				return _openingBalance;
			}
		}
		#endregion

		#region OpenBalDate
		/// <summary>
		/// Day, month and year are read from _openBalDate. The setters discard their input, so a
		/// Contact read back from XML keeps its initial date of today. XmlSerializer writes only
		/// public properties that have a setter.
		/// </summary>
		[XmlAttribute("date")]
		public int date
		{
			get
			{
				return _openBalDate.Day;
			}
			set {; }
		}
		[XmlAttribute("month")]
		public int month
		{
			get
			{
				return _openBalDate.Month;
			}
			set { }
		}
		[XmlAttribute("year")]
		public int year
		{
			get
			{
				return _openBalDate.Year;
			}
			set { }
		}
		[XmlIgnore]
		public DateTime? OpenBalDate
		{
			set
			{
				// A null date is ignored, but the change notification is still raised.
				if (value != null)
				{
					_openBalDate = (DateTime)value;
				}
				NotifyPropertyChanged("OpenBalDate");
			}
			get
			{
				return _openBalDate;
			}
		}
		#endregion

		#region Source
		[XmlAttribute("source")]
		public string Source
		{
			set
			{
				_source = value;
				NotifyPropertyChanged("Source");
			}
			get
			{
				return _source;
			}
		}
		#endregion

		#region ContactType
		[XmlAttribute("contacttype")]
        public string ContactType
        {
            set
            {
                // Setting ContactType directly does not touch the four flags; only the flag
                // setters keep them in step with it.
                _contactType = value;
				validateMe();
                NotifyPropertyChanged("ContactType");
            }
            get
            {
                return _contactType;
            }
        }
        #endregion

        #region IsCustomer
        [XmlIgnore]
        public bool IsCustomer
        {
            set
            {
                _iscustomer = value;
                // Only setting a flag true clears the others, and the false assignments do not
                // recurse. Setting a flag false never sets another true, so all four can be false
                // at once.
                if (value)
                {
                    IsVendor = false;
                    IsEmployee = false;
                    NoneType = false;
                    ContactType = "Customer";
                }
                NotifyPropertyChanged("IsCustomer");
            }
            get
            {
                return _iscustomer;
            }
        }
        #endregion

        #region IsVendor
        [XmlIgnore]
        public bool IsVendor
        {
            set
            {
                _isvendor = value;
                if (value)
                {
                    IsCustomer = false;
                    IsEmployee = false;
                    NoneType = false;
                    ContactType = "Vendor";
                }
                NotifyPropertyChanged("IsVendor");
            }
            get
            {
                return _isvendor;
            }
        }
        #endregion

        #region IsEmployee
        [XmlIgnore]
        public bool IsEmployee
        {
            set
            {
                _isemployee = value;
                if (value)
                {
                    IsCustomer = false;
                    IsVendor = false;
                    NoneType = false;
                    ContactType = "Employee";
                }
                NotifyPropertyChanged("IsEmployee");
            }
            get
            {
                return _isemployee;
            }
        }
        #endregion

        [XmlIgnore]
        public bool NoneType
        {
            set 
            {
                _nonetype = value;
                if (value)
                {
					// An empty-string name is turned into null through the Name setter, which
					// stores it and reruns validateMe.
					if (_name == string.Empty)
						Name = null;

                    IsCustomer = false;
                    IsVendor = false;
                    IsEmployee = false;
                    ContactType = "NoneType";
                    
                }
                NotifyPropertyChanged("NoneType");                
            }
            get 
            {
                return _nonetype;
            }
        }

        #region Index
        public int Index
        {
            get
            {
                // Each read advances the shared counter. The first four reads across all contacts
                // return 0, the next four return 1, and so on, because the else branch resets
                // count and returns _index before incrementing it.
                if (count < 4)
                {
                    count++;
                    return _index;
                }
                else
                {
                    count = 1;
                    return _index++;
                }
            }
        }

        /// <summary>
        /// Restores the Index sequence to its start for every Contact, since both counters are
        /// static.
        /// </summary>
        public static void ResetIndexCount()
        {
            _index = 0;
            count = 1;
            
        }
        #endregion

		#region IsValidOpenBalance
		public bool IsValidOpenBalance
		{
			set
			{
				_isValidOpenBalance = value;
				NotifyPropertyChanged("IsValidOpenBalance");
			}
			get
			{
				return _isValidOpenBalance;
			}
		}

		#endregion
		#endregion
	}
}
