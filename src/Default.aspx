<%@ Page language="c#" Codebehind="default.aspx.cs" AutoEventWireup="false" Inherits="pd.net._default" %>
<%@ Register TagPrefix="pd" TagName="Header" Src="theme/Header.ascx" %>
<%@ Register TagPrefix="pd" TagName="Body" Src="theme/Body.ascx" %>
<%@ Register TagPrefix="pd" TagName="ServiceList" Src="theme/ServiceList.ascx" %>
<%@ Register TagPrefix="pd" TagName="Trailer" Src="theme/Trailer.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
	<head>
		<title>Services</title>
	</head>
	<body>
		<form id="Form1" method="post" runat="server">
			<pd:Header id="Header1" runat="server" />
			<pd:Body id="Body1" runat="server" />
			<asp:PlaceHolder id="PlaceHolder1" runat="server">
				<pd:ServiceList id="ServiceList1" runat="server" />
			</asp:PlaceHolder>
			<pd:Trailer id="Trailer1" runat="server" />
		</form>
	</body>
</html>
