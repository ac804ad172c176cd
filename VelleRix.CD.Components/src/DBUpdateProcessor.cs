/*
 * Brings a site's database definitions and schema up to date on the Update command. It loads the
 * site's existing database definitions to learn each database's driver and connection string. It
 * then copies each XML template from the data path's DB folder into the site's App_Data\DB,
 * filling in those connection details. Finally it runs the SQL listed in Update.XML against each
 * known database whose driver matches. Nothing happens when App_Data\DB\CD.XML is absent from the
 * site.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Thinkment.Data;
using VelleRix.SM;

namespace VelleRix.CD.Components
{
    public class DBUpdateProcessor
        : BaseProcessor
    {
        protected override void Update()
        {
            string name, driver;

            string xmldb = Path.Combine(Config.WebPath, @"App_Data\DB\CD.XML");
            if (!File.Exists(xmldb))
                return;

            Thinkment.Data.ObjectAssistant assistant = new Thinkment.Data.ObjectAssistant();
            // The site's data sources first: their schemas make a database that the site has not made yet.
            assistant.LoadDataSource(Path.Combine(Config.WebPath, @"App_Data\Xml"));
            assistant.LoadDataSource(Path.Combine(Config.WebPath, @"App_Data\DB"));
            // Later steps look databases up by name in this map. A database named only in a
            // template or only in Update.XML is therefore left unchanged.
            Dictionary<string, Thinkment.Data.IDatabase> dbs = assistant.GetDatabases();

            string template_path = Path.Combine(this.Config.DataPath, "DB");
            if (Directory.Exists(template_path))
            {
                DirectoryInfo exp_dir = new DirectoryInfo(template_path);

                FileInfo[] ifinfos = exp_dir.GetFiles("*.xml");
                foreach (FileInfo info in ifinfos)
                {
                    //修复XML中数据
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(info.FullName);
                    // Only databases the site already defines get their driver and connection
                    // string replaced; other Database nodes keep the template's values.
                    foreach (XmlNode node in xdoc.SelectNodes("Objects/Database"))
                    {
                        name = node.Attributes["name"].Value;
                        if (name != null && dbs.ContainsKey(name))
                        {
                            IDatabase db = dbs[name];
                            node.Attributes["driver"].Value = db.DbDriver.ToString();
                            node.Attributes["connectionString"].Value = db.ConnectionString;
                        }
                    }

                    // The patched template keeps its file name, and any existing file of that name
                    // in App_Data\DB is deleted and replaced.
                    string dbfile = Path.Combine(Config.WebPath, string.Format(@"App_Data\DB\{0}", Path.GetFileName(info.FullName)));
                    if (File.Exists(dbfile))
                    {
                        File.Delete(dbfile);
                    }
                    xdoc.Save(dbfile);
                }
            }

            //修改数据库
            XmlDocument doc = new XmlDocument();
            string dbfile1 = Path.Combine(Config.DataPath, @"Update.XML");

            // Update.XML must exist in the data path. By the time it is loaded, the template
            // copies have already been written.
            doc.Load(dbfile1);
            foreach (XmlNode node in doc.SelectNodes("/Update/Database"))
            {
                name = node.Attributes["db"].Value;
                driver = node.Attributes["driver"].Value;

                //获取数据库
                if (name != null && dbs.ContainsKey(name))
                {
                    IDatabase db = dbs[name];
                    // Statements run only when the node's driver attribute equals the text of
                    // db.DbDriver.ToString(). A node written for one driver is skipped for a
                    // database that now uses another.
                    if (driver == db.DbDriver.ToString())
                    {
                        IConnection conn = db.DbDriver.CreateConnection(db.ConnectionString);
                        try
                        {
                            foreach (XmlNode sql in node.SelectNodes("Sql"))
                            {
                                SqlStatement stmt = new SqlStatement();
                                stmt.CommandType = System.Data.CommandType.Text;
                                stmt.SqlClause = sql.InnerText;
                                // An exception from one statement is discarded, and the remaining
                                // statements still run on the same connection.
                                try
                                {
                                    conn.Update(stmt);
                                }
                                catch (System.Exception) { }
                            }
                        }
                        finally
                        {
                            // The connection is disposed even when reading the nodes or running
                            // the loop throws.
                            if (conn != null) conn.Dispose();
                        }
                    }
                }
            }
        }
    }
}
