<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Repository.InstanceList" %>
<html>
<head><title>Instances</title></head>
<body>
  <form id="Form1" runat="server">
    <wf:ServerInclude id="Serverinclude1" runat="server" FileName="~/include/header.htm" />
    <p>Package: <asp:Label id="lblPackageId" runat="server" /> Process: <asp:Label id="lblProcessId" runat="server" />
      <asp:HyperLink id="hlProcesses" runat="server" Text="Processes" /></p>
    <asp:Repeater id="Repeater1" runat="server">
      <HeaderTemplate><table border="1"><tr><th></th><th>Instance</th><th>State</th><th>Variables</th></tr></HeaderTemplate>
      <ItemTemplate><tr><td><asp:CheckBox id="CheckBox2" runat="server" /></td><td><asp:LinkButton id="btnName2" runat="server" /></td><td><asp:Label id="lblState2" runat="server" /></td><td><asp:Label id="lblVariablesCount2" runat="server" /></td></tr></ItemTemplate>
      <AlternatingItemTemplate><tr><td><asp:CheckBox id="CheckBox1" runat="server" /></td><td><asp:LinkButton id="btnName" runat="server" /></td><td><asp:Label id="lblState" runat="server" /></td><td><asp:Label id="lblVariablesCount" runat="server" /></td></tr></AlternatingItemTemplate>
      <FooterTemplate></table>
        <asp:Button id="btnRemove" runat="server" Text="Remove instances" /></FooterTemplate>
    </asp:Repeater>
  </form>
</body>
</html>
