<%@ Control Language="c#" AutoEventWireup="false" Codebehind="EditUser.ascx.cs" Inherits="pd.net.Administrate.theme.EditUser" %>
<h3>Edit a user</h3>
<div id="divWait" runat="server">
Leave the password empty to keep the old one.
<table>
	<tr>
		<td>E-mail:</td>
		<td><asp:TextBox id="txtUserEmail" runat="server" /></td>
	</tr>
	<tr>
		<td>Password:</td>
		<td><asp:TextBox id="txtPassword" runat="server" TextMode="Password" /></td>
	</tr>
	<tr>
		<td>Repeat password:</td>
		<td><asp:TextBox id="txtPasswordRpt" runat="server" TextMode="Password" />
			<asp:CompareValidator id="CompareValidator1" runat="server" ControlToValidate="txtPassword" ControlToCompare="txtPasswordRpt" ErrorMessage="The passwords do not match." /></td>
	</tr>
	<tr>
		<td>Roles:</td>
		<td><asp:CheckBox id="cbAdmin" runat="server" Text="Admin" AutoPostBack="True" /> <asp:CheckBox id="cbUser" runat="server" Text="User" /></td>
	</tr>
	<tr>
		<td>Services:</td>
		<td>
			<asp:RadioButtonList id="rbServices" runat="server" AutoPostBack="True">
				<asp:ListItem Value="all">All services</asp:ListItem>
				<asp:ListItem Value="picked">The services picked below</asp:ListItem>
			</asp:RadioButtonList>
			<asp:ListBox id="lbServices" runat="server" SelectionMode="Multiple" DataTextField="Key" DataValueField="Value" Rows="8" />
		</td>
	</tr>
</table>
<asp:Button id="btnAdd" runat="server" Text="Save" />
</div>
<div id="divSuccess" runat="server">
	The user was saved. <a href="?done=1">Continue</a>
</div>
<div id="divFailure" runat="server">
	The user could not be saved. <a href="?done=1">Continue</a>
</div>
