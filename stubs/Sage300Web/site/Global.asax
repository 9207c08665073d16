<%@ Application Inherits="Sage300Web.Global" Language="C#" %>
