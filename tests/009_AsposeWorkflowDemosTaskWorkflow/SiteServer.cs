using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using EnterpriseApplications.Tests.Shared;
using Xunit;

namespace EnterpriseApplications.Tests.TaskWorkflow
{
    // The site as 009_AsposeWorkflowDemosTaskWorkflow/serve.sh serves it.
    public sealed class SiteServer : ServedSite
    {
        public readonly string BaseUrl;

        public SiteServer() : base("009_AsposeWorkflowDemosTaskWorkflow")
        {
            BaseUrl = Url.Replace("Main.aspx", "");
        }

        // A new visitor: its own cookies, so its own session.
        public Browser Visit()
        {
            return new Browser(BaseUrl);
        }
    }

    // Reads pages and posts their forms back as a browser does.
    public sealed class Browser : IDisposable
    {
        private readonly HttpClient http;
        public string Url;
        public string Html;

        public Browser(string baseUrl)
        {
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
            {
                BaseAddress = new Uri(baseUrl), Timeout = TimeSpan.FromMinutes(2)
            };
        }

        public Browser Get(string path)
        {
            return Read(http.GetAsync(path).Result);
        }

        // Posts the form: hidden and text fields as they are (texts may be overridden), the given check boxes and button.
        public Browser Post(IDictionary<string, string> values)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (Match input in Regex.Matches(Html, "<input ([^>]*)>"))
            {
                var a = Regex.Matches(input.Groups[1].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                    .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
                string name = a["name"], value, shown;
                bool given = values.TryGetValue(name, out value);
                if (a["type"] == "hidden" || a["type"] == "text")
                {
                    a.TryGetValue("value", out shown);
                    form.Add(new KeyValuePair<string, string>(name, given ? value : shown ?? ""));
                }
                else if (given)
                {
                    form.Add(new KeyValuePair<string, string>(name, value));
                }
            }
            foreach (var v in values.Where(v => v.Key == "__EVENTTARGET"))
            {
                form.RemoveAll(f => f.Key == v.Key);
                form.Add(v);
            }
            string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value);
            return Read(http.PostAsync(new Uri(new Uri(Url), action), new FormUrlEncodedContent(form)).Result);
        }

        // Clicks the link button showing this text.
        public Browser Click(string linkText)
        {
            string target = Regex.Match(Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">" + Regex.Escape(linkText) + "</a>").Groups[1].Value;
            return Post(new Dictionary<string, string> { { "__EVENTTARGET", target } });
        }

        // Presses the button with this ID after ticking the rows that show these texts.
        public Browser Press(string buttonId, params string[] rows)
        {
            var values = new Dictionary<string, string> { { Name(buttonId), "x" } };
            foreach (string row in rows)
            {
                values[Regex.Match(Row(row), "name=\"([^\"]*CheckBox\\d)\"").Groups[1].Value] = "on";
            }
            return Post(values);
        }

        public string Name(string id)
        {
            return Regex.Match(Html, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
        }

        public string Row(string text)
        {
            Match row = Regex.Match(Html, "<tr>(?:(?!</tr>).)*>" + Regex.Escape(text) + "<(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
            Assert.True(row.Success, text + " not in " + Html);
            return row.Value;
        }

        // The cells' texts of the row showing this text (a text box gives its value).
        public string[] Cells(string text)
        {
            return Regex.Matches(Row(text), "<td>(.*?)</td>").Cast<Match>().Select(m =>
            {
                Match box = Regex.Match(m.Groups[1].Value, "type=\"text\" value=\"([^\"]*)\"");
                return box.Success ? box.Groups[1].Value : Regex.Replace(m.Groups[1].Value, "<[^>]*>", "");
            }).ToArray();
        }

        public string[] Errors()
        {
            return Regex.Matches(Html, "lblError_\\d+\"[^>]*>([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        private Browser Read(HttpResponseMessage response)
        {
            Url = response.RequestMessage.RequestUri.ToString();
            Html = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, Url + "\n" + Html);
            return this;
        }

        public void Dispose()
        {
            http.Dispose();
        }
    }
}
