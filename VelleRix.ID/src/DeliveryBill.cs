/*
 * Serializable record of a bill sent from one site and channel to another, with both ends given as
 * ID, name and URL fields, a title, three timestamps and a state string. Properties only wrap
 * their fields without checks.
 */
using System;

namespace VelleRix.ID
{
	[Serializable()]
	public class DeliveryBill
	{
		/// <summary>
		/// ID and BillID are separate fields, and nothing in this class keeps them in step.
		/// </summary>
		private string id;
		public string ID
		{
			get{ return this.id; }
			set{ this.id = value; }
		}

		private string billID;
		public string BillID
		{
			get{ return this.billID; }
			set{ this.billID = value; }
		}

		private string title;
		public string Title
		{
			get{ return this.title; }
			set{ this.title = value; }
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
		/// The DateTime fields have no initializer, so Created, Updated and Overdue hold
		/// DateTime.MinValue on a new bill until they are set.
		/// </summary>
		private DateTime created;
		public DateTime Created
		{
			get{ return this.created; }
			set{ this.created = value; }
		}

		private DateTime updated;
		public DateTime Updated
		{
			get{ return this.updated; }
			set{ this.updated = value; }
		}

		private DateTime overdue;
		public DateTime Overdue
		{
			get{ return this.overdue; }
			set{ this.overdue = value; }
		}

		/// <summary>
		/// Stored as a string rather than the States enum, with no check on its content.
		/// </summary>
		private string enumState;
		public string EnumState
		{
			get{ return this.enumState; }
			set{ this.enumState = value; }
		}

		/// <summary>
		/// Does nothing, so every field stays at its type default: null for strings and
		/// DateTime.MinValue for dates.
		/// </summary>
		public DeliveryBill()
		{}
	}
}
