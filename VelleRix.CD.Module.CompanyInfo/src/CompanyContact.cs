using System;
using System.Data.SqlClient;
namespace VelleRix.CD.Module.CompanyInfo
{
	/// <summary>
	/// 企业联系人信息类
	/// </summary>
	[Serializable]
	public class CompanyContact
	{
		private string id;
		/// <summary>
		/// Holds the ID of the company profile this contact belongs to.
		/// </summary>
		private string companyBaseInfoID;
		private string name;
		/// <summary>
		/// Sex and the other contact fields are free strings; no format or value list is enforced
		/// here.
		/// </summary>
		private string sex;
		private string department;
		private string post;
		private string companyTel;
		private string companyFax;
		private string email;
		private string phone;
		
		/// <summary>
		/// ID
		/// </summary>
		public string ID
		{
			get{return id;}
			set{id=value;}
		}
		/// <summary>
		/// 企业基本信息ID
		/// </summary>
		public string CompanyBaseInfoID
		{
			get{return companyBaseInfoID;}
			set{companyBaseInfoID=value;}
		}
		/// <summary>
		/// 联系人名字
		/// </summary>
		public string Name
		{
			get{return name;}
			set{name=value;}
		}
		/// <summary>
		/// 性别
		/// </summary>
		public string Sex
		{
			get{return sex;}
			set{sex=value;}
		}
		/// <summary>
		/// 部门
		/// </summary>
		public string Department
		{
			get{return department;}
			set{department=value;}
		}
		/// <summary>
		/// 职位
		/// </summary>
		public string Post
		{
			get{return post;}
			set{post=value;}
		}
		/// <summary>
		/// 企业固定电话
		/// </summary>
		public string CompanyTel
		{
			get{return companyTel;}
			set{companyTel=value;}
		}
		/// <summary>
		/// 企业传真
		/// </summary>
		public string CompanyFax
		{
			get{return companyFax;}
			set{companyFax=value;}
		}
		/// <summary>
		/// 邮箱地址
		/// </summary>
		public string Email
		{
			get{return email;}
			set{email=value;}
		}
		/// <summary>
		/// 联系电话
		/// </summary>
		public string Phone
		{
			get{return phone;}
			set{phone=value;}
		}
		/// <summary>
		/// Created and Updated default to local time at construction. Nothing here refreshes
		/// Updated when fields change, so set it before saving an edit.
		/// </summary>
		private DateTime created=System.DateTime.Now;
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime Created
		{
			get{return created;}
			set{created=value;}
		}
		private DateTime updated=System.DateTime.Now;
		/// <summary>
		/// 更新时间
		/// </summary>
		public DateTime Updated
		{
			get{return updated;}
			set{updated=value;}
		}
	}
}
