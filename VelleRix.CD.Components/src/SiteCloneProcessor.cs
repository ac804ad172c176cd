/*
 * Clones a whole site: every channel, every channel tag and the template folder, moved between the
 * web root and a target or source folder. Initialize sets up the shared helper in the same way as
 * ChannelProcessor, but without event logging. Query offers one entry with an empty ID that stands
 * for the entire site. Export writes channels.xml and tags.xml and copies cgi-bin\templates.
 * Import reads the same two files back, upserts the channels, adds the tags and copies the
 * templates into the web root. Nothing here catches exceptions, so failures reach the caller
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Xml;
using VelleRix.SM;
using VelleRix.CD.Config;

using VelleRix.Utils;
using Thinkment.Data;

namespace VelleRix.CD.Components
{
    [Serializable]
    public class SiteCloneProcessor : BaseProcessor
    {
        /// <summary>
        /// Assigned in Initialize; every other method dereferences it.
        /// </summary>
        ChannelHelper helper;

        private string DatabasePath
        {
            get
            {
                return Path.Combine(Config.WebPath, "App_Data\\Xml");
            }
        }

        private string ConfigPath
        {
            get
            {
                return Path.Combine(Config.WebPath, "Config\\db.config");
            }
        }



        protected override void Initialize()
        {
            helper = new ChannelHelper();
            helper.Assistant = new ObjectAssistant();

            BaseConfigInfo info = new BaseConfigInfo();
            if (File.Exists(ConfigPath))
            {
                info = BaseConfigs.Deserialize(ConfigPath);
            }
            // {$App} in the connection string becomes Config.WebPath; Replace needs a non-null
            // string from db.config or from the default info.
            info.DBConnectionString = info.DBConnectionString.Replace("{$App}", Config.WebPath);
            helper.Assistant.LoadDBConnectionString(info.DBConnectionString, info.DBDriver);
            helper.Assistant.LoadDataSource(DatabasePath, "VelleRix.CD");
        }

        protected override void Query()
        {
            data.Clear();

            ComponentData d = new ComponentData();
            d.Description = "包括全部站点栏目和模板";
            // The single entry has an empty ID because it stands for the whole site, not for one
            // channel.
            d.ID = string.Empty;
            d.Title = "整个站点";
            data.Add(d);
        }

        protected override void Export()
        {
            {
                //Export Channels
                List<Channel> chs = helper.Assistant.List<Channel>(null);
                // No criteria are passed and, unlike ChannelProcessor, Config.Arguments is not
                // consulted.
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement root = xmlDoc.CreateElement("CDChannels");
                foreach (Channel ch in chs)
                {
                    root.AppendChild(ch.ToXml(xmlDoc));
                }

                xmlDoc.AppendChild(root);

                string xmlPath = Path.Combine(Config.TargetPath, "channels.xml");
                // Directory.CreateDirectory does nothing when the folder already exists, so no
                // existence check is needed before Save.
                Directory.CreateDirectory(Config.TargetPath);
                xmlDoc.Save(xmlPath);
            }

            {
                //Tags
                List<ChannelTag> tags = helper.GetAllTags();
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement root = xmlDoc.CreateElement("ChannelTags");
                foreach (ChannelTag tag in tags)
                {
                    root.AppendChild(tag.ToXml(xmlDoc));
                }

                xmlDoc.AppendChild(root);

                string xmlPath = Path.Combine(Config.TargetPath, "tags.xml");
                // Goes into the same TargetPath folder that the channel block created.
                xmlDoc.Save(xmlPath);

                //Templates.

                string sourcePath = Path.Combine(Config.WebPath, "cgi-bin\\templates");
                string destPath = Path.Combine(Config.TargetPath, "templates");
                // Creates the destination before copying the site's template tree into it.
                Directory.CreateDirectory(destPath);
                Helper.CopyDirectory(sourcePath, destPath);
            }





        }

        protected override void Import()
        {
            // Import follows Export's order: channels, then tags, then templates.
            string xmlPath = Path.Combine(Config.SourcePath, "channels.xml");
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlPath);

            XmlNodeList nodeList = xmlDoc.SelectNodes("/CDChannels/Channel");
            List<Channel> list = new List<Channel>();
            foreach (XmlNode node in nodeList)
            {
                XmlElement ch = node as XmlElement;
                if (ch != null)
                {
                    Channel c = new Channel();
                    c.FromXml(ch);
                    list.Add(c);
                }

            }
            foreach (Channel ch in list)
            {
                AddChannel(ch);
            }

            xmlPath = Path.Combine(Config.SourcePath, "tags.xml");
            // Load replaces the document's earlier channel content with the tags file.
            xmlDoc.Load(xmlPath);

            List<ChannelTag> tags = new List<ChannelTag>();
            nodeList = xmlDoc.SelectNodes("/ChannelTags/ChannelTag");
            foreach (XmlNode node in nodeList)
            {
                XmlElement xe = node as XmlElement;
                if (xe != null)
                {
                    ChannelTag ct = new ChannelTag();
                    ct.FromXml(xe);
                    tags.Add(ct);
                }
            }

            foreach (ChannelTag tag in tags)
            {
                AddTag(tag);
            }
           
            //conflict. 覆盖！
            string templatePath = Path.Combine(Config.SourcePath, "templates");
            // This reverses Export's copy: the templates come from SourcePath and go into the web
            // root's template folder.
            string destTemplatePath = Path.Combine(Config.WebPath, "cgi-bin/templates");
            Helper.CopyDirectory(templatePath, destTemplatePath);
            
        }

        private void AddTag(ChannelTag tag)
        {
            // Passed straight to the helper; unlike AddChannel, there is no count check here.
            helper.AddTag(tag);
        }

        private void AddChannel(Channel ch)
        {
            // Inserts when no channel with this ID exists, otherwise updates it, then recurses
            // into the children so parents are written first.
            Criteria c = new Criteria(CriteriaType.Equal, "ID", ch.ID);

            if (helper.Assistant.Count<Channel>(c) == 0)
            {
                helper.Assistant.Insert(ch);
            }
            else
            {
                helper.Assistant.Update(ch);
            }

            foreach (Channel c1 in ch.Channels)
            {
                AddChannel(c1);
            }
        }

        /// <summary>
        /// Builds the tree depth-first from the store: each child of ch is attached and then
        /// expanded at level + 1. The recursion stops only when level exceeds Channel.MaxLevels.
        /// For example, if MaxLevels is 2 and the call starts at level 0, channels at levels 0, 1
        /// and 2 get their children loaded, and the call at level 3 returns at once.
        /// </summary>
        private void LoadSub(Channel ch, int level)
        {
            if (level > Channel.MaxLevels)
            {
                return;
            }

            List<Channel> chs = helper.GetChannels(ch.ID);

            foreach (Channel ch1 in chs)
            {
                ch.Channels.Add(ch1);
                LoadSub(ch1, level + 1);
            }
        }
    }
}
