/*
 * Serializable record of one shared item: its title, source channel, account, site and row, the
 * shared and attached content as strings, the type and assembly names of its entry, timestamps, a
 * state string and a delivery bill ID. Properties wrap their fields without checks.
 */
using System;

namespace VelleRix.ID
{
	[Serializable()]
	public class ShareData
	{
		private string id;
		public string ID
		{
			get{ return this.id; }
			set{ this.id = value; }
		}

		private string title;
		public string Title
		{
			get{ return this.title; }
			set{ this.title = value; }
		}

		private string fromChannelID;
		public string FromChannelID
		{
			get{ return this.fromChannelID; }
			set{ this.fromChannelID = value; }
		}

		private string fromAccountID;
		public string FromAccountID
		{
			get{ return this.fromAccountID; }
			set{ this.fromAccountID = value; }
		}

		private string fromSiteUrl;
		public string FromSiteUrl
		{
			get{ return this.fromSiteUrl; }
			set{ this.fromSiteUrl = value; }
		}

		private string fromRowID;
		public string FromRowID
		{
			get{ return this.fromRowID; }
			set{ this.fromRowID = value; }
		}

		private string sharingData;
		public string SharingData
		{
			get{ return this.sharingData; }
			set{ this.sharingData = value; }
		}

		private string attachData;
		public string AttachData
		{
			get{ return this.attachData; }
			set{ this.attachData = value; }
		}

		/// <summary>
		/// EntryType and EntryAssembly are only stored as text, and nothing in this class loads or
		/// resolves them.
		/// </summary>
		private string entryType;
		public string EntryType
		{
			get{ return this.entryType; }
			set{ this.entryType = value; }
		}

		private string entryAssembly;
		public string EntryAssembly
		{
			get{ return this.entryAssembly; }
			set{ this.entryAssembly = value; }
		}

		/// <summary>
		/// Created and Updated take the clock time when the object is constructed, while Overdue
		/// stays at DateTime.MinValue; an assigned or deserialized value replaces either.
		/// </summary>
		private DateTime created = DateTime.Now;
		public DateTime Created
		{
			get{ return this.created; }
			set{ this.created = value; }
		}

		private DateTime updated = DateTime.Now;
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
		/// Free text, not the States enum, and unchecked.
		/// </summary>
		private string enumState;
		public string EnumState
		{
			get{ return this.enumState; }
			set{ this.enumState = value; }
		}

		private string deliveryBillID;
		public string DeliveryBillID
		{
			get{ return this.deliveryBillID; }
			set{ this.deliveryBillID = value; }
		}
	}
}
