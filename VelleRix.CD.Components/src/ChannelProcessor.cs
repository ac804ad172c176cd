/*
 * Copies channel records between the database-backed channel store and a channels.xml file, and
 * lists the top-level channels for selection. Initialize must run first, because it builds the
 * shared helper that every other method uses. It reads db.config if present, substitutes the web
 * path, and loads the connection and the XML data source. Query fills the inherited data list,
 * Export writes the chosen roots and their sub-channels under TargetPath, and Import reads that
 * file from SourcePath and inserts or updates each channel. Each method writes failures to the
 * event log and rethrows them.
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
    public class ChannelProcessor : BaseProcessor
    {
        /// <summary>
        /// Set only in Initialize; Query, Export, Import and AddChannel all dereference it, so they
        /// depend on Initialize having run.
        /// </summary>
        ChannelHelper helper;

        private string DatabasePath
        {
            get
            {
                // Data folder under the web root, handed to LoadDataSource together with the
                // "VelleRix.CD" name.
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
            try
            {
                helper = new ChannelHelper();
                helper.Assistant = new ObjectAssistant();

                // A default BaseConfigInfo is used when db.config is missing, so Replace below
                // needs a non-null DBConnectionString from either source.
                BaseConfigInfo info = new BaseConfigInfo();
                if (File.Exists(ConfigPath))
                {
                    info = BaseConfigs.Deserialize(ConfigPath);
                }
                // Makes the stored connection string relative to the site: an occurrence of {$App}
                // becomes Config.WebPath before the assistant opens it.
                info.DBConnectionString = info.DBConnectionString.Replace("{$App}", Config.WebPath);
                helper.Assistant.LoadDBConnectionString(info.DBConnectionString, info.DBDriver);
                helper.Assistant.LoadDataSource(DatabasePath, "VelleRix.CD");
            }
            catch (Exception ex)
            {
                string source = "SiteCreaction_ChannelProcessor_Initialize";
                EventLogHelper.WriteToLog(source, ex, System.Diagnostics.EventLogEntryType.Error);
                throw ex;
            }
        }

        protected override void Query()
        {
            try
            {
                // Clearing first keeps repeated Query calls from stacking duplicate entries.
                data.Clear();

                // GetChannels takes a parent ID (LoadSub in SiteCloneProcessor passes a channel's
                // ID to get its children), so the empty GUID asks for the channels with no parent.
                List<Channel> chs = helper.GetChannels(Helper.EmptyGUID);

                foreach (Channel ch in chs)
                {
                    ComponentData d = new ComponentData();
                    d.Description = ch.Description;
                    d.ID = ch.ID;
                    d.Title = ch.Name;
                    data.Add(d);
                }
            }
            catch (Exception ex)
            {
                string source = "SiteCreaction_ChannelProcessor_Query";
                EventLogHelper.WriteToLog(source, ex, System.Diagnostics.EventLogEntryType.Error);
                throw;
            }
        }
        
        /// <summary>
        /// 輸出時如果沒有選定的站點，那一定全部輸出。
        /// </summary>
        protected override void Export()
        {
            try
            {
                List<Channel> chs = helper.GetChannels(Helper.EmptyGUID);
                List<Channel> copyList = new List<Channel>();
                if (chs != null)
                {
                    foreach (Channel ch in chs)
                    {
                        if (Config.Arguments == null
                            || InArguments(ch.ID))
                        {
                            copyList.Add(ch);
                            // Each selected root is followed straight away by its sub-channel
                            // list, so the file holds a root before the channels beneath it.
                            List<Channel> subCh = helper.GetSubChannelList(ch.ID, true);
                            copyList.AddRange(subCh);
                        }
                    }
                }

                XmlDocument xmlDoc = new XmlDocument();
                // Import selects /CDChannels/Channel, so this root name and the element name from
                // ToXml must match what Import reads.
                XmlElement root = xmlDoc.CreateElement("CDChannels");
                foreach (Channel ch in copyList)
                {
                    root.AppendChild(ch.ToXml(xmlDoc));
                }

                xmlDoc.AppendChild(root);

                string xmlPath = Path.Combine(Config.TargetPath, "channels.xml");

                //sometimes, the directory does not exist.

                string directory = Path.GetDirectoryName(xmlPath);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // Save needs the folder that was created above.
                xmlDoc.Save(xmlPath);
            }
            catch (Exception ex)
            {
                string source = "SiteCreaction_ChannelProcessor_Export";
                EventLogHelper.WriteToLog(source, ex, System.Diagnostics.EventLogEntryType.Error);

                throw ex;
            }
        }

        protected override void Import()
        {
            try
            {
                // Reads the same file name that Export writes, but from SourcePath.
                string xmlPath = Path.Combine(Config.SourcePath, "channels.xml");
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlPath);

                XmlNodeList nodeList = xmlDoc.SelectNodes("/CDChannels/Channel");
                List<Channel> list = new List<Channel>();
                foreach (XmlNode node in nodeList)
                {
                    XmlElement ch = node as XmlElement;
                    // Only nodes that are XmlElement are turned into Channel objects.
                    if (ch != null)
                    {
                        Channel c = new Channel();
                        c.FromXml(ch);
                        list.Add(c);
                    }

                }

                // All nodes are parsed before anything is written, so a FromXml failure stops the
                // import before the store changes.
                foreach (Channel ch in list)
                {
                    AddChannel(ch);
                }
            }
            catch (Exception ex)
            {
                string source = "SiteCreaction_ChannelProcessor_Import";
                EventLogHelper.WriteToLog(source, ex, System.Diagnostics.EventLogEntryType.Error);

                throw ex;
            }
        }

        /// <summary>
        /// Upserts by ID: a Count of zero for the channel's ID means Insert, otherwise Update. It
        /// then recurses into ch.Channels, so a parent is always written before its children.
        /// </summary>
        private void AddChannel(Channel ch)
        {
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
    }
}
