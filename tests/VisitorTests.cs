/*
 * Tests what visitors can do: see deals for a destination, book tours with or without a guide,
 * send feedback and apply as a guide. FeedbackReachesTheMailServer needs the MAIL_LOG environment
 * variable to name the file where the mail server under test records each message it receives.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace BonVoyage.Tests
{
    public class VisitorTests
    {
        [Fact]
        public async Task DealShowsOnItsDestinationAndItsBookLinkOpensTheForm()
        {
            var deal = Site.Unique("Lahore");
            await (await Site.Admin()).Post("/Staff/MgDeals", "name", deal, "country", "Pakistan", "duration", "6", "price", "1234");
            var visitor = new Browser();
            Assert.DoesNotContain(deal, await visitor.Get("/Home/Hawaii"));
            // Takes the first href whose query holds name=<deal>; the link is HTML-encoded in the
            // page, so entities such as &amp; are decoded before the link is followed.
            var link = Regex.Match(await visitor.Get("/Home/Pakistan"), $"href=\"([^\"]*name={deal}[^\"]*)\"").Groups[1].Value;
            var form = await visitor.Get(WebUtility.HtmlDecode(link));
            // The booking form fills in the price from the deal's link.
            Assert.Contains("name=\"price\" value=\"1234\"", form);
        }

        [Fact]
        public async Task ToursAreBookedWithAndWithoutAGuide()
        {
            var city = Site.Unique("Kyoto");
            // With an empty guide field the booking completes with no guide.
            Assert.Contains("We wish you a good trip. BON VOYAGE!!", await Site.Book(new Browser(), "Alone" + city, "London", city, ""));
            // Asking for a guide where none lives gets an apology, yet the guide page below is
            // expected to show this booking at 1000, not the 1650 posted.
            Assert.Contains("Sorry. No guide available in this city.", await Site.Book(new Browser(), "Refunded" + city, "London", city, "guide"));
            var guide = await Site.AcceptedGuide(city);
            Assert.Contains($"Name : {guide} Phone : 555", await Site.Book(new Browser(), "Guided" + city, "London", city, "guide"));

            var visitor = new Browser();
            // Opening the form first stores a trip in this visitor's session, so the same-city
            // error is shown; a fresh visitor without that session gets the home page instead.
            await visitor.Get("/Home/Form?name=Trip&duration=5&price=1000");
            Assert.Contains("Error! Source and destination cannot be same.", await Site.Book(visitor, "Same" + city, city, city, "guide"));
            Assert.Contains("<h1>Bon Voyage</h1>", await Site.Book(new Browser(), "Same" + city, city, city, "guide"));

            var page = await new Browser().Post("/Home/VerifyLogin", "name", guide, "password", "pw1");
            // Each row holds name, email, phone, passport, adults, stay, departure and price, in
            // that order.
            Assert.Contains($"Refunded{city}</td><td>e@mail.example</td><td>1</td><td>P1</td><td>2</td><td>5</td><td>2030-01-01</td><td>1000<", page);
            Assert.Contains($"Guided{city}</td><td>e@mail.example</td><td>1</td><td>P1</td><td>2</td><td>5</td><td>2030-01-01</td><td>1650<", page);
            // Neither same-city attempt may be stored as a booking.
            Assert.DoesNotContain("Same" + city, page);
        }

        [Fact]
        public async Task FeedbackReachesTheMailServer()
        {
            var subject = Site.Unique("Lovely trip ");
            var answer = await new Browser().Post("/Home/Contact", "name", "Joe", "email", "joe@mail.example", "subject", subject, "comment", "Thanks");
            // The contact endpoint answers with JSON that carries a status flag.
            Assert.Contains("\"status\":true", answer);
            Assert.Contains("Subject: " + subject, File.ReadAllText(Environment.GetEnvironmentVariable("MAIL_LOG")));
        }

        [Fact]
        public async Task GuideApplicationIsStoredOnce()
        {
            var name = Site.Unique("applicant");
            Assert.Contains("We will let you know if you get selected.", await Site.Apply(name, "Fez"));
            Assert.Contains(name, await (await Site.Admin()).Get("/Staff/MgGuides"));
            // Applying again with a username already taken is refused.
            Assert.Contains("This username is taken. Try again!", await Site.Apply(name, "Fez"));
        }
    }
}
