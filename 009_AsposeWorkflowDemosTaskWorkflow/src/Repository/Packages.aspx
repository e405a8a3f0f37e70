<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Repository.Packages" %>
<html>
<head><title>Packages</title></head>
<body>
  <form id="Form1" runat="server">
    <wf:ServerInclude id="Serverinclude1" runat="server" FileName="~/include/header.htm" />
    <asp:Repeater id="Repeater1" runat="server">
      <HeaderTemplate><table border="1"><tr><th>Package</th><th>Version</th></tr></HeaderTemplate>
      <ItemTemplate><tr><td><asp:LinkButton id="btnPackageDetail" runat="server" /></td><td><asp:Label id="packageVersion" runat="server" /></td></tr></ItemTemplate>
      <AlternatingItemTemplate><tr><td><asp:LinkButton id="btnPackageDetail2" runat="server" /></td><td><asp:Label id="packageVersion2" runat="server" /></td></tr></AlternatingItemTemplate>
      <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
  </form>
</body>
</html>
