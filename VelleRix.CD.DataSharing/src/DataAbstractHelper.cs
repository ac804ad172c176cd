/*
 * Packs a shared article, and optionally its child rows, into delivery-bill and serialized
 * share-data rows on the VelleRix.ID.Client database. All of this happens within one web request.
 * A caller runs PackagingStart, then DataPackaging for the main article, then any SubDataPackaging
 * calls, then PackagingStop. Start keeps a per-request instance in HttpContext.Items holding one
 * transactional connection, the captured time, the bill ID and the loaded article, and every later
 * write goes through that connection. Stop commits or rolls back by the success flag and, after a
 * commit, runs DataSynchHelper.ShareDataUpload asynchronously; any packaging failure clears that
 * flag, stops at once and rethrows.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Thinkment.Data;
using VelleRix.Utils;
using VelleRix.CD.Config;
using VelleRix.ID.Client;
using VelleRix.CD.Module.Product;

namespace VelleRix.CD.DataSharing
{
    /// <summary>
    /// 数据装箱Helper
    /// </summary>
    [Serializable]
    [VelleRix.Utils.Helper("VelleRix.DataSharing.DataAbstractHelper")]
    public class DataAbstractHelper : BaseHelper
    {        
        /// <summary>
        /// Main article loaded by MyDataPackaging; its owner, account, title and overdue time are
        /// copied onto every bill and share-data row, and sub-table packaging refuses to run while
        /// it is null.
        /// </summary>
        private Article aObj = null;
        /// <summary>
        /// Shared by every delivery-bill row of one run and written as DeliveryBillID on each
        /// share-data row, so the rows can be matched; assigned in FillDeliveryBill.
        /// </summary>
        private string billID = "";

        /// <summary>
        /// Decides whether Stop commits or rolls back; Start resets it to true and either packaging
        /// catch block sets it to false.
        /// </summary>
        private bool success = true;        
        /// <summary>
        /// Transactional connection to the VelleRix.ID.Client database, created in Start and
        /// disposed in Stop; every insert and the overdue cleanup write through it.
        /// </summary>
        private IConnection ic = null;
        private CDHelper cdHelper = null;
        private IDHelper idHelper = null;
        private DataSynchHelper dsHelper = null;
        private IDClientHelper idClientHelper = null;
        private IndustryHelper industryHelper = null;

        /// <summary>
        /// Captured once in Start so all rows of one run carry the same Created, Updated and title
        /// stamp, and the overdue cutoff is measured from it.
        /// </summary>
        DateTime curTime;

        //每个请求装箱用自己的实例
        private static DataAbstractHelper curInstance
        {
            // Keyed by this type in the current request's Items, so each request has its own
            // fields and connection; needs HttpContext.Current, and yields null before
            // PackagingStart or after Stop.
            get { return System.Web.HttpContext.Current.Items[typeof(DataAbstractHelper)] as DataAbstractHelper; }
            set { System.Web.HttpContext.Current.Items[typeof(DataAbstractHelper)] = value; }
        }
        /// <summary>
        /// Static, so DeleteOverdueData runs one at a time across all requests in the application.
        /// </summary>
        private static object lockHelper = new object();
        private static DataAbstractHelper GetInstance()
        {
            // Builds a fresh instance instead of using the factory's shared helper, copying only
            // its Assistant so database access is configured alike while the per-run fields stay
            // private to this request.
            HelperFactory hf = (HelperFactory)System.Web.HttpContext.Current.Application[VelleRix.Utils.HelperFactory.ApplicationID];
            var myHelper = new DataAbstractHelper();
            myHelper.Assistant = hf.GetHelper<DataAbstractHelper>().Assistant;
            return myHelper;
        }

        /// <summary>
        /// 开始装箱 
        /// </summary>
        public static void PackagingStart()
        {
            // Replaces any instance already stored for the request, then opens the connection and
            // resets state through Start.
            curInstance = GetInstance();
            curInstance.Start();
        }
        /// <summary>
        /// 开始
        /// </summary>
        private void Start()
        {
            //获取Helper
            HelperFactory hf = (HelperFactory)System.Web.HttpContext.Current.Application[VelleRix.Utils.HelperFactory.ApplicationID];
            cdHelper = hf.GetHelper<CDHelper>();
            idHelper = hf.GetHelper<IDHelper>();
            dsHelper = hf.GetHelper<DataSynchHelper>();
            idClientHelper = hf.GetHelper<IDClientHelper>();
            industryHelper = hf.GetHelper<IndustryHelper>();

            //初始化IDClient中的DataAssistant
            IDatabase db = this.Assistant.GetDatabases()["VelleRix.ID.Client"];
            ic = db.DbDriver.CreateConnection(db.ConnectionString);
            // Everything written through ic stays pending until Stop commits or rolls it back.
            ic.IsTransaction = true;

            curTime = DateTime.Now;  

            success = true;
        }


        /// <summary>
        /// 停止装箱
        /// </summary>
        public static void PackagingStop()
        {            
            // Requires PackagingStart earlier in the same request and no failed packaging since,
            // because a failure already calls Stop and clears curInstance.
            curInstance.Stop();
        }
        /// <summary>
        /// 停止
        /// </summary>
        private void Stop()
        {
            try
            {
                if (success)
                {
                    // Commit comes before the upload starts because ShareDataUpload selects
                    // pending rows through its own queries, which must find this run's bill and
                    // data rows.
                    ic.Commit();                    
                    //启动异步处理远程上传
                    DelegateForAsync delegateForAsync = new DelegateForAsync(dsHelper.ShareDataUpload);
                    AsyncCallback ar = new AsyncCallback(DataSynchResult);
                    // BeginInvoke runs the upload on a thread-pool thread so the request does not
                    // wait; the delegate goes along as state so DataSynchResult can call
                    // EndInvoke.
                    IAsyncResult iar = delegateForAsync.BeginInvoke(ar, delegateForAsync);                    
                }
                else
                {
                    ic.Rollback();           
                }

                ic.Dispose();
                ic = null;
                idHelper = null;
                cdHelper = null;

                // Clearing the request's instance makes later DataPackaging or SubDataPackaging
                // calls throw until PackagingStart runs again.
                curInstance = null;
            
            }
            catch (Exception er)
            {
                HandleException(er, "Stop");
                throw er;
            }
        }

        private void DataSynchResult(IAsyncResult ar)
        {
            DelegateForAsync delegateForAsync = (DelegateForAsync)ar.AsyncState;
            try
            {
                delegateForAsync.EndInvoke(ar);
            }
            catch (Exception)
            {
                //ShareDataUpload已记录异常；回调线程上未处理的异常会结束整个站点进程
            }
        }


        /// <summary>
        /// 处理异常
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="funName"></param>
        private void HandleException(Exception ex, string funName)
        {
            // A failure in Stop, for example, is logged under the source
            // CDDataSharing_DataAbstractHelper_Stop at Warning level.
            string str = "CDDataSharing_DataAbstractHelper_" + funName;
            EventLogHelper.WriteToLog(str, ex, System.Diagnostics.EventLogEntryType.Warning);
        }

        /// <summary>
        /// 主对象数据装箱
        /// </summary>
        /// <param name="dataID"></param>        
        public static bool DataPackaging(string dataID)
        {
            if (curInstance == null)
            {
                throw new Exception("数据装箱程序未启动，不能装箱！");
            }

            return curInstance.MyDataPackaging(dataID);
        }

        /// <summary>
        /// 装箱
        /// </summary>
        /// <param name="dataID"></param>
        private bool MyDataPackaging(string dataID)
        {
            try
            {              

                // Only the first matching article is used; no match throws, which leads to the
                // stop-and-rollback path below.
                Criteria criteria = new Criteria(CriteriaType.Equal, "ID", dataID);
                List<Article> items = Assistant.List<Article>(criteria, null);
                if (items != null && items.Count > 0)
                {
                    string tags = "";                   
                    // IndustryID is rewritten before serialization: with a mapping whose TagID is
                    // T1 and IndustryName is Steel it becomes "T1,Steel"; without a mapping it
                    // becomes parent number, comma, industry name.
                    string iid = items[0].IndustryID;
                    if (iid != null && iid != "")
                    {
                        VelleRix.ID.Client.IndustryMapping mi = idClientHelper.GetIndustryMappingByIndustryID(iid);
                        if (mi != null)
                        {                            
                            tags = mi.TagID + "," + mi.IndustryName;                         
                        }

                        if (tags != "")
                            items[0].IndustryID = tags;
                        else
                        {
                            //产品信息中的分类ID赋值为：父类ID+名称，用于创建目标地产品模块中不存在的分类
                            if (items[0].IndustryID != null && items[0].IndustryID != "")
                            {
                                string codeName = industryHelper.GetName(items[0].IndustryID);
                                string fatherNo = industryHelper.GetParentNo(items[0].IndustryID);
                                items[0].IndustryID = fatherNo + "," + codeName;
                            }
                        }
                    }

                    aObj = items[0];
                }
                else
                {
                    throw new Exception("对不起空数据进行装箱操作！");
                }

                //删除过期数据
                DeleteOverdueData(ic);
                //装箱单
                bool isSubscribed = FillDeliveryBill();
                // FillDeliveryBill has already inserted bill rows through ic by this point;
                // throwing here sends control to the catch, whose Stop rolls them back.
                if (!isSubscribed)
                {
                    throw new Exception("您没有设置共享目标地，或没有目标地同意接收！");
                }

                //数据

                FillSharingData();
               
                // The article's bill rows and share data are now pending on ic; PackagingStop must
                // still run to commit them.
                return true;
            }
            catch (Exception ex)
            {
                // Marks the run failed, then Stop rolls back everything pending, disposes ic and
                // clears the request's instance before the exception is logged and rethrown.
                success = false;
                Stop();
                HandleException(ex, "MainDataPackaging");
                throw ex;                
            }            
        }

        /// <summary>
        /// 删除过期的数据
        /// </summary>
        /// <param name="tmpIC"></param>
        private void DeleteOverdueData(IConnection tmpIC)
        {
            lock (lockHelper)
            {
                try
                {
                    // Fallback for an instance whose Start did not set curTime, so the cutoff
                    // below is not computed from DateTime.MinValue.
                    if (curTime == DateTime.MinValue)
                    {
                        curTime = DateTime.Now;
                    }
                    Criteria criteria = new Criteria(CriteriaType.None);
                    criteria.Mode = CriteriaMode.And;
                    // Both conditions must hold: with curTime 10:00 a row is deleted only if its
                    // Overdue is at or before 10:00 and it was last updated at or before 09:55.
                    criteria.Add(CriteriaType.LessThanOrEqual, "Overdue", curTime);
                    TimeSpan timeSpan = new TimeSpan(0, 5, 0);
                    criteria.Add(CriteriaType.LessThanOrEqual, "Updated", curTime.Subtract(timeSpan));
                    Assistant.DeleteList<ShareData>(tmpIC, criteria);
                    Assistant.DeleteList<DeliveryBill>(tmpIC, criteria);
                    // Commits on the shared connection, so the cleanup is committed before any
                    // bill or data row of this run is inserted.
                    tmpIC.Commit();
                }
                catch (Exception er)
                {
                    tmpIC.Rollback();
                    HandleException(er, "DeleteOverdueData");
                    throw er;
                }
            }
        }

        private bool FillDeliveryBill()
        {
            bool isSubscribed = false;

            billID = Helper.CreateNewID();

            SiteConfigInfo site = cdHelper.SiteConfig;
            DeliveryBill deliveryBill = new DeliveryBill();
            deliveryBill.BillID = billID;
            deliveryBill.FromSiteID = site.SiteID;
            deliveryBill.FromSiteName = site.CompanyName;
            deliveryBill.FromSiteUrl = site.RootUrl;
            deliveryBill.FromChannelID = aObj.OwnerID;
            // Article title, an ideographic space (U+3000), then curTime in the current culture's
            // format; share-data titles use the same form.
            deliveryBill.Title = aObj.Title + "\u3000" + curTime.ToString();
            deliveryBill.Overdue = aObj.Overdue;

            VelleRix.UserEnumLibrary.SitePartnership partnership = VelleRix.UserEnumLibrary.SitePartnership.Subscriber;
            VelleRix.WebServices.ID.ChannelPartnership[] cps = idHelper.GetChannelPartnerships(deliveryBill.FromSiteID, deliveryBill.FromChannelID, partnership);
            foreach (VelleRix.WebServices.ID.ChannelPartnership cp in cps)
            {
                VelleRix.WebServices.ID.SitePartnership sp = idHelper.GetSitePartnership(deliveryBill.FromSiteID, cp.ToSiteID, partnership);
                VelleRix.UserEnumLibrary.SiteValidateStyle validateStyle =
                (VelleRix.UserEnumLibrary.SiteValidateStyle)VelleRix.StateManagement.GetStateValueEnum(sp.EnumState,
                VelleRix.UserEnumLibrary.Business.SitePartnership_Subscriber_ValidateStyle);
                // Automatic validation counts as subscribed only if the source site also has a
                // Publisher partnership with the target; without one, continue skips that
                // partner's bill row entirely. Review counts at once; any other style leaves
                // isSubscribed unchanged but still writes the row.
                switch (validateStyle)
                {
                    case VelleRix.UserEnumLibrary.SiteValidateStyle.Automatic:
                        VelleRix.WebServices.ID.SitePartnership tmpSP = idHelper.GetSitePartnership(deliveryBill.FromSiteID, cp.ToSiteID, VelleRix.UserEnumLibrary.SitePartnership.Publisher);
                        if (tmpSP == null)
                            continue;
                        isSubscribed = true;
                        break;
                    case VelleRix.UserEnumLibrary.SiteValidateStyle.Review:
                        isSubscribed = true;
                        break;
                }

                // EnumState is "01", then "01" when the channel partnership auto-uses data or "00"
                // otherwise, padded to 20 characters with '0'; Yes gives "0101" and sixteen zeros,
                // matching the "0000" test ShareDataUpload makes with Start 4 and Length 4.
                string mystate = "01";
                switch ((VelleRix.UserEnumLibrary.SiteAutoUsering)VelleRix.StateManagement.GetStateValueEnum(cp.EnumState,
                        VelleRix.UserEnumLibrary.Business.ChannelPartnership_AutoUsering))
                {
                    case VelleRix.UserEnumLibrary.SiteAutoUsering.Yes:
                        mystate += "01";
                        break;
                    case VelleRix.UserEnumLibrary.SiteAutoUsering.No:                    
                    default:
                        mystate += "00";
                        break;
                }
                //装箱单
                deliveryBill.ID = Helper.CreateNewID();
                deliveryBill.ToSiteID = cp.ToSiteID;
                deliveryBill.ToSiteName = cp.ToSiteName;
                deliveryBill.ToSiteUrl = cp.ToSiteUrl;
                deliveryBill.ToChannelID = cp.ToChannelID;
                deliveryBill.ToChannelName = cp.ToChannelName;
                deliveryBill.EnumState = mystate.PadRight(20, '0');        
                deliveryBill.Created = curTime;
                deliveryBill.Updated = curTime;
                Assistant.Insert(ic, deliveryBill, null);
            }

            return isSubscribed;
        }
        
        private void FillSharingData()
        {
            // One row holds the whole article serialized to Base64 text plus its thumbnail file as
            // a Base64 attachment; FromRowID keeps the article ID.
            ShareData shareData = new ShareData();
            shareData.ID = Helper.CreateNewID();
            shareData.DeliveryBillID = billID;
            shareData.EntryType = typeof(Article).FullName;
            shareData.EntryAssembly = typeof(Article).Assembly.FullName;
            shareData.FromSiteUrl = cdHelper.SiteConfig.RootUrl;
            shareData.FromAccountID = aObj.AccountID;
            shareData.FromChannelID = aObj.OwnerID;
            shareData.FromRowID = aObj.ID;
            shareData.SharingData = ObjectToShareData(aObj);
            shareData.AttachData = FileToAttachData(aObj.Thumbnail);
            shareData.Title = aObj.Title + "\u3000" + curTime.ToString();
            shareData.Created = curTime;
            shareData.Updated = curTime;
            shareData.Overdue = aObj.Overdue;
            shareData.EnumState = VelleRix.StateManagement.StateInitialize();
            Assistant.Insert(ic, shareData, null);
        }


        /// <summary>
        /// 子表数据装箱
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="foreignKeyID"></param>
        /// <param name="foreignKeyName"></param>
        /// <returns></returns>
        public static bool SubDataPackaging<T>(string foreignKeyID, string foreignKeyName)
        {
            if (curInstance == null)
            {
                throw new Exception("数据装箱程序未启动，不能装箱！");
            }

            return curInstance.MyDataPackaging<T>(foreignKeyID, foreignKeyName);
        }

        private bool MyDataPackaging<T>(string foreignKeyID, string foreignKeyName)
        {
            try
            {
                // aObj is set only by a successful DataPackaging on this instance, so calling this
                // first fails and rolls back the run.
                if (aObj == null)
                {
                    throw new Exception("子表数据不能单独装箱，请先装箱主共享数据！");
                }

                FillSharingData<T>(foreignKeyID, foreignKeyName);

                return true;
            }
            catch (Exception ex)
            {
                success = false;
                Stop();
                HandleException(ex, "SubDataPackaging");
                throw ex;
            }

        }

        private void FillSharingData<T1>(string foreignKeyID, string foreignKeyName)
        {
            // Selects child rows whose foreignKeyName column equals foreignKeyID; finding none
            // throws and stops the run.
            Criteria criteria = new Criteria(CriteriaType.Equal, foreignKeyName, foreignKeyID);
            List<T1> objs = Assistant.List<T1>(criteria, null);
            if (objs == null || objs.Count <= 0)
            {
                throw new Exception("关联数据 " + typeof(T1).Name + " 不存在，请检查！装箱已停止请重新启动装箱！");
            }

            //如果为产品信息首先将名称为得类ID赋值为产品ID,在目标地从ID.Client中查找对应的类ID
            if (typeof(T1).FullName == typeof(ProductInfo).FullName)
            {
                int removeCount = 0;
                // Walks backwards so each rewritten item, removed and re-appended at the end,
                // lands past the indexes still to visit and is not handled twice; products without
                // IndustryID keep their place.
                for (int i = objs.Count - 1; i >= 0; i--)
                {
                    ProductInfo myObj = objs[i] as ProductInfo;
                    if (myObj.IndustryID != null)
                    {
                        criteria = new Criteria(CriteriaType.Equal, "IndustryID", myObj.IndustryID);
                        List<VelleRix.ID.Client.IndustryMapping> iMs = Assistant.List<VelleRix.ID.Client.IndustryMapping>(criteria, null);
                        if (iMs == null || iMs.Count <= 0)
                        {
                            throw new Exception("打包产品信息时，不存在行业类与站群标签的映射，请设置！");
                        }

                        // Products carry only the mapped TagName, unlike the main article's TagID
                        // and name pair; a missing mapping for any product stops the run.
                        myObj.IndustryID = iMs[0].TagName;
                        Object myObj1 = myObj;

                        objs.Remove(objs[i]);
                        objs.Add((T1)myObj1);
                        removeCount++;
                    }
                }
            }

            //装箱
            T1[] tmpObjs = objs.ToArray();
            // All child rows go into one share-data row as a single serialized array, with
            // FromRowID set to the foreign key and no attachment.
            ShareData shareData = new ShareData();
            shareData.ID = Helper.CreateNewID();
            shareData.DeliveryBillID = billID;
            shareData.EntryType = typeof(T1).FullName;
            shareData.EntryAssembly = typeof(T1).Assembly.FullName;
            shareData.FromSiteUrl = cdHelper.SiteConfig.RootUrl;
            shareData.FromAccountID = aObj.AccountID;
            shareData.FromChannelID = aObj.OwnerID;
            shareData.FromRowID = foreignKeyID;
            shareData.SharingData = ObjectToShareData(tmpObjs);
            shareData.Title = aObj.Title + "\u3000" + curTime.ToString();
            shareData.Created = curTime;
            shareData.Updated = curTime;
            shareData.Overdue = aObj.Overdue;
            shareData.EnumState = VelleRix.StateManagement.StateInitialize();
            Assistant.Insert(ic, shareData, null);
        }


        /// <summary>
        /// 对象转数据流
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private string ObjectToShareData(object obj)
        {
            //对象转二进制          
            MemoryStream memoryStream = new MemoryStream();

            // Every object in the graph must be serializable or Serialize throws and the packaging
            // catch rolls the run back; Base64 lets the bytes sit in the string SharingData field.
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(memoryStream, obj);

            byte[] buffer = memoryStream.ToArray();
            memoryStream.Close();

            return System.Convert.ToBase64String(buffer);
        }
        /// <summary>
        /// 将文件转化为数据流
        /// </summary>
        /// <param name="urlPath"></param>
        /// <returns></returns>
        private string FileToAttachData(string urlPath)
        {
            // Maps the virtual path to a file under the site; a missing file yields an empty
            // attachment instead of an error.
            string path = System.Web.HttpContext.Current.Server.MapPath(urlPath);
            if (File.Exists(path))
            {
                FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                byte[] buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
                string str = System.Convert.ToBase64String(buffer);
                fileStream.Flush();
                fileStream.Close();

                return str;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Parameterless void signature matching ShareDataUpload, so Stop can run it through
        /// BeginInvoke and EndInvoke.
        /// </summary>
        private delegate void DelegateForAsync();
    }
}
