<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODStorePhotoListControl" %>
<asp:DataList ID="ProductListDataList" runat="server" CssClass='<%# CssClass %>'><ItemTemplate><img src='<%# Eval("Thumbnail") %>' alt="" style='display:<%# PictureSelect %>' /><a href='<%# Eval("LinkUrl") %>'><%# Eval("Title") %></a> <span style='display:<%# DesSelect %>'><%# Eval("Description") %></span> <span style='display:<%# DateTimeSelect %>'><%# Eval("TimeNote") %></span></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"><vr:Pager ID="PhotosPager" runat="server" OnFired="PhotosPager_Fired" /></div>
<asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl='<%# GetProductUrl() %>' Text="更多" Visible='<%# MoreSelect == "" %>' />
