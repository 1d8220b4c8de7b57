<%@ Control Language="c#" AutoEventWireup="false" Codebehind="Trailer.ascx.cs" Inherits="pd.net.theme.Trailer" %>
<hr />
<small>Service panel</small>
