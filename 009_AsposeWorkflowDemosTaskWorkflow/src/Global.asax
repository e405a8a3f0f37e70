<%@ Application Language="C#" Inherits="MelneLix.Global" %>
