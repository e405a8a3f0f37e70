<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Repository.PackageDetail" %>
<html>
<head><title>Package detail</title></head>
<body>
  <form id="Form1" runat="server">
    <wf:ServerInclude id="Serverinclude1" runat="server" FileName="~/include/header.htm" />
    <p>Package: <asp:Label id="lblPackage" runat="server" /> <a href="Packages.aspx">Packages</a></p>
    <asp:Repeater id="Repeater1" runat="server">
      <HeaderTemplate><table border="1"><tr><th></th><th>Process</th><th>Version</th><th>Category</th><th>Description</th><th>Active</th><th>Closed</th><th>State</th></tr></HeaderTemplate>
      <ItemTemplate><tr><td><asp:CheckBox id="CheckBox2" runat="server" /></td><td><asp:LinkButton id="btnName2" runat="server" /></td><td><asp:Label id="lblVersion2" runat="server" /></td><td><asp:Label id="lblCategory2" runat="server" /></td><td><asp:Label id="lblDescription2" runat="server" /></td><td><asp:Label id="lblActiveProcCount2" runat="server" /></td><td><asp:Label id="lblClosedProcCount2" runat="server" /></td><td><asp:Label id="lblState2" runat="server" /></td></tr></ItemTemplate>
      <AlternatingItemTemplate><tr><td><asp:CheckBox id="CheckBox1" runat="server" /></td><td><asp:LinkButton id="btnName" runat="server" /></td><td><asp:Label id="lblVersion" runat="server" /></td><td><asp:Label id="lblCategory" runat="server" /></td><td><asp:Label id="lblDescription" runat="server" /></td><td><asp:Label id="lblActiveProcCount" runat="server" /></td><td><asp:Label id="lblClosedProcCount" runat="server" /></td><td><asp:Label id="lblState" runat="server" /></td></tr></AlternatingItemTemplate>
      <FooterTemplate></table>
        <asp:Button id="btnStartProcess" runat="server" Text="Start instance" />
        <asp:Button id="btnPurgeProcess" runat="server" Text="Remove instances" /></FooterTemplate>
    </asp:Repeater>
    <asp:Repeater id="Repeater2" runat="server">
      <ItemTemplate><p><asp:Label id="lblError" runat="server" ForeColor="Red" /></p></ItemTemplate>
    </asp:Repeater>
  </form>
</body>
</html>
