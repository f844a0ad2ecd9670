/*
 * Drives the admin's deal and guide pages over HTTP as a signed-in admin and checks the text each
 * one returns. Each test makes its own deals and guides with names from Site.Unique, so rows left
 * by earlier runs in the shared database never collide with them.
 */
using System.Threading.Tasks;
using Xunit;

namespace BonVoyage.Tests
{
    public class AdminTests
    {
        [Fact]
        public async Task DashboardListsDealsAndGuidesButNotAdmin()
        {
            var admin = await Site.Admin();
            var deal = Site.Unique("Samba");
            await admin.Post("/Staff/MgDeals", "name", deal, "country", "Brazil", "duration", "4", "price", "900");
            var guide = await Site.AcceptedGuide("Rio");
            var page = await admin.Get("/Staff/Admin");
            Assert.Contains(deal, page);
            Assert.Contains(guide, page);
            // The admin account must not be listed among the staff shown on the dashboard.
            Assert.DoesNotContain("admin:", page);
        }

        [Fact]
        public async Task DealIsAddedFoundAndDeleted()
        {
            var admin = await Site.Admin();
            var deal = Site.Unique("Roma");
            await admin.Post("/Staff/MgDeals", "name", deal, "country", "Italy", "duration", "4", "price", "900");
            Assert.Contains(deal, await admin.Get("/Home/Italy"));
            // A second post with the same key name must be refused rather than stored again.
            Assert.Contains("Error! Data Duplication", await admin.Post("/Staff/MgDeals", "name", deal, "country", "Italy", "duration", "4", "price", "900"));
            // Search prints a deal as "name: country, duration, price", e.g. "Roma…: Italy, 4,
            // 900".
            Assert.Contains(deal + ": Italy, 4, 900", await admin.Get("/Staff/Search?name=" + deal));

            Assert.Contains("Deal Removed!", await admin.Post("/Staff/DeleteDeal", "name1", deal));
            Assert.DoesNotContain(deal, await admin.Get("/Home/Italy"));
            // Deleting a name that no longer exists must report an error and not report success.
            Assert.Contains("Invalid Deal Name", await admin.Post("/Staff/DeleteDeal", "name1", deal));
            Assert.Contains("No deal has that name.", await admin.Get("/Staff/Search?name=" + deal));
        }

        [Fact]
        public async Task GuidesAreAcceptedRejectedAndDeleted()
        {
            var admin = await Site.Admin();
            var guide = await Site.AcceptedGuide("Cusco");
            // MgGuides lists only pending applications, so a guide who has been accepted no longer
            // appears there.
            Assert.DoesNotContain(guide, await admin.Get("/Staff/MgGuides"));

            var rejected = Site.Unique("rejected");
            await Site.Apply(rejected, "Cusco");
            // The page RejectGuide returns lists the remaining applications, and the rejected one
            // must be gone from it.
            Assert.DoesNotContain(rejected, await admin.Post("/Staff/RejectGuide", "uname", rejected));

            Assert.Contains("Guide Removed", await admin.Post("/Staff/DeleteGuide", "name1", guide));
            Assert.Contains("Invalid Guide Name", await admin.Post("/Staff/DeleteGuide", "name1", guide));
            // The admin account is guarded against deletion through the guide form.
            Assert.Contains("Cannot Delete Admin", await admin.Post("/Staff/DeleteGuide", "name1", "admin"));
        }
    }
}
