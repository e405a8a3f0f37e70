using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using EnterpriseApplications.Tests.Shared;

namespace EnterpriseApplications.Tests.DesignWeb
{
    // The design site as serve.sh runs it.
    public sealed class DesignSite : ServedSite
    {
        public DesignSite() : base("003_DesignWeb")
        {
            new Designer(this).Get("");   // the first request compiles the page
        }
    }

    // One designer session: its own cookie, so its own grid.
    public sealed class Designer
    {
        private readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        private readonly string url;
        private string page;

        public Designer(DesignSite site) { url = page = site.Url; }

        public string Get(string query)
        {
            return http.GetStringAsync(page = url + "?" + query).Result;
        }

        // Posts back as the page's form does: to the page's own URL, with the query it was opened with.
        public string Post(params string[] nameValues)
        {
            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < nameValues.Length; i += 2) form.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
            return http.PostAsync(page, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        public string ClickTab(int index) { return Post("__EVENTTARGET", "GridWeb1", "__EVENTARGUMENT", "tab:" + index); }

        public string ClickCell(int row, int column) { return Post("__EVENTTARGET", "GridWeb1", "__EVENTARGUMENT", "cell:" + row + ":" + column); }

        public static string[] Tabs(string html)
        {
            return Regex.Matches(html, @"tab:\d+&#39;\)"" style=""[^""]*"">([^<]*)</a>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();
        }

        public static string ActiveTab(string html)
        {
            return WebUtility.HtmlDecode(Regex.Match(html, @"tab:\d+&#39;\)"" style=""[^""]*font-weight:bold"">([^<]*)</a>").Groups[1].Value);
        }

        public static string[] Messages(string html)
        {
            return Regex.Matches(html, @"<p class=""message"">([^<]*)</p>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();
        }

        public static string Reported(string html, string what)
        {
            Match m = Regex.Match(html, @"<p class=""" + what + @""">([^<]*)</p>");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
    }
}
