// Stands in for the ID centre's own store: the partnerships it knows and the data sites upload to it,
// kept in one XML file (App_Data/IDCentre.xml under the web root that serves IDService.asmx).
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using VelleRix.ID;

namespace IDCentre
{
	[XmlRoot("IDCentre")]
	public class CentreData
	{
		/// <summary>What GetIDDataPath and GetGroupTags answer.</summary>
		public string DataPath { get; set; }
		public string GroupTags { get; set; }

		/// <summary>Site partnerships by side: From's data goes to To, which subscribes to it (slot 0 of EnumState: how To takes it) …</summary>
		public List<SitePartnership> Subscribers { get; set; }
		/// <summary>… and From publishes to To.</summary>
		public List<SitePartnership> Publishers { get; set; }
		/// <summary>Which channel of which site receives what a channel shares.</summary>
		public List<ChannelPartnership> ChannelPartnerships { get; set; }

		/// <summary>What sites uploaded; EnumState as the sites lay it out (bill chars 4-5, data chars 0-1: downloaded).</summary>
		public List<DeliveryBill> Bills { get; set; }
		public List<ShareData> Data { get; set; }

		public CentreData()
		{
			Subscribers = new List<SitePartnership>();
			Publishers = new List<SitePartnership>();
			ChannelPartnerships = new List<ChannelPartnership>();
			Bills = new List<DeliveryBill>();
			Data = new List<ShareData>();
		}

		static readonly XmlSerializer Serializer = new XmlSerializer(typeof(CentreData));

		/// <summary>The file's data; empty when the file does not exist.</summary>
		public static CentreData Load(string file)
		{
			if (!File.Exists(file))
				return new CentreData();
			using (Stream s = File.OpenRead(file))
				return (CentreData)Serializer.Deserialize(s);
		}

		public void Save(string file)
		{
			using (Stream s = File.Create(file))
				Serializer.Serialize(s, this);
		}
	}
}
