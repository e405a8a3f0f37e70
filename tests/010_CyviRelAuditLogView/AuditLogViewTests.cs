using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AuditLogViewExample;
using CyviRel.AuditLogView;
using CyviRel.ComplianceKit.LogExporter.Common;
using CyviRel.ComplianceKit.Resources;
using Newtonsoft.Json;
using Xunit;

namespace EnterpriseApplications.Tests.AuditLog
{
    // The vault client's calls, with the example's vault answering from the log below; the windows are driven
    // through their controls and closed by the host's Dispose.
    public class AuditLogViewTests : IDisposable
    {
        private const string Log = @"<events>
  <event><id>8</id><type>Login</type><category id='1'>Login</category><timestamp>2024-03-04T08:00:00Z</timestamp><causedbyuser loginaccount='alice' /></event>
  <event><id>9</id><type>NewObject</type><category id='2'>Object</category><timestamp>2024-03-04T08:05:00Z</timestamp><causedbyuser loginaccount='alice' />
    <data><objectversion><title>Budget</title><objver><objtype id='0'>Document</objtype><objid>42</objid><version>1</version></objver></objectversion></data></event>
  <event><id>10</id><type>ModifyObject</type><category id='2'>Object</category><timestamp>2024-03-04T09:30:00Z</timestamp><causedbyuser loginaccount='bob' />
    <data><objectversion><title>Budget</title><objver><objtype id='0'>Document</objtype><objid>42</objid><version>2</version></objver></objectversion></data></event>
  <event><id>11</id><type>NewObject</type><category id='2'>Object</category><timestamp>2024-03-05T10:00:00Z</timestamp><causedbyuser loginaccount='bob' />
    <data><objectversion><title>Acme</title><objver><objtype id='101'>Customer</objtype><objid>7</objid><version>1</version></objver></objectversion></data></event>
  <event><id>12</id><type>CustomEvent</type><category id='9'>Custom</category><timestamp>2024-03-05T11:00:00Z</timestamp><causedbyuser loginaccount='carol' />
    <data><customevent customeventtype='Archived' /><objectversion><title>Budget</title><objver><objtype id='0'>Document</objtype><objid>42</objid><version>2</version></objver></objectversion></data></event>
  <event><id>13</id><type>DestroyObject</type><category id='2'>Object</category><timestamp>2024-03-06T14:00:00Z</timestamp><causedbyuser loginaccount='alice' />
    <data><objectversion><title>Draft</title><objver><objtype id='0'>Document</objtype><objid>17</objid><version>4</version></objver></objectversion></data></event>
</events>";

        private readonly Host host = new Host();
        private readonly List<Tuple<string, string>> calls = new List<Tuple<string, string>>();

        public void Dispose()
        {
            host.Dispose();
        }

        [Fact]
        public void ShowNewListListsTheEventsOfTheXml()
        {
            host.ShowNewList(Vault(2 | 256), Log);

            LogWindow window = host.Windows.Single();
            Assert.True(window.Visible);
            Assert.Equal(new long[] { 8, 9, 10, 11, 12, 13 }, Ids(window));
            Assert.Equal("Custom: Archived", Rows(window)[4].Type);
            Assert.DoesNotContain(calls, c => c.Item1 == "M-Files.LogExportAccess.GetList");
        }

        [Fact]
        public void ShowNewListFilterListsWhatTheServerReturnsAndShowsTheSelectedEntry()
        {
            host.ShowNewListFilter(Vault(2 | 256), "{\"Object\":{\"ObjTypeID\":0,\"ObjID\":42,\"Title\":\"Budget\"}}", "en-US");

            LogWindow window = host.Windows.Single();
            Assert.Equal(new long[] { 9, 10, 12 }, Ids(window));
            Assert.Equal(new[] { "M-Files.LogExportAccess.GetIDRange", "M-Files.LogExportAccess.GetDateRange", "M-Files.LogExportAccess.GetList" },
                calls.Select(c => c.Item1).Take(3));

            // The inputs show the server's ranges and the object filter.
            Assert.Equal(8, Find<NumericUpDown>(window, "fromID").Value);
            Assert.Equal(13, Find<NumericUpDown>(window, "toID").Value);
            Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), Find<DateTimePicker>(window, "fromDate").Value);
            Assert.Equal(new DateTime(2024, 3, 6, 14, 0, 0), Find<DateTimePicker>(window, "toDate").Value);
            Assert.Equal("Budget (ID 0-42)", Find<TextBox>(window, "objectText").Text);

            // Selecting an event fetches its entry from the server.
            DataGridView grid = Find<DataGridView>(window, "grid");
            grid.CurrentCell = grid.Rows[1].Cells[0];
            Tuple<string, string> last = calls.Last();
            Assert.Equal("M-Files.LogExportAccess.GetEventLogEntry", last.Item1);
            Assert.Equal("{\"EventID\":10,\"Date\":" + new DateTime(2024, 3, 4, 9, 30, 0, DateTimeKind.Utc).ToBinary() + "}", last.Item2);
            Assert.Equal(XElement.Parse(Log).Elements().ElementAt(2).ToString(), Find<TextBox>(window, "eventText").Text);
        }

        [Fact]
        public void WithoutBothAccessRightsNoWindowOpens()
        {
            Exception e = Assert.Throws<Exception>((Action)(() => host.ShowNewListFilter(Vault(2), "{}", "en-US")));

            Assert.Equal(TextResources.NoAccess, e.Message);
            Assert.Null(host.Windows);
            Assert.Empty(calls);
        }

        [Fact]
        public void SearchSendsTheRangeAndObjectOfTheInputs()
        {
            host.ShowNewList(Vault(2 | 256), Log);
            LogWindow window = host.Windows.Single();

            window.UseFilters(new EventFilters { Range = new IDWithTimes(9, 12, new DateTime(2024, 3, 4, 9, 0, 0), new DateTime(2024, 3, 6, 0, 0, 0)) });
            Assert.Equal(new long[] { 10, 11, 12 }, Ids(window));
            Assert.Equal(12, Find<NumericUpDown>(window, "toID").Value);

            Find<TextBox>(window, "objectText").Text = "(0)";
            Find<Button>(window, "search").PerformClick();
            Assert.Equal(new long[] { 10, 12 }, Ids(window));

            Find<NumericUpDown>(window, "toID").Value = 11;
            Find<Button>(window, "search").PerformClick();
            Assert.Equal(new long[] { 10 }, Ids(window));
        }

        [Fact]
        public void ObjectTextIsParsedIntoTheObjectFilter()
        {
            host.ShowNewList(Vault(2 | 256), Log);
            LogWindow window = host.Windows.Single();
            TextBox objectText = Find<TextBox>(window, "objectText");
            Button search = Find<Button>(window, "search");

            foreach(Tuple<string, long, long, string> c in new[] {
                Tuple.Create("(0-42)", 0L, 42L, (string)null),
                Tuple.Create("(101)", 101L, -1L, (string)null),
                Tuple.Create("Budget report (ID 0-42)", 0L, 42L, "Budget report"),
                Tuple.Create("Object: Budget (0-42)", 0L, 42L, "Budget"),
                Tuple.Create("Budget(0-42)", 0L, 42L, (string)null) })
            {
                objectText.Text = c.Item1;
                search.PerformClick();

                ObjFilter obj = JsonConvert.DeserializeObject<EventFilters>(calls.Last(call => call.Item1 == "M-Files.LogExportAccess.GetList").Item2).Object;
                Assert.Equal(Tuple.Create(c.Item2, c.Item3, c.Item4), Tuple.Create(obj.ObjTypeID, obj.ObjID, obj.Title));
            }

            // Text without an ID in parentheses sends no query and leaves the list as it was.
            int count = calls.Count;
            objectText.Text = "0-42";
            search.PerformClick();
            Assert.Equal(count, calls.Count);
            Assert.Equal("Object not recognised: 0-42", Find<Label>(window, "status").Text);
            Assert.Equal(new long[] { 9, 10, 12 }, Ids(window));
        }

        [Fact]
        public void ColumnHeadersSortByTheColumnsValues()
        {
            host.ShowNewList(Vault(2 | 256), Log);
            LogWindow window = host.Windows.Single();
            DataGridView grid = Find<DataGridView>(window, "grid");

            grid.Sort(grid.Columns["ID"], ListSortDirection.Descending);
            Assert.Equal(new long[] { 13, 12, 11, 10, 9, 8 }, Ids(window));

            grid.Sort(grid.Columns["User"], ListSortDirection.Ascending);
            Assert.Equal(new[] { "alice", "alice", "alice", "bob", "bob", "carol" }, Rows(window).Select(r => r.User));

            grid.Sort(grid.Columns["ID"], ListSortDirection.Ascending);
            Assert.Equal(new long[] { 8, 9, 10, 11, 12, 13 }, Ids(window));
        }

        // The host's vault: the example's vault, with the extension method calls recorded.
        private dynamic Vault(int rights)
        {
            EventLogVault vault = new EventLogVault(XElement.Parse(Log), rights);
            dynamic operations = new ExpandoObject();
            operations.ExecuteVaultExtensionMethod = new Func<string, string, string>((name, arg) =>
            {
                calls.Add(Tuple.Create(name, arg));
                return vault.ExtensionMethodOperations.ExecuteVaultExtensionMethod(name, arg);
            });
            dynamic recorded = new ExpandoObject();
            recorded.SessionInfo = vault.SessionInfo;
            recorded.ExtensionMethodOperations = operations;
            return recorded;
        }

        private static T Find<T>(Form window, string name) where T : Control
        {
            return (T)window.Controls.Find(name, true).Single();
        }

        private static List<MFEventXElement> Rows(LogWindow window)
        {
            return Find<DataGridView>(window, "grid").Rows.Cast<DataGridViewRow>().Select(r => (MFEventXElement)r.DataBoundItem).ToList();
        }

        private static long[] Ids(LogWindow window)
        {
            return Rows(window).Select(r => r.ID).ToArray();
        }

        private class Host : CyviRel.AuditLogView.AuditLogView
        {
            public List<LogWindow> Windows
            {
                get { return windows; }
            }
        }
    }
}
