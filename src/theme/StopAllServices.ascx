<%@ Control Language="c#" AutoEventWireup="false" Codebehind="StopAllServices.ascx.cs" Inherits="pd.net.theme.StopAllServices" %>
<div id="divWait" runat="server">
	<meta http-equiv="refresh" content="1;url=?now=1" />
	Stopping the wrapped services, please wait...
</div>
<div id="divSuccess" runat="server">
	The wrapped services were stopped. <a href="?done=1">Continue</a>
</div>
