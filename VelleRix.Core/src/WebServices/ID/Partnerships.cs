using System;
using System.Xml.Serialization;

namespace VelleRix.WebServices.ID
{
	/// <summary>The ID centre's partnership between two sites, as its SOAP messages carry it (see VelleRix.ID.SitePartnership).</summary>
	[Serializable]
	[XmlType(Namespace = "http://tempuri.org/")]
	public class SitePartnership
	{
		public string ID { get; set; }
		public string FromSiteID { get; set; }
		public string FromSiteName { get; set; }
		public string FromSiteUrl { get; set; }
		public string ToSiteID { get; set; }
		public string ToSiteName { get; set; }
		public string ToSiteUrl { get; set; }
		/// <summary>Slot Business.SitePartnership_Subscriber_ValidateStyle holds how the subscriber takes data.</summary>
		public string EnumState { get; set; }
	}

	/// <summary>The ID centre's link from a channel of one site to a channel of another (see VelleRix.ID.ChannelPartnership).</summary>
	[Serializable]
	[XmlType(Namespace = "http://tempuri.org/")]
	public class ChannelPartnership
	{
		public string ID { get; set; }
		public string FromSiteID { get; set; }
		public string FromSiteName { get; set; }
		public string FromSiteUrl { get; set; }
		public string ToSiteID { get; set; }
		public string ToSiteName { get; set; }
		public string ToSiteUrl { get; set; }
		public string FromChannelID { get; set; }
		public string FromChannelName { get; set; }
		public string ToChannelID { get; set; }
		public string ToChannelName { get; set; }
		/// <summary>Slot Business.ChannelPartnership_AutoUsering says whether the receiver uses the data at once.</summary>
		public string EnumState { get; set; }
	}
}
