namespace VelleRix.WebServices.Properties {
    using System.Configuration;
    
    /// <summary>
    /// The proxy's settings, read from the application's configuration file (web.config or the
    /// program's .config), in appSettings under the setting's name. Mono's ASP.NET cannot read an
    /// applicationSettings section once System.Web is loaded, so appSettings holds them.
    /// </summary>
    internal sealed partial class Settings {
        
        private static Settings defaultInstance = new Settings();
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        public string VelleRix_WD_Proxy_WD_WDWebService {
            get {
                return ConfigurationManager.AppSettings["VelleRix_WD_Proxy_WD_WDWebService"] ?? "http://localhost/WD/WDWebService.asmx";
            }
        }
    }
}
