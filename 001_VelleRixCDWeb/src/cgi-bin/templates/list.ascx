<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDSearchArticlesControl" Src="~/CDSearchArticlesControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDPhotoMarqueeControl" Src="~/CDPhotoMarqueeControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDSpecialTopicControl" Src="~/CDSpecialTopicControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODResourceListControl" Src="~/CDMODResourceListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODSwatchListControl" Src="~/CDMODSwatchListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODProductListControl" Src="~/CDMODProductListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODProductListByCompanyControl" Src="~/CDMODProductListByCompanyControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODStorePhotoMarqueeControl" Src="~/CDMODStorePhotoMarqueeControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODStoreIntroduceControl" Src="~/CDMODStoreIntroduceControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODCompanyListControl" Src="~/CDMODCompanyListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODCompanyTypeControl" Src="~/CDMODCompanyTypeControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODIndustryTypeCountControl" Src="~/CDMODIndustryTypeCountControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODRecruitingListControl" Src="~/CDMODRecruitingListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODRecruitingListByCompanyControl" Src="~/CDMODRecruitingListByCompanyControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODResumeListControl" Src="~/cgi_bin/templates/controls/CDMODResumeListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDAdviceListControl" Src="~/CDAdviceListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDCommissionerDirectCarControl" Src="~/CDCommissionerDirectCarControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODChannelStatisticsControl" Src="~/CDMODChannelStatisticControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDSearchControl" Src="~/CDSearchControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDArticleAddControl" Src="~/CDArticleAddControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODCompanyInfoControl" Src="~/CDMODCompanyInfoControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDUpdateCommissionerDirectCarControl" Src="~/CDUpdateCommissionerDirectCarControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDSignWithMailControl" Src="~/CDSignWithMailControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDLoginOutSiteControl" Src="~/CDLoginOutSiteControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODSearchOneTypeControl" Src="~/CDMODSearchOneTypeControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODSearchExhibitionControl" Src="~/CDMODSearchExhibitionControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODUserSearchControl" Src="~/CDMODUserSearchControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODADControl" Src="~/CDMODADControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDRsstControl" Src="~/cgi_bin/templates/controls/CDRsstControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>栏目</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <web:CDPopmenuControl ID="CDPopmenuControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <web:CDSlideMenuControl ID="CDSlideMenuControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <web:CDBannerImageControl ID="CDBannerImageControl" runat="server" MainCssClass="plain" />
  <web:CDChannelImageControl ID="CDChannelImageControl" runat="server" MainCssClass="plain" />
  <site:CDSearchArticlesControl ID="CDSearchArticlesControl" runat="server" MainCssClass="plain" PageSize="10" />
  <web:CDMarqueeBoardControl ID="CDMarqueeBoardControl" runat="server" MainCssClass="plain" PageSize="10" TitleMaxLength="30" />
  <site:CDPhotoMarqueeControl ID="CDPhotoMarqueeControl" runat="server" MainCssClass="plain" ImagesCount="5" TitleMaxLength="30" />
  <web:CDFlashImageControl ID="CDFlashImageControl" runat="server" MainCssClass="plain" Count="5" TitleMaxLength="30" />
  <site:CDSpecialTopicControl ID="CDSpecialTopicControl" runat="server" MainCssClass="plain" ImagesCount="5" />
  <site:CDMODResourceListControl ID="CDMODResourceListControl" runat="server" MainCssClass="plain" PageSize="10" />
  <site:CDMODSwatchListControl ID="CDMODSwatchListControl" runat="server" MainCssClass="plain" PageSize="10" />
  <site:CDMODProductListControl ID="CDMODProductListControl" runat="server" MainCssClass="plain" PageSize="10" AllowPager="-1" ShowCompanyName="-1" ShowCompanyAddress="-1" />
  <site:CDMODProductListByCompanyControl ID="CDMODProductListByCompanyControl" runat="server" MainCssClass="plain" PageSize="10" />
  <%-- CDMODStorePhotoListControl: needs a shop URL ({account}AccountHelper{key}.html or ?accountID=); on shop.ascx --%>
  <site:CDMODStorePhotoMarqueeControl ID="CDMODStorePhotoMarqueeControl" runat="server" MainCssClass="plain" ImagesCount="5" ShowTitle="-1" TitleMaxLength="30" />
  <%-- CDMODStoreNavigationControl: needs a shop URL and Configuration/ShopManage/ChannelTag.xml --%>
  <site:CDMODStoreIntroduceControl ID="CDMODStoreIntroduceControl" runat="server" MainCssClass="plain" TitleMaxLength="200" />
  <site:CDMODCompanyListControl ID="CDMODCompanyListControl" runat="server" MainCssClass="plain" PageSize="10" BindParentID="{11111111-0000-0000-0000-000000000002}" />
  <site:CDMODCompanyTypeControl ID="CDMODCompanyTypeControl" runat="server" MainCssClass="plain" BindColumnID="{11111111-0000-0000-0000-000000000001}" />
  <site:CDMODIndustryTypeCountControl ID="CDMODIndustryTypeCountControl" runat="server" MainCssClass="plain" IndustryType="产品分类" BindColumnID="{11111111-0000-0000-0000-000000000001}" />
  <web:CDMODCompanyByProvinceControl ID="CDMODCompanyByProvinceControl" runat="server" MainCssClass="plain" />
  <site:CDMODRecruitingListControl ID="CDMODRecruitingListControl" runat="server" MainCssClass="plain" PageSize="10" />
  <site:CDMODRecruitingListByCompanyControl ID="CDMODRecruitingListByCompanyControl" runat="server" MainCssClass="plain" PageSize="5" />
  <site:CDMODResumeListControl ID="CDMODResumeListControl" runat="server" MainCssClass="plain" PageSize="10" BindColumnID="{11111111-0000-0000-0000-000000000003}" />
  <%-- CDIxraFenListControl: needs cgi-bin/contentmodels/c-index.xml and its query XML --%>
  <site:CDAdviceListControl ID="CDAdviceListControl" runat="server" MainCssClass="plain" PageSize="10" />
  <site:CDCommissionerDirectCarControl ID="CDCommissionerDirectCarControl" runat="server" MainCssClass="plain" />
  <site:CDMODChannelStatisticsControl ID="CDMODChannelStatisticsControl" runat="server" MainCssClass="plain" />
  <%-- CDSESearchResultControl: needs the search server (stubs/SearchService) at a configured address --%>
  <site:CDSearchControl ID="CDSearchControl" runat="server" MainCssClass="plain" />
  <%-- CDAddAdviceControl: needs BindTypeID naming an advice type with a content model --%>
  <site:CDArticleAddControl ID="CDArticleAddControl" runat="server" MainCssClass="plain" />
  <site:CDMODCompanyInfoControl ID="CDMODCompanyInfoControl" runat="server" MainCssClass="plain" />
  <site:CDUpdateCommissionerDirectCarControl ID="CDUpdateCommissionerDirectCarControl" runat="server" MainCssClass="plain" />
  <site:CDSignWithMailControl ID="CDSignWithMailControl" runat="server" MainCssClass="plain" />
  <site:CDLoginOutSiteControl ID="CDLoginOutSiteControl" runat="server" MainCssClass="plain" />
  <site:CDMODSearchOneTypeControl ID="CDMODSearchOneTypeControl" runat="server" MainCssClass="plain" />
  <site:CDMODSearchExhibitionControl ID="CDMODSearchExhibitionControl" runat="server" MainCssClass="plain" />
  <site:CDMODUserSearchControl ID="CDMODUserSearchControl" runat="server" MainCssClass="plain" />
  <site:CDMODADControl ID="CDMODADControl" runat="server" MainCssClass="plain" />
  <site:CDRsstControl ID="CDRsstControl" runat="server" MainCssClass="plain" />
  <cd:CDMenuControl ID="CDMenuControl" runat="server" ParentID="{99999}" />
  <cd:LocalChannelCascade ID="LocalChannelCascade" runat="server" />
  <cd:ChannelCascade ID="ChannelCascade" runat="server" />
</form>
</body>
</html>
