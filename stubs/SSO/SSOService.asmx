<%@ WebService Language="C#" Class="SSO.Server.SSOService" %>
// Stands in for the single-sign-on server that SSO.Proxy.SSO.SSOService calls (the site's SsoUrl points at this
// page): it signs a site in with the user and password in App_Data/SSO.xml under its web root and answers which
// account on another site shares a passport with an account (example: stubs/SSO/SSO.xml). It keeps no session.
using System.IO;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

namespace SSO.Server
{
	public class PassportAlliance
	{
		public string AccountID { get; set; }
	}

	[WebService(Namespace = "http://tempuri.org/")]
	public class SSOService : WebService
	{
		static XmlDocument Data
		{
			get
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "SSO.xml"));
				return doc;
			}
		}

		/// <summary>Refuses a user and password that the data file does not list.</summary>
		[WebMethod]
		public void CreateConnection(string servername, string username, string password, string domain)
		{
			foreach (XmlElement user in Data.SelectNodes("/SSO/User"))
				if (user.GetAttribute("Name") == username && user.GetAttribute("Password") == password)
					return;
			throw new SoapException("Wrong user or password.", SoapException.ClientFaultCode);
		}

		[WebMethod]
		public void SSOLoginTest()
		{
		}

		[WebMethod]
		public void LocationCurWDEntry(string wdID)
		{
		}

		/// <summary>The account on toSiteID under the passport that holds accountID on fromSiteID, or null.</summary>
		[WebMethod]
		public PassportAlliance GetPassportAlliance(string fromSiteID, string accountID, string toSiteID)
		{
			foreach (XmlElement passport in Data.SelectNodes("/SSO/Passport"))
			{
				bool holds = false;
				string to = null;
				foreach (XmlElement a in passport.SelectNodes("Account"))
				{
					holds |= a.GetAttribute("SiteID") == fromSiteID && a.GetAttribute("AccountID") == accountID;
					if (a.GetAttribute("SiteID") == toSiteID)
						to = a.GetAttribute("AccountID");
				}
				if (holds && to != null)
					return new PassportAlliance { AccountID = to };
			}
			return null;
		}
	}
}
