using System.Collections.Generic;
using Xunit;

namespace EnterpriseApplications.Tests.TaskWorkflow
{
    // The site's jobs as a visitor does them, through nginx and fastcgi-mono-server4; all visitors share the one engine, so each test serves its own site.
    public class TaskWorkflowSiteTests : System.IDisposable
    {
        private readonly SiteServer site = new SiteServer();

        public void Dispose()
        {
            site.Dispose();
        }

        [Fact]
        public void FramesetShowsTheMenuAndTheHomePage()
        {
            using (Browser b = site.Visit())
            {
                Assert.Contains("src=\"Contents.aspx\"", b.Get("Main.aspx").Html);
                Assert.Contains("href=\"Worklist/Worklist.aspx\" target=\"main\"", b.Get("Contents.aspx").Html);
                Assert.Contains("<h2>Task Workflow</h2>", b.Get("Default.aspx").Html);
            }
        }

        [Fact]
        public void PackagesListsThePackagesAndOpensOne()
        {
            using (Browser b = site.Visit())
            {
                b.Get("Repository/Packages.aspx");
                Assert.Equal(new[] { "Office", "1.0" }, b.Cells("Office"));
                Assert.Equal(new[] { "Purchase", "2.0" }, b.Cells("Purchase"));
                b.Click("Purchase");
                Assert.Contains("<span id=\"lblPackage\">Purchase</span>", b.Html);
                Assert.Equal(new[] { "", "Order", "2.0", "Purchase", "Order goods", "0", "0", "enabled" }, b.Cells("Order"));
            }
        }

        [Fact]
        public void PackageDetailStartsAndRemovesInstances()
        {
            using (Browser b = site.Visit())
            {
                b.Get("Repository/PackageDetail.aspx?packageId=Office");
                b.Press("btnStartProcess", "LeaveRequest");
                b.Press("btnStartProcess", "LeaveRequest");
                Assert.Equal(new[] { "", "LeaveRequest", "1.0", "HR", "Ask for days off", "2", "0", "enabled" }, b.Cells("LeaveRequest"));
                b.Press("btnPurgeProcess", "LeaveRequest");
                Assert.Equal("0", b.Cells("LeaveRequest")[5]);
                Assert.Empty(b.Errors());
            }
        }

        [Fact]
        public void StartingADisabledProcessIsListedAsAnErrorWhileTheOthersStart()
        {
            using (Browser b = site.Visit())
            {
                b.Get("Repository/PackageDetail.aspx?packageId=Office");
                b.Press("btnStartProcess", "LeaveRequest", "Expenses");
                Assert.Equal(new[] { "Process Expenses is disabled" }, b.Errors());
                Assert.Equal("1", b.Cells("LeaveRequest")[5]);
                Assert.Equal("0", b.Cells("Expenses")[5]);
            }
        }

        [Fact]
        public void InstanceListAndDetailShowTheInstanceVariables()
        {
            using (Browser b = site.Visit())
            {
                b.Get("Repository/PackageDetail.aspx?packageId=Office");
                b.Press("btnStartProcess", "LeaveRequest");
                b.Click("LeaveRequest");
                Assert.Contains("<span id=\"lblProcessId\">LeaveRequest</span>", b.Html);
                Assert.Equal(new[] { "", "I1", "running", "3" }, b.Cells("I1"));
                b.Click("I1");
                Assert.Equal(new[] { "employee", "demouser" }, b.Cells("employee"));
                Assert.Equal(new[] { "days", "1" }, b.Cells("days"));
                Assert.Equal(new[] { "approved", "no" }, b.Cells("approved"));
                Assert.Contains("href=\"InstanceList.aspx?packageId=Office&amp;processId=LeaveRequest\"", b.Html);
            }
        }

        [Fact]
        public void InstanceListRemovesTheCheckedInstances()
        {
            using (Browser b = site.Visit())
            {
                b.Get("Repository/PackageDetail.aspx?packageId=Office");
                b.Press("btnStartProcess", "LeaveRequest");
                b.Press("btnStartProcess", "LeaveRequest");
                b.Get("Repository/InstanceList.aspx?packageId=Office&processId=LeaveRequest");
                b.Press("btnRemove", "I1");
                Assert.DoesNotContain(">I1<", b.Html);
                Assert.Equal("running", b.Cells("I2")[2]);
                Assert.Equal(new[] { "T2", "Fill in request", "open" }, Sub(b.Get("Worklist/Worklist.aspx").Cells("T2"), 1, 3));
                Assert.DoesNotContain(">T1<", b.Html);
            }
        }

        [Fact]
        public void UsersListsEveryUser()
        {
            using (Browser b = site.Visit())
            {
                b.Get("Repository/Users.aspx");
                Assert.Equal(new[] { "demouser", "Demo", "User", "demouser@example.com" }, b.Cells("demouser"));
                Assert.Equal(new[] { "manager", "Mary", "Manager", "manager@example.com" }, b.Cells("manager"));
            }
        }

        [Fact]
        public void WorklistAcceptsAndReleasesTasksAndListsWhatFails()
        {
            using (Browser b = StartLeaveRequests(2))
            {
                b.Press("btnAccept", "T1");
                Assert.Equal("accepted", b.Cells("T1")[3]);
                b.Press("btnAccept", "T1", "T2");
                Assert.Equal(new[] { "The task:T1 is already accepted by demouser" }, b.Errors());
                Assert.Equal("accepted", b.Cells("T2")[3]);
                b.Press("btnRelease", "T1");
                Assert.Equal("open", b.Cells("T1")[3]);
                Assert.Empty(b.Errors());
                b.Press("btnRelease", "T1");
                Assert.Equal(new[] { "The task:T1 is not accepted by current user" }, b.Errors());
            }
        }

        [Fact]
        public void CompletingAnUnacceptedTaskIsRefusedOnTheWorklist()
        {
            using (Browser b = StartLeaveRequests(1))
            {
                b.Press("btnComplete", "T1");
                Assert.Contains("<title>Worklist</title>", b.Html);
                Assert.Equal(new[] { "The task:T1 is not accepted by current user" }, b.Errors());
            }
        }

        [Fact]
        public void TaskDetailSetsTheVariablesAndCompletesTheTask()
        {
            using (Browser b = StartLeaveRequests(1))
            {
                b.Press("btnAccept", "T1");
                b.Press("btnComplete", "T1");
                Assert.Contains("<span id=\"lblTaskId\">T1</span>", b.Html);
                Assert.Equal(new[] { "days", "1" }, b.Cells("days"));
                b.Post(new Dictionary<string, string> { { b.Name("txtValue2"), "5" }, { b.Name("btnComplete"), "Complete" } });
                Assert.Contains("<title>Worklist</title>", b.Html);
                Assert.DoesNotContain(">T1<", b.Html);
                Assert.Equal(new[] { "T2", "Approve request", "open" }, Sub(b.Cells("T2"), 1, 3));
                Assert.Equal("I1", b.Cells("T2")[5]);
                b.Get("Repository/InstanceDetail.aspx?instanceId=I1");
                Assert.Equal(new[] { "days", "5" }, b.Cells("days"));
                Assert.Equal(new[] { "employee", "demouser" }, b.Cells("employee"));
            }
        }

        [Fact]
        public void CompletingTheLastTaskStopsTheInstance()
        {
            using (Browser b = site.Visit())
            {
                b.Get("Repository/PackageDetail.aspx?packageId=Purchase");
                b.Press("btnStartProcess", "Order");
                b.Get("Worklist/Worklist.aspx");
                b.Press("btnAccept", "T1");
                b.Press("btnComplete", "T1");
                b.Post(new Dictionary<string, string> { { b.Name("btnComplete"), "Complete" } });
                Assert.DoesNotContain(">T1<", b.Html);
                b.Get("Repository/InstanceList.aspx?packageId=Purchase&processId=Order");
                Assert.Equal("stopped", b.Cells("I1")[2]);
                b.Get("Repository/PackageDetail.aspx?packageId=Purchase");
                Assert.Equal(new[] { "0", "1" }, Sub(b.Cells("Order"), 5, 2));
            }
        }

        [Fact]
        public void ClosePackageRemovesEveryPackageWithItsTasks()
        {
            using (Browser b = StartLeaveRequests(1))
            {
                b.Get("ClosePackage.aspx");
                Assert.DoesNotContain("<td>", b.Get("Repository/Packages.aspx").Html);
                Assert.DoesNotContain("<td>", b.Get("Worklist/Worklist.aspx").Html);
            }
        }

        [Fact]
        public void ASecondVisitorLeavesTheStartedInstanceAndItsTask()
        {
            using (Browser b = StartLeaveRequests(1))
            using (Browser other = site.Visit())
            {
                Assert.Equal("1", other.Get("Repository/PackageDetail.aspx?packageId=Office").Cells("LeaveRequest")[5]);
                Assert.Equal("open", b.Get("Worklist/Worklist.aspx").Cells("T1")[3]);
            }
        }

        [Fact]
        public void AnHtmPageIsAnsweredByThePageNotFoundHandler()
        {
            using (Browser b = site.Visit())
            {
                Assert.Contains("The page you are requesting are not found.", b.Get("Missing.htm").Html);
            }
        }

        private Browser StartLeaveRequests(int count)
        {
            Browser b = site.Visit();
            b.Get("Repository/PackageDetail.aspx?packageId=Office");
            for (int i = 0; i < count; i++)
            {
                b.Press("btnStartProcess", "LeaveRequest");
            }
            return b.Get("Worklist/Worklist.aspx");
        }

        private static string[] Sub(string[] cells, int start, int count)
        {
            string[] part = new string[count];
            System.Array.Copy(cells, start, part, 0, count);
            return part;
        }
    }
}
