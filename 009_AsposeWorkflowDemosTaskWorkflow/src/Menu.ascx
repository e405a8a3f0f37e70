<%@ Control Language="C#" AutoEventWireup="false" Inherits="Aspose.Workflow.Demos.TaskWorkflow.Menu" %>
<ul>
  <li><a href="Default.aspx" target="main">Home</a></li>
  <li><a href="Repository/Packages.aspx" target="main">Packages</a></li>
  <li><a href="Repository/Users.aspx" target="main">Users</a></li>
  <li><a href="Worklist/Worklist.aspx" target="main">Worklist</a></li>
  <li><a href="ClosePackage.aspx" target="main">Close packages</a></li>
</ul>
