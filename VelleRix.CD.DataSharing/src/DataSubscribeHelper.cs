/*
 * Pulls published delivery bills and their serialized share data from one database, writes the
 * carried objects into the site's own database, and then marks the bills and share data as
 * delivered. ShareDataSubscribe drives each run under a process-wide lock. It first purges expired
 * or stale rows and lists the pending bills. For each bill it deserializes every ShareData
 * payload, resolves the payload's type by reflection, and inserts or updates the object inside one
 * transaction per bill. Articles are rewritten on the way in: target channel, local account via
 * the SSO service, and industry ID via the tag mapping. Thumbnails carried as attachment data are
 * written under the application base directory.
 */
using System;
using System.Collections.Generic;

using VelleRix;
using VelleRix.ID.Client;

using System.Web;
using Thinkment.Data;
using VelleRix.Utils;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using SSO.Proxy.SSO;
using System.Diagnostics;
using VelleRix.UserEnumLibrary;
using System.Reflection;
using System.Data;
using System.Data.OleDb;
using System.Threading;

namespace VelleRix.CD.DataSharing
{
    /// <summary>
    /// Each step opens its own transactional connection, chosen by name from
    /// Assistant.GetDatabases(), either "VelleRix.ID.Client" or "VelleRix.CD".
    /// </summary>
    [Serializable]
    [Helper("VelleRix.DataSharing.DataSubscribeHelper")]
    public class DataSubscribeHelper : BaseHelper
    {
        /// <summary>
        /// Reference time for DeleteOverdueData. It is set on this instance's first purge and kept
        /// afterwards, while ShareDataSubscribe uses its own local time for the bill query.
        /// </summary>
        private DateTime curTime;
        /// <summary>
        /// Static, so runs of ShareDataSubscribe are serialized across every instance in the
        /// AppDomain, not only per object.
        /// </summary>
        private static object lockHelper = new object();

        /// <summary>
        /// 分发数据给专题子站点
        /// </summary>
        public void ShareDataSubscribe()
        {
            // The lock is taken before the try, so the finally releases only what was acquired,
            // and Exit runs even when the purge or a bill throws.
            Monitor.Enter(lockHelper);
            try
            {
                // This local hides the field of the same name; only the Overdue filter below reads
                // it.
                DateTime curTime = DateTime.Now;
                //清除过期数据
                DeleteOverdueData();
                // The purge runs outside this try, so its failure is logged once by
                // DeleteOverdueData itself and then propagates without a second entry from here.
                try
                {
                    bool hasBills = true;

                    //数据状态为已发布的，发送部分的数据
                    Criteria overdueCri = new Criteria(CriteriaType.GreaterThan, "Overdue", curTime);
                    // A bill qualifies when its Overdue is still in the future and the
                    // four-character slice of EnumState selected by Start and Length below equals
                    // this value. The slice test is added as a sub-criterion of the Overdue test.
                    string publishState = "0100";
                    Criteria editstateCri = new Criteria(CriteriaType.Equal, "EnumState", publishState);
                    editstateCri.Adorn = Adorns.SubString;
                    editstateCri.Start = 4;
                    editstateCri.Length = 4;
                    overdueCri.Criterias.Add(editstateCri);
                    List<DeliveryBill> billDistributes = Assistant.List<DeliveryBill>(overdueCri, null);
                    // An empty result counts as an error: the exception below is logged as a
                    // warning and rethrown, so a run with nothing to deliver ends in an exception
                    // instead of returning.
                    if (billDistributes == null || billDistributes.Count <= 0)
                    {
                        hasBills = false;
                    }
                    if (!hasBills)
                    {
                        throw new Exception("数据分发之时未找到相关数据！");
                    }
                    // Collects the bills whose share data all committed; only these are passed to
                    // NoticeSuccessToDB.
                    List<string> billIDs = new List<string>();
                    foreach (DeliveryBill bill in billDistributes)
                    {
                        Criteria deliveryCri = new Criteria(CriteriaType.Equal, "DeliveryBillID", bill.BillID);
                        List<ShareData> shareDatas = Assistant.List<ShareData>(deliveryCri, null);


                        // Each bill gets a fresh transactional connection to "VelleRix.CD". One
                        // bill's objects commit or roll back together, while bills handled earlier
                        // stay committed.
                        IDatabase database = Assistant.GetDatabases()["VelleRix.CD"];
                        IConnection dbCon = database.DbDriver.CreateConnection(database.ConnectionString);

                        //设置数据库的连接为事务性的
                        dbCon.IsTransaction = true;
                        using (dbCon)
                        {
                            try
                            {
                                foreach (ShareData shareData in shareDatas)
                                {
                                    string typeName = shareData.EntryType;
                                    string typeAssembly = shareData.EntryAssembly;
                                    string sourceString = shareData.SharingData;
                                    //附件数据
                                    string attachData = shareData.AttachData;

                                    // Writes the deserialized object or objects through dbCon. The
                                    // bill's target channel becomes the owner, and the source and
                                    // target site IDs are used for account mapping.
                                    InvokeShareDataToDB(typeName, typeAssembly, sourceString, bill.ToChannelID, bill.FromSiteID, bill.ToSiteID, dbCon);

                                    // Only Article payloads carry a thumbnail. The article is
                                    // deserialized a second time to get its Thumbnail path, and
                                    // the Base64 attachment is written there. The file is written
                                    // at once and stays even if this bill later rolls back.
                                    if (typeof(Article).FullName == typeName && shareData.AttachData != null && shareData.AttachData != "")
                                    {
                                        Article article = RetrieveObj<Article>(shareData.SharingData);
                                        AttachDataToFile(article.Thumbnail, shareData.AttachData);
                                    }
                                }

                                // The Contains check keeps a bill listed once even if the query
                                // returned it more than once.
                                if (!billIDs.Contains(bill.BillID))
                                {
                                    billIDs.Add(bill.BillID);
                                }
                                dbCon.Commit();
                            }
                            catch (Exception ex)
                            {
                                // Rollback discards this bill's writes. The rethrow leaves the
                                // foreach, so the remaining bills are not processed and
                                // NoticeSuccessToDB is not called in this run, even for bills
                                // already committed.
                                dbCon.Rollback();
                                throw ex;
                            }
                        }
                    }
                    //更新DB公钥数据库中相关数据的状态
                    NoticeSuccessToDB(billIDs);
                }
                catch (Exception ex)
                {
                    // Logs with the method name in the event source, then rethrows. A failure
                    // inside NoticeSuccessToDB is therefore logged there and again here.
                    HandleException(ex, "ShareDataSubscribe");
                    throw ex;
                }
            }
            finally
            {
                Monitor.Exit(lockHelper);
            }
        }

        /// <summary>
        /// Marks delivered bills and their share data in "VelleRix.ID.Client" within one
        /// transaction, so either every listed bill is marked or none is.
        /// </summary>
        private void NoticeSuccessToDB(List<string> billIDs)
        {
            IDatabase database = Assistant.GetDatabases()["VelleRix.ID.Client"];
            IConnection dbCon = database.DbDriver.CreateConnection(database.ConnectionString);

            //设置数据库的连接为事务性的
            dbCon.IsTransaction = true;
            using (dbCon)
            {
                try
                {
                    //更新数据单
                    foreach (string billID in billIDs)
                    {
                        string[] fields = new string[] { "EnumState" };
                        Criteria deliveryCri = new Criteria(CriteriaType.Equal, "BillID", billID);
                        List<DeliveryBill> deliveryBillDistributes = Assistant.List<DeliveryBill>(deliveryCri, null);
                        if (deliveryBillDistributes != null && deliveryBillDistributes.Count > 0)
                        {
                            foreach (DeliveryBill bill in deliveryBillDistributes)
                            {
                                string enumState = bill.EnumState;
                                // Overwrites characters 6 and 7 of the bill state with "01"; for
                                // example, "ABCDEFGHIJ" becomes "ABCDEF01IJ". The state must be at
                                // least eight characters long, or Substring throws and the whole
                                // transaction rolls back.
                                enumState = enumState.Substring(0, 6) + "01" + enumState.Substring(8);
                                bill.EnumState = enumState;
                                Assistant.Update(dbCon, bill, fields, deliveryCri);
                            }
                        }

                        //更新数据分发
                        deliveryCri = new Criteria(CriteriaType.Equal, "DeliveryBillID", billID);
                        List<ShareData> shareDatas = Assistant.List<ShareData>(deliveryCri, null);
                        if (shareDatas != null && shareDatas.Count > 0)
                        {
                            foreach (ShareData shareData in shareDatas)
                            {
                                string enumState = shareData.EnumState;
                                // Share data use characters 2 and 3 instead, so "ABCDEFGHIJ"
                                // becomes "AB01EFGHIJ"; at least four characters are required.
                                enumState = enumState.Substring(0, 2) + "01" + enumState.Substring(4);
                                shareData.EnumState = enumState;
                                Assistant.Update(dbCon, shareData, fields, deliveryCri);
                            }
                        }
                    }
                    dbCon.Commit();
                }
                catch (Exception ex)
                {
                    dbCon.Rollback();
                    HandleException(ex, "NoticeSuccessToDB");
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 已序列化的字符串到实体
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <param name="sourceString"></param>
        private T1 RetrieveObj<T1>(string sourceString)
        {
            // Reverses the sender's encoding: Base64 text to bytes, then BinaryFormatter with a
            // ShareDataBinder built for T1. The cast throws InvalidCastException when the payload
            // is not a T1.
            byte[] bytes = Convert.FromBase64String(sourceString);
            MemoryStream ms = new MemoryStream(bytes);
            IFormatter serializer = new BinaryFormatter();
            serializer.Binder = new ShareDataBinder(typeof(T1));
            T1 obj = (T1)serializer.Deserialize(ms);

            return obj;
        }

        /// <summary>
        /// 数据分发的异常处理
        /// </summary>
        /// <param name="ex"></param>
        private void HandleException(Exception ex, string funName)
        {
            // The event source joins a fixed prefix with the caller's name, for example
            // "CDDataSharing_DataSubscribeHelper_NoticeSuccessToDB". The entry is written as a
            // warning; the exception is not swallowed here, and every caller rethrows it.
            string source = "CDDataSharing_DataSubscribeHelper_" + funName;
            EventLogHelper.WriteToLog(source, ex, EventLogEntryType.Warning);
        }

        /// <summary>
        /// 清除过期的数据
        /// </summary>
        private void DeleteOverdueData()
        {
            IDatabase database = Assistant.GetDatabases()["VelleRix.ID.Client"];
            IConnection dbCon = database.DbDriver.CreateConnection(database.ConnectionString);

            //设置数据库的连接为事务性的
            dbCon.IsTransaction = true;
            using (dbCon)
            {
                try
                {
                    // Set only once per instance; later calls reuse that first time, so on the
                    // same object the cut-off does not move forward.
                    if (curTime == DateTime.MinValue)
                    {
                        curTime = DateTime.Now;
                    }

                    //时间超过过期时间
                    Criteria overdueCri = new Criteria(CriteriaType.None);
                    // Or mode means a row is removed if either condition holds. With curTime at
                    // 10:00, rows whose Overdue is before 10:00 or whose Updated is before 9:55
                    // are deleted.
                    overdueCri.Mode = CriteriaMode.Or;
                    overdueCri.Add(CriteriaType.LessThan, "Overdue", curTime);

                    //Every MinuteSpan collect data (Not Real time)
                    TimeSpan ts = new TimeSpan(0, 5, 0);
                    overdueCri.Add(CriteriaType.LessThan, "Updated", curTime.Subtract(ts));

                    // Share data and bills are purged with the same criteria in a single
                    // transaction.
                    Assistant.DeleteList<ShareData>(dbCon, overdueCri);
                    Assistant.DeleteList<DeliveryBill>(dbCon, overdueCri);

                    dbCon.Commit();
                }
                catch (Exception ex)
                {
                    dbCon.Rollback();
                    HandleException(ex, "DeleteOverdueData");
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 附件数据转化为文件
        /// </summary>
        /// <param name="sourceString"></param>
        private void AttachDataToFile(string urlPath, string sourceString)
        {
            string rootDirectory = AppDomain.CurrentDomain.BaseDirectory;
            if (urlPath.StartsWith("/"))
            {
                urlPath = urlPath.Substring(1);
            }
            // GetFullPath resolves ".." segments before the check below, which requires the result
            // to start with the base directory plus a separator. A path like "../x.jpg" resolves
            // outside the base directory and throws.
            string filePath = Path.GetFullPath(Path.Combine(rootDirectory, urlPath));
            //附件只能写在站点目录之内
            if (!filePath.StartsWith(Path.GetFullPath(rootDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar))
            {
                throw new Exception("附件路径不在站点目录之内：" + urlPath);
            }
            //目录
            String path = Path.GetDirectoryName(filePath);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // FileMode.Create overwrites any existing file at that path.
            byte[] bytes = Convert.FromBase64String(sourceString);
            FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            file.Write(bytes, 0, bytes.Length);
            file.Flush();
            file.Close();
        }

        /// <summary>
        /// Bridges a runtime type name to the generic ShareDataToDB&lt;T1&gt;. It loads the
        /// assembly named in typeAssembly from this assembly's directory, finds the type, and
        /// invokes the closed generic method on this instance.
        /// </summary>
        private void InvokeShareDataToDB(string typeName, string typeAssembly, string sourceString, string ownerID, string fromSiteID, string toSiteID, IConnection ic)
        {
            //参数基本类型
            Type argType = null;
            //参数类型数组
            Type[] types = new Type[1];

            //动态创建类型
            String dllbaseDir = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            dllbaseDir = System.IO.Path.GetDirectoryName(dllbaseDir);
            // Keeps the text before the first comma of an assembly-qualified name, so
            // "VelleRix.CD, Version=..." gives "VelleRix.CD.dll". A value with no comma makes
            // IndexOf return -1, and Substring throws.
            string assemblyName = typeAssembly.Substring(0, typeAssembly.IndexOf(','));
            String dllPath = System.IO.Path.Combine(dllbaseDir, System.IO.Path.GetFileName(assemblyName) + ".dll");
            //dll名称得截掉逗号后面的东西
            Assembly assembly = Assembly.LoadFrom(dllPath);
            //如typeName为VelleRix.CD.NavigateBar
            argType = assembly.GetType(typeName);
            // GetType returns null for an unknown type name, and MakeGenericMethod then throws.
            types[0] = argType;

            //执行
            Type classType = typeof(DataSubscribeHelper);
            // GetMethod with only a name finds public methods, so ShareDataToDB must stay public.
            // The parameter array must match its signature in order, and errors inside it arrive
            // wrapped in TargetInvocationException.
            MethodInfo method = classType.GetMethod("ShareDataToDB");
            //启动泛型方法
            method = method.MakeGenericMethod(types);
            //方法的参数列表
            object[] parameters = new object[] { sourceString, Assistant, ownerID, fromSiteID, toSiteID, ic };
            //具体方法的启动
            method.Invoke(this, parameters);
        }

        /// <summary>
        /// Accepts either one serialized T1 or a T1[] and passes each object to UpdateObjToDB, all
        /// on the caller's connection ic.
        /// </summary>
        public void ShareDataToDB<T1>(string sourceString, ObjectAssistant oa, string ownerID, string fromSiteID, string toSiteID, IConnection ic)
        {
            byte[] bytes = Convert.FromBase64String(sourceString);
            MemoryStream ms = new MemoryStream(bytes);

            IFormatter serializer = new BinaryFormatter();
            serializer.Binder = new ShareDataBinder(typeof(T1));
            object temp = serializer.Deserialize(ms);

            if (temp.GetType().IsArray)
            {
                T1[] objs = (T1[])temp;
                foreach (T1 obj in objs)
                {
                    UpdateObjToDB<T1>(obj, oa, ownerID, fromSiteID, toSiteID, ic);
                }
            }
            else
            {
                T1 obj = (T1)temp;

                UpdateObjToDB<T1>(obj, oa, ownerID, fromSiteID, toSiteID, ic);
            }
        }

        /// <summary>
        /// 新建或者更新数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        private void UpdateObjToDB<T>(object obj, ObjectAssistant oa, string ownerID, string fromSiteID, string toSiteID, IConnection ic)
        {
            // The runtime type must expose a string property named ID; its value decides between
            // Update and Insert.
            Type type = obj.GetType();
            string objID = (string)type.GetProperty("ID").GetValue(obj, null);
            bool isExist = false;
            Criteria cri = new Criteria(CriteriaType.Equal, "ID", objID);
            // The existence check runs through Assistant, outside transaction ic, and counts rows
            // of T with the same ID.
            isExist = Assistant.Count<T>(cri) > 0;
            string className = type.ToString();
            // Only articles are adapted to the receiving site; every other type is stored exactly
            // as received.
            if (className == "VelleRix.CD.Article")
            {
                // ownerID is the bill's target channel. The first matching channel supplies the
                // URL and name copied into the article; if none matches, the article keeps its
                // incoming values for both.
                Criteria cri1 = new Criteria(CriteriaType.Equal, "ID", ownerID);
                List<VelleRix.CD.Channel> channels = oa.List<Channel>(cri1, null);

                Article current = (Article)obj;
                current.OwnerID = ownerID;
                if (channels != null && channels.Count > 0)
                {
                    current.ChannelFullUrl = channels[0].FullUrl;
                    current.ChannelName = channels[0].ChannelName;
                }


                // Maps the source site's account to the local one through the SSO passport
                // alliance. No alliance, or any error including failure to reach the service, sets
                // Helper.EmptyGUID, so SSO problems never stop the article from being stored.
                try
                {
                    //修改AccountID为本站的账号ID
                    SSOService ssoService = this.GetSSOWebService(oa);
                    PassportAlliance alliance = ssoService.GetPassportAlliance(fromSiteID, current.AccountID, toSiteID);
                    if (alliance != null)
                    {
                        current.AccountID = alliance.AccountID;
                    }
                    else
                    {
                        current.AccountID = Helper.EmptyGUID;
                    }
                }
                catch (Exception)
                {   
                    current.AccountID = Helper.EmptyGUID;
                }


                //检查行业ID是否存在于标签库中，如果存在，则转化为门户用的行业ID
                ArticleType articleType = (ArticleType)StateManagement.GetStateValueEnum(current.EnumState, VelleRix.UserEnumLibrary.Business.Article);
                // The article type comes from EnumState via StateManagement; only Normal articles
                // change here.
                switch (articleType)
                {
                    case ArticleType.Normal:
                        // IndustryID is a comma list whose first entry is a tag-library industry
                        // ID. For example, "T1,T2" looks up the mapping for "T1": with a mapping
                        // the field becomes its portal IndustryID, without one it becomes "T1". In
                        // both cases later entries are dropped.
                        if (current.IndustryID != null && current.IndustryID != "")
                        {
                            IDClientHelper idClientHelper = new IDClientHelper();
                            idClientHelper.Assistant = oa;
                            string[] industryIDs = current.IndustryID.Split(',');
                            string tagID = "";
                            string tagIDs = "";
                            if (industryIDs != null && industryIDs.Length > 0)
                            {
                                tagID = industryIDs[0];
                                if (industryIDs.Length > 1)
                                {
                                    tagIDs = industryIDs[1];
                                }
                            }
                            if (tagID != "")
                            {
                                IndustryMapping mapping = idClientHelper.GetIndustryMappingByTagIndustryID(tagID);
                                if (mapping != null && mapping.IndustryID != null)
                                {
                                    current.IndustryID = mapping.IndustryID;
                                }
                                else
                                {
                                    current.IndustryID = tagID;
                                }
                            }
                        }
                        break;
                    case ArticleType.Broadcast:
                        //广播稿则不需要跳转地址
                        break;
                    case ArticleType.Closeup:
                        //链接竞价的时候提供的是频道的ID，因此需要更改为本地的ChannelId
                        //链接暂时不更改ChannelId
                        break;
                    case ArticleType.Product:
                        //企业产品不会被订阅
                        break;
                    case ArticleType.Talk:
                        //网络会谈不会被订阅
                        break;
                }

                // Both Update (with null field list and criteria) and Insert use ic, so the write
                // joins the bill's transaction.
                if (isExist)
                {
                    Assistant.Update(ic, current, null, null);
                }
                else
                {
                    Assistant.Insert(ic, current, null);
                }
            }
            else
            {
                if (isExist)
                {
                    Assistant.Update(ic, obj, null, null);
                }
                else
                {
                    Assistant.Insert(ic, obj, null);
                }
            }
        }

        /// <summary>
        /// Builds a new SSO client from site configuration on every call, which is once per
        /// article. It sets the URL, connects with the configured credentials, runs the login test,
        /// and positions on the configured entry before returning.
        /// </summary>
        private SSOService GetSSOWebService(ObjectAssistant oa)
        {
            SSOHelper helper = new SSOHelper();
            helper.Assistant = oa;

            string url = CDHelper.Instance.SiteConfig.SsoUrl;
            string servername = CDHelper.Instance.SiteConfig.SsoServername;
            string username = CDHelper.Instance.SiteConfig.SsoUsername;
            string password = CDHelper.Instance.SiteConfig.SsoPassword;
            string domain = CDHelper.Instance.SiteConfig.SsoDomain;
            string wdID = CDHelper.Instance.SiteConfig.SsoWdID;
            SSOService ssoService = new SSOService();
            ssoService.Url = url;
            ssoService.CreateConnection(servername, username, password, domain);
            ssoService.SSOLoginTest();
            ssoService.LocationCurWDEntry(wdID);

            return ssoService;
        }
    }
}
