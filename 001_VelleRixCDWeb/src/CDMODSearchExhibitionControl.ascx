<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODSearchExhibitionControl" %>
<asp:TextBox ID="SearcherTitleTextBox" runat="server" />
<asp:TextBox ID="SearcheraddressTextBox" runat="server" />
<input type="text" id="StartTimeText" runat="server" />
<input type="text" id="FinishTimeText" runat="server" />
<asp:Button ID="SaveButton" runat="server" Text="SaveButton" OnClick="SaveButton_Click" />
