namespace VelleRix.CD
{
	/// <summary>
	/// The state codes as the helpers in VelleRix.CD.* name them: the slot offsets and the enums
	/// whose member order is the two-digit code stored in EnumState. Business and ArticleType are
	/// the enums of namespace VelleRix.UserEnumLibrary under the names the callers use here.
	/// </summary>
	public static class UserEnumLibrary
	{
		/// <summary>
		/// Offset of each slot in its record's EnumState, indexed by Business (3: the industry's
		/// IndustryType, used by number).
		/// </summary>
		public static readonly int[] Position = { 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 2 };

		/// <summary>Business members used through this class.</summary>
		public static class Business
		{
			public const VelleRix.UserEnumLibrary.Business Commend = VelleRix.UserEnumLibrary.Business.Commend;
			public const VelleRix.UserEnumLibrary.Business Recruiting = VelleRix.UserEnumLibrary.Business.Recruiting;
		}

		/// <summary>ArticleType members used through this class.</summary>
		public static class ArticleType
		{
			public const VelleRix.UserEnumLibrary.ArticleType NewsArticle = VelleRix.UserEnumLibrary.ArticleType.NewsArticle;
		}

		/// <summary>Product and shop information types; the order is the stored code ("00", "01", …).</summary>
		public enum ProductInfoType
		{
			Products,
			Supply,
			Buy,
			Famous,
			Product,
			Offer,
			Activity,
			Other,
			ProductInfo,
			HistoryArticles,
			RecommendArticles,
			HotArticles,
			BuyShop
		}

		/// <summary>Whether an article shows on the home page; the list names both choices two ways.</summary>
		public enum HomeRecommend
		{
			All = 0,
			NotRecommend = 0,
			ShowAtHome = 1,
			FreeComments = 1
		}

		/// <summary>Recruiting list kinds.</summary>
		public enum RecruitingType
		{
			RecruitingCompany,
			Recruitinged
		}

		/// <summary>An industry's state (slot Position[3]).</summary>
		public enum IndustryType
		{
			InUse,
			Delete
		}

		/// <summary>A company's state (slot Business.Commend); the default "00" is disabled.</summary>
		public enum CompanyBaseInfoType
		{
			Disabled,
			Enabled,
			HomeCommend,
			RecruitingCommend
		}

		/// <summary>What the user search looks in; the names are the captions shown in its list.</summary>
		public enum UserSearchType
		{
			供应信息,
			求购信息,
			施工案例,
			产品信息,
			公司名录,
			招聘信息,
			展会信息,
			新闻信息
		}
	}
}
