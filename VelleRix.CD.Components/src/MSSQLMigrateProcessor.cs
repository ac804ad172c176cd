/*
 * Moves a site's databases from the OleDb driver to SQL Server. Both commands read Sql.xml from
 * the data path, whose Install/Database entries name the site's database configuration files.
 * Query reports, for each configuration file, the databases that still use the OleDb driver.
 * Import first creates the target SQL Server database when it is missing. Then, for each
 * configuration file that still has OleDb databases, it switches them to the SQL Server driver,
 * runs the entry's Update SQL and copies every listed object type's rows into the new database
 * through a generic MigrateObject.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using Thinkment.Data;
using VelleRix.SM;

namespace VelleRix.CD.Components
{
    public class MSSQLMigrateProcessor
        : BaseProcessor
    {
        protected override void Query()
        {
            string file = Path.Combine(Config.DataPath, "Sql.xml");

            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlNode node in doc.SelectNodes("Install/Database/ConfigFile"))
            {
                string filepath = Path.Combine(Config.WebPath, node.InnerText);

                // A configuration file without OleDb databases adds no entry, so an empty Data
                // means nothing is left to migrate.
                List<string> objs = GetUpdateDatabases(filepath);
                if (objs.Count>0)
                {
                    ComponentData data = new ComponentData();
                    
                    //自动升级数据库
                    StringBuilder sb = new StringBuilder();
                    foreach (string obj in objs)
                    {
                        if (sb.Length>0)
                        {
                            sb.Append(";");
                        }
                        sb.Append(obj);
                    }
                    // The entry's ID is the configuration file path from Sql.xml, and its Title is
                    // the database names joined by semicolons; databases A and B give "A;B" and a
                    // count of 2.
                    data.Description = string.Format("总共{0}个数据库需要更新。", objs.Count);
                    data.ID = node.InnerText;
                    data.Title = sb.ToString();
                    this.data.Add(data);
                }
            }
        }

        /// <summary>
        /// Returns the name attribute of every Database node whose driver attribute is exactly
        /// Thinkment.Data.OleDbDriver, compared case-sensitively.
        /// </summary>
        private List<string> GetUpdateDatabases(string file)
        {
            List<string> objs = new List<string>();
            
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlNode info in doc.SelectNodes("Objects/Database"))
            {
                if (info.Attributes["driver"].Value == "Thinkment.Data.OleDbDriver")
                {
                    objs.Add(info.Attributes["name"].Value);
                }
            }
            return objs;
        }

        protected override void Import()
        {
            string file = Path.Combine(Config.DataPath, "Sql.xml");

            // Arguments must hold at least four entries, in the order server, database, user and
            // password; with fewer, indexing throws.
            string server = this.Config.Arguments[0];
            string database = this.Config.Arguments[1];
            string uid = this.Config.Arguments[2];
            string pwd = this.Config.Arguments[3];
            string master = "Server={0};Database={1};User={2};Password={3}";
            // The first connection targets master because the target database may not exist yet.
            string connstr = string.Format(master, server, "master", uid, pwd);

            string strconnstr = string.Format("Server={0};Database={1};User={2};Password={3}", server, database, uid, pwd);
            // The name is escaped two ways. Single quotes are doubled for the N'...' literal, and
            // closing brackets are doubled for the [ ] identifier. A name a'b]c therefore appears
            // as 'a''b]c' and [a'b]]c].
            string sqldb = string.Format("IF NOT EXISTS ( SELECT * FROM SYSDATABASES WHERE NAME=N'{0}') CREATE DATABASE [{1}]",
                (database ?? "").Replace("'", "''"), (database ?? "").Replace("]", "]]"));
            Thinkment.Data.IDbDriver SqlDriver = new Thinkment.Data.SqlDbDriver();

            using (Thinkment.Data.IConnection conn = SqlDriver.CreateConnection(connstr))
            {
                Thinkment.Data.SqlStatement stmt = new Thinkment.Data.SqlStatement(sqldb);
                conn.Update(stmt);
            }

            using (Thinkment.Data.IConnection conn = SqlDriver.CreateConnection(strconnstr))
            {
                //执行SQL文件
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                foreach (XmlNode node in doc.SelectNodes("/Install/Database"))
                {
                    string conffilepath = node.SelectSingleNode("ConfigFile").InnerText.Trim();
                    string confile = Path.Combine(this.Config.WebPath, conffilepath);

                    ObjectAssistant assistant = new ObjectAssistant();
                    // The assistant is loaded before GetUpdateObjects rewrites the file, so it
                    // still holds the OleDb definitions while inserts go to the SQL Server
                    // connection.
                    assistant.LoadFromFile(confile);

                    // A copy of the configuration file is kept beside it, with a new GUID and .bak
                    // appended to the name. The copy is made before the file is overwritten.
                    string tempfile = string.Format("{0}_{1}.bak", confile, Guid.NewGuid().ToString());
                    File.Copy(confile, tempfile,true);

                    //需要升级的对象
                    List<string> objects = GetUpdateObjects(confile, strconnstr);
                    
                    // Skips both the Update SQL and the row copy for a file that has no OleDb
                    // databases, such as one migrated on an earlier run, and for a file whose
                    // OleDb databases list no Object types.
                    if (objects.Count <= 0) continue;

                    foreach (XmlNode sqlnode in node.SelectNodes("Update/Sql"))
                    {
                        SqlStatement stmt = new SqlStatement();
                        stmt.SqlClause = sqlnode.InnerText;

                        conn.Update(stmt);
                    }

                    foreach (string s in objects)
                    {
                        if (s == "" ) continue;

                        // Each type attribute is resolved with Type.GetType, so it must be a name
                        // that method can find, for example an assembly-qualified name. A
                        // MigrateObject is then built for that type.
                        Type type = Type.GetType(s);
                        Type generic = typeof(MigrateObject<>);
                        Type newType = generic.MakeGenericType(type);
                        IMigrateObject obj = Activator.CreateInstance(newType) as IMigrateObject;
                        obj.Connection = conn;
                        obj.Assistant = assistant;
                        obj.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Switches every OleDb Database node to the SQL Server driver and the given connection
        /// string. It saves the file only when some node changed, and returns the type attribute of
        /// each Object under those nodes in document order.
        /// </summary>
        private List<string> GetUpdateObjects(string file, string connString)
        {
            List<string> objparse = new List<string>();

            bool isModify = false;
            
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlNode info in doc.SelectNodes("Objects/Database"))
            {
                if (info.Attributes["driver"].Value == "Thinkment.Data.OleDbDriver")
                {
                    isModify = true;
                    info.Attributes["driver"].Value = "Thinkment.Data.SqlDbDriver";
                    info.Attributes["connectionString"].Value = connString;
                    foreach (XmlNode node in info.SelectNodes("Object"))
                    {
                        objparse.Add(node.Attributes["type"].Value);
                    }
                }
            }
            if (isModify)
            {
                doc.Save(file);
            }
            return objparse;
        }

        /// <summary>
        /// Copies the rows of one type T by listing every T through the assistant and inserting
        /// each one on Connection. Assistant and Connection must both be set before Update is
        /// called.
        /// </summary>
        private class MigrateObject<T>
            :IMigrateObject
        {
            private ObjectAssistant assistant;

            private IConnection connection;

            public MigrateObject() { }

            public ObjectAssistant Assistant
            {
                get
                {
                    return assistant;
                }
                set
                {
                    assistant = value;
                }
            }

            public IConnection Connection
            {
                get
                {
                    return connection;
                }
                set
                {
                    connection = value;
                }
            }

            public void Update()
            {
                List<T> objs = assistant.List <T>(null,null );
                foreach (T o in objs)
                {
                    assistant.Insert(connection, o);
                }
            }
        }

        /// <summary>
        /// Lets Import drive MigrateObject&lt;T&gt; for a type that is chosen only at run time.
        /// </summary>
        private interface IMigrateObject
        {
            ObjectAssistant Assistant { get; set; }

            IConnection Connection { get; set; }

            void Update();
        }
    }
}
