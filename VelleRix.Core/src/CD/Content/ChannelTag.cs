using System;
using System.Xml;

namespace VelleRix.CD
{
	/// <summary>A tag of a channel; table ChannelTag.</summary>
	[Serializable]
	public class ChannelTag
	{
		public string ID { get; set; }
		public string ChannelID { get; set; }
		public string Identifier { get; set; }

		/// <summary>A "ChannelTag" element with the tag's fields as attributes.</summary>
		public XmlElement ToXml(XmlDocument doc)
		{
			XmlElement xe = doc.CreateElement("ChannelTag");
			xe.SetAttribute("ID", ID);
			xe.SetAttribute("ChannelID", ChannelID);
			xe.SetAttribute("Identifier", Identifier);
			return xe;
		}

		public ChannelTag FromXml(XmlElement xe)
		{
			ID = xe.GetAttribute("ID");
			ChannelID = xe.GetAttribute("ChannelID");
			Identifier = xe.GetAttribute("Identifier");
			return this;
		}
	}

	/// <summary>Channel.State values.</summary>
	public enum ChannelStates
	{
		Normal = 1
	}

	/// <summary>
	/// A channel as the ID centre's channel cascade sees it, with its children nested.
	/// </summary>
	[Serializable]
	public class RemoteChannel
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public string ParentID { get; set; }
		/// <summary>Depth in the channel tree; top-level channels are level 1.</summary>
		public int NodeLevel { get; set; }
		public int ParentNodeLevel { get; set; }
		public RemoteChannel[] RemoteChannels { get; set; }
	}
}
