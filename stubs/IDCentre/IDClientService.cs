// Stands in for the ID centre's SOAP client of a site's IDClientWebService (the site's
// IDClientWebService.asmx at its root URL), with the two calls the centre makes after an upload.
using System.Web.Services;
using System.Web.Services.Protocols;

namespace IDCentre
{
	[WebServiceBinding(Name = "IDClientWebServiceSoap", Namespace = "http://ws.example/")]
	public class IDClientService : SoapHttpClientProtocol
	{
		/// <summary>The client of the site whose root URL is siteUrl.</summary>
		public IDClientService(string siteUrl)
		{
			Url = siteUrl.TrimEnd('/') + "/IDClientWebService.asmx";
		}

		[SoapDocumentMethod("http://ws.example/NoticeClientOfSuccess")]
		public void NoticeClientOfSuccess(string[] billIDs, string[] dataIDs)
		{
			Invoke("NoticeClientOfSuccess", new object[] { billIDs, dataIDs });
		}

		[SoapDocumentMethod("http://ws.example/DataDownload")]
		public void DataDownload(byte[] billBytes, byte[] dataBytes)
		{
			Invoke("DataDownload", new object[] { billBytes, dataBytes });
		}
	}
}
