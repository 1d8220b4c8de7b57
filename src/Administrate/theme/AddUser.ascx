<%@ Control Language="c#" AutoEventWireup="false" Codebehind="AddUser.ascx.cs" Inherits="pd.net.Administrate.theme.AddUser" %>
<h3>Add a user</h3>
<table>
	<tr>
		<td>E-mail:</td>
		<td><asp:TextBox id="txtUserEmail" runat="server" /></td>
	</tr>
	<tr>
		<td>Password:</td>
		<td><asp:TextBox id="txtPassword" runat="server" TextMode="Password" />
			<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="txtPassword" ErrorMessage="A password is required." /></td>
	</tr>
	<tr>
		<td>Repeat password:</td>
		<td><asp:TextBox id="txtPasswordRpt" runat="server" TextMode="Password" />
			<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="txtPasswordRpt" ErrorMessage="Repeat the password." />
			<asp:CompareValidator id="CompareValidator1" runat="server" ControlToValidate="txtPasswordRpt" ControlToCompare="txtPassword" ErrorMessage="The passwords do not match." /></td>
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
<asp:Button id="btnAdd" runat="server" Text="Add" />
<asp:Label id="lblMsg" runat="server" />
