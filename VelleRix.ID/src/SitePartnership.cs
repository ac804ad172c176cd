/*
 * Serializable link from one site to another, each side given as ID, name and URL, plus an ID of
 * its own and a state string. It matches the site part of ChannelPartnership but has no channel
 * fields, and every property is a plain field wrapper with no validation.
 */
using System;

namespace VelleRix.ID
{
	[Serializable()]
	public class SitePartnership
	{
		private string id;
		public string ID
		{
			get{ return this.id; }
			set{ this.id = value; }
		}

		private string fromSiteID;
		public string FromSiteID
		{
			get{ return this.fromSiteID; }
			set{ this.fromSiteID = value; }
		}
		
		private string fromSiteName;
		public string FromSiteName
		{
			get{ return this.fromSiteName; }
			set{ this.fromSiteName = value; }
		}

		private string fromSiteUrl;
		public string FromSiteUrl
		{
			get{ return this.fromSiteUrl; }
			set{ this.fromSiteUrl = value; }
		}

		private string toSiteID;
		public string ToSiteID
		{
			get{ return this.toSiteID; }
			set{ this.toSiteID = value; }
		}

		private string toSiteName;
		public string ToSiteName
		{
			get{ return this.toSiteName; }
			set{ this.toSiteName = value; }
		}

		private string toSiteUrl;
		public string ToSiteUrl
		{
			get{ return this.toSiteUrl; }
			set{ this.toSiteUrl = value; }
		}

		private string enumState;
		public string EnumState
		{
			get{ return this.enumState; }
			set{ this.enumState = value; }
		}
	}
}
