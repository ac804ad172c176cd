/*
 * Exposes as SOAP web methods the single sign-on account and role operations, remote channel
 * lookups and data-sync callbacks. Each one is forwarded to a helper taken from the application's
 * HelperFactory. Every method logs a failure to the event log under its own action name before
 * throwing again. The sign-on methods rethrow the caught exception, while the channel and sync
 * methods throw whatever Helper.RaiseException builds.
 */
using System; 
using System.Diagnostics;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using VelleRix;
using VelleRix.Utils;
using VelleRix.CD;
using VelleRix.CD.DataSharing;

namespace VelleRix.CD.Web
{
    [WebService(Namespace = "http://ws.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class IDClientWebService : System.Web.Services.WebService
    {
        private HelperFactory HelperFactory
        {
            // The factory is read from application state on every access, and each helper property
            // calls it again. If nothing is stored under HelperFactory.ApplicationID, the cast
            // gives null and every helper property throws NullReferenceException.
            get { return (HelperFactory)HttpContext.Current.Application[HelperFactory.ApplicationID]; }
        }

        private SSOHelper SSOHelper
        {
            get { return this.HelperFactory.GetHelper<SSOHelper>(); }
        }

        #region 用户认证部分

        [WebMethod]
        public string Ping()
        {
            // Each method sets its own action name so that event log entries show which web method
            // failed.
            const string logAction = "CDWeb_IDClientWebService_Ping";
            try
            {
                return "Pong";
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error);
                throw ex;
            }
        }

        [WebMethod]
        public string InsertRoleAndAccount(string title, 
            string specialRoleID, string groupPassportID)
        { 
            const string logAction = "CDWeb_IDClientWebService_InsertRoleAndAccount";
            try
            {
                return this.SSOHelper.InsertRoleAndAccount(title,specialRoleID, groupPassportID);
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error);
                throw ex;
            }
        }

        [WebMethod]
        public void DelRoleAndAccount(string[] specialRoleID)
        {
            const string logAction = "CDWeb_IDClientWebService_DelRoleAndAccount";
            try
            {
                this.SSOHelper.DelRoleAndAccount(specialRoleID);
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error);
                throw ex;
            }
        }

        [WebMethod]
        public UsersAlliance InsertAlliance(string id, string passportID, string accountID, 
            string password)
        {
            const string logAction = "CDWeb_IDClientWebService_InsertAlliance";
            try
            {
                return this.SSOHelper.InsertAlliance(id, 
                    passportID, accountID, password); 
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error);
                throw ex;
            }
        }

        [WebMethod]
        public bool DelInsertAlliance(string id)
        {
            const string logAction = "CDWeb_IDClientWebService_DelInsertAlliance";
            try
            {
                return this.SSOHelper.DelInsertAlliance(id);
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error);
                throw ex;
            }
        }

        [WebMethod]
        [XmlInclude(typeof(Account))]
        [XmlInclude(typeof(Permission))]
        [XmlInclude(typeof(AccountRole))]
        [XmlInclude(typeof(Authority))]
        public int TransferRoleDataToMe(RoleData roleData)
        {
            const string logAction = "CDWeb_IDClientWebService_TransferRoleDataToMe";
            try
            {
                return this.SSOHelper.TransferRoleDataToMe(roleData);
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error);
                throw ex;
            }
        }

        [WebMethod]
        public int TransferAccountDataToMe(AccountData accountData)
        {
            const string logAction = "CDWeb_IDClientWebService_TransferAccountDataToMe";
            try
            {
                return this.SSOHelper.TransferAccountDataToMe(accountData);
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error);
                throw ex;
            }
        }
        #endregion

        private ChannelHelper ChannelHelper
        {
            get { return this.HelperFactory.GetHelper<ChannelHelper>(); }
        }

        /// <summary>
        /// 获取远程栏目节点层级 
        /// </summary>
        [WebMethod]
        public string[] GetRemoteChannelNodeLevel(string parentID)
        {
            const string logAction = "CDWeb_IDClientWebService_GetRemoteChannelNodeLevel";
            try
            {
                List<string> list = null;
                // A null list from the helper is returned as null rather than as an empty array.
                list = ChannelHelper.GetNodeLevels(parentID);
                if (list != null)
                {
                    return list.ToArray();
                }
                return null;
            }
            catch (System.Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error);
                // The empty third argument and FaultCode.System are the same for every method in
                // this group. Only the method name and the original message and source vary.
                throw Helper.RaiseException("GetRemoteChannelNodeLevel", ex.Message, "", ex.Source, Helper.FaultCode.System);
            }
        }

        [WebMethod]
        public RemoteChannel[] GetRemoteChannels(string parentID)
        {
            const string logAction = "CDWeb_IDClientWebService_GetRemoteChannels";
            try
            {
                // The helper's array is returned as it is, so null or empty results pass through
                // unchanged.
                return ChannelHelper.GetRemoteSubChannelList(parentID);
            }
            catch (System.Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error);
                throw Helper.RaiseException("GetRemoteChannels", ex.Message, "", ex.Source, Helper.FaultCode.System);
            }
        }

        #region 数据同步部分
        [WebMethod]
        public void NoticeClientOfSuccess(string[] billIDs, string[] dataIDs)
        {
            const string logAction = "CDWeb_IDClientWebService_NoticeClientOfSuccess";
            try
            {
                // Both ID arrays are handed over exactly as received.
                DataSynchHelper.UpdateUploadedState(billIDs, dataIDs);
            }
            catch (System.Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error); 
                throw Helper.RaiseException("NoticeClientOfSuccess", ex.Message, "", ex.Source, Helper.FaultCode.System);
            }
        }

        [WebMethod]
        public void DataDownload(byte[] billBytes, byte[] dataBytes)
        {
            const string logAction = "CDWeb_IDClientWebService_DataDownload";
            try
            {
                // Both byte arrays arrive base64-encoded in the SOAP message and reach
                // DataSynchHelper already decoded.
                DataSynchHelper.DataDownload(billBytes, dataBytes);
            }
            catch (System.Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error); 
                throw Helper.RaiseException("DataDownload", ex.Message, "", ex.Source, Helper.FaultCode.System);
            } 
        }

        private DataSynchHelper DataSynchHelper
        {
            get { return this.HelperFactory.GetHelper<DataSynchHelper>(); }
        }
        #endregion

        /// <summary>
        /// 获取栏目路径
        /// </summary>
        [WebMethod]
        public string GetChannelPath(string channelID)
        {
            const string logAction = "CDWeb_IDClientWebService_GetChannelPath";
            try
            {
                // Returns the helper's path string for the channel unchanged.
                return ChannelHelper.GetFullPath(channelID);
            }
            catch (System.Exception ex)
            {
                EventLogHelper.WriteToLog(logAction, ex, EventLogEntryType.Error); 
                throw Helper.RaiseException("GetChannelPath", ex.Message, "", ex.Source, Helper.FaultCode.System);
            }
        }
    }
}
