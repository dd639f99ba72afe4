/*
 * Describes one business as a BusinessContact XML element whose properties are each written as an
 * attribute of the same name, so XmlSerializer can read and write it. XmlSerializer leaves out
 * attributes for null properties.
 */
using System.Xml.Serialization;

namespace SetUp.ViewModel
{
    [XmlRoot("BusinessContact")]
    public class BusinessContact
    {

        /// <summary>
        /// All values are plain strings with no checks, so any text, including an empty string,
        /// passes through serialization unchanged.
        /// </summary>
        [XmlAttribute("BusinessName")]
        public string BusinessName { get; set; }
        [XmlAttribute("FolderPath")]
        public string FolderPath { get; set; }
        [XmlAttribute("IndustryListID")]
        public string IndustryListID { get; set; }
        [XmlAttribute("IndustryName")]
        public string IndustryName { get; set; }
        [XmlAttribute("CompanyType")]
        public string CompanyType { get; set; }
        [XmlAttribute("LegalName")]
        public string LegalName { get; set; }
        [XmlAttribute("Address1")]
        public string Address1 { get; set; }
        [XmlAttribute("Address2")]
        public string Address2 { get; set; }
        [XmlAttribute("City")]
        public string City { get; set; }
        [XmlAttribute("Country")]
        public string Country { get; set; }
        /// <summary>
        /// State and StateName are separate attributes, and nothing here keeps them consistent with
        /// each other.
        /// </summary>
        [XmlAttribute("State")]
        public string State { get; set; }
        [XmlAttribute("StateName")]
        public string StateName { get; set; }
        [XmlAttribute("Zip")]
        public string Zip { get; set; }
        [XmlAttribute("Phone")]
        public string Phone { get; set; }
        [XmlAttribute("Fax")]
        public string Fax { get; set; }
        [XmlAttribute("Email")]
        public string Email { get; set; }
        [XmlAttribute("Website")]
        public string Website { get; set; }
        [XmlAttribute("TaxId")]
        public string TaxId { get; set; }
        [XmlAttribute("County")]
        public string County { get; set; }
        [XmlAttribute("BusinessNumber")]
        public string BusinessNumber { get; set; }
    }
}
