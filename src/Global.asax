<%@ Application Codebehind="Global.asax.cs" Inherits="pd.net.Global" %>
