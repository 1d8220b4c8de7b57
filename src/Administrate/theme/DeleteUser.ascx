<%@ Control Language="c#" AutoEventWireup="false" Codebehind="DeleteUser.ascx.cs" Inherits="pd.net.Administrate.theme.DeleteUser" %>
<h3>Delete a user</h3>
<div id="divWait" runat="server">
	Delete <asp:Label id="lblUserName" runat="server" />?
	<asp:Button id="btnOk" runat="server" Text="OK" />
	<asp:Button id="btnCancel" runat="server" Text="Cancel" CausesValidation="False" />
</div>
<div id="divSuccess" runat="server">
	The user was deleted. <a href="?done=1">Continue</a>
</div>
<div id="divFailure" runat="server">
	The user could not be deleted. <a href="?done=1">Continue</a>
</div>
