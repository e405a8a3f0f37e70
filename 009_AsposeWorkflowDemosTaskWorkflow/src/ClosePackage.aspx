<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.ClosePackage" %>
<html>
<head><title>Close packages</title></head>
<body>
  <p>All packages are closed.</p>
</body>
</html>
