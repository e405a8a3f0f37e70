<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Worklist.Worklist" %>
<html>
<head><title>Worklist</title></head>
<body>
  <form id="Form1" runat="server">
    <wf:ServerInclude id="Serverinclude1" runat="server" FileName="~/include/header.htm" />
    <asp:Repeater id="Repeater1" runat="server">
      <HeaderTemplate><table border="1"><tr><th></th><th>Task</th><th>Name</th><th>State</th><th>Changed</th><th>Instance</th></tr></HeaderTemplate>
      <ItemTemplate><tr><td><asp:CheckBox id="CheckBox1" runat="server" /></td><td><asp:Label id="lblId" runat="server" /></td><td><asp:Label id="lblName" runat="server" /></td><td><asp:Label id="lblState" runat="server" /></td><td><asp:Label id="lblLastStateChangeTime" runat="server" /></td><td><asp:Label id="lblInstanceId" runat="server" /></td></tr></ItemTemplate>
      <AlternatingItemTemplate><tr><td><asp:CheckBox id="CheckBox2" runat="server" /></td><td><asp:Label id="lblId2" runat="server" /></td><td><asp:Label id="lblName2" runat="server" /></td><td><asp:Label id="lblState2" runat="server" /></td><td><asp:Label id="lblLastStateChangeTime2" runat="server" /></td><td><asp:Label id="lblInstanceId2" runat="server" /></td></tr></AlternatingItemTemplate>
      <FooterTemplate></table>
        <asp:Button id="btnAccept" runat="server" Text="Accept" />
        <asp:Button id="btnRelease" runat="server" Text="Release" />
        <asp:Button id="btnComplete" runat="server" Text="Complete" /></FooterTemplate>
    </asp:Repeater>
    <asp:Repeater id="Repeater2" runat="server">
      <ItemTemplate><p><asp:Label id="lblError" runat="server" ForeColor="Red" /></p></ItemTemplate>
    </asp:Repeater>
  </form>
</body>
</html>
