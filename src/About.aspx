<%@ Page language="c#" AutoEventWireup="false" %>
<%@ Register TagPrefix="pd" TagName="Header" Src="theme/Header.ascx" %>
<%@ Register TagPrefix="pd" TagName="Body" Src="theme/Body.ascx" %>
<%@ Register TagPrefix="pd" TagName="Trailer" Src="theme/Trailer.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
	<head>
		<title>About</title>
	</head>
	<body>
		<form id="Form1" method="post" runat="server">
			<pd:Header id="Header1" runat="server" />
			<pd:Body id="Body1" runat="server" />
			<h3>About</h3>
			<p>This panel lists the services of a Windows machine and lets its signed-on users view,
			start, stop and restart those they may manage, or start and stop all wrapped services at
			once. Administrators see the service counts and manage the panel's users.</p>
			<pd:Trailer id="Trailer1" runat="server" />
		</form>
	</body>
</html>
