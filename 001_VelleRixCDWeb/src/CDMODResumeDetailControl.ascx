<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODResumeDetailControl" %>
<asp:Repeater ID="PerInfoRp" runat="server" OnItemDataBound="PerInfoRp_ItemDataBound"><ItemTemplate><asp:Image ID="Image2" runat="server" /><asp:Repeater ID="Job_Rp" runat="server"></asp:Repeater><asp:Repeater ID="Education_Rp" runat="server"></asp:Repeater></ItemTemplate></asp:Repeater>
<asp:Button ID="ExportsBtn" runat="server" Text="ExportsBtn" OnClick="ExportsBtn_Click" />
<asp:HyperLink ID="ReturnHyperLink" runat="server" />
<asp:Image ID="ReturnImage" runat="server" />
