<%@ Control Language="c#" AutoEventWireup="false" Codebehind="StartService.ascx.cs" Inherits="pd.net.theme.StartService" %>
<div id="divWait" runat="server">
	<meta http-equiv="refresh" content="1;url=?now=1" />
	Starting the service, please wait...
</div>
<div id="divSuccess" runat="server">
	The service was started. <a href="?done=1">Continue</a>
</div>
<div id="divFailure" runat="server">
	The service could not be started. <a href="?done=1">Continue</a>
</div>
