/*
 * Holds one company's base profile as a serializable record, tied to an account through AccountID.
 * Nearly every property only stores and returns its value. Two of them compute their result:
 * CompanyIcon supplies a fixed default image path when nothing usable is stored, and AuditText
 * turns EnumState into an HTML fragment for display. Created and Updated start at the local time
 * the instance is constructed.
 */
using System;
using System.Web;

using Thinkment.Data;

using VelleRix.Utils;

namespace VelleRix.CD.Module.CompanyInfo
{
	/// <summary>
	/// 公司基本信息
	/// </summary>
	[Serializable]
	public class CompanyBaseInfo
	{
		private string id;
		/// <summary>
		/// ID
		/// </summary>
		public string ID
		{
			get{return id;}
			set{id=value;}
		}
		private string accountID;
		/// <summary>
		/// 帐户ID
		/// </summary>
		public string AccountID
		{
			get{return accountID;}
			set{accountID=value;}
		}
		private string companyName;
		/// <summary>
		/// 公司名字
		/// </summary>
		public string CompanyName
		{
			get{return companyName;}
			set{companyName=value;}
		}
		/// <summary>
		/// DateTime is a value type, so an unset founding date reads as DateTime.MinValue, not
		/// null.
		/// </summary>
		private DateTime companyFound;
		/// <summary>
		/// 公司成立日期
		/// </summary>
		public DateTime CompanyFound
		{
			get{return companyFound;}
			set{companyFound=value;}
		}
		private string companyLicenceCard;
		/// <summary>
		/// 营业执照
		/// </summary>
		public string CompanyLicenceCard
		{
			get{return companyLicenceCard;}
			set{companyLicenceCard=value;}
		}
		/// <summary>
		/// Unset registered capital reads as 0, because decimal cannot be null.
		/// </summary>
		private decimal companyRegisterBankroll;
		/// <summary>
		/// 企业注册资金
		/// </summary>
		public decimal CompanyRegisterBankroll
		{
			get{return companyRegisterBankroll;}
			set{companyRegisterBankroll=value;}
		}
		private string companyCorporation;
		/// <summary>
		/// 企业法人
		/// </summary>
		public string CompanyCorporation
		{
			get{return companyCorporation;}
			set{companyCorporation=value;}
		}
		private string iSO;
		/// <summary>
		/// ISO证书认证
		/// </summary>
		public string ISO
		{
			get{return iSO;}
			set{iSO=value;}
		}
		/// <summary>
		/// The employee count is kept as free text, so the type puts no numeric range or format on
		/// it.
		/// </summary>
		private string companyEmployeeNumber;
		/// <summary>
		/// 企业从业人数
		/// </summary>
		public string CompanyEmployeeNumber
		{
			get{return companyEmployeeNumber;}
			set{companyEmployeeNumber=value;}
		}
		private string address;
		/// <summary>
		/// 企业详细地址
		/// </summary>
		public string Address
		{
			get{return address;}
			set{address=value;}
		}
		private string distinction;
		/// <summary>
		/// 企业所属地区
		/// </summary>
		public string Distinction
		{
			get{return distinction;}
			set{distinction=value;}
		}
		private string internet;
		/// <summary>
		/// 互联网网址
		/// </summary>
		public string Internet
		{
			get{return internet;}
			set{internet=value;}
		}
		private string postCord;
		/// <summary>
		/// 企业总部邮编
		/// </summary>
		public string PostCord
		{
			get{return postCord;}
			set{postCord=value;}
		}
		private string remark;
		/// <summary>
		/// 简介
		/// </summary>
		public string Remark
		{
			get{return remark;}
			set{remark=value;}
		}
		private string companyIcon;
		/// <summary>
		/// 企业名片
		/// </summary>
		public string CompanyIcon
		{
			get{
				// Null and "" both count as unset, so the default path is returned in either case.
				// The setter stores whatever it is given, which means setting "" and reading it
				// back yields the default path, not "".
				if ( companyIcon != null && companyIcon != "" )
					return companyIcon;
				else
					return "/cgi-bin/templates/controls/images/article_large.gif";
			}
			set{companyIcon=value;}
		}
		/// <summary>
		/// The field initialiser stamps the construction time, so a fresh instance already has a
		/// creation time; a record loaded through the setter replaces it.
		/// </summary>
		private DateTime created=System.DateTime.Now;
		public DateTime Created
		{
			get{return created;}
			set{created=value;}
		}
		private DateTime updated=System.DateTime.Now;
		public DateTime Updated
		{
			get{return updated;}
			set{updated=value;}
		}
		private string state;
		public string State
		{
			get{return state;}
			set{state=value;}
		}	
		/// <summary>
		/// AuditText reads this value; State is a separate field that nothing in this class reads.
		/// </summary>
		private string enumState;
		public string EnumState
		{
			get{return enumState;}
			set{enumState=value;}
		}	
		
		private string linkUrl;
		public string LinkUrl
		{
			get{return linkUrl;}
			set{linkUrl=value;}
		}	
		private string provideUrl;
		public string ProvideUrl
		{
			get{return provideUrl;}
			set{provideUrl=value;}
		}
		private string productUrl;
		public string ProductUrl
		{
			get{return productUrl;}
			set{productUrl=value;}
		}
		/// <summary>
		/// 审核文字
		/// </summary>
		public string AuditText
		{
			get
			{
				// The switch compares whole strings exactly. A null EnumState, or any value other
				// than the three listed, falls to the default branch. For example, null returns
				// the "已禁用" fragment.
				switch ( EnumState )
				{
					case "01000000000000000000":
						// Each result is raw markup with a font tag, meant to be written into a
						// page without escaping.
						return "<font color=green>已启用</font>";
					case "02000000000000000000":
						return "<font color=red>已推荐到网站首页</font>";
					case "03000000000000000000":
						return "<font color=red>已推荐到招聘首页</font>";
					default:
						return "<font color=green>已禁用</font>";
				}
			}
		}
		private string industryID;
		/// <summary>
		/// 行业ID
		/// </summary>
		public string IndustryID
		{
			get{return industryID;}
			set{industryID = value;}
		}
		private string industryText;
		/// <summary>
		/// 行业Text
		/// </summary>
		public string IndustryText
		{
			get{return industryText;}
			set{industryText = value;}
		}
		/// <summary>
		/// 商铺的LOGO图片路径
		/// </summary>
		private string shopLogoPath;
		/// <summary>
		/// 商铺的LOGO图片路径
		/// </summary>
		public string ShopLogoPath
		{
			get{return shopLogoPath;}
			set{shopLogoPath = value;}
		}
	}
}
