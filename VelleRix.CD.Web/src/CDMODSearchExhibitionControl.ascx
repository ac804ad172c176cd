<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODSearchExhibitionControl" %>
<div class="<%= CssClass %>">
展会：<asp:TextBox ID="SearcherTitleTextBox" runat="server" />
地点：<asp:TextBox ID="SearcheraddressTextBox" runat="server" />
开始：<input type="text" id="StartTimeText" runat="server" />
结束：<input type="text" id="FinishTimeText" runat="server" />
<asp:Button ID="SaveButton" runat="server" Text="搜索展会" OnClick="SaveButton_Click" />
</div>
