<%@ Page Language="C#" AutoEventWireup="false" Inherits="DesignWeb.design" %>
<%@ Register TagPrefix="acw" Namespace="Aspose.Cells.GridWeb" Assembly="Aspose.Cells.GridWeb" %>
<html>
<head><title>design</title></head>
<body>
<form id="form1" runat="server">
<acw:GridWeb id="GridWeb1" runat="server"/>
<asp:Button id="btnSubmit" runat="server" Text="Submit"/>
</form>
</body>
</html>
