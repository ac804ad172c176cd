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
<%@ Register TagPrefix="site" TagName="CDIxraFenListControl" Src="~/CDIxraFenListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDRsstControl" Src="~/cgi_bin/templates/controls/CDRsstControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODStoreNavigationControl" Src="~/CDMODStoreNavigationControl.ascx" %>
<script runat="server">
	// The channel pickers offer the site's channel tree, as IDClientWebService.GetRemoteChannels gives it.
	protected void Page_Load(object sender, EventArgs e)
	{
		VelleRix.CD.ChannelHelper helper = ((VelleRix.Utils.HelperFactory)Application[VelleRix.Utils.HelperFactory.ApplicationID]).GetHelper<VelleRix.CD.ChannelHelper>();
		LocalChannelCascade.NodeLevelList = ChannelCascade.NodeLevelList = helper.GetNodeLevels(VelleRix.Helper.EmptyGUID).ToArray();
		LocalChannelCascade.ChannelList = ChannelCascade.ChannelList = helper.GetRemoteSubChannelList(VelleRix.Helper.EmptyGUID);
	}
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>栏目</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <web:CDNavigationControl ID="SubNavigation" runat="server" MainCssClass="sub" DisplayParentChannel="-1" ShowToolTip="-1" />
  <web:CDPopmenuControl ID="CDPopmenuControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" Level="1" />
  <web:CDSlideMenuControl ID="CDSlideMenuControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" MaxClass="2" />
  <web:CDBannerImageControl ID="CDBannerImageControl" runat="server" MainCssClass="plain" Level="1" ImagePath="/cgi-bin/templates/images/" ImageNamePrefix="banner_" DefaultImageFile="default.gif" />
  <web:CDChannelImageControl ID="CDChannelImageControl" runat="server" MainCssClass="plain" />
  <site:CDSearchArticlesControl ID="CDSearchArticlesControl" runat="server" MainCssClass="plain" PageSize="10" ShowMessage="-1" ShowDate="-1" ShowAuthor="-1" />
  <%-- The board shows the site's notice channel {00000000-0000-0000-0000-00000000A001}. --%>
  <web:CDMarqueeBoardControl ID="CDMarqueeBoardControl" runat="server" MainCssClass="plain" PageSize="10" TitleMaxLength="30" MarqueeWidth="300" MarqueeHeight="150" BindColumnID="{00000000-0000-0000-0000-00000000A001}" />
  <site:CDPhotoMarqueeControl ID="CDPhotoMarqueeControl" runat="server" MainCssClass="plain" ImagesCount="5" TitleMaxLength="30" ShowTitle="-1" />
  <web:CDFlashImageControl ID="CDFlashImageControl" runat="server" MainCssClass="plain" Count="5" TitleMaxLength="30" FilterByImageOption="-1" ImageWidth="300" ImageHeight="200" TitleHeight="20" />
  <site:CDSpecialTopicControl ID="CDSpecialTopicControl" runat="server" MainCssClass="plain" ImagesCount="5" Tag="专题" />
  <site:CDMODResourceListControl ID="CDMODResourceListControl" runat="server" MainCssClass="plain" PageSize="10" />
  <site:CDMODSwatchListControl ID="CDMODSwatchListControl" runat="server" MainCssClass="plain" PageSize="10" />
  <site:CDMODProductListControl ID="CDMODProductListControl" runat="server" MainCssClass="plain" PageSize="10" AllowPager="-1" ShowCompanyName="-1" ShowCompanyAddress="-1" />
  <site:CDMODProductListByCompanyControl ID="CDMODProductListByCompanyControl" runat="server" MainCssClass="plain" PageSize="10" />
  <%-- CDMODStorePhotoListControl: needs a shop URL ({account}AccountHelper{key}.html or ?accountID=); on shop.ascx --%>
  <site:CDMODStorePhotoMarqueeControl ID="CDMODStorePhotoMarqueeControl" runat="server" MainCssClass="plain" ImagesCount="5" ShowTitle="-1" TitleMaxLength="30" />
  <%-- The shop menu of the account that ?accountID= (or the URL's file name) gives --%>
  <site:CDMODStoreNavigationControl ID="CDMODStoreNavigationControl" runat="server" MainCssClass="plain" />
  <site:CDMODStoreIntroduceControl ID="CDMODStoreIntroduceControl" runat="server" MainCssClass="plain" TitleMaxLength="200" />
  <site:CDMODCompanyListControl ID="CDMODCompanyListControl" runat="server" MainCssClass="plain" PageSize="10" BindParentID="{11111111-0000-0000-0000-000000000002}" />
  <site:CDMODCompanyTypeControl ID="CDMODCompanyTypeControl" runat="server" MainCssClass="plain" BindColumnID="{11111111-0000-0000-0000-000000000001}" />
  <site:CDMODIndustryTypeCountControl ID="CDMODIndustryTypeCountControl" runat="server" MainCssClass="plain" IndustryType="产品分类" BindColumnID="{11111111-0000-0000-0000-000000000001}" />
  <web:CDMODCompanyByProvinceControl ID="CDMODCompanyByProvinceControl" runat="server" MainCssClass="plain" />
  <site:CDMODRecruitingListControl ID="CDMODRecruitingListControl" runat="server" MainCssClass="plain" PageSize="10" />
  <%-- Jobs link to the jobs channel {11111111-0000-0000-0000-000000000004}, companies to their shops in the shop channel. --%>
  <site:CDMODRecruitingListByCompanyControl ID="CDMODRecruitingListByCompanyControl" runat="server" MainCssClass="plain" PageSize="5" ParentID="{11111111-0000-0000-0000-000000000004}" BindingID="{11111111-0000-0000-0000-000000000002}" />
  <site:CDMODResumeListControl ID="CDMODResumeListControl" runat="server" MainCssClass="plain" PageSize="10" BindColumnID="{11111111-0000-0000-0000-000000000003}" />
  <site:CDIxraFenListControl ID="CDIxraFenListControl" runat="server" MainCssClass="plain" InformationType="0" AllowPager="-1" PageSize="10" />
  <site:CDAdviceListControl ID="CDAdviceListControl" runat="server" MainCssClass="plain" PageSize="10" BindColumnID="{ad71ce00-0000-0000-0000-000000000001}" />
  <site:CDCommissionerDirectCarControl ID="CDCommissionerDirectCarControl" runat="server" MainCssClass="plain" PublishColumnID="{ad71ce00-0000-0000-0000-000000000001}" />
  <site:CDMODChannelStatisticsControl ID="CDMODChannelStatisticsControl" runat="server" MainCssClass="plain" ChannelTitle="公司新闻，行业动态" />
  <%-- CDSESearchResultControl: on its own page, /search.aspx?sekeyword=…, as it needs the search server --%>
  <site:CDSearchControl ID="CDSearchControl" runat="server" MainCssClass="plain" />
  <site:CDArticleAddControl ID="CDArticleAddControl" runat="server" MainCssClass="plain" />
  <site:CDMODCompanyInfoControl ID="CDMODCompanyInfoControl" runat="server" MainCssClass="plain" />
  <site:CDUpdateCommissionerDirectCarControl ID="CDUpdateCommissionerDirectCarControl" runat="server" MainCssClass="plain" />
  <site:CDSignWithMailControl ID="CDSignWithMailControl" runat="server" MainCssClass="plain" UserTitle="帐号" PasswordTitle="密码" SubmitTitle="登录" LogoutTitle="退出" AdminTitle="管理" PostBackUrl="/webmail/" MailFormUser="user" MailFormPassword="password" />
  <site:CDLoginOutSiteControl ID="CDLoginOutSiteControl" runat="server" MainCssClass="plain" UserTitle="用户名" UserName="username" PasswordTitle="密码" PasswordName="password" SubmitTitle="登录" PostUrl="/login.aspx" />
  <site:CDMODSearchOneTypeControl ID="CDMODSearchOneTypeControl" runat="server" MainCssClass="plain" />
  <site:CDMODSearchExhibitionControl ID="CDMODSearchExhibitionControl" runat="server" MainCssClass="plain" />
  <%-- Supply searches go to the site's supply channel {…A002}, news searches to its notice channel {…A001}. --%>
  <site:CDMODUserSearchControl ID="CDMODUserSearchControl" runat="server" MainCssClass="plain" Provide="{00000000-0000-0000-0000-00000000A002}" NewInfo="{00000000-0000-0000-0000-00000000A001}" />
  <site:CDMODADControl ID="CDMODADControl" runat="server" MainCssClass="plain" />
  <site:CDRsstControl ID="CDRsstControl" runat="server" MainCssClass="plain" ImagePath="/cgi-bin/templates/images/rss.gif" PageSize="10" />
  <cd:CDMenuControl ID="CDMenuControl" runat="server" ParentID="{00000000-0000-0000-0000-000000000000}" ClassID="plain" />
  <cd:LocalChannelCascade ID="LocalChannelCascade" runat="server" />
  <cd:ChannelCascade ID="ChannelCascade" runat="server" />
</form>
</body>
</html>
