<%@ Control Language="c#" AutoEventWireup="false" Codebehind="ViewService.ascx.cs" Inherits="pd.net.theme.ViewService" %>
<table>
	<tr>
		<td><asp:Image id="imgSvcLogo" runat="server" AlternateText="" /></td>
		<td><b><asp:Label id="txtDisplayName" runat="server" /></b></td>
	</tr>
	<tr>
		<td>Name:</td>
		<td><asp:Label id="txtServiceName" runat="server" /></td>
	</tr>
	<tr>
		<td>State:</td>
		<td><asp:Image id="imgState" runat="server" AlternateText="" /> <asp:Label id="txtState" runat="server" /> <asp:Label id="lblProcessID" runat="server" /></td>
	</tr>
	<tr>
		<td>Start mode:</td>
		<td><asp:Label id="txtStartMode" runat="server" /></td>
	</tr>
	<tr>
		<td>Account:</td>
		<td><asp:Label id="txtUser" runat="server" /></td>
	</tr>
	<tr>
		<td>Description:</td>
		<td><asp:Label id="txtDescription" runat="server" /></td>
	</tr>
</table>
<asp:LinkButton id="lbReloadCache" runat="server">Reload cache</asp:LinkButton>
