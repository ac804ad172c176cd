// Stands in for the generated SOAP client proxy of the SSO (single sign-on) server,
// SSO.Proxy.SSO.SSOService, which is not available. It is a plain SOAP 1.1 client in the form
// wsdl.exe writes, with the methods the site calls; the server's stand-in is SSOService.asmx beside it.
using System.Web.Services;
using System.Web.Services.Protocols;

namespace SSO.Proxy.SSO
{
	[WebServiceBinding(Name = "SSOServiceSoap", Namespace = "http://tempuri.org/")]
	public class SSOService : SoapHttpClientProtocol
	{
		/// <summary>Signs this site in on the SSO server; the server refuses wrong credentials.</summary>
		[SoapDocumentMethod("http://tempuri.org/CreateConnection")]
		public void CreateConnection(string servername, string username, string password, string domain)
		{
			Invoke("CreateConnection", new object[] { servername, username, password, domain });
		}

		/// <summary>Tests the sign-in.</summary>
		[SoapDocumentMethod("http://tempuri.org/SSOLoginTest")]
		public void SSOLoginTest()
		{
			Invoke("SSOLoginTest", new object[0]);
		}

		/// <summary>Selects the WD entry (this site's place in the sign-on network) for the session.</summary>
		[SoapDocumentMethod("http://tempuri.org/LocationCurWDEntry")]
		public void LocationCurWDEntry(string wdID)
		{
			Invoke("LocationCurWDEntry", new object[] { wdID });
		}

		/// <summary>The account on site toSiteID bound to the same passport as accountID on fromSiteID, or null.</summary>
		[SoapDocumentMethod("http://tempuri.org/GetPassportAlliance")]
		public PassportAlliance GetPassportAlliance(string fromSiteID, string accountID, string toSiteID)
		{
			return (PassportAlliance)Invoke("GetPassportAlliance", new object[] { fromSiteID, accountID, toSiteID })[0];
		}
	}
}
