<%@ Control Language="c#" AutoEventWireup="false" Codebehind="ServiceList.ascx.cs" Inherits="pd.net.theme.ServiceList" %>
<asp:DataGrid id="dgSvcList" runat="server" AutoGenerateColumns="False" AllowSorting="True" OnItemCommand="dgSvcList_ItemCommand" SelectedItemStyle-BackColor="#FFFFCC">
	<Columns>
		<asp:BoundColumn DataField="Running" HeaderText="Running" SortExpression="Running" />
		<asp:TemplateColumn SortExpression="IsFireDaemon">
			<ItemTemplate>
				<img src="<%# GetServiceImage(DataBinder.Eval(Container.DataItem, "PathName")) %>" alt="" />
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="DisplayName" HeaderText="Display Name" SortExpression="DisplayName" />
		<asp:BoundColumn DataField="ServiceName" HeaderText="Name" SortExpression="ServiceName" />
		<asp:BoundColumn DataField="State" HeaderText="State" SortExpression="State" />
		<asp:BoundColumn DataField="StartMode" HeaderText="Start Mode" SortExpression="StartMode" />
		<asp:TemplateColumn HeaderText="Process ID" SortExpression="ProcessID">
			<ItemTemplate>
				<%# CleanProcessID(DataBinder.Eval(Container.DataItem, "ProcessID")) %>
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Select" Text="Select" />
		<asp:ButtonColumn CommandName="View" Text="View" />
	</Columns>
</asp:DataGrid>
