/*
 * Forwards data-sharing requests to a remote SOAP web service and returns its answers unchanged.
 * These requests cover the data path, group tags, sharing and receiving site partnerships, and
 * channel partnerships. Each public method gets a fresh proxy from GetIDService, whose URL comes
 * from the "ID.Url" system parameter, and makes a single call on it. Most methods catch SOAP
 * faults and rethrow them as a plain Exception carrying the text from SoapExceptionInfo. The
 * HelperFactory and ChannelHelper properties read from the current HTTP application state, so they
 * only work while a web request is active.
 */
using System;
using VelleRix.Utils;
using VelleRix.WebServices.ID;

namespace VelleRix.CD.DataSharing{
    [Serializable]
    [HelperAttribute("VelleRix.DataSharing.IDHelper")]
    public class IDHelper:BaseHelper{
        /// <summary>
        /// Builds a new proxy on every call and caches nothing, so each request goes to whatever
        /// URL the "ID.Url" system parameter holds at that moment.
        /// </summary>
        private IDWebService GetIDService(){
            IDWebService idService =new IDWebService();
            idService.Url=GetSystemParameter("ID.Url");
            return idService;
        }
        /// <summary>
        /// Has no try block, so a SOAP fault from this call reaches the caller as a SoapException
        /// and is not wrapped like in the other calls.
        /// </summary>
        public string GetIDDataPath()
        {
            return GetIDService().GetIDDataPath();
        }
        public string GetGroupTags(){
            try{
                return GetIDService().GetGroupTags();
            }
            catch(System.Web.Services.Protocols.SoapException se){
                // The message of the new Exception is the text built by SoapExceptionInfo from the
                // fault, so callers can handle failures without referencing web-service protocol
                // types.
                throw new System.Exception(VelleRix.Helper.SoapExceptionInfo(se));
            }
            catch(System.Exception e){
                throw e;
            }
        }
        /// <summary>
        /// objEnum is passed through untouched, and the service decides how it is read.
        /// </summary>
        public SitePartnership[] GetSharingSites(string siteID,Object objEnum){
            try{
                return GetIDService().GetSharingSites(siteID,objEnum);
            }
            catch(System.Web.Services.Protocols.SoapException se){
                throw new System.Exception(VelleRix.Helper.SoapExceptionInfo(se));
            }
            catch(System.Exception e){
                throw e;
            }
        }
        public SitePartnership[] GetReceivingSites(string siteID,Object objEnum){
            try{
                return GetIDService().GetReceivingSites(siteID,objEnum);
            }
            catch(System.Web.Services.Protocols.SoapException se){
                throw new System.Exception(VelleRix.Helper.SoapExceptionInfo(se));
            }
            catch(System.Exception e){
                throw e;
            }
        }
        /// <summary>
        /// Returns the service's integer result as is, with no check or translation here.
        /// </summary>
        public int DelSharingSites(string siteID, string[] content){
            try{
                return GetIDService().DelSharingSites(siteID,content);
            }
            catch(System.Web.Services.Protocols.SoapException se){
                throw new System.Exception(VelleRix.Helper.SoapExceptionInfo(se));
            }
            catch(System.Exception e){
                throw e;
            }
        }
        public int AddSharingSites(string siteID,string siteName,string[] content,Object objEnum){
            try{
                return GetIDService().AddSharingSites(siteID,siteName,content,objEnum);
            }
            catch(System.Web.Services.Protocols.SoapException se){
                throw new System.Exception(VelleRix.Helper.SoapExceptionInfo(se));
            }
            catch(System.Exception e){
                throw e;
            }
        }
        public int DelReceivingSites(string siteID, string[] content){
            try{
                return GetIDService().DelReceivingSites(siteID,content);
            }
            catch(System.Web.Services.Protocols.SoapException se){
                throw new System.Exception(VelleRix.Helper.SoapExceptionInfo(se));
            }
            catch(System.Exception e){
                throw e;
            }
        }
        /// <summary>
        /// Catches only Exception, unlike its siblings, so a SOAP fault here reaches the caller as
        /// a SoapException rather than a wrapped plain Exception.
        /// </summary>
        public int AddReceivingSites(string siteID,string siteName,string[] content){
            try{
                return GetIDService().AddReceivingSites(siteID,siteName,content);
            }
            catch(System.Exception e){
                throw e;
            }
        }
        public ChannelPartnership[] GetChannelPartnerships(string fromSiteID,string fromChannelID,Object objEnum){
            try{
                return GetIDService().GetChannelPartnerships(fromSiteID,fromChannelID,objEnum);
            }
            catch(System.Web.Services.Protocols.SoapException se){
                throw new System.Exception(VelleRix.Helper.SoapExceptionInfo(se));
            }
            catch(System.Exception e){
                throw e;
            }
        }
        public SitePartnership GetSitePartnership(string fromSiteID,string toSiteID,Object objEnum){
            try{
                return GetIDService().GetSitePartnership(fromSiteID,toSiteID,objEnum);
            }
            catch(System.Web.Services.Protocols.SoapException se){
                throw new System.Exception(VelleRix.Helper.SoapExceptionInfo(se));
            }
            catch(System.Exception e){
                throw e;
            }
        }
        /// <summary>
        /// ids and names go to the service as two separate arrays, and the service decides how they
        /// pair up. Here the enum-like argument is a string, while the other methods take an
        /// Object.
        /// </summary>
        public int UpdateChannelPartnerships(string fromSiteID,string fromChannelID,string fromChannelName,string[] ids,string[] names,string strEnum){
            try{
                return GetIDService().UpdateChannelPartnerships(fromSiteID,fromChannelID,fromChannelName,ids,names,strEnum);
            }
            catch(System.Web.Services.Protocols.SoapException se){
                throw new System.Exception(VelleRix.Helper.SoapExceptionInfo(se));
            }
            catch(System.Exception e){
                throw e;
            }
        }
        #region Helpers
        /// <summary>
        /// Looks up the shared factory in HttpContext.Current.Application under
        /// HelperFactory.ApplicationID. With no current request, HttpContext.Current is null and
        /// this access throws.
        /// </summary>
        protected HelperFactory HelperFactory{
            get{
                return (HelperFactory)System.Web.HttpContext.Current.Application[HelperFactory.ApplicationID];
            }
        }
        /// <summary>
        /// Resolved through the factory on every access, so it has the same need for an active
        /// request context.
        /// </summary>
        protected ChannelHelper ChannelHelper{
            get{
                return HelperFactory.GetHelper<ChannelHelper>();
            }
        }
        #endregion
    }
}
