<%@ Control Language="c#" AutoEventWireup="false" Codebehind="StartAllServices.ascx.cs" Inherits="pd.net.theme.StartAllServices" %>
<div id="divWait" runat="server">
	<meta http-equiv="refresh" content="1;url=?now=1" />
	Starting the wrapped services, please wait...
</div>
<div id="divSuccess" runat="server">
	The wrapped services were started. <a href="?done=1">Continue</a>
</div>
