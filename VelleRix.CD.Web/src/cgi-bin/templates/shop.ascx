<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDMODStoreIntroduceControl" Src="~/CDMODStoreIntroduceControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODStorePhotoListControl" Src="~/CDMODStorePhotoListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODStorePhotoMarqueeControl" Src="~/CDMODStorePhotoMarqueeControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODProductListByCompanyControl" Src="~/CDMODProductListByCompanyControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>商铺</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <site:CDMODStoreIntroduceControl ID="CDMODStoreIntroduceControl" runat="server" MainCssClass="plain" BindColumnID="" TitleMaxLength="2000" />
  <site:CDMODStorePhotoListControl ID="CDMODStorePhotoListControl" runat="server" MainCssClass="plain" PageSize="10" ShowDate="-1" DesVisble="-1" />
  <site:CDMODStorePhotoMarqueeControl ID="CDMODStorePhotoMarqueeControl" runat="server" MainCssClass="plain" ImagesCount="5" ShowTitle="-1" TitleMaxLength="30" />
  <site:CDMODProductListByCompanyControl ID="CDMODProductListByCompanyControl" runat="server" MainCssClass="plain" PageSize="10" />
</form>
</body>
</html>
