<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Worklist.TaskDetail" %>
<html>
<head><title>Task detail</title></head>
<body>
  <form id="Form1" runat="server">
    <wf:ServerInclude id="Serverinclude1" runat="server" FileName="~/include/header.htm" />
    <p>Task: <asp:Label id="lblTaskId" runat="server" /></p>
    <asp:Repeater id="Repeater1" runat="server">
      <HeaderTemplate><table border="1"><tr><th>Variable</th><th>Value</th></tr></HeaderTemplate>
      <ItemTemplate><tr><td><asp:Label id="lblName" runat="server" /></td><td><asp:TextBox id="txtValue" runat="server" /></td></tr></ItemTemplate>
      <AlternatingItemTemplate><tr><td><asp:Label id="lblName2" runat="server" /></td><td><asp:TextBox id="txtValue2" runat="server" /></td></tr></AlternatingItemTemplate>
      <FooterTemplate></table>
        <asp:Button id="btnComplete" runat="server" CommandName="Complete" Text="Complete" /></FooterTemplate>
    </asp:Repeater>
  </form>
</body>
</html>
