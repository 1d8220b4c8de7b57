<%@ Page language="c#" Codebehind="Logon.aspx.cs" AutoEventWireup="false" Inherits="pd.net.Logon" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
	<head>
		<title>Sign On</title>
	</head>
	<body>
		<form id="Form1" method="post" runat="server">
			<input type="hidden" id="bPostback" runat="server" />
			<h3>Sign On</h3>
			<asp:ValidationSummary id="ValidationSummary1" runat="server" />
			<table>
				<tr>
					<td><asp:Label id="Label1" runat="server">E-mail:</asp:Label></td>
					<td>
						<asp:TextBox id="txtEmail" runat="server" />
						<asp:RequiredFieldValidator id="valUser" runat="server" ControlToValidate="txtEmail" ErrorMessage="Your e-mail address is required.">*</asp:RequiredFieldValidator>
						<asp:RegularExpressionValidator id="RegularExpressionValidator1" runat="server" ControlToValidate="txtEmail" ErrorMessage="Enter a valid e-mail address." ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*">*</asp:RegularExpressionValidator>
					</td>
				</tr>
				<tr>
					<td><asp:Label id="Label2" runat="server">Password:</asp:Label></td>
					<td>
						<asp:TextBox id="txtPassword" runat="server" TextMode="Password" />
						<asp:RequiredFieldValidator id="valPassword" runat="server" ControlToValidate="txtPassword" ErrorMessage="Your password is required.">*</asp:RequiredFieldValidator>
					</td>
				</tr>
				<tr>
					<td></td>
					<td><asp:CheckBox id="cbPersist" runat="server" Text="Remember me" /></td>
				</tr>
				<tr>
					<td></td>
					<td><asp:Button id="btnSignOn" runat="server" Text="Sign On" /></td>
				</tr>
			</table>
			<asp:Label id="lblMsg" runat="server" ForeColor="Red" />
		</form>
	</body>
</html>
