/*
 * Holds two helpers for shared data. IDClientHelper keeps the table that maps tag-library industry
 * IDs to portal industry IDs: it can replace the whole table in one transaction and look up single
 * rows, as DataSubscribeHelper does for incoming articles. DataAccess wraps one ADO.NET
 * connection, command and adapter set up by CreateConnection and reused by later calls until
 * DisposeConnection. Those calls read table schemas, write an XSD of chosen tables guarded by a
 * time-limited lock file, and edit rows of an in-memory DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Xml;

using Thinkment.Data;

using VelleRix.Utils;
using VelleRix.ID.Client;
using VelleRix.ID;

namespace VelleRix.CD.DataSharing
{
    /// <summary>
    /// Works on IndustryMapping rows through the Assistant inherited from BaseHelper. Callers such
    /// as DataSubscribeHelper set Assistant before use.
    /// </summary>
    [Serializable]
    [Helper("VelleRix.DataSharing.IDClientHelper")]
    public class IDClientHelper : BaseHelper
    {
        /// <summary>
        /// 更新公钥中的行业ID映射
        /// </summary>
        /// <param name="ids">行业ID20120331file00001→20060511001</param>
        /// <param name="names">行业名称新闻汽车→房地产</param>
        public void UpdateIndustryMapping(string[] ids, string[] names)
        {
            // Replacement is all-or-nothing: the DeleteList call and every insert below share one
            // transaction, so one bad entry rolls back to the previous table.
            IDatabase database = Assistant.GetDatabases()["VelleRix.ID.Client"];
            IConnection dbCon = database.DbDriver.CreateConnection(database.ConnectionString);

            //设置数据库的连接为事务性的
            dbCon.IsTransaction = true;
            using (dbCon)
            {
                try
                {
                    Assistant.DeleteList<IndustryMapping>(dbCon, null);
                    for (int i = 0; i < ids.Length; i++)
                    {
                        string[] parts = null;
                        // Each ids entry has the form "tag→industry", and names[i] holds the
                        // matching names the same way; for example, "A→B" gives TagID "A" and
                        // IndustryID "B". Empty pieces are removed, so an entry missing either
                        // side throws IndexOutOfRangeException. names must be at least as long as
                        // ids.
                        parts = ids[i].Split(new string[] { "→" }, StringSplitOptions.RemoveEmptyEntries);
                        string tagID = parts[0];
                        string industryID = parts[1];

                        parts = null;
                        parts = names[i].Split(new string[] { "→" }, StringSplitOptions.RemoveEmptyEntries);
                        string tagName = parts[0];
                        string industryName = parts[1];

                        IndustryMapping mapping = new IndustryMapping();
                        // Each row gets a fresh ID. TagID and IndustryID are the keys the two
                        // lookup methods below search on.
                        mapping.ID = Helper.CreateNewID();
                        mapping.IndustryID = industryID;
                        mapping.IndustryName = industryName;
                        mapping.TagID = tagID;
                        mapping.TagName = tagName;
                        Assistant.Insert(dbCon, mapping, null);
                    }

                    dbCon.Commit();
                }
                catch (Exception ex)
                {
                    dbCon.Rollback();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 获取所有的IndustryMapping
        /// </summary>
        /// <returns></returns>
        public IndustryMapping[] GetIndustryMapping()
        {
            try
            {
                List<IndustryMapping> mappings = Assistant.List<IndustryMapping>(null, null);
                // A null list is returned as null rather than as an empty array.
                return mappings != null ? mappings.ToArray() : null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据门户用的行业ID获取IndustryMapping
        /// </summary>
        /// <returns></returns>
        public IndustryMapping GetIndustryMappingByIndustryID(string industryID)
        {
            // Returns the first row whose portal IndustryID matches, or null; duplicates are not
            // reported.
            Criteria cri = new Criteria(CriteriaType.Equal, "IndustryID", industryID);
            List<IndustryMapping> mappings = Assistant.List<IndustryMapping>(cri, null);

            return mappings != null && mappings.Count > 0 ? mappings[0] : null;
        }

        /// <summary>
        /// 根据标签行业ID获取IndustryMapping
        /// </summary>
        /// <returns></returns>
        public IndustryMapping GetIndustryMappingByTagIndustryID(string tagIndustryID)
        {
            // Used by DataSubscribeHelper to translate an article's first industry tag. Returns
            // the first match or null.
            Criteria cri = new Criteria(CriteriaType.Equal, "TagID", tagIndustryID);
            List<IndustryMapping> mappings = Assistant.List<IndustryMapping>(cri, null);

            return mappings != null && mappings.Count > 0 ? mappings[0] : null;
        }
    }

    /// <summary>
    /// Keeps one connection, command and data adapter between calls. CreateConnection must run
    /// before the schema and XSD methods, and DisposeConnection ends the session.
    /// </summary>
    public class DataAccess
    {
        private IDbConnection dbConnection;
        private IDbDataAdapter dbDataAdapter;
        private IDbCommand dbCommand;
        /// <summary>
        /// Upper-cased connection type; WriteIDClientSchema switches on it to pick the adapter
        /// type.
        /// </summary>
        private string connectType;
        public IDbConnection DBConnection
        {
            get
            {
                return dbConnection;
            }
            set
            {
                dbConnection = value;
            }
        }
        public IDbDataAdapter DBDataAdapter
        {
            get
            {
                return dbDataAdapter;
            }
            set
            {
                dbDataAdapter = value;
            }
        }
        public IDbCommand DBCommand
        {
            get
            {
                return dbCommand;
            }
            set
            {
                dbCommand = value;
            }
        }
        public string ConnectType
        {
            get
            {
                return connectType;
            }
            set
            {
                connectType = value;
            }
        }
        /// <summary>
        /// 创建链接
        /// </summary>
        /// <param name="conType">链接类型OLEDB/SQL/ODBC</param>
        /// <param name="connectString">链接字符串</param>
        /// <returns>(bool)</returns>
        public bool CreateConnection(string conType, string connectString)
        {
            // Upper-casing makes "oledb" and "OleDb" choose the same branch. A null conType throws
            // before the try.
            connectType = conType.ToUpper();
            try
            {
                switch (connectType)
                {
                    case "OLEDB":
                        // The command is bound to the new connection as plain text, and the
                        // connection is opened here so callers can run queries at once. The
                        // adapter receives its SelectCommand later, in WriteIDClientSchema.
                        OleDbConnection oleCon = new OleDbConnection(connectString);
                        OleDbDataAdapter oleDataAdapter = new OleDbDataAdapter();
                        OleDbCommand oleCommand = new OleDbCommand();
                        oleCommand.Connection = oleCon;
                        oleCommand.CommandType = CommandType.Text;
                        oleCon.Open();
                        dbCommand = oleCommand;
                        dbDataAdapter = oleDataAdapter;
                        dbConnection = oleCon;
                        break;
                    case "SQL":
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 终止链接
        /// </summary>
        /// <returns>(bool)</returns>
        public bool DisposeConnection()
        {
            try
            {
                // Depends on CreateConnection having set the command and connection; a null field
                // throws NullReferenceException, which is rethrown.
                dbDataAdapter = null;
                dbCommand.Dispose();
                dbConnection.Close();
                dbConnection.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 通过DataSet的一个表名称获取DataTable的结构
        /// </summary>
        /// <param name="dataSet">DataSet</param>
        /// <param name="tableName">表名称</param>
        /// <returns></returns>
        public DataTable GetDataTableSchema(DataSet dataSet, string tableName)
        {
            try
            {
                // The table must exist in dataSet, or the lookup returns null and reading its name
                // throws. Only the name is used: a SELECT * runs on the open connection, and
                // GetSchemaTable returns column metadata, one row per column, not the data.
                DataTable dataTable = dataSet.Tables[tableName];
                string strSQL = "Select * From " + dataTable.TableName;
                dbCommand.CommandText = strSQL;
                DataTable dataTableSchema;
                using (IDataReader reader = dbCommand.ExecuteReader())
                    dataTableSchema = reader.GetSchemaTable();
                return dataTableSchema;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 通过DataSet的一个表列号获取DataTable的结构
        /// </summary>
        /// <param name="dataSet">DataSet</param>
        /// <param name="tableIndex">表名称的顺序</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataTableSchema(DataSet dataSet, int tableIndex)
        {
            try
            {
                // Same as the name overload, but the table is picked by its position in dataSet.
                DataTable dataTable = dataSet.Tables[tableIndex];
                string strSQL = "Select * From " + dataTable.TableName;
                dbCommand.CommandText = strSQL;
                DataTable dataTableSchema;
                using (IDataReader reader = DBCommand.ExecuteReader())
                    dataTableSchema = reader.GetSchemaTable();
                return dataTableSchema;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 在门户端生成基于某一数据库表结构的Schema文件(用于建立数据集)
        /// </summary>
        /// <param name="path">文件在服务端的存储路径(使用硬路径)</param>
        /// <param name="tableNames">数据集中的表名</param>
        /// <returns></returns>
        public bool WriteIDClientSchema(string path, string[] tableNames)
        {
            string fileName = "";
            string directory = "";
            try
            {
                // Each table is filled with all its rows so the DataSet takes on the query's
                // columns; only the schema is written out.
                DataSet ds = new DataSet();
                ds.DataSetName = "IDClientShare";
                foreach (string s in tableNames)
                {
                    dbCommand.CommandText = "Select * From " + s;
                    dbDataAdapter.SelectCommand = dbCommand;
                    DataTable dt = new DataTable();
                    dt.TableName = s;
                    switch (connectType)
                    {
                        case "OLEDB":
                            OleDbDataAdapter oleda = (OleDbDataAdapter)DBDataAdapter;
                            oleda.Fill(dt);
                            break;
                        case "SQL":
                            break;
                    }
                    // Four sharing columns that are not read from the database are added to every
                    // table, so the schema describes them too.
                    dt.Columns.Add("AreaID", typeof(string));
                    dt.Columns.Add("SiteID", typeof(string));
                    dt.Columns.Add("Overdue", typeof(DateTime));
                    dt.Columns.Add("SharingStatus", typeof(int));

                    ds.Tables.Add(dt);
                }
                fileName = "IDClientShare.xsd";
                // path must contain the schema file name; the directory is the text before the
                // separator that precedes it. For example, "D:\schema\IDClientShare.xsd" gives j =
                // 10 and directory "D:\schema".
                int j = path.IndexOf(fileName);
                directory = path.Substring(0, j - 1);
                // LockXmlFile creates or refreshes the lock file next to the schema.
                // ReleaseXmlFile deletes it after the write and also in the catch.
                LockXmlFile(directory, fileName);
                ds.WriteXmlSchema(path);
                ReleaseXmlFile(directory, fileName);
                return true;
            }
            catch (Exception ex)
            {
                ReleaseXmlFile(directory, fileName);
                throw ex;
            }
        }
        /// <summary>
        /// 基于文件目录汇总/文件名称
        /// </summary>
        /// <param name="path">文件目录</param>
        /// <param name="fileName">文件名称</param>
        /// <returns>int 0=无法锁  1=文件不存在 2=创建锁文件成功</returns>
        public int LockXmlFile(string path, string fileName)
        {
            // This one-minute default is replaced below, either by 1 min 30 s when TimeSpan.xml is
            // first created or by the value stored in it.
            TimeSpan ts = new TimeSpan(0, 1, 0);
            string filePath = "";
            string fileLockPath = "";
            string fileTimeSpanPath = "";
            // Paths are built with backslashes. With a trailing backslash the lock file is "Lock"
            // + fileName, otherwise "\lock" + fileName; ReleaseXmlFile builds the same names.
            if (path.EndsWith("\\"))
            {
                filePath = path + fileName;
                fileLockPath = path + "Lock" + fileName;
                fileTimeSpanPath = path + "TimeSpan.xml";
            }
            else
            {
                filePath = path + "\\" + fileName;
                fileLockPath = path + "\\lock" + fileName;
                fileTimeSpanPath = path + "\\TimeSpan.xml";
            }
            // Returns 1 without creating a lock when the guarded file does not exist.
            if (!System.IO.File.Exists(filePath))
            {
                return 1;
            }
            XmlDocument xmlTimeSpan = new XmlDocument();
            if (!System.IO.File.Exists(fileTimeSpanPath))
            {
                // First use writes TimeSpan.xml with 1 minute 0 seconds, but this call itself
                // waits 1 min 30 s.
                string xml = "<TimpSpan><Minute>1</Minute><Second>0</Second></TimpSpan>";
                xmlTimeSpan.LoadXml(xml);
                xmlTimeSpan.Save(fileTimeSpanPath);
                ts = new TimeSpan(0, 1, 30);
            }
            else
            {
                xmlTimeSpan.Load(fileTimeSpanPath);
                // Minute and Second are read by position, as the first two children of the first
                // node, so element names are not checked. Text that is not a valid Int16 makes
                // Convert.ToInt16 throw.
                string strMinute = xmlTimeSpan.ChildNodes[0].ChildNodes[0].InnerText;
                string strSecond = xmlTimeSpan.ChildNodes[0].ChildNodes[1].InnerText;
                ts = new TimeSpan(0, Convert.ToInt16(strMinute), Convert.ToInt16(strSecond));
            }

            XmlDocument xmlLock = new XmlDocument();
            if (!System.IO.File.Exists(fileLockPath))
            {
                // No lock file means the lock is free: the current time is written in the current
                // culture's format and 2 is returned.
                string xml = "<LockTime>" + DateTime.Now.ToString() + "</LockTime>";
                xmlLock.LoadXml(xml);
                xmlLock.Save(fileLockPath);
                return 2;
            }

            xmlLock.Load(fileLockPath);
            string strLockDateTime = xmlLock.ChildNodes[0].InnerText;
            // Parsed with the current culture, matching how it was written. For example, a lock
            // from 10:00:00 with a span of 1 min 30 s holds until 10:01:30; from then on it counts
            // as expired and is taken over.
            DateTime dtLock = Convert.ToDateTime(strLockDateTime);
            dtLock = dtLock.Add(ts);
            if (dtLock.CompareTo(DateTime.Now) <= 0)
            {
                string xml = "<LockTime>" + DateTime.Now.ToString() + "</LockTime>";
                xmlLock.LoadXml(xml);
                xmlLock.Save(fileLockPath);
                return 2;
            }

            // A lock still within its span returns 0, and nothing is written.
            return 0;
        }
        /// <summary>
        /// 释放文件锁
        /// </summary>
        /// <param name="path">文件目录</param>
        /// <param name="fileName">文件名称</param>
        public void ReleaseXmlFile(string path, string fileName)
        {
            string fileLockPath = "";
            if (path.EndsWith("\\"))
            {
                fileLockPath = path + "Lock" + fileName;
            }
            else
            {
                fileLockPath = path + "\\lock" + fileName;
            }
            // File.Delete does nothing when the lock file is already gone.
            System.IO.File.Delete(fileLockPath);
        }
        /// <summary>
        /// 字段描述,以后可以在公钥端进行修改和扩展
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetFieldDictionary()
        {
            Dictionary<string, string> fieldList = new Dictionary<string, string>();
            fieldList.Add("Title", "名称");
            fieldList.Add("Description", "描述");
            fieldList.Add("Content", "内容");
            fieldList.Add("Created", "创建日期");
            fieldList.Add("Updated", "更新日期");
            return fieldList;
        }
        /// <summary>
        /// 表描述,以后可以在公钥端进行修改和扩展
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetTableDictionary()
        {
            Dictionary<string, string> fieldList = GetFieldDictionary();
            Dictionary<string, Dictionary<string, string>> tableList = new Dictionary<string, Dictionary<string, string>>();
            // Article and Channel share one dictionary instance, so a change made through either
            // key shows under both.
            tableList.Add("Article", fieldList);
            tableList.Add("Channel", fieldList);
            return tableList;
        }
        /// <summary>
        /// 在数据集中获取DataView
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="ds">数据集合</param>
        /// <returns></returns>
        public DataView GetDataView(string tableName, DataSet ds)
        {
            // Returns the DefaultView of the table named exactly tableName, or a new DataView
            // bound to no table when none matches.
            DataView dvListElement = new DataView();
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                if (tableName == ds.Tables[i].TableName)
                {
                    dvListElement = ds.Tables[i].DefaultView;
                }
            }
            return dvListElement;
        }
        /// <summary>
        /// 更新数据状态
        /// </summary>
        /// <param name="IDS">数据ID集合</param>
        /// <param name="ds">数据集合</param>
        /// <param name="tableName">表名</param>
        /// <param name="functionType">状态</param>
        /// <returns></returns>
        public DataSet UpdateState(string[] IDS, DataSet ds, string tableName, string functionType)
        {
            DataSet ds_columnIntroduce = new DataSet();
            // The new DataSet is discarded: ds itself is changed and returned, so the caller's
            // DataSet is modified in place.
            ds_columnIntroduce = ds;
            foreach (string id in IDS)
            {
                string str_id = "ID='" + (id == null ? id : id.Replace("'", "''")) + "'";
                DataRow[] dr_columnIntroduce = ds_columnIntroduce.Tables[tableName].Select(str_id);
                // Rows are walked from the end so that Delete, which removes newly added rows from
                // the collection, does not shift indices still to be visited. Rows already marked
                // Deleted are skipped because their values can no longer be read.
                for (int j = ds_columnIntroduce.Tables[tableName].Rows.Count - 1; j >= 0; j--)
                {
                    if (ds_columnIntroduce.Tables[tableName].Rows[j].RowState != DataRowState.Deleted
                        && ds_columnIntroduce.Tables[tableName].Rows[j]["ID"].ToString() == id)
                    {
                        // The action is chosen by exact string match: "删除" deletes the row, while
                        // "作废", "排除" and "引用" set SharingStatus to 1, 2 and 3. Any other value
                        // leaves the row unchanged. The table needs a SharingStatus column, such
                        // as the one WriteIDClientSchema adds.
                        if (functionType == "删除")
                        {
                            ds_columnIntroduce.Tables[tableName].Rows[j].Delete();
                        }
                        if (functionType == "作废")
                        {
                            ds_columnIntroduce.Tables[tableName].Rows[j]["SharingStatus"] = 1;
                        }
                        if (functionType == "排除")
                        {
                            ds_columnIntroduce.Tables[tableName].Rows[j]["SharingStatus"] = 2;
                        }
                        if (functionType == "引用")
                        {
                            ds_columnIntroduce.Tables[tableName].Rows[j]["SharingStatus"] = 3;
                        }
                    }
                }
            }
            return ds_columnIntroduce;
        }
    }


}
