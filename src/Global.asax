<%@ Application Codebehind="Global.asax.cs" Inherits="JallaZo.WebApiApplication" Language="C#" %>
