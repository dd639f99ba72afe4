/*
 * Imported inventory item that a view binds to and that is written as XML attributes. Numeric and
 * date values are kept as nullable properties marked XmlIgnore. Each setter checks a limit, sets a
 * validity flag, raises change notification and copies the value into a string property that the
 * serializer writes, with "0" written for a value over its limit. Changing Cost or OnHand
 * recomputes TotalValue as their product, which runs the same checks. ItemList is the XML root: it
 * holds items in an ArrayList and exposes them as an array of Item elements.
 */
using System ;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization ;

namespace SetUp.ViewModel
{
    /// <summary>
    /// Description of Item.
    /// </summary>
    public class Item : BaseItem
    {
        /// <summary>
        /// Upper limit for sales price, cost and total value; on-hand quantity uses the smaller
        /// limit below.
        /// </summary>
        [NonSerialized]
        private const double sMaxPriceValue = 9999999999999.99 ;
        private const double sMaxOnHandValue = 9999999999.9 ;

        /// <summary>
        /// Value ItemName held before its last assignment, exposed read-only through OldName.
        /// </summary>
        private string _oldName ;
        [NonSerialized]
        private double? _salesprice ;
        [NonSerialized]
        private DateTime? _asofdate ;
        [NonSerialized]
        private double? _cost ;
        [NonSerialized]
        private double? _onhand ;
        [NonSerialized]
        private double? _totalValue ;
        private string _description;
        private string _salespricexml;
        private string _mfgpartnumber ;
        private string _onhandxml;
        private string _costxml;
        private string _totalvaluexml ;
        private string _asofdatexml;

        [XmlIgnore]
        public bool IsForImport {
            get
            {
                return _isForImport ;
            }
            set
            {
                _isForImport = value ;
                NotifyPropertyChanged("IsForImport") ;
            }
        }

        [XmlAttribute("itemname")]
        public string ItemName
        {
            get { return _itemname; }
            // Removes every colon and cuts the result to 31 characters, so "Parts:Bolt" is stored
            // as "PartsBolt". Null is stored as is. OldName is updated on every assignment, even
            // when the value does not change.
            set
            {
                _oldName = _itemname;
                if( value != null)
                {
                    String itemname = value;
                    String strItemName = itemname.Replace(":", "");
                    if (strItemName.Length > 31)
                        strItemName = strItemName.Substring(0, 31);
                    _itemname = strItemName;
                }
                else
                    _itemname = value;
                NotifyPropertyChanged("ItemName");
            }
        }

        public string OldName
        {
            get { return _oldName; }
        }

        [XmlAttribute("description")]
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }

        [XmlIgnore]
        public double? SalesPrice
        {
          get {return _salesprice;}
          set {
                // A value over the limit is still stored and shown, but it is marked invalid and
                // written to XML as "0"; null counts as valid.
                if (value.HasValue && value > sMaxPriceValue)
                    IsValidPrice = false;
                else 
                    IsValidPrice = true;
                
                _salesprice = value ;
                NotifyPropertyChanged("SalesPrice");

                // InvariantCulture keeps the decimal point fixed, so 12.5 is written as 12.5
                // whatever the machine culture.
                if (IsValidPrice)
                    SalesPriceXML = System.Convert.ToString(_salesprice, CultureInfo.InvariantCulture);
                else
                    SalesPriceXML = "0" ;
              }
        }

        [XmlAttribute("salespricexml")]
        public string SalesPriceXML
        {
            get { return _salespricexml; }
            set { _salespricexml = value; }
        }

        [XmlAttribute("mfgpartnumber")]
        public string MfgPartNumber
        {
            get { return _mfgpartnumber; }
            set
            {
                _mfgpartnumber = value;
                // Cut to its first 31 characters; null is kept.
                if (_mfgpartnumber != null && _mfgpartnumber.Length > 31)
                    _mfgpartnumber = _mfgpartnumber.Substring(0, 31);               
                NotifyPropertyChanged("MfgPartNumber");
            }
        }

        [XmlIgnore]
        [XmlAttribute("asofdate")]
        public DateTime? AsOfDate
        {
            get
            {
                return _asofdate;
            }
            set
            {
                _asofdate = value;
                NotifyPropertyChanged("AsOfDate");
                // Fixed en-US short date so the XML text does not depend on the machine culture.
                // With no date set, no date is written.
                DateTimeFormatInfo dateFormat = new CultureInfo("en-US", false).DateTimeFormat;
                AsOfDateXML = value.HasValue ? value.Value.ToString("d", dateFormat) : null;
            }
        }

        [XmlAttribute("asofdatexml")]
        public string AsOfDateXML
        {
            get
            {
                return _asofdatexml;
            }
            set
            {
                _asofdatexml = value;               
            }

        }


        [XmlIgnore]
        public double? Cost
        {
          get { return _cost; }
          set { if (value.HasValue && value > sMaxPriceValue)
                    IsValidCost = false;
                else 
                {
                    IsValidCost = true;
                    
                }            
               
                    // The field is set before ResetTotalValue so the new total uses this cost.
                    _cost = value;
                    ResetTotalValue();
                    NotifyPropertyChanged("Cost");

                    if (IsValidCost)
                        CostXML = System.Convert.ToString(_cost, CultureInfo.InvariantCulture);
                    else
                        CostXML = "0" ;
              }
        }

        [XmlAttribute("costxml")]
        public string CostXML
        {
            get { return _costxml; }
            set
            {
                _costxml = value;

            }
        }
        

        [XmlIgnore]
        public double? OnHand
        {
            get { return _onhand; }
            set
            {
                if (value.HasValue && value > sMaxOnHandValue)
                    IsValidOnHand = false;
                else
                    IsValidOnHand = true;
                
                    _onhand = value;
                    ResetTotalValue();     // this will reset total value as well
                    NotifyPropertyChanged("OnHand");

                    if (IsValidOnHand)
                        OnHandXML = System.Convert.ToString(_onhand, CultureInfo.InvariantCulture);
                    else
                        OnHandXML = "0" ;
              }
        }

        [XmlAttribute("onhandxml")]
        public string OnHandXML
        {
            get { return _onhandxml; }
            set
            {

                _onhandxml = value;

            }
        }



        [XmlIgnore]
         public double? TotalValue
        {
            get { return _totalValue; }
            set
            {
                if (value.HasValue && value > sMaxPriceValue)
                    IsValidTotalValue = false;
                else
                    IsValidTotalValue = true;
                
                _totalValue = value;
                NotifyPropertyChanged("TotalValue");

                if (IsValidTotalValue)
                    TotalValueXML = System.Convert.ToString(_totalValue, CultureInfo.InvariantCulture);
                else
                    TotalValueXML = "0" ;
                
              }
        }

        [XmlAttribute("totalvaluexml")]
        public string TotalValueXML
        {
            get { return _totalvaluexml; }
            set
            {
                    _totalvaluexml = value;
            }
        }

        /// <summary>
        /// Missing cost or on-hand counts as 0, so after either is set TotalValue always has a
        /// value; cost 2.5 and on-hand 4 give 10. Setting TotalValue here applies its own limit
        /// check and XML text.
        /// </summary>
        private void ResetTotalValue()
        {
            double dCost = ( ( Cost != null ) ? Cost.Value : 0 );
            double dOnHand = ( ( OnHand != null ) ? OnHand.Value : 0 );
            TotalValue = dCost * dOnHand;
        }

        private bool _isForImport = true ;
        private string _itemname = "" ;

        /// <summary>
        /// The validity flags start true and notify the binding on every change.
        /// </summary>
        private bool _isValidPrice = true;

        public bool IsValidPrice
        {
            get { return _isValidPrice;  }
            set
            {
                _isValidPrice = value;
                NotifyPropertyChanged("IsValidPrice");
            }
        }

        private bool _isValidOnHand = true;

        public bool IsValidOnHand
        {
            get { return _isValidOnHand; }
            set
            {
                _isValidOnHand = value;
                NotifyPropertyChanged("IsValidOnHand");
            }
        }

        private bool _isValidCost = true;

        public bool IsValidCost
        {
            get { return _isValidCost; }
            set
            {
                _isValidCost = value;
                NotifyPropertyChanged("IsValidCost");
            }
        }

        private bool _isValidTotalValue = true;

        public bool IsValidTotalValue
        {
            get { return _isValidTotalValue; }
            set
            {
                _isValidTotalValue = value;
                NotifyPropertyChanged("IsValidTotalValue");
            }

        }
    }

    /// <summary>
    /// Items is the XML root, and each entry is written as an Item element.
    /// </summary>
    [XmlRoot("Items")]
    public class ItemList {
        public ItemList() {
            this._allItems = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Number of stored items; not written to XML because it has no setter.
        /// </summary>
        public int Size
        {
            get
            {
                return this._allItems.Count;
            }
        }

        private System.Collections.ArrayList _allItems;

        /// <summary>
        /// The getter returns a new array copy on each read, so editing that array does not change
        /// the list. The setter ignores null and otherwise replaces the whole contents, keeping
        /// their order.
        /// </summary>
        [XmlElement("Item")]
        public Item[] AllItems {
            get {
                Item[] temp = new Item[this._allItems.Count];
                this._allItems.CopyTo(temp);
                return temp;
            }
            set {
                if (value == null) {
                    return;
                }
                this._allItems.Clear();
                for (int i = 0; i < value.Length; i++) {
                    this._allItems.Add(value[i]);
                }
            }
        }
    }
}
