/*
 * Checks that the built SetUp assembly carries the resources the code reads. These are the strings
 * read through Resource and LORRITORInterviewResource, the feature ids the settings preview looks
 * up by name, and the images compiled into SetUp.g.resources.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using SetUp.Resources;
using Xunit;

namespace SetUp.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void TheBuiltAssemblyHoldsEveryResourceTheCodeReads()
        {
            // A missing entry reads as null through the generated properties, so the IsNullOrEmpty
            // check below catches it.
            string[] strings =
            {
                Resource.DGAccntNameHeader, Resource.DGContactNameHeader, Resource.DGItemCostHeader,
                Resource.DGItemNameHeader, Resource.DGItemOnHandHeader, Resource.DGOpenBalHeader,
                Resource.errMsgAccntNameDup, Resource.errMsgAccntNameExistsInQB, Resource.errMsgAccntNameIsNull,
                Resource.errMsgAccntOpenBalFormat, Resource.errMsgAccntOpenBalFormat0, Resource.OpeningBalanceExplanationText,
                LORRITORInterviewResource.Employees, LORRITORInterviewResource.Estimates, LORRITORInterviewResource.Invoices,
                LORRITORInterviewResource.SalesTax, LORRITORInterviewResource.SalesType, LORRITORInterviewResource.Statements,
                LORRITORInterviewResource.TimeTracking, LORRITORInterviewResource.TrackAP
            };
            Assert.All(strings, s => Assert.False(string.IsNullOrEmpty(s)));
            // One header is pinned to its exact text as well.
            Assert.Equal("Open Balance", Resource.DGOpenBalHeader);

            // the feature ids that the settings preview (ReviewCompanySettings.BindFeatures) looks up
            foreach (string featureId in new[] { "Employees_UK", "Estimates", "ProgressInvoices", "Invoices", "TrackAP", "VAT", "Statements", "TimeTracking_UK" })
            {
                // These ids are looked up as plain strings, so no compiler catches a renamed
                // resource. A blank value fails too, and the id is passed as the message to name
                // the failing entry.
                Assert.False(string.IsNullOrWhiteSpace(LORRITORInterviewResource.ResourceManager.GetString(featureId)), featureId);
            }

            // the images the windows load as pack resources
            Assembly setUp = typeof(Resource).Assembly;
            // WPF compiles pack resources into SetUp.g.resources under lower-case paths. If that
            // stream is missing, ResourceReader throws on null and the test fails.
            using (var reader = new ResourceReader(setUp.GetManifestResourceStream("SetUp.g.resources")))
            {
                // Only the keys are read; the image bytes are not checked.
                var names = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToArray();
                Assert.Contains("resources/images/logo.png", names);
                Assert.Contains("resources/images/logo_es.png", names);
                Assert.Contains("resources/images/qbbel.ico", names);
            }
        }
    }
}
