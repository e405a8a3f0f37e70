<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Contents" %>
<%@ Register TagPrefix="uc" TagName="Menu" Src="Menu.ascx" %>
<html>
<head><title>Contents</title></head>
<body>
  <uc:Menu id="Menu1" runat="server" />
</body>
</html>
