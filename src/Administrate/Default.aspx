<%@ Page language="c#" AutoEventWireup="false" Codebehind="Default.aspx.cs" Inherits="pd.net.Administrate._Default" %>
<%@ Register TagPrefix="pd" TagName="Header" Src="../theme/Header.ascx" %>
<%@ Register TagPrefix="pd" TagName="Body" Src="theme/Body.ascx" %>
<%@ Register TagPrefix="pd" TagName="UserList" Src="theme/UserList.ascx" %>
<%@ Register TagPrefix="pd" TagName="Trailer" Src="../theme/Trailer.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
	<head>
		<title>Administration</title>
		<base id="cBaseHref" runat="server" />
	</head>
	<body>
		<form id="Form1" method="post" runat="server">
			<pd:Header id="Header1" runat="server" />
			<pd:Body id="Body1" runat="server" />
			<pd:UserList id="UserList1" runat="server" />
			<pd:Trailer id="Trailer1" runat="server" />
		</form>
	</body>
</html>
