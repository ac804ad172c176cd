using System.IO;
using System.Xml.Serialization;

namespace VelleRix.CD.Config
{
	/// <summary>Reads the site's db.config.</summary>
	public static class BaseConfigs
	{
		/// <summary>The settings in the db.config file at <paramref name="path"/>.</summary>
		public static BaseConfigInfo Deserialize(string path)
		{
			using (Stream s = File.OpenRead(path))
				return (BaseConfigInfo)new XmlSerializer(typeof(BaseConfigInfo)).Deserialize(s);
		}
	}
}
