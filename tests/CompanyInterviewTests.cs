/*
 * Checks the company-setup interview's helpers against a local copy of the company-type enum. A
 * type is looked up by its description, turned into its number and serialized into the
 * BusinessContact XML that goes to the host. The type list comes back ordered by number, the
 * industry suggestions match typed text only at a word's start, and a VAT number must be exactly
 * nine digits.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using SetUp.Utils;
using SetUp.ViewModel;
using Xunit;

namespace SetUp.Tests
{
    /// <summary>
    /// The company-setup interview. The screens' own enums are nested in WPF classes, which do not
    /// load here, so this one is made as DetailScreen's CompanyTypeID is.
    /// </summary>
    public class CompanyInterviewTests
    {
        /// <summary>
        /// The Description texts are what enumValueOf matches and EnumToList returns, while the
        /// numbers are what reach the XML; for example, the Company description gives 3000.
        /// </summary>
        private enum CompanyTypeID
        {
            [Description("Sole Trader")]
            SoleTrader = 3,
            [Description("Partnership")]
            Partnership = 1613,
            [Description("Company - Limited liability or unlimited")]
            Company = 3000,
            [Description("Non-Profit")]
            NonProfit = 2000,
            [Description("Other/None")]
            Other = 9990
        };

        [Fact]
        public void CreateACompany_HandsTheHostTheBusinessContactXml()
        {
            // as DetailScreen's btnContinue_Click and LORRITORMainUserControl do it
            string companyType = Convert.ToInt32(LORRITORUtility.enumValueOf("Company - Limited liability or unlimited", typeof(CompanyTypeID))).ToString();
            // Country is set to an empty string and LegalName is left unset, so the asserts below
            // can tell an empty attribute apart from a missing one.
            BusinessContact contact = new BusinessContact
            {
                BusinessName = "Acme & Sons",
                FolderPath = @"C:\Data",
                CompanyType = companyType,
                City = "Leeds",
                Country = string.Empty
            };
            MemoryStream stream = new MemoryStream();
            // The writer is built the same way as the one whose output is handed to the host, so
            // this test parses the same bytes.
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
            new XmlSerializer(typeof(BusinessContact)).Serialize(writer, contact);
            string businessInfo = LORRITORUtility.UTF8ByteArrayToString(((MemoryStream)writer.BaseStream).ToArray());

            // The text is cut at the first '<' so that anything decoded ahead of the markup cannot
            // make XElement.Parse fail.
            XElement sent = XElement.Parse(businessInfo.Substring(businessInfo.IndexOf('<')));
            Assert.Equal("BusinessContact", sent.Name.LocalName);
            // Every field is written as an attribute of the root element, so no child elements are
            // expected.
            Assert.Empty(sent.Elements());
            Assert.Equal("Acme & Sons", (string)sent.Attribute("BusinessName"));
            Assert.Equal("3000", (string)sent.Attribute("CompanyType"));
            Assert.Equal("", (string)sent.Attribute("Country"));
            // An unset string property produces no attribute at all, unlike the empty Country,
            // which still appears with an empty value.
            Assert.Null(sent.Attribute("LegalName"));
            // This checks both which attributes are written and their order. The xmlns
            // declarations that XmlSerializer adds are filtered out first.
            Assert.Equal(new[] { "BusinessName", "FolderPath", "CompanyType", "City", "Country" },
                sent.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => a.Name.LocalName));
        }

        [Fact]
        public void TheCompanyTypeList_IsInTheOrderTheScreenSortsIt()
        {
            // The expected order follows the numbers, not the order of declaration: 3, 1613, 2000,
            // 3000, 9990. That puts Non-Profit ahead of Company.
            string[] listed = (string[])LORRITORUtility.EnumToList(typeof(CompanyTypeID));

            Assert.Equal(new[] { "Sole Trader", "Partnership", "Non-Profit", "Company - Limited liability or unlimited", "Other/None" }, listed);
            Assert.Equal(CompanyTypeID.NonProfit, LORRITORUtility.enumValueOf("Non-Profit", typeof(CompanyTypeID)));
            // A description that no member has throws ArgumentException rather than returning a
            // default.
            Assert.Throws<ArgumentException>(() => LORRITORUtility.enumValueOf("Charity", typeof(CompanyTypeID)));
        }

        [Fact]
        public void TheIndustrySuggestions_MatchOneLetterAtAWordsStart()
        {
            // the filter's own matching, which the industry boxes' views run on every key
            Type autoSuggest = typeof(LORRITORUtility).Assembly.GetType("SetUp.Windows.AutoSuggestAlgorithm");
            // GetUninitializedObject creates the filter without running its constructor, so this
            // test relies on FindIndex needing no state that the constructor would set.
            object filter = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(autoSuggest);
            var findIndex = autoSuggest.GetMethod("FindIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Func<string, string, int> find = (item, text) => (int)findIndex.Invoke(filter, new object[] { item, text });

            // FindIndex returns the character index of the word that starts with the text.
            // "General " is 8 characters long, so "Contractor" starts at 8. "Accounting" contains
            // a c, but not at a word's start, so it gives -1.
            Assert.Equal(8, find("General Contractor", "c"));
            Assert.Equal(-1, find("Accounting", "c"));
            Assert.Equal(8, find("General Contractor", "con"));
            // an empty word, from two spaces in a row, is passed over
            Assert.Equal(5, find("Art  Gallery", "g"));
            // "Art" ends at 2 and two spaces follow, so "Gallery" starts at 5. A trailing space
            // leaves an empty last word, and with no match the result is -1 rather than an error.
            Assert.Equal(-1, find("Art  Gallery ", "x"));
        }

        [Fact]
        public void TheVatNumber_IsNineDigits()
        {
            // The whole string must match. "GB123456789" and a ten-digit number both fail even
            // though each contains nine digits in a row.
            Assert.True(LORRITORUtility.ValidatePattern("123456789", @"\d{9}", true, "invalid"));
            Assert.False(LORRITORUtility.ValidatePattern("GB123456789", @"\d{9}", false, "invalid"));
            Assert.False(LORRITORUtility.ValidatePattern("1234567890", @"\d{9}", false, "invalid"));
        }
    }
}
