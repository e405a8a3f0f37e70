<%@ Page Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Main" %>
<html>
<head><title>Task Workflow</title></head>
<frameset cols="200,*">
  <frame name="contents" src="Contents.aspx" />
  <frame name="main" src="Default.aspx" />
</frameset>
</html>
