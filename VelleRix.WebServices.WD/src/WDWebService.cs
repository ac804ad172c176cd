namespace VelleRix.WebServices.WD {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WDWebServiceSoap", Namespace="http://VelleRix.com/")]
    public partial class WDWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback PingOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetServerTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback LoginOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateTrialInfoWithTransOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegistTrialInfoWithTransOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCompanyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCompaniesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegisterCompanyOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteCompanyOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateCompanyFullNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateCompanyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCompanyExtOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCompanyExtIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegisterCompanyExtOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteCompanyExtOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateCompanyExtOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllWebSiteServicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteServicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetServiceIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegisterWebSiteServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWebSiteServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteWebSiteServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateWebSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteWebSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteComponentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadComponentOperationCompleted;
        
        private System.Threading.SendOrPostCallback InstallComponentOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExportOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImportOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListWebSitesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListWebSitesCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsExistWebSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWebSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateSiteServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback SyncUpdateWebsiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWebSiteExOperationCompleted;
        
        private System.Threading.SendOrPostCallback SyncUpdateWebsiteExOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTrialInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTrialSimpleInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTrialInfoIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteTrialInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateTrialInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegistTrialInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback TransferOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImpartOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnistallComponentOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback RefreshWebSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback StartSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback StopSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback CompanyTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback PingSMServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListTryingWebSitesOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteWebSiteAndCompanyOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWebSitingOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWebSitedOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteServiceTitleAndIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllWebSitesOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWebSiteStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteByStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSomeWebSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback WebSiteCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSortWebSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteSelectWebSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInterTrustingOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExistnterTrustingOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllInterTrustingOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddInterTrustingOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateInterTrustingOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSiteCountByInterTrustingOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInterTrustingOrgAndSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback DelInterTrustingOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteByInterTrustingOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteByInterTrustingOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddInterTrustingOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddSelectInterTrustingOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback DelInterTrustingOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback DelSelectInterTrustingOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllSpecialRoleOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSpecialRoleOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddSpecialRoleOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateSpecialRoleOperationCompleted;
        
        private System.Threading.SendOrPostCallback DelSpecialRoleOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSpecialRoleInfusedOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteByRoleIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback RoleInfuseOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApiOperationCompleted;
        
        private System.Threading.SendOrPostCallback DelSpecialRoleInfusedOperationCompleted;
        
        private System.Threading.SendOrPostCallback DelSpecialRoleInfusedBySiteIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSpecialRolesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUsersAllianceOperationCompleted;
        
        private System.Threading.SendOrPostCallback InsertUsersAllianceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSuperAdminOperationCompleted;
        
        private System.Threading.SendOrPostCallback InsertSuperAdminOperationCompleted;
        
        private System.Threading.SendOrPostCallback DelSuperAdminOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUsersAllianceIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback DelUsersAllianceOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWDSystemParameterOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWDSystemParameterByKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWDSystemParameterOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExistnterRoleOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateSystemParameterOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllSiteSuperAdminOperationCompleted;
        
        private System.Threading.SendOrPostCallback InsertSiteCreationVerifyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMySiteVerifyOperationCompleted;
        
        private System.Threading.SendOrPostCallback TemplateImportOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChannelImportOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        public WDWebService() {
            this.Url = global::VelleRix.WebServices.Properties.Settings.Default.VelleRix_WD_Proxy_WD_WDWebService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
        
        public event PingCompletedEventHandler PingCompleted;
        
        public event GetServerTimeCompletedEventHandler GetServerTimeCompleted;
        
        public event LoginCompletedEventHandler LoginCompleted;
        
        public event UpdateTrialInfoWithTransCompletedEventHandler UpdateTrialInfoWithTransCompleted;
        
        public event RegistTrialInfoWithTransCompletedEventHandler RegistTrialInfoWithTransCompleted;
        
        public event GetCompanyCompletedEventHandler GetCompanyCompleted;
        
        public event GetCompaniesCompletedEventHandler GetCompaniesCompleted;
        
        public event RegisterCompanyCompletedEventHandler RegisterCompanyCompleted;
        
        public event DeleteCompanyCompletedEventHandler DeleteCompanyCompleted;
        
        public event UpdateCompanyFullNameCompletedEventHandler UpdateCompanyFullNameCompleted;
        
        public event UpdateCompanyCompletedEventHandler UpdateCompanyCompleted;
        
        public event GetCompanyExtCompletedEventHandler GetCompanyExtCompleted;
        
        public event GetCompanyExtIDCompletedEventHandler GetCompanyExtIDCompleted;
        
        public event RegisterCompanyExtCompletedEventHandler RegisterCompanyExtCompleted;
        
        public event DeleteCompanyExtCompletedEventHandler DeleteCompanyExtCompleted;
        
        public event UpdateCompanyExtCompletedEventHandler UpdateCompanyExtCompleted;
        
        public event GetAllWebSiteServicesCompletedEventHandler GetAllWebSiteServicesCompleted;
        
        public event GetWebSiteServicesCompletedEventHandler GetWebSiteServicesCompleted;
        
        public event GetWebSiteServiceCompletedEventHandler GetWebSiteServiceCompleted;
        
        public event GetServiceIDCompletedEventHandler GetServiceIDCompleted;
        
        public event RegisterWebSiteServiceCompletedEventHandler RegisterWebSiteServiceCompleted;
        
        public event UpdateWebSiteServiceCompletedEventHandler UpdateWebSiteServiceCompleted;
        
        public event DeleteWebSiteServiceCompletedEventHandler DeleteWebSiteServiceCompleted;
        
        public event CreateWebSiteCompletedEventHandler CreateWebSiteCompleted;
        
        public event GetWebSiteIDCompletedEventHandler GetWebSiteIDCompleted;
        
        public event DeleteWebSiteCompletedEventHandler DeleteWebSiteCompleted;
        
        public event GetWebSiteComponentsCompletedEventHandler GetWebSiteComponentsCompleted;
        
        public event DownloadComponentCompletedEventHandler DownloadComponentCompleted;
        
        public event InstallComponentCompletedEventHandler InstallComponentCompleted;
        
        public event ExportCompletedEventHandler ExportCompleted;
        
        public event ImportCompletedEventHandler ImportCompleted;
        
        public event GetWebSiteCompletedEventHandler GetWebSiteCompleted;
        
        public event ListWebSitesCompletedEventHandler ListWebSitesCompleted;
        
        public event ListWebSitesCountCompletedEventHandler ListWebSitesCountCompleted;
        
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
        
        public event GetMySiteVerifyCompletedEventHandler GetMySiteVerifyCompleted;
        
        public event TemplateImportCompletedEventHandler TemplateImportCompleted;
        
        public event ChannelImportCompletedEventHandler ChannelImportCompleted;
    }
}
