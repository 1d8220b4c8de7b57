<%@ Control Language="c#" AutoEventWireup="false" Codebehind="Body.ascx.cs" Inherits="pd.net.Administrate.theme.Body" %>
<table>
	<tr>
		<td valign="top">
			<asp:ImageButton id="ibtnSvcList" runat="server" AlternateText="List" ToolTip="List" />
			<asp:ImageButton id="ibtnSvcStopStart" runat="server" AlternateText="Stop / Start" ToolTip="Stop / Start" />
			<asp:ImageButton id="ibtnSvcRestart" runat="server" AlternateText="Restart" ToolTip="Restart" />
			<asp:ImageButton id="ibtnSvcStartAll" runat="server" AlternateText="Start All" ToolTip="Start All" />
			<asp:ImageButton id="ibtnSvcStopAll" runat="server" AlternateText="Stop All" ToolTip="Stop All" />
			<asp:ImageButton id="ibtnFilter" runat="server" AlternateText="Filter" ToolTip="Filter" />
			<asp:ImageButton id="ibtnAbout" runat="server" AlternateText="About" ToolTip="About" />
			<asp:ImageButton id="ibtnLogOff" runat="server" AlternateText="Log Off" ToolTip="Log Off" />
		</td>
		<td valign="top">
			<asp:Repeater id="rptSvcs" runat="server">
				<ItemTemplate>
					<a href="<%# MakeLink(DataBinder.Eval(Container.DataItem, "ServiceName")) %>"><%# TrimFDText(DataBinder.Eval(Container.DataItem, "DisplayName")) %></a><br />
				</ItemTemplate>
			</asp:Repeater>
			<div id="divServiceInfo" runat="server">
				Wrapped services running: <asp:Label id="FDServicesRunning" runat="server" /><br />
				Wrapped services stopped: <asp:Label id="FDServicesStopped" runat="server" /><br />
				All services running: <asp:Label id="ServicesRunning" runat="server" /><br />
				All services stopped: <asp:Label id="ServicesStopped" runat="server" /><br />
				<a href="Default.aspx">Administration</a>
			</div>
		</td>
	</tr>
</table>
