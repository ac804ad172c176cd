using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VelleRix.WebServices.WD {
    public partial class WDWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Each event here reports the end of the asynchronous call with the same name and carries
        /// that call's outcome to its handlers. An event with no handler attached is null, so code
        /// that raises it must check for null first. A call whose event has no handler still runs,
        /// but nothing hears its result or its error.
        /// </summary>
        public event IsExistWebSiteCompletedEventHandler IsExistWebSiteCompleted;
        
        /// <summary>
        /// Handlers attached to these events stay attached for the life of this client instance. If
        /// a handler is added before every call and never removed, one completion runs it once for
        /// each time it was added. Remove it after use, or use a new client for each call.
        /// </summary>
        public event UpdateWebSiteCompletedEventHandler UpdateWebSiteCompleted;
        
        public event UpdateSiteServiceCompletedEventHandler UpdateSiteServiceCompleted;
        
        /// <summary>
        /// This event and UpdateWebSiteCompleted are separate events. A handler on one never hears
        /// completions of the other. The same holds for the Ex pair below.
        /// </summary>
        public event SyncUpdateWebsiteCompletedEventHandler SyncUpdateWebsiteCompleted;
        
        public event UpdateWebSiteExCompletedEventHandler UpdateWebSiteExCompleted;
        
        public event SyncUpdateWebsiteExCompletedEventHandler SyncUpdateWebsiteExCompleted;
        
        public event GetTrialInfoCompletedEventHandler GetTrialInfoCompleted;
        
        public event GetTrialSimpleInfoCompletedEventHandler GetTrialSimpleInfoCompleted;
        
        public event GetTrialInfoIDCompletedEventHandler GetTrialInfoIDCompleted;
        
        public event DeleteTrialInfoCompletedEventHandler DeleteTrialInfoCompleted;
        
        public event UpdateTrialInfoCompletedEventHandler UpdateTrialInfoCompleted;
        
        public event RegistTrialInfoCompletedEventHandler RegistTrialInfoCompleted;
        
        public event TransferCompletedEventHandler TransferCompleted;
        
        public event ImpartCompletedEventHandler ImpartCompleted;
        
        public event UnistallComponentCompletedEventHandler UnistallComponentCompleted;
        
        public event QueryDataCompletedEventHandler QueryDataCompleted;
        
        public event RefreshWebSiteCompletedEventHandler RefreshWebSiteCompleted;
        
        public event StartSiteCompletedEventHandler StartSiteCompleted;
        
        public event StopSiteCompletedEventHandler StopSiteCompleted;
        
        public event CompanyTypeCompletedEventHandler CompanyTypeCompleted;
        
        public event PingSMServiceCompletedEventHandler PingSMServiceCompleted;
        
        public event ListTryingWebSitesCompletedEventHandler ListTryingWebSitesCompleted;
        
        public event DeleteWebSiteAndCompanyCompletedEventHandler DeleteWebSiteAndCompanyCompleted;
        
        public event UpdateWebSitingCompletedEventHandler UpdateWebSitingCompleted;
        
        public event UpdateWebSitedCompletedEventHandler UpdateWebSitedCompleted;
        
        /// <summary>
        /// Several handlers may share one event. They run in the order they were added, and an
        /// exception thrown by one stops the handlers after it.
        /// </summary>
        public event GetWebSiteServiceTitleAndIDCompletedEventHandler GetWebSiteServiceTitleAndIDCompleted;
        
        public event GetAllWebSitesCompletedEventHandler GetAllWebSitesCompleted;
        
        public event UpdateWebSiteStateCompletedEventHandler UpdateWebSiteStateCompleted;
        
        public event GetWebSiteByStateCompletedEventHandler GetWebSiteByStateCompleted;
        
        public event GetSomeWebSiteCompletedEventHandler GetSomeWebSiteCompleted;
        
        public event WebSiteCountCompletedEventHandler WebSiteCountCompleted;
        
        public event GetSortWebSiteCompletedEventHandler GetSortWebSiteCompleted;
        
        public event DeleteSelectWebSiteCompletedEventHandler DeleteSelectWebSiteCompleted;
        
        public event GetInterTrustingOrgCompletedEventHandler GetInterTrustingOrgCompleted;
        
        public event ExistnterTrustingOrgCompletedEventHandler ExistnterTrustingOrgCompleted;
        
        public event GetAllInterTrustingOrgCompletedEventHandler GetAllInterTrustingOrgCompleted;
        
        public event AddInterTrustingCompletedEventHandler AddInterTrustingCompleted;
        
        public event UpdateInterTrustingCompletedEventHandler UpdateInterTrustingCompleted;
        
        public event GetSiteCountByInterTrustingCompletedEventHandler GetSiteCountByInterTrustingCompleted;
        
        public event GetInterTrustingOrgAndSiteCompletedEventHandler GetInterTrustingOrgAndSiteCompleted;
        
        public event DelInterTrustingCompletedEventHandler DelInterTrustingCompleted;
        
        public event GetWebSiteByInterTrustingCompletedEventHandler GetWebSiteByInterTrustingCompleted;
        
        public event GetWebSiteByInterTrustingOrgCompletedEventHandler GetWebSiteByInterTrustingOrgCompleted;
        
        public event AddInterTrustingOrgCompletedEventHandler AddInterTrustingOrgCompleted;
        
        public event AddSelectInterTrustingOrgCompletedEventHandler AddSelectInterTrustingOrgCompleted;
        
        public event DelInterTrustingOrgCompletedEventHandler DelInterTrustingOrgCompleted;
        
        public event DelSelectInterTrustingOrgCompletedEventHandler DelSelectInterTrustingOrgCompleted;
        
        public event GetAllSpecialRoleCompletedEventHandler GetAllSpecialRoleCompleted;
        
        public event GetSpecialRoleCompletedEventHandler GetSpecialRoleCompleted;
        
        public event AddSpecialRoleCompletedEventHandler AddSpecialRoleCompleted;
        
        public event UpdateSpecialRoleCompletedEventHandler UpdateSpecialRoleCompleted;
        
        public event DelSpecialRoleCompletedEventHandler DelSpecialRoleCompleted;
        
        public event GetSpecialRoleInfusedCompletedEventHandler GetSpecialRoleInfusedCompleted;
        
        public event GetWebSiteByRoleIDCompletedEventHandler GetWebSiteByRoleIDCompleted;
        
        public event RoleInfuseCompletedEventHandler RoleInfuseCompleted;
        
        public event GetApiCompletedEventHandler GetApiCompleted;
        
        public event DelSpecialRoleInfusedCompletedEventHandler DelSpecialRoleInfusedCompleted;
        
        public event DelSpecialRoleInfusedBySiteIdCompletedEventHandler DelSpecialRoleInfusedBySiteIdCompleted;
        
        public event GetSpecialRolesCompletedEventHandler GetSpecialRolesCompleted;
        
        public event GetUsersAllianceCompletedEventHandler GetUsersAllianceCompleted;
        
        public event InsertUsersAllianceCompletedEventHandler InsertUsersAllianceCompleted;
        
        public event GetSuperAdminCompletedEventHandler GetSuperAdminCompleted;
        
        public event InsertSuperAdminCompletedEventHandler InsertSuperAdminCompleted;
        
        public event DelSuperAdminCompletedEventHandler DelSuperAdminCompleted;
        
        public event GetUsersAllianceIDCompletedEventHandler GetUsersAllianceIDCompleted;
        
        public event DelUsersAllianceCompletedEventHandler DelUsersAllianceCompleted;
        
        public event UpdateWDSystemParameterCompletedEventHandler UpdateWDSystemParameterCompleted;
        
        public event GetWDSystemParameterByKeyCompletedEventHandler GetWDSystemParameterByKeyCompleted;
        
        public event GetWDSystemParameterCompletedEventHandler GetWDSystemParameterCompleted;
        
        public event ExistnterRoleCompletedEventHandler ExistnterRoleCompleted;
        
        public event UpdateSystemParameterCompletedEventHandler UpdateSystemParameterCompleted;
        
        public event GetAllSiteSuperAdminCompletedEventHandler GetAllSiteSuperAdminCompleted;
        
        /// <summary>
        /// To add an operation, declare its event in this list with the same name and handler-type
        /// pattern as the others, so that callers can find it by that name.
        /// </summary>
        public event InsertSiteCreationVerifyCompletedEventHandler InsertSiteCreationVerifyCompleted;
    }
}
