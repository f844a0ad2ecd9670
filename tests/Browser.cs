/*
 * Gives tests a scripted browser for the site running on port 8080, plus helpers that set up
 * accounts, deals and bookings through the site's own forms. Each Browser keeps one HttpClient,
 * whose default handler stores cookies and follows redirects, so the session carries over from one
 * request to the next; a new Browser is a new, signed-out visitor. Tests run one at a time because
 * they all share one server and one database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BonVoyage.Tests
{
    // A visitor's browser on the running site: keeps cookies, follows redirects, sends the last page as Referer.
    public class Browser
    {
        readonly HttpClient http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080/") };
        /// <summary>
        /// Address of the last page reached after any redirects; tests read it to see where the
        /// site sent them.
        /// </summary>
        public Uri Url;

        public Task<string> Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

        /// <summary>
        /// fields alternate between name and value, so ("a","1","b","2") posts a=1&amp;b=2; with an
        /// odd count the last entry is dropped.
        /// </summary>
        public Task<string> Post(string path, params string[] fields) => Send(new HttpRequestMessage(HttpMethod.Post, path)
        {
            Content = new FormUrlEncodedContent(Enumerable.Range(0, fields.Length / 2)
                .Select(i => new KeyValuePair<string, string>(fields[2 * i], fields[2 * i + 1])))
        });

        async Task<string> Send(HttpRequestMessage request)
        {
            // On a Browser's first request Url is still null, so that request goes out with no
            // Referer.
            request.Headers.Referrer = Url;
            var response = await http.SendAsync(request);
            // RequestMessage is the last request sent after following redirects, so Url becomes
            // the page the site ended on.
            Url = response.RequestMessage.RequestUri;
            return await response.Content.ReadAsStringAsync();
        }
    }

    // The steps that set a test up, taken through the site's own forms.
    public static class Site
    {
        /// <summary>
        /// Appends the first 8 of the 32 hex digits of a new GUID, so "Roma" becomes something like
        /// "Roma3f2a9c01".
        /// </summary>
        public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Each application is sent from a fresh Browser, so it is made while signed out.
        /// </summary>
        public static Task<string> Apply(string name, string city) => new Browser().Post("/Staff/AddTempGuide",
            "username", name, "password", "pw1", "city", city, "phone", "555", "question", "pet", "answer", "dog");

        public static async Task<Browser> Admin()
        {
            var admin = new Browser();
            await admin.Post("/Home/VerifyLogin", "name", "admin", "password", "admin123");
            return admin;
        }

        // Applies as a guide living in city and has the admin accept him; his password is "pw1", his answer "dog".
        public static async Task<string> AcceptedGuide(string city)
        {
            var name = Unique("guide");
            await Apply(name, city);
            // The accept form sends every field of the application again along with the username.
            await (await Admin()).Post("/Staff/AcceptGuide", "uname", name, "city", city, "password", "pw1", "phone", "555", "question", "pet", "answer", "dog");
            return name;
        }

        /// <summary>
        /// Every booking uses the same contact details, 2 adults, stay 5 and price 1650; an empty
        /// guide books without one.
        /// </summary>
        public static Task<string> Book(Browser visitor, string name, string city, string destination, string guide) =>
            visitor.Post("/Staff/AddTour", "name", name, "email", "e@mail.example", "passport", "P1", "phone", "1", "country", "UK",
                "city", city, "destination", destination, "level", "a", "adults", "2", "stay", "5", "departure", "2030-01-01", "guide", guide, "price", "1650");
    }
}
