/*
 * Holds a company's extended details as a serializable record, keyed by its own ID and carrying
 * the company's ID in CompanyBaseInfoID. Every property is plain storage.
 */
using System;
using System.Data.SqlClient;
namespace VelleRix.CD.Module.CompanyInfo
{
	/// <summary>
	/// 企业扩展信息类
	/// </summary>
	[Serializable]
	public class CompanyExtendInfo
	{
		private string id;
		/// <summary>
		/// This is the company key as a string. The class does not check it against any company
		/// record.
		/// </summary>
		private string companyBaseInfoID;
        private string type;
		private string pattem;
		private string product;
		private string mostlySite;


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
		/// 企业类型
		/// </summary>
		public string Type
		{
			get{return type;}
            set{type=value;}
		}
		/// <summary>
		/// 企业性质
		/// </summary>
		public string Pattem
		{
			get{return pattem;}
			set{pattem=value;}
		}
		/// <summary>
		/// 主要产品
		/// </summary>
		public string Product
		{
			get{return product;}
			set{product=value;}
		}
		/// <summary>
		/// 市场分布
		/// </summary>
		public string MostlySite
		{
			get{return mostlySite;}
			set{mostlySite=value;}
		}
		/// <summary>
		/// Both timestamps start at the local construction time until a setter replaces them.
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
	}
}
