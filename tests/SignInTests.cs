/*
 * Exercises sign-in, password recovery and sign-out through Browser, judging each outcome by the
 * page the site redirects to as well as by the page text. A guide is expected to see only bookings
 * whose destination is his city, so the first test makes the city name unique to keep other tests'
 * bookings off his page.
 */
using System.Threading.Tasks;
using Xunit;

namespace BonVoyage.Tests
{
    public class SignInTests
    {
        [Fact]
        public async Task LoginSendsAdminGuideAndStrangerEachTheirWay()
        {
            // Admin credentials land on the admin dashboard.
            Assert.EndsWith("/Staff/Admin", (await Site.Admin()).Url.AbsolutePath);

            var city = Site.Unique("Rome");
            var guide = await Site.AcceptedGuide(city);
            // The guide field set to "guide" asks for a guide, and London as source keeps it
            // different from the destination.
            await Site.Book(new Browser(), "Tourist" + city, "London", city, "guide");
            // This booking goes to another destination, so it must not appear on this guide's
            // page.
            await Site.Book(new Browser(), "Elsewhere" + city, "London", "Oslo", "guide");
            var browser = new Browser();
            var page = await browser.Post("/Home/VerifyLogin", "name", guide, "password", "pw1");
            Assert.Equal("/Staff/Guide", browser.Url.AbsolutePath);
            Assert.Contains("Tourist" + city, page);
            Assert.DoesNotContain("Elsewhere" + city, page);
            // The guide page is still reachable on a later request, so the session remembers who
            // signed in.
            Assert.Contains("Tourist" + city, await browser.Get("/Staff/Guide"));

            await browser.Post("/Home/VerifyLogin", "name", guide, "password", "wrong");
            Assert.Equal("/Home/Login", browser.Url.AbsolutePath);
        }

        [Fact]
        public async Task ForgottenPasswordIsChanged()
        {
            var guide = await Site.AcceptedGuide("Lima");
            var browser = new Browser();
            // A wrong answer to the security question returns the visitor to the login page.
            await browser.Post("/Home/ForgotPassword", "name", guide, "question", "pet", "answer", "cat");
            Assert.Equal("/Home/Login", browser.Url.AbsolutePath);

            await browser.Post("/Home/ForgotPassword", "name", guide, "question", "pet", "answer", "dog");
            // The new password is posted without a name, so the site must take the guide from the
            // session set by the recovery step.
            Assert.Equal("/Staff/ChangePassword", browser.Url.AbsolutePath);
            Assert.Contains("password changed", await browser.Post("/Staff/VerifyPassword", "newPass", "pw2"));
            await browser.Post("/Home/VerifyLogin", "name", guide, "password", "pw1");
            // After the change the old password is refused and the new one is accepted.
            Assert.Equal("/Home/Login", browser.Url.AbsolutePath);
            await browser.Post("/Home/VerifyLogin", "name", guide, "password", "pw2");
            Assert.Equal("/Staff/Guide", browser.Url.AbsolutePath);
        }

        [Fact]
        public async Task LogOutClosesTheStaffPages()
        {
            var browser = await Site.Admin();
            var deal = Site.Unique("Kept");
            // Only name and country are posted, yet the deal is still expected on the Italy page
            // further down.
            await browser.Post("/Staff/MgDeals", "name", deal, "country", "Italy");
            await browser.Get("/Home/LogOut");
            // After logging out, the delete request must be redirected to login and the deal must
            // survive.
            await browser.Post("/Staff/DeleteDeal", "name1", deal);
            Assert.Equal("/Home/Login", browser.Url.AbsolutePath);
            Assert.Contains(deal, await browser.Get("/Home/Italy"));

            // The recovery attempt followed by logout must not leave the change-password page
            // open.
            await browser.Post("/Home/ForgotPassword", "name", "admin", "question", "pet", "answer", "cat");
            await browser.Get("/Home/LogOut");
            await browser.Get("/Staff/ChangePassword");
            Assert.Equal("/Home/Login", browser.Url.AbsolutePath);
        }
    }
}
