/*
 * Holds the composite-format patterns that controls pass to string.Format to name their cache
 * entries. The arguments must reach the highest placeholder: too few make string.Format throw
 * FormatException, and extra ones are ignored and never reach the key. Example:
 * Para_CDMODADControl_Ad with 5 and 2 gives CDMODADControl_Ad_5_2.
 */
namespace Jalterel.Cache
{
	/// <summary>
	/// The cache keys of the controls, as string.Format patterns: the control and view, then the
	/// values the cached content depends on ({0}, {1}, … in the order the control passes them).
	/// </summary>
	public static class CacheKeyConstants
	{
		/// <summary>
		/// The key text, not the constant's name, reaches the cache: renaming a constant leaves
		/// stored keys alone, while editing its string leaves old entries behind under the old key.
		/// </summary>
		public const string Para_CDCommentsListControl_Comments = "CDCommentsListControl_Comments_{0}_{1}";
		public const string Para_CDMODADControl_Ad = "CDMODADControl_Ad_{0}_{1}";
		public const string Para_CDMODCompanyByProvinceControl_ChannelUrl = "CDMODCompanyByProvinceControl_ChannelUrl_{0}";
		/// <summary>
		/// Being const, each string is copied into calling assemblies at compile time, so a changed
		/// value takes effect there only after they are rebuilt.
		/// </summary>
		public const string Para_CDMODCompanyByProvinceControl_Count = "CDMODCompanyByProvinceControl_Count_{0}";
		public const string Para_CDMODCompanyByProvinceControl_IndustryID = "CDMODCompanyByProvinceControl_IndustryID_{0}";
		public const string Para_CDMODCompanyByProvinceControl_ProductCount = "CDMODCompanyByProvinceControl_ProductCount_{0}_{1}";
		public const string Para_CDMODCompanyInfoControl_Industry = "CDMODCompanyInfoControl_Industry_{0}";
		public const string Para_CDMODCompanyInfoControl_Role = "CDMODCompanyInfoControl_Role_{0}";
		/// <summary>
		/// Three values here and for ByIndustryID; the ByProvince pattern needs a fourth.
		/// </summary>
		public const string Para_CDMODCompanyListControl_DataGridView = "CDMODCompanyListControl_DataGridView_{0}_{1}_{2}";
		public const string Para_CDMODCompanyListControl_DataGridViewByIndustryID = "CDMODCompanyListControl_DataGridViewByIndustryID_{0}_{1}_{2}";
		public const string Para_CDMODCompanyListControl_DataGridViewByprovince = "CDMODCompanyListControl_DataGridViewByprovince_{0}_{1}_{2}_{3}";
		public const string Para_CDMODCompanyListControl_Industry = "CDMODCompanyListControl_Industry_{0}_{1}";
		public const string Para_CDMODCompanyTypeControl_BindingControls = "CDMODCompanyTypeControl_BindingControls_{0}";
		public const string Para_CDMODIndustryTypeCountControl_ListIndustry = "CDMODIndustryTypeCountControl_ListIndustry_{0}";
		public const string Para_CDMODProductListByCompanyControl_ProductListDataList = "CDMODProductListByCompanyControl_ProductListDataList_{0}_{1}";
		public const string Para_CDMODProductListControl_Article = "CDMODProductListControl_Aritcle_{0}_{1}_{2}";
		/// <summary>
		/// Five values, {0} to {4}, more than any other pattern here.
		/// </summary>
		public const string Para_CDMODProductListControl_ArticleList = "CDMODProductListControl_AritcleList_{0}_{1}_{2}_{3}_{4}";
		public const string Para_CDMODProductListControl_CompanyAddress = "CDMODProductListControl_CompanyAddress_{0}";
		public const string Para_CDMODProductListControl_CompanyName = "CDMODProductListControl_CompanyName_{0}";
		public const string Para_CDMODProductListControl_Industry = "CDMODProductListControl_Industry_{0}";
		public const string Para_CDMODProductListControl_IndustryTypeID = "CDMODProductListControl_IndustryTypeID_{0}_{1}";
		public const string Para_CDMODProductListControl_SearcherKey = "CDMODProductListControl_SearcherKey_{0}_{1}";
		/// <summary>
		/// A single {0}: calls with the same first value share one entry, whatever else differs.
		/// </summary>
		public const string Para_CDMODRecruitingListByCompanyControl_RecruitingList = "CDMODRecruitingListByCompanyControl_RecruitingList_{0}";
		public const string Para_CDMODRecruitingListControl_RecruitingDataList = "CDMODRecruitingListControl_RecruitingDataList_{0}_{1}";
		public const string Para_CDMODResourceListControl_ResourceListDataList = "CDMODResourceListControl_ResourceListDataList_{0}_{1}";
		public const string Para_CDMODResumeDetailControl_GetEducation = "CDMODResumeDetailControl_GetEducation_{0}_{1}";
		public const string Para_CDMODResumeDetailControl_GetJob = "CDMODResumeDetailControl_GetJob_{0}_{1}";
		public const string Para_CDMODResumeDetailControl_GetPerInfo = "CDMODResumeDetailControl_GetPerInfo_{0}_{1}";
		public const string Para_CDMODResumeListControl_PersonalInformationList = "CDMODResumeListControl_PersonalInformationList_{0}_{1}";
		public const string Para_CDMODStoreNavigationControl_Shop = "CDMODStoreNavigationControl_Shop_{0}";
		/// <summary>
		/// BuildImageMenuString and BuildNavString keep separate entries even for the same two
		/// values, because their texts differ.
		/// </summary>
		public const string Para_CDNavigationControl_BuildImageMenuString = "CDNavigationControl_BuildImageMenuString_{0}_{1}";
		public const string Para_CDNavigationControl_BuildNavString = "CDNavigationControl_BuildNavString_{0}_{1}";
		public const string Para_CDPhotoMarqueeControl_Photos = "CDPhotoMarqueeControl_Photos_{0}";
		public const string Para_CDSearchArticlesControl_Article = "CDSearchArticlesControl_Aritcle_{0}_{1}";
		/// <summary>
		/// Values format with the current culture, so a decimal argument can give a different key
		/// on a server set to another culture.
		/// </summary>
		public const string Para_CDSpecialTopicControl_Photo = "CDSpecialTopicControl_Photo_{0}";
	}
}
