<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow._Default" %>
<html>
<head><title>Task Workflow</title></head>
<body>
  <wf:ServerInclude id="Serverinclude1" runat="server" FileName="~/include/header.htm" />
  <p>Start process instances from a package, then accept and complete their tasks in the worklist.</p>
</body>
</html>
