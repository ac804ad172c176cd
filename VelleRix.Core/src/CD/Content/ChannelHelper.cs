using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>
	/// Reads the channel tree. Children are ordered by Index; the top-level channels have the
	/// empty GUID as parent.
	/// </summary>
	[Helper("VelleRix.ChannelHelper")]
	public class ChannelHelper : BaseHelper
	{
		/// <summary>The channel with the given fields read (all for none), or null.</summary>
		public Channel GetChannel(string id, params string[] fields)
		{
			List<Channel> list = Assistant.List<Channel>(new Criteria(CriteriaType.Equal, "ID", id), null, 0, 1, fields);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>The children of a channel.</summary>
		public List<Channel> GetChannels(string parentID)
		{
			return GetChannels(parentID, false);
		}

		/// <summary>The children of a channel, only those in the Normal state when onlyNormal is true.</summary>
		public List<Channel> GetChannels(string parentID, bool onlyNormal)
		{
			Criteria c = new Criteria(CriteriaType.Equal, "ParentID", parentID);
			if (onlyNormal)
				c.Add(CriteriaType.Equal, "State", (int)ChannelStates.Normal);
			return Assistant.List<Channel>(c, new Order[] { new Order("Index") });
		}

		/// <summary>The children of a channel, and all their descendants (depth first) when recursive.</summary>
		public List<Channel> GetSubChannelList(string id, bool recursive)
		{
			List<Channel> list = new List<Channel>();
			foreach (Channel ch in GetChannels(id))
			{
				list.Add(ch);
				if (recursive)
					list.AddRange(GetSubChannelList(ch.ID, true));
			}
			return list;
		}

		/// <summary>The first sub-channel of a channel, or null.</summary>
		public Channel GetFirstChannel(string channelID)
		{
			List<Channel> list = GetChannels(channelID, true);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>The channel's URL folder (ending in "/"), "" for an unknown channel.</summary>
		public string GetFullUrl(string channelID)
		{
			Channel ch = GetChannel(channelID, "ID", "FullUrl");
			return ch == null || ch.FullUrl == null ? "" : ch.FullUrl;
		}

		/// <summary>The channel's path of names, "" for an unknown channel.</summary>
		public string GetFullPath(string channelID)
		{
			Channel ch = GetChannel(channelID, "ID", "FullPath");
			return ch == null || ch.FullPath == null ? "" : ch.FullPath;
		}

		/// <summary>
		/// The channel a page URL lies in: the one whose FullUrl is the URL's folder
		/// ("/news/sports/abc.html" → the channel "/news/sports/"); "" when none.
		/// </summary>
		public string GetChannelIDByUrl(string url)
		{
			string folder = url.Substring(0, url.LastIndexOf('/') + 1);
			foreach (Channel ch in Assistant.List<Channel>(null, null, 0, 0, "ID", "FullUrl"))
			{
				if (string.Equals(ch.FullUrl, folder, StringComparison.OrdinalIgnoreCase))
					return ch.ID;
			}
			return "";
		}

		/// <summary>The ID of the channel with this unique name (ChannelName), "" when none.</summary>
		public string GetChannelIDByOnlyName(string uniqueName)
		{
			return FindID("ChannelName", uniqueName);
		}

		/// <summary>The ID of the channel with this title (Name), "" when none.</summary>
		public string GetChannelIDByTitle(string title)
		{
			return FindID("Name", title);
		}

		string FindID(string field, string value)
		{
			List<Channel> list = Assistant.List<Channel>(new Criteria(CriteriaType.Equal, field, value), null, 0, 1, "ID");
			return list.Count > 0 ? list[0].ID : "";
		}

		/// <summary>Normal channels carrying the tag (all Normal channels for none), by Index.</summary>
		public List<Channel> QueryChannelByTag(string tag)
		{
			return QueryTopPhotos(tag, 0);
		}

		/// <summary>The first count (0: all) Normal channels carrying the tag, by Index.</summary>
		public List<Channel> QueryTopPhotos(string tag, int count)
		{
			Criteria c = new Criteria(CriteriaType.Equal, "State", (int)ChannelStates.Normal);
			List<Channel> list = Assistant.List<Channel>(c, new Order[] { new Order("Index") });
			if (!string.IsNullOrEmpty(tag))
			{
				List<ChannelTag> tags = Assistant.List<ChannelTag>(new Criteria(CriteriaType.Equal, "Identifier", tag));
				list = list.FindAll(ch => tags.Exists(t => t.ChannelID == ch.ID));
			}
			if (count > 0 && list.Count > count)
				list.RemoveRange(count, list.Count - count);
			return list;
		}

		/// <summary>The tags of a channel.</summary>
		public List<ChannelTag> GetTags(string channelID)
		{
			return Assistant.List<ChannelTag>(new Criteria(CriteriaType.Equal, "ChannelID", channelID));
		}

		public List<ChannelTag> GetAllTags()
		{
			return Assistant.List<ChannelTag>(null);
		}

		/// <summary>Stores a tag: updates the tag with its ID, or inserts it when there is none.</summary>
		public void AddTag(ChannelTag tag)
		{
			if (Assistant.Update(tag) == 0)
				Assistant.Insert(tag);
		}

		/// <summary>The tree levels (top level 1) that occur below a channel, ascending, as text.</summary>
		public List<string> GetNodeLevels(string parentID)
		{
			List<string> levels = new List<string>();
			CollectLevels(GetRemoteSubChannelList(parentID), levels);
			levels.Sort((a, b) => int.Parse(a).CompareTo(int.Parse(b)));
			return levels;
		}

		static void CollectLevels(RemoteChannel[] list, List<string> levels)
		{
			foreach (RemoteChannel rc in list)
			{
				if (!levels.Contains(rc.NodeLevel.ToString()))
					levels.Add(rc.NodeLevel.ToString());
				CollectLevels(rc.RemoteChannels, levels);
			}
		}

		/// <summary>The Normal channels below a channel as a nested RemoteChannel tree.</summary>
		public RemoteChannel[] GetRemoteSubChannelList(string parentID)
		{
			return RemoteChildren(parentID, LevelOf(parentID));
		}

		RemoteChannel[] RemoteChildren(string parentID, int parentLevel)
		{
			List<RemoteChannel> list = new List<RemoteChannel>();
			foreach (Channel ch in GetChannels(parentID, true))
			{
				RemoteChannel rc = new RemoteChannel();
				rc.ID = ch.ID;
				rc.Name = ch.Name;
				rc.ParentID = ch.ParentID;
				rc.ParentNodeLevel = parentLevel;
				rc.NodeLevel = parentLevel + 1;
				rc.RemoteChannels = RemoteChildren(ch.ID, rc.NodeLevel);
				list.Add(rc);
			}
			return list.ToArray();
		}

		/// <summary>The tree level of a channel: 0 for the root (empty GUID), 1 for top-level channels.</summary>
		int LevelOf(string id)
		{
			int level = 0;
			Channel ch;
			while (!Helper.IsEmptyID(id) && (ch = GetChannel(id, "ID", "ParentID")) != null && level <= Channel.MaxLevels)
			{
				level++;
				id = ch.ParentID;
			}
			return level;
		}
	}
}
