/*
 * Moves shared data between this site's VelleRix.ID.Client tables and the ID web service in both
 * directions. ShareDataUpload gathers unexpired share-data and delivery-bill rows whose EnumState
 * slices are still "0000", serializes and gzips them, and sends them asynchronously.
 * UpdateUploadedState later rewrites two characters of the given rows' EnumState in one
 * transaction. DataDownload does the reverse: it gunzips and deserializes a received bill and
 * share-data batch, upserts both in one transaction, then notifies the ID service and starts
 * DataSubscribeHelper.ShareDataSubscribe asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.IO.Compression;
using Thinkment.Data;
using VelleRix.Utils;
using VelleRix.ID.Client;
using VelleRix.WebServices.ID;

namespace VelleRix.CD.DataSharing
{
    /// <summary>
    /// 数据同步Helper类
    /// </summary>
    [Serializable]
    [VelleRix.Utils.Helper("VelleRix.DataSharing.DataSynchHelper")]
    public class DataSynchHelper : BaseHelper
    {              
        /// <summary>
        /// 数据上传至ID中心        
        /// </summary>      
        public void ShareDataUpload()
        {
            try
            {
                // Becomes false if either query finds nothing; both sets are required, and an
                // empty one ends in the exception below.
                bool dataState = true;

                DateTime now = DateTime.Now;

                //获取状态为未完成上传的数据
                Criteria criteria = new Criteria(CriteriaType.GreaterThan, "Overdue", now);
                // Nests a SubString test under the Overdue filter: unexpired rows whose EnumState
                // slice at Start 0, Length 4 equals "0000".
                string state = "0000";
                Criteria criteria2 = new Criteria(CriteriaType.Equal, "EnumState", state);
                criteria2.Adorn = Adorns.SubString;
                criteria2.Start = 0;
                criteria2.Length = 4;
                criteria.Criterias.Add(criteria2);               

                List<VelleRix.ID.Client.ShareData> shareDatas = Assistant.List<VelleRix.ID.Client.ShareData>(criteria, null);

                if (shareDatas == null || shareDatas.Count == 0)
                {
                    dataState = false;
                }

                criteria = new Criteria(CriteriaType.GreaterThan, "Overdue", now);
                // Bills are tested at Start 4, Length 4 instead; rows written by
                // DataAbstractHelper, such as "0101" and sixteen zeros, match there.
                state = "0000";
                criteria2 = new Criteria(CriteriaType.Equal, "EnumState", state);
                criteria2.Adorn = Adorns.SubString;
                criteria2.Start = 4;
                criteria2.Length = 4;
                criteria.Criterias.Add(criteria2);

                List<DeliveryBill> deliveryBills = Assistant.List<DeliveryBill>(criteria, null);
                if (deliveryBills == null || deliveryBills.Count == 0)
                {
                    dataState = false;
                }
                if (dataState)
                {
                    // Packed the way DeliveryBillToDB and ShareDataToDB unpack: BinaryFormatter,
                    // then GZip.
                    byte[] shareData = CompressObject(shareDatas.ToArray());
                    byte[] bill = CompressObject(deliveryBills.ToArray());
                    IDWebService ids = GetIDService();
                    // The CD.RootUrl parameter is sent with both payloads; DataUploadAsync returns
                    // at once and the empty completion handler ignores its outcome.
                    string rootUrl = GetSystemParameter("CD.RootUrl");
                    ids.DataUploadCompleted += new DataUploadCompletedEventHandler(server_DataUploadCompleted);
                    ids.DataUploadAsync(rootUrl, shareData, bill);
                }
                else
                {
                    throw new Exception("数据同步时未找到相关数据！");
                }


            }
            catch (Exception er)
            {
                // Rethrown to the caller; when launched from DataAbstractHelper.Stop that is the
                // async callback, which absorbs it.
                HandleException(er, "ShareDataUpload");
                throw er;
            }
        }



        void server_DataUploadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {

        }

        /// <summary>
        /// 获取IDService
        /// </summary>
        /// <returns></returns>
        private IDWebService GetIDService()
        {
            IDWebService ids = new IDWebService();
            // A new proxy per call, pointed at the URL held in the ID.Url system parameter.
            ids.Url = GetSystemParameter("ID.Url");
            return ids;
        }

        /// <summary>
        /// 更新状态上传中至 上传完成
        /// </summary>
        /// <param name="billIDs"></param>
        /// <param name="dataIDs"></param>
        public void UpdateUploadedState(string[] billIDs, string[] dataIDs)
        {            
            IDatabase db = this.Assistant.GetDatabases()["VelleRix.ID.Client"];
            IConnection ic = db.DbDriver.CreateConnection(db.ConnectionString);
            ic.IsTransaction = true;
            try
            {
                // Every ID must exist: List(...)[0] throws on a missing row, the catch rolls back
                // all updates made so far, and the error is rethrown.
                string state = "01";
                string[] fields = new string[] { "EnumState" };

                foreach (string id in billIDs)
                {
                    Criteria dcr = new Criteria(CriteriaType.Equal, "ID", id);
                    DeliveryBill deliveryBill = Assistant.List<DeliveryBill>(dcr, null)[0];
                    // Replaces characters 6 and 7 with "01": "01010000000000000000" becomes
                    // "01010001000000000000"; the string needs at least 8 characters.
                    deliveryBill.EnumState = deliveryBill.EnumState.Substring(0, 6) + state + deliveryBill.EnumState.Substring(8);
                    Assistant.Update(ic, deliveryBill, fields, dcr);
                }

                foreach (string id in dataIDs)
                {
                    Criteria dcr = new Criteria(CriteriaType.Equal, "ID", id);
                    ShareData shareData = Assistant.List<ShareData>(dcr, null)[0];
                    // Share-data rows get characters 2 and 3 replaced instead, e.g. "0000…"
                    // becomes "0001…", so they need at least 4 characters.
                    shareData.EnumState = shareData.EnumState.Substring(0, 2) + state + shareData.EnumState.Substring(4);
                    Assistant.Update(ic, shareData, fields, dcr);
                }

                ic.Commit();
            }
            catch (Exception ex)
            {
                ic.Rollback();
                HandleException(ex, "UpdateUploadedState");
                throw ex;
            }
            finally
            {
                // Disposed whether the commit succeeded or the rollback ran.
                ic.Dispose();
            }
        }


        /// <summary>
        /// 压缩对象
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private byte[] CompressObject(Object obj)
        {
            // Serializes first, then gzips into a second stream; the GZipStream is closed before
            // ToArray so its final block and trailer are written, and leaveOpen keeps zipStream
            // usable afterwards.
            MemoryStream memoryStream = new MemoryStream();
            
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(memoryStream, obj);

            byte[] buffer = memoryStream.ToArray();
            memoryStream.Close();

            var zipStream = new MemoryStream();
            Stream stream = new GZipStream(zipStream,CompressionMode.Compress,true);
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            byte[] zipBin = zipStream.ToArray();
            zipStream.Close();

            return zipBin;
        }


        /// <summary>
        /// 处理异常
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="funName"></param>
        private void HandleException(Exception ex, string funName)
        {
            string str = "CDDataSharing_DataSynchHelper_" + funName;
            EventLogHelper.WriteToLog(str, ex, System.Diagnostics.EventLogEntryType.Warning);
        }                       


        protected HelperFactory HelperFactory
        {
            get
            {
                // Reads the factory the application stored under HelperFactory.ApplicationID, so
                // it needs HttpContext.Current.
                return (HelperFactory)System.Web.HttpContext.Current.Application[HelperFactory.ApplicationID];
            }
        }

        /// <summary>
        /// Instance field, so this lock only serializes DataDownload notifications made through the
        /// same helper object.
        /// </summary>
        private Object lockHelper = new Object();

        /// <summary>        
        /// 数据下载        
        /// </summary>
        public void DataDownload(byte[] billBytes, byte[] dataBytes)
        {
            // Bill and share data are written in one transaction, so a failure in either leaves
            // neither stored and is rethrown before any notification.
            IDatabase db = this.Assistant.GetDatabases()["VelleRix.ID.Client"];
            IConnection ic = db.DbDriver.CreateConnection(db.ConnectionString);
            ic.IsTransaction = true;
            string billID = "";
            string[] shareDataIDs = null;
            try
            {                
                billID = DeliveryBillToDB(ic, billBytes);
                shareDataIDs = ShareDataToDB(ic, dataBytes);
                ic.Commit();
            }
            catch (Exception ex)
            {
                ic.Rollback();
                HandleException(ex, "DataDownload");
                throw ex;
            }
            finally
            {
                ic.Dispose();
            }

            // Runs only after a commit; errors here are logged but not rethrown, so the caller
            // still sees a successful download.
            lock (lockHelper)
            {
                try
                {
                    if (billID != "" && shareDataIDs != null)
                    {
                        //发送已下载成功的装箱ID列表和数据列表ID到ID中心更新状态
                        IDWebService ids = GetIDService();
                        ids.UpdateDownloadedStateCompleted += new UpdateDownloadedStateCompletedEventHandler(server_UpdateDownloadedStateCompleted);
                        // Reports which bill and share-data IDs arrived; the call returns at once
                        // and its completion handler is empty.
                        ids.UpdateDownloadedStateAsync(billID, shareDataIDs);
                        DataSubscribeHelper dsHelper = HelperFactory.GetHelper<DataSubscribeHelper>();
                        DelegateForAsync delegateForAsync = new DelegateForAsync(dsHelper.ShareDataSubscribe);
                        AsyncCallback ar = new AsyncCallback(SubscribeResult);
                        // ShareDataSubscribe runs on a thread-pool thread; SubscribeResult
                        // receives the delegate as state to call EndInvoke.
                        IAsyncResult iar = delegateForAsync.BeginInvoke(ar, delegateForAsync);                        
                    }
                    else
                    {
                        throw new Exception("数据下载未成功不能进行下载成功通知,与数据订阅发布工作！");
                    }
                }
                catch (Exception ex)
                {
                    HandleException(ex, "DataDownload");
                }
            }
        }

        private void SubscribeResult(IAsyncResult ar)
        {
            DelegateForAsync delegateForAsync = (DelegateForAsync)ar.AsyncState;
            try
            {
                delegateForAsync.EndInvoke(ar);
            }
            catch (Exception)
            {
                //ShareDataSubscribe已记录异常；回调线程上未处理的异常会结束整个站点进程
            }
        }

        private void server_UpdateDownloadedStateCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
        }

        /// <summary>
        /// 分享数据下载填入ID站群Client数据库 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string[] ShareDataToDB(IConnection ic, byte[] data)
        {
            // Reads the gzip stream 4096 bytes at a time until Read returns 0; Position is reset
            // before deserializing because the writes left it at the end.
            MemoryStream tmsD = new MemoryStream(data);
            MemoryStream trmsD = new MemoryStream();
            Stream zsD = new GZipStream(tmsD, CompressionMode.Decompress, true);
            byte[] buffer = new byte[4096];
            while (true)
            {
                int rD = zsD.Read(buffer, 0, buffer.Length);
                trmsD.Write(buffer, 0, rD);
                if (rD == 0)
                {
                    break;
                }
            }


            IFormatter formatterD = new BinaryFormatter();
            // The payload must deserialize through this binder into an array of
            // VelleRix.ID.ShareData, or the cast below throws and the transaction rolls back.
            formatterD.Binder = new ShareDataBinder(typeof(VelleRix.ID.ShareData));
            trmsD.Position = 0;
            VelleRix.ID.ShareData[] shareDatas = (VelleRix.ID.ShareData[])formatterD.Deserialize(trmsD);
            List<string> shareDataIDs = new List<string>();
            foreach (var shareData in shareDatas)
            {
                shareDataIDs.Add(shareData.ID);
                // Characters 0 and 1 of EnumState are set to "01" before copying; the rest of the
                // state is kept.
                shareData.EnumState = "01" + shareData.EnumState.Substring(2);
                VelleRix.ID.Client.ShareData clientShareData = new VelleRix.ID.Client.ShareData();
                clientShareData.AttachData = shareData.AttachData;
                clientShareData.Created = shareData.Created;
                clientShareData.DeliveryBillID = shareData.DeliveryBillID;
                clientShareData.EntryType = shareData.EntryType;
                clientShareData.EntryAssembly = shareData.EntryAssembly;
                clientShareData.EnumState = shareData.EnumState;
                clientShareData.FromAccountID = shareData.FromAccountID;
                clientShareData.FromChannelID = shareData.FromChannelID;
                clientShareData.FromRowID = shareData.FromRowID;
                clientShareData.FromSiteUrl = shareData.FromSiteUrl;
                clientShareData.ID = shareData.ID;
                clientShareData.Overdue = shareData.Overdue;
                clientShareData.SharingData = shareData.SharingData;
                clientShareData.Title = shareData.Title;
                clientShareData.Updated = shareData.Updated;

                bool isExists = false;
                Criteria criteria = new Criteria(CriteriaType.Equal, "ID", clientShareData.ID);
                // Upsert by ID: an existing row is updated, otherwise a new one is inserted
                // through ic.
                isExists = Assistant.Count<VelleRix.ID.Client.ShareData>(criteria) > 0;

                if (isExists)
                {
                    Assistant.Update(ic, clientShareData, null, null);
                }
                else
                {
                    //Insert
                    Assistant.Insert(ic, clientShareData, null);
                }
            }

            // Every received ID is returned, updated ones included, for the download notification.
            return shareDataIDs.ToArray();           
        }

        /// <summary>
        /// 装箱单下载填入ID站群Client数据库 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string DeliveryBillToDB(IConnection ic, byte[] data)
        {
            MemoryStream tms = new MemoryStream(data);
            MemoryStream trms = new MemoryStream();
            Stream zs = new GZipStream(tms, CompressionMode.Decompress, true);
            byte[] buffer = new byte[4096];
            while (true)
            {
                int r = zs.Read(buffer, 0, buffer.Length);
                trms.Write(buffer, 0, r);
                if (r == 0)
                {
                    break;
                }
            }

            IFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ShareDataBinder(typeof(VelleRix.ID.DeliveryBill));
            trms.Position = 0;
            // Expects a single DeliveryBill rather than an array; characters 4 and 5 of its
            // EnumState then become "01", so it needs at least 6 characters.
            VelleRix.ID.DeliveryBill deliveryBill = (VelleRix.ID.DeliveryBill)formatter.Deserialize(trms);
            deliveryBill.EnumState = deliveryBill.EnumState.Substring(0, 4) + "01" + deliveryBill.EnumState.Substring(6);
            VelleRix.ID.Client.DeliveryBill clientBill = new DeliveryBill();
            clientBill.BillID = deliveryBill.BillID;
            clientBill.Created = deliveryBill.Created;
            clientBill.EnumState = deliveryBill.EnumState;
            clientBill.FromChannelID = deliveryBill.FromChannelID;
            clientBill.FromChannelName = deliveryBill.FromChannelName;
            clientBill.FromSiteID = deliveryBill.FromSiteID;
            clientBill.FromSiteName = deliveryBill.FromSiteName;
            clientBill.FromSiteUrl = deliveryBill.FromSiteUrl;
            clientBill.ID = deliveryBill.ID;
            clientBill.Overdue = deliveryBill.Overdue;
            clientBill.Title = deliveryBill.Title;
            clientBill.ToChannelID = deliveryBill.ToChannelID;
            clientBill.ToChannelName = deliveryBill.ToChannelName;
            clientBill.ToSiteID = deliveryBill.ToSiteID;
            clientBill.ToSiteName = deliveryBill.ToSiteName;
            clientBill.ToSiteUrl = deliveryBill.ToSiteUrl;
            clientBill.Updated = deliveryBill.Updated;

            bool isExists = false;
            Criteria criteria1 = new Criteria(CriteriaType.Equal, "ID", clientBill.ID);
            isExists = Assistant.Count<VelleRix.ID.Client.DeliveryBill>(criteria1) > 0;


            if (isExists)
            {
                Assistant.Update(ic, clientBill, null, null);
            }
            else
            {
                //Insert
                Assistant.Insert(ic, clientBill, null);
            }           

            // Returns the row ID, not BillID; DataDownload passes it to
            // UpdateDownloadedStateAsync.
            return deliveryBill.ID;           
        }

        /// <summary>
        /// Parameterless void signature matching ShareDataSubscribe, so DataDownload can run it
        /// through BeginInvoke.
        /// </summary>
        private delegate void DelegateForAsync();
    }
}
