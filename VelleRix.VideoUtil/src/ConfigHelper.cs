using System;
using System.IO;
using System.Xml;

namespace VelleRix.VideoUtil
{
    /// <summary>
    /// Reads the video tools' settings from the site's Config/Video.xml: one element per key under
    /// the root, e.g. &lt;Video&gt;&lt;ffmpeg&gt;~/bin/tools/ffmpeg&lt;/ffmpeg&gt;&lt;/Video&gt;.
    /// </summary>
    public static class ConfigHelper
    {
        public static string ConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config" + Path.DirectorySeparatorChar + "Video.xml");

        public static string GetXmlFileValue(string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ConfigFile);
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);
            return node == null ? "" : node.InnerText.Trim();
        }
    }
}
