<%@ Control Language="c#" AutoEventWireup="false" Codebehind="UserList.ascx.cs" Inherits="pd.net.Administrate.theme.UserList" %>
<h3>Users</h3>
<asp:DataGrid id="dgUsers" runat="server" AutoGenerateColumns="False" DataKeyField="UserEmail">
	<Columns>
		<asp:BoundColumn DataField="UserEmail" HeaderText="E-mail" />
		<asp:BoundColumn DataField="Roles" HeaderText="Roles" />
		<asp:BoundColumn DataField="Services" HeaderText="Services" />
		<asp:ButtonColumn CommandName="Edit" Text="Edit" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" />
	</Columns>
</asp:DataGrid>
<a href="AddUser.aspx">Add a user</a>
