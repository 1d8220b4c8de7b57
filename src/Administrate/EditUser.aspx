<%@ Page language="c#" AutoEventWireup="false" %>
<%@ Register TagPrefix="pd" TagName="Header" Src="../theme/Header.ascx" %>
<%@ Register TagPrefix="pd" TagName="Body" Src="theme/Body.ascx" %>
<%@ Register TagPrefix="pd" TagName="EditUser" Src="theme/EditUser.ascx" %>
<%@ Register TagPrefix="pd" TagName="Trailer" Src="../theme/Trailer.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
	<head>
		<title>Edit a user</title>
	</head>
	<body>
		<form id="Form1" method="post" runat="server">
			<pd:Header id="Header1" runat="server" />
			<pd:Body id="Body1" runat="server" />
			<pd:EditUser id="EditUser1" runat="server" />
			<pd:Trailer id="Trailer1" runat="server" />
		</form>
	</body>
</html>
