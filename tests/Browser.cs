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
        public Uri Url;

        public Task<string> Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

        public Task<string> Post(string path, params string[] fields) => Send(new HttpRequestMessage(HttpMethod.Post, path)
        {
            Content = new FormUrlEncodedContent(Enumerable.Range(0, fields.Length / 2)
                .Select(i => new KeyValuePair<string, string>(fields[2 * i], fields[2 * i + 1])))
        });

        async Task<string> Send(HttpRequestMessage request)
        {
            request.Headers.Referrer = Url;
            var response = await http.SendAsync(request);
            Url = response.RequestMessage.RequestUri;
            return await response.Content.ReadAsStringAsync();
        }
    }
}
