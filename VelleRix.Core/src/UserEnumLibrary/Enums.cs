namespace VelleRix.UserEnumLibrary
{
	/// <summary>
	/// The parts of a record's EnumState string. Each value indexes
	/// VelleRix.CD.UserEnumLibrary.Position, the offset of its two-digit slot in that record's state.
	/// </summary>
	public enum Business
	{
		/// <summary>Article: its ArticleType.</summary>
		Article = 0,
		/// <summary>Article: the product information type (CompanyProductType).</summary>
		CompanyProduct = 1,
		/// <summary>Site partnership (from the ID centre): the subscriber's SiteValidateStyle.</summary>
		SitePartnership_Subscriber_ValidateStyle = 2,
		/// <summary>Company: enabled and recommended (CompanyBaseInfoType).</summary>
		Commend = 4,
		/// <summary>Channel partnership (from the ID centre): SiteAutoUsering.</summary>
		ChannelPartnership_AutoUsering = 5,
		/// <summary>Company: its recruiting (RecruitingType).</summary>
		Recruiting = 10
	}

	/// <summary>The kind of an article (slot Business.Article).</summary>
	public enum ArticleType
	{
		Normal,
		Broadcast,
		Closeup,
		Product,
		Talk,
		NewsArticle
	}

	/// <summary>
	/// The product type of an article as GetStateName names it (slot Business.CompanyProduct);
	/// the codes are those of the first ProductInfoType members (Products, Supply, Buy).
	/// </summary>
	public enum CompanyProductType
	{
		Product,
		Provide,
		Buy
	}

	/// <summary>
	/// Which side of a site partnership is asked for. It travels to the ID centre as an object, so its XML
	/// type is named apart from the partnership records of the same name.
	/// </summary>
	[System.Xml.Serialization.XmlType("SitePartnershipSide")]
	public enum SitePartnership
	{
		Subscriber,
		Publisher
	}

	/// <summary>How a subscribing site takes shared data.</summary>
	public enum SiteValidateStyle
	{
		Automatic,
		Review
	}

	/// <summary>Whether shared data is used at once ("01") or not ("00").</summary>
	public enum SiteAutoUsering
	{
		No,
		Yes
	}
}
