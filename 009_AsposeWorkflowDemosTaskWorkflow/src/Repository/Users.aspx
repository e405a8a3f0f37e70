<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Repository.Users" %>
<html>
<head><title>Users</title></head>
<body>
  <form id="Form1" runat="server">
    <wf:ServerInclude id="Serverinclude1" runat="server" FileName="~/include/header.htm" />
    <asp:Repeater id="Repeater1" runat="server">
      <HeaderTemplate><table border="1"><tr><th>User</th><th>First name</th><th>Last name</th><th>Email</th></tr></HeaderTemplate>
      <ItemTemplate><tr><td><asp:Label id="lblId" runat="server" /></td><td><asp:Label id="lblFirstName" runat="server" /></td><td><asp:Label id="lblLastName" runat="server" /></td><td><asp:Label id="lblEmail" runat="server" /></td></tr></ItemTemplate>
      <AlternatingItemTemplate><tr><td><asp:Label id="lblId2" runat="server" /></td><td><asp:Label id="lblFirstName2" runat="server" /></td><td><asp:Label id="lblLastName2" runat="server" /></td><td><asp:Label id="lblEmail2" runat="server" /></td></tr></AlternatingItemTemplate>
      <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
  </form>
</body>
</html>
