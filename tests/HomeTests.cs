/*
 * Checks that the home page, fetched by a signed-out visitor, links to two destinations, the login
 * page and the signup page.
 */
using System.Threading.Tasks;
using Xunit;

namespace BonVoyage.Tests
{
    public class HomeTests
    {
        [Fact]
        public async Task HomePageLinksTheDestinationsLoginAndSignup()
        {
            var page = await new Browser().Get("/");
            foreach (var link in new[] { "/Home/France", "/Home/SouthAfrica", "/Home/Login", "/Staff/Signup" })
                Assert.Contains($"href=\"{link}\"", page);
        }
    }
}
