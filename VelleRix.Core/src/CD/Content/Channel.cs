using System;
using System.Collections.Generic;
using System.Xml;

namespace VelleRix.CD
{
	/// <summary>
	/// A channel (column) of the site; table Channel. Top-level channels have the empty GUID as
	/// ParentID. FullUrl is the channel's URL folder ("/news/sports/"), under which its articles
	/// live as "&lt;formatted id&gt;.html".
	/// </summary>
	[Serializable]
	public class Channel
	{
		/// <summary>The deepest level of sub-channels read into Channels.</summary>
		public static int MaxLevels = 10;

		string realUrl;

		public Channel()
		{
			Channels = new List<Channel>();
			State = (int)ChannelStates.Normal;
		}

		public string ID { get; set; }
		public string ParentID { get; set; }
		/// <summary>The title shown in menus.</summary>
		public string Name { get; set; }
		/// <summary>The unique name (used in image file names and search links).</summary>
		public string ChannelName { get; set; }
		public string Description { get; set; }
		public int State { get; set; }
		public int Index { get; set; }
		public string FullUrl { get; set; }
		/// <summary>The names from the top channel down, e.g. "News/Sports".</summary>
		public string FullPath { get; set; }
		public string ChannelFolder { get; set; }
		public string TitleImage { get; set; }

		/// <summary>The menu link: its own link when one is set, otherwise FullUrl.</summary>
		public string RealUrl
		{
			get { return string.IsNullOrEmpty(realUrl) ? FullUrl : realUrl; }
			set { realUrl = value; }
		}

		public string TitleImageFileUrl
		{
			get { return string.Format("{0}/{1}/img/{2}", Constants.ChannelPath, ChannelFolder, TitleImage); }
		}

		/// <summary>Sub-channels, filled for export; not stored.</summary>
		public List<Channel> Channels { get; set; }

		static readonly string[] fields = { "ID", "ParentID", "Name", "ChannelName", "Description", "State",
			"Index", "FullUrl", "FullPath", "ChannelFolder", "TitleImage" };

		/// <summary>A "Channel" element with one attribute per stored field and its sub-channels nested.</summary>
		public XmlElement ToXml(XmlDocument doc)
		{
			XmlElement xe = doc.CreateElement("Channel");
			foreach (string f in fields)
			{
				object v = GetType().GetProperty(f).GetValue(this, null);
				if (v != null)
					xe.SetAttribute(f, Convert.ToString(v));
			}
			if (!string.IsNullOrEmpty(realUrl))
				xe.SetAttribute("RealUrl", realUrl);
			foreach (Channel ch in Channels)
				xe.AppendChild(ch.ToXml(doc));
			return xe;
		}

		/// <summary>Reads the element ToXml writes, sub-channels included.</summary>
		public Channel FromXml(XmlElement xe)
		{
			ID = xe.GetAttribute("ID");
			ParentID = xe.GetAttribute("ParentID");
			Name = xe.GetAttribute("Name");
			ChannelName = xe.GetAttribute("ChannelName");
			Description = xe.GetAttribute("Description");
			State = xe.HasAttribute("State") ? int.Parse(xe.GetAttribute("State")) : 0;
			Index = xe.HasAttribute("Index") ? int.Parse(xe.GetAttribute("Index")) : 0;
			FullUrl = xe.GetAttribute("FullUrl");
			FullPath = xe.GetAttribute("FullPath");
			ChannelFolder = xe.GetAttribute("ChannelFolder");
			TitleImage = xe.GetAttribute("TitleImage");
			RealUrl = xe.GetAttribute("RealUrl");
			Channels.Clear();
			foreach (XmlNode n in xe.ChildNodes)
			{
				if (n is XmlElement && n.Name == "Channel")
					Channels.Add(new Channel().FromXml((XmlElement)n));
			}
			return this;
		}
	}
}
