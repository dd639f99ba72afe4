/*
 * Drives the lead-import view model, a shared singleton, through duplicate resolution and its
 * summary text. Cleanup runs before and after each test so no leads or counts carry over. The
 * "view models" collection stops xUnit from running these tests at the same time as other classes
 * that use the singletons.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LeadCenter.Model;
using SetUp.ViewModel;
using Xunit;

namespace SetUp.Tests
{
    [Collection("view models")]
    public class ImportLeadsTests : IDisposable
    {
        public ImportLeadsTests()
        {
            ImportLeadsWPFViewModel.Cleanup();
        }

        public void Dispose()
        {
            ImportLeadsWPFViewModel.Cleanup();
        }

        [Fact]
        public void ImportLeads_SortsOutLeadsAlreadyImportedAndNamesTypedTwice()
        {
            // Seeds the lead store with "Acme Lead", so the upper-case "ACME LEAD" added below is
            // expected to be caught as already imported, which means case is ignored.
            LeadCenterFactory.GetLeadRequest().ImportLeads(new ObservableCollection<ImportedLead> { new ImportedLead { LeadName = "Acme Lead" } });

            var vm = ImportLeadsWPFViewModel.Instance;
            ImportedLead acme = new ImportedLead { LeadName = "ACME LEAD" };
            ImportedLead bolt1 = new ImportedLead { LeadName = "Bolt Lead", City = "Leeds" };
            ImportedLead bolt2 = new ImportedLead { LeadName = "Bolt Lead" };
            ImportedLead fresh = new ImportedLead { LeadName = "Fresh Lead" };
            ImportedLead nameless = new ImportedLead { City = "York" };
            // Two fully blank leads are mixed in with the named ones to check that they are
            // dropped rather than reported.
            foreach (var lead in new[] { acme, bolt1, new ImportedLead(), bolt2, fresh, nameless, new ImportedLead() })
                vm.Leads.Add(lead);

            vm.RaiseLoadData();
            vm.resolveLeadsDuplicates();

            Assert.Equal(new[] { acme }, vm.DuplicateLeadsFromQB.ToArray());
            // A lead with no name but with a City counts as a source duplicate, while leads with
            // nothing filled in are dropped. Both "Bolt Lead" rows are reported, not just the
            // second one.
            Assert.Equal(new[] { bolt1, bolt2, nameless }, vm.DuplicateLeadsFromSource.ToArray());
            // the blank rows are dropped, and only the new lead stays to be imported
            Assert.Equal(new[] { fresh }, vm.Leads.ToArray());
            // 4 is the one lead already in the books plus the three from the source. The blank
            // rows and the new lead are not counted.
            Assert.Equal(4, vm.TotalUnresolvedLeads);
        }

        [Fact]
        public void TheLeadsSummary_CountsOneAndSeveralLeads()
        {
            var vm = ImportLeadsWPFViewModel.Instance;
            Assert.Equal("", vm.ContactInfoText);
            // The summary starts empty, uses "lead" for 1 and "leads" otherwise, and keeps the
            // trailing space.
            vm.setLeads(1);
            Assert.Equal("You've added 1 lead ", vm.ContactInfoText);
            vm.setLeads(3);
            Assert.Equal("You've added 3 leads ", vm.ContactInfoText);
        }
    }
}
