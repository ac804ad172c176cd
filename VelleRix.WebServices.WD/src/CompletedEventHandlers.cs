/*
 * Declares the completion delegates of the WD service's asynchronous calls, one per operation,
 * each taking the sender and a System.ComponentModel.AsyncCompletedEventArgs. That argument type
 * exposes only Error, Cancelled and UserState, so a handler bound through these delegates learns
 * whether the call failed or was cancelled but receives no returned value. All of them share one
 * signature, so a single method can handle any of them. Yet each is its own type: an instance of
 * one cannot be assigned where another is expected without making a new delegate from the same
 * method.
 */
namespace VelleRix.WebServices.WD {
    
    /// <summary>
    /// e.Error and e.Cancelled are separate flags, so treating a null Error as success also needs a
    /// Cancelled check.
    /// </summary>
    public delegate void PingCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// From a handler, read e.Error directly: RaiseExceptionIfNecessary, which would rethrow it, is
    /// protected on AsyncCompletedEventArgs.
    /// </summary>
    public delegate void GetServerTimeCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// A lambda such as (s, e) =&gt; … converts to this type, as it does to any other here.
    /// </summary>
    public delegate void LoginCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Kept apart from the UpdateTrialInfo delegate below: the two events take different types even
    /// though their handlers look the same.
    /// </summary>
    public delegate void UpdateTrialInfoWithTransCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Paired with the RegistTrialInfo delegate below in the same way: separate types, identical
    /// shape.
    /// </summary>
    public delegate void RegistTrialInfoWithTransCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetCompanyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// When several GetCompanies calls overlap, e.UserState, the state object given to each call,
    /// is what tells them apart.
    /// </summary>
    public delegate void GetCompaniesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Because AsyncCompletedEventArgs derives from EventArgs, a method taking (object, EventArgs)
    /// also converts to this type by parameter variance.
    /// </summary>
    public delegate void RegisterCompanyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DeleteCompanyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Delegates are immutable: += on an event of this type builds a new combined delegate and
    /// leaves the old one unchanged.
    /// </summary>
    public delegate void UpdateCompanyFullNameCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateCompanyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Removing a handler with -= needs a delegate with the same target and method; a separately
    /// written lambda with the same text is not found.
    /// </summary>
    public delegate void GetCompanyExtCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetCompanyExtIDCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// A combined instance calls its handlers in the order they were added, and an exception in one
    /// skips the rest.
    /// </summary>
    public delegate void RegisterCompanyExtCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DeleteCompanyExtCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateCompanyExtCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetAllWebSiteServicesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Method groups convert to any of these types, so attaching a handler meant for
    /// GetWebSiteService to the GetWebSiteServices event still compiles.
    /// </summary>
    public delegate void GetWebSiteServicesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWebSiteServiceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// sender is typed object, so a handler that needs the object that raised the event must cast
    /// it.
    /// </summary>
    public delegate void GetServiceIDCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void RegisterWebSiteServiceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateWebSiteServiceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Declared at namespace level, so code outside VelleRix.WebServices.WD needs the full name or
    /// a using directive.
    /// </summary>
    public delegate void DeleteWebSiteServiceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void CreateWebSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWebSiteIDCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DeleteWebSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWebSiteComponentsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DownloadComponentCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void InstallComponentCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void ExportCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void ImportCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWebSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// EventHandler&lt;AsyncCompletedEventArgs&gt; has the same shape but is yet another type, so
    /// it cannot stand in for this one.
    /// </summary>
    public delegate void ListWebSitesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void ListWebSitesCountCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void IsExistWebSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateWebSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateSiteServiceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// This name and SyncUpdateWebsiteEx below write Website with a lower-case s, unlike
    /// UpdateWebSite above; C# names are case-sensitive, so the exact casing must be used.
    /// </summary>
    public delegate void SyncUpdateWebsiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateWebSiteExCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void SyncUpdateWebsiteExCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetTrialInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// GetTrialSimpleInfo and GetTrialInfo complete through different types, even though both hand
    /// the handler the same argument class.
    /// </summary>
    public delegate void GetTrialSimpleInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetTrialInfoIDCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DeleteTrialInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateTrialInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void RegistTrialInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void TransferCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void ImpartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UnistallComponentCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Handlers run synchronously when the delegate is invoked, so lengthy work in one delays the
    /// others attached after it.
    /// </summary>
    public delegate void QueryDataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void RefreshWebSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void StartSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// StartSite and StopSite have separate types, so different handlers can follow each, or one
    /// method can be attached to both.
    /// </summary>
    public delegate void StopSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void CompanyTypeCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Distinct from Ping's delegate at the top, although the signatures match.
    /// </summary>
    public delegate void PingSMServiceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void ListTryingWebSitesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Separate from the DeleteWebSite and DeleteCompany types above, so each of the three events
    /// takes its own delegate even when one method serves them all.
    /// </summary>
    public delegate void DeleteWebSiteAndCompanyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateWebSitingCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// UpdateWebSiting and UpdateWebSited differ only in their endings; each is its own type, and
    /// attaching to the wrong event still compiles.
    /// </summary>
    public delegate void UpdateWebSitedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWebSiteServiceTitleAndIDCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetAllWebSitesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateWebSiteStateCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWebSiteByStateCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetSomeWebSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void WebSiteCountCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetSortWebSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Every delegate type derives directly from MulticastDelegate, so there is no shared base type
    /// here through which all of these events could be subscribed at once.
    /// </summary>
    public delegate void DeleteSelectWebSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetInterTrustingOrgCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void ExistnterTrustingOrgCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetAllInterTrustingOrgCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void AddInterTrustingCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateInterTrustingCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetSiteCountByInterTrustingCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetInterTrustingOrgAndSiteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// AddInterTrusting, UpdateInterTrusting and DelInterTrusting each have their own type, so a
    /// handler that must see all three is attached three times.
    /// </summary>
    public delegate void DelInterTrustingCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWebSiteByInterTrustingCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWebSiteByInterTrustingOrgCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void AddInterTrustingOrgCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void AddSelectInterTrustingOrgCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DelInterTrustingOrgCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DelSelectInterTrustingOrgCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetAllSpecialRoleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetSpecialRoleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void AddSpecialRoleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateSpecialRoleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Invoking a null field of this type throws NullReferenceException; the raise pattern in
    /// IDWebService tests for null before invoking.
    /// </summary>
    public delegate void DelSpecialRoleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetSpecialRoleInfusedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWebSiteByRoleIDCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void RoleInfuseCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetApiCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DelSpecialRoleInfusedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Id here has a lower-case d, unlike the ID in GetCompanyExtID and GetServiceID, and
    /// references must match that casing exactly.
    /// </summary>
    public delegate void DelSpecialRoleInfusedBySiteIdCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetSpecialRolesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetUsersAllianceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void InsertUsersAllianceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetSuperAdminCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void InsertSuperAdminCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DelSuperAdminCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetUsersAllianceIDCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void DelUsersAllianceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdateWDSystemParameterCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWDSystemParameterByKeyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetWDSystemParameterCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void ExistnterRoleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// UpdateSystemParameter and UpdateWDSystemParameter above are separate types, each tied to its
    /// own event.
    /// </summary>
    public delegate void UpdateSystemParameterCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetAllSiteSuperAdminCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void InsertSiteCreationVerifyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void GetMySiteVerifyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void TemplateImportCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// TemplateImport and ChannelImport complete through separate types, like Import above, though
    /// a single method can handle all three.
    /// </summary>
    public delegate void ChannelImportCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
}
