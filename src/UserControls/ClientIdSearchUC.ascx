<%@ Control Language="C#" Inherits="FT.ClientIdSearchUC" %>
<span>Client Id</span>
<asp:TextBox ID="txtClientId" runat="server" MaxLength="20" Width="90px" />
<span><%= FT.GenericBL.AdminConfigManager.GROUPID_TEXT %></span>
<asp:DropDownList ID="ddlGroupId" runat="server" />
