/*
 * Sets up a site component that, on Import, writes system parameters passed as arguments.
 * Initialize creates a helper and connects its object assistant with the site's Config\db.config
 * when that file exists, or with default settings when it does not. It then loads data sources
 * from App_Data\Xml. Import passes each name;value argument to the helper. Failures in either step
 * are written to the event log and rethrown.
 */
using System;
using System.IO;
using Thinkment.Data;
using VelleRix.SM;
using VelleRix.Utils;
using VelleRix.CD.Config ;

namespace VelleRix.CD.Components
{
    [Serializable]
    public class InstallProcessor
        :BaseProcessor 
    {
        /// <summary>
        /// Created in Initialize, which Execute always runs before Import.
        /// </summary>
        private CDHelper helper;

        /// <summary>
        /// 在这里继续执行执行的配置工作
        /// </summary>
        protected override void Initialize()
        {
            try
            {
                helper = new CDHelper();
                helper.Assistant = new ObjectAssistant();
                BaseConfigInfo config = new BaseConfigInfo();
                if (File.Exists(ConfigPath))
                {
                    config = BaseConfigs.Deserialize(ConfigPath);
                }
                // The {$App} placeholder is replaced with the site's web path, so
                // {$App}\App_Data\x becomes <WebPath>\App_Data\x.
                config.DBConnectionString = config.DBConnectionString.Replace("{$App}", this.Config.WebPath);
                helper.Assistant.LoadDBConnectionString(config.DBConnectionString,config.DBDriver );
                helper.Assistant.LoadDataSource(DatabasePath, "VelleRix.CD");
            }
            catch (System.Exception exp)
            {
                //记录错误日志
                string strEvent = "SiteCreaction_InstallProcessor_Initialize";
                EventLogHelper.WriteToLog(strEvent, exp, System.Diagnostics.EventLogEntryType.Error);

                throw;
            }
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        protected override void Import()
        {
            try
            {
                //新建栏目，导入栏目
                if (this.Config.Arguments != null && this.Config.Arguments.Length > 0)
                {
                    foreach (string s in this.Config.Arguments)
                    {
                        // Only arguments with at least one character before a semicolon are used.
                        // The name is the text before the first semicolon and the value is
                        // everything after it, so "Title;My;Site" gives name Title and value
                        // My;Site. Arguments that start with a semicolon or contain none are
                        // skipped.
                        if (s.IndexOf(";") > 0)
                        {
                            string name = s.Substring(0, s.IndexOf(";"));
                            string value = s.Substring(s.IndexOf(";") + 1);
                            helper.UpdateSystemParameter(name, value, this.Config.WebPath);
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                string strEvent = "SiteCreaction_InstallProcessor_Import";
                EventLogHelper.WriteToLog(strEvent, exp, System.Diagnostics.EventLogEntryType.Error);
                
                throw exp;
            }
        }

        private string DatabasePath
        {
            get
            {
                return Path.Combine(this.Config.WebPath, @"App_Data\Xml");
            }
        }

        private string ConfigPath
        {
            get
            {
                return Path.Combine(this.Config.WebPath, @"Config\db.config");
            }
        }

    }
}
