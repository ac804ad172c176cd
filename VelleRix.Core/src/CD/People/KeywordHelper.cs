using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace VelleRix.CD
{
	/// <summary>The words that visitors' posts may not contain.</summary>
	[Serializable]
	public class KeyWordGroup
	{
		[XmlElement("Item")]
		public List<Item> Items = new List<Item>();

		[Serializable]
		public class Item
		{
			[XmlAttribute]
			public string Words;
		}
	}

	/// <summary>
	/// Reads the filtered words from Config/KeyWords.xml of the site (BaseHelper.SiteRoot)
	/// (&lt;KeyWordGroup&gt;&lt;Item Words="…"/&gt;…&lt;/KeyWordGroup&gt;).
	/// </summary>
	public class KeywordHelper
	{
		/// <summary>The filtered words; an empty group when the file is missing.</summary>
		public KeyWordGroup GetKeyWordGroup()
		{
			string file = Path.Combine(BaseHelper.SiteRoot, "Config", "KeyWords.xml");
			if (!File.Exists(file))
				return new KeyWordGroup();
			using (FileStream s = File.OpenRead(file))
				return (KeyWordGroup)new XmlSerializer(typeof(KeyWordGroup)).Deserialize(s);
		}
	}
}
