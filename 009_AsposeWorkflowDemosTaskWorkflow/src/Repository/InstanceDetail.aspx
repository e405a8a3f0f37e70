<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Repository.InstanceDetail" %>
<html>
<head><title>Instance detail</title></head>
<body>
  <form id="Form1" runat="server">
    <wf:ServerInclude id="Serverinclude1" runat="server" FileName="~/include/header.htm" />
    <p><asp:HyperLink id="hlProcesses" runat="server" Text="Processes" /> <asp:HyperLink id="hlInstanceList" runat="server" Text="Instances" /></p>
    <asp:Repeater id="Repeater1" runat="server">
      <HeaderTemplate><table border="1"><tr><th>Variable</th><th>Value</th></tr></HeaderTemplate>
      <ItemTemplate><tr><td><asp:Label id="lblName2" runat="server" /></td><td><asp:Label id="lblValue2" runat="server" /></td></tr></ItemTemplate>
      <AlternatingItemTemplate><tr><td><asp:Label id="lblName" runat="server" /></td><td><asp:Label id="lblValue" runat="server" /></td></tr></AlternatingItemTemplate>
      <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
  </form>
</body>
</html>
