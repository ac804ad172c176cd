/*
 * Serializable data holder that links a source site and channel to a target site and channel, each
 * side carried as ID, name and, for sites, URL, plus a state string. Every property is a plain
 * read/write wrapper over its field with no validation, so null and empty values pass through
 * unchanged.
 */
using System;

namespace VelleRix.ID
{
	/// <summary>
	/// Marked serializable so the runtime serializers can write out the whole object, including the
	/// private backing fields.
	/// </summary>
	[Serializable()]
	public class ChannelPartnership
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

		private string fromChannelID;
		public string FromChannelID
		{
			get{ return this.fromChannelID; }
			set{ this.fromChannelID = value; }
		}

		private string fromChannelName;
		public string FromChannelName
		{
			get{ return this.fromChannelName; }
			set{ this.fromChannelName = value; }
		}

		private string toChannelID;
		public string ToChannelID
		{
			get{ return this.toChannelID; }
			set{ this.toChannelID = value; }
		}

		private string toChannelName;
		public string ToChannelName
		{
			get{ return this.toChannelName; }
			set{ this.toChannelName = value; }
		}

		/// <summary>
		/// State is kept as free text, not as the States enum, and nothing here parses or checks
		/// it.
		/// </summary>
		private string enumState;
		public string EnumState
		{
			get{ return this.enumState; }
			set{ this.enumState = value; }
		}
	}
}
