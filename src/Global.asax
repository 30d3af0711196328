<%@ Application Codebehind="JallaZo/App_Start/Global.asax.cs" Inherits="JallaZo.WebApiApplication" Language="C#" %>
