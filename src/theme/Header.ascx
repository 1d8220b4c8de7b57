<%@ Control Language="c#" AutoEventWireup="false" Codebehind="Header.ascx.cs" Inherits="pd.net.theme.Header" %>
<h2 id="cTitle" runat="server"></h2>
