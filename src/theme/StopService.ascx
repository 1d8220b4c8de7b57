<%@ Control Language="c#" AutoEventWireup="false" Codebehind="StopService.ascx.cs" Inherits="pd.net.theme.StopService" %>
<div id="divWait" runat="server">
	<meta http-equiv="refresh" content="1;url=?now=1" />
	Stopping the service, please wait...
</div>
<div id="divSuccess" runat="server">
	The service was stopped. <a href="?done=1">Continue</a>
</div>
<div id="divFailure" runat="server">
	The service could not be stopped. <a href="?done=1">Continue</a>
</div>
