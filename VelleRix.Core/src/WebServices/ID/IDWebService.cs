/*
 * Calls the ID centre over SOAP. Each synchronous method packs its arguments into an object array
 * in the order the operation declares them, passes it with the operation name to Invoke, and casts
 * element 0 of the reply to its declared type. The two asynchronous methods go through InvokeAsync
 * with a SendOrPostCallback kept in a field and made on first use. On completion that callback
 * turns InvokeCompletedEventArgs into AsyncCompletedEventArgs and raises the matching event, so
 * handlers see Error, Cancelled and UserState but no returned values.
 */
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VelleRix.WebServices.ID
{
	/// <summary>
	/// SOAP 1.1 client of the ID centre, in the form wsdl.exe writes, with the operations of the centre's
	/// contract (VelleRix.ID.IIDService) that the site calls. The centre must offer them under the
	/// namespace below. The objEnum arguments carry VelleRix.UserEnumLibrary.SitePartnership values.
	/// </summary>
	[WebServiceBinding(Name = "IDServiceSoap", Namespace = "http://tempuri.org/")]
	[XmlInclude(typeof(VelleRix.UserEnumLibrary.SitePartnership))]
	public class IDWebService : SoapHttpClientProtocol
	{
		/// <summary>
		/// Created by the first DataUploadAsync call and reused by every later one.
		/// </summary>
		private SendOrPostCallback DataUploadOperationCompleted;
		private SendOrPostCallback UpdateDownloadedStateOperationCompleted;

		public event DataUploadCompletedEventHandler DataUploadCompleted;
		public event UpdateDownloadedStateCompletedEventHandler UpdateDownloadedStateCompleted;

		[SoapDocumentMethod("http://tempuri.org/GetIDDataPath")]
		public string GetIDDataPath()
		{
			// An operation without parameters still sends an empty array; element 0 of the reply
			// is the string result.
			return (string)Invoke("GetIDDataPath", new object[0])[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetGroupTags")]
		public string GetGroupTags()
		{
			return (string)Invoke("GetGroupTags", new object[0])[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetSharingSites")]
		public SitePartnership[] GetSharingSites(string siteID, object objEnum)
		{
			// objEnum is typed object, so the serializer writes it with its runtime type; the
			// XmlInclude on the class makes VelleRix.UserEnumLibrary.SitePartnership known for
			// that.
			return (SitePartnership[])Invoke("GetSharingSites", new object[] { siteID, objEnum })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetReceivingSites")]
		public SitePartnership[] GetReceivingSites(string siteID, object objEnum)
		{
			return (SitePartnership[])Invoke("GetReceivingSites", new object[] { siteID, objEnum })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/DelSharingSites")]
		public int DelSharingSites(string siteID, string[] content)
		{
			// The cast unboxes element 0, and it throws if the reply holds no Int32 there.
			return (int)Invoke("DelSharingSites", new object[] { siteID, content })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/AddSharingSites")]
		public int AddSharingSites(string siteID, string siteName, string[] content, object objEnum)
		{
			return (int)Invoke("AddSharingSites", new object[] { siteID, siteName, content, objEnum })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/DelReceivingSites")]
		public int DelReceivingSites(string siteID, string[] content)
		{
			return (int)Invoke("DelReceivingSites", new object[] { siteID, content })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/AddReceivingSites")]
		public int AddReceivingSites(string siteID, string siteName, string[] content)
		{
			return (int)Invoke("AddReceivingSites", new object[] { siteID, siteName, content })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetChannelPartnerships")]
		public ChannelPartnership[] GetChannelPartnerships(string fromSiteID, string fromChannelID, object objEnum)
		{
			return (ChannelPartnership[])Invoke("GetChannelPartnerships", new object[] { fromSiteID, fromChannelID, objEnum })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/UpdateChannelPartnerships")]
		public int UpdateChannelPartnerships(string fromSiteID, string fromChannelID, string fromChannelName, string[] ids, string[] names, string strEnum)
		{
			// Unlike the other calls, this one takes the enum as a string, strEnum, and not as
			// object.
			return (int)Invoke("UpdateChannelPartnerships", new object[] { fromSiteID, fromChannelID, fromChannelName, ids, names, strEnum })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetSitePartnership")]
		public SitePartnership GetSitePartnership(string fromSiteID, string toSiteID, object objEnum)
		{
			return (SitePartnership)Invoke("GetSitePartnership", new object[] { fromSiteID, toSiteID, objEnum })[0];
		}

		/// <summary>Hands this site's packaged data (gzipped ShareData[]) and its bills (gzipped DeliveryBill[]) to the centre.</summary>
		[SoapDocumentMethod("http://tempuri.org/DataUpload")]
		public void DataUpload(string siteUrl, byte[] dataBytes, byte[] billBytes)
		{
			// No reply value is read; a SOAP fault from the centre arrives as a SoapException
			// thrown by Invoke.
			Invoke("DataUpload", new object[] { siteUrl, dataBytes, billBytes });
		}

		public void DataUploadAsync(string siteUrl, byte[] dataBytes, byte[] billBytes)
		{
			if (DataUploadOperationCompleted == null)
				DataUploadOperationCompleted = new SendOrPostCallback(OnDataUploadOperationCompleted);
			// UserState is passed as null, so a handler cannot tell overlapping DataUpload calls
			// apart through e.UserState.
			InvokeAsync("DataUpload", new object[] { siteUrl, dataBytes, billBytes }, DataUploadOperationCompleted, null);
		}

		private void OnDataUploadOperationCompleted(object arg)
		{
			// With no subscriber, the outcome, including any error, is dropped.
			if (DataUploadCompleted != null)
			{
				InvokeCompletedEventArgs e = (InvokeCompletedEventArgs)arg;
				DataUploadCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>Tells the centre that this site has taken the bill and the listed data.</summary>
		[SoapDocumentMethod("http://tempuri.org/UpdateDownloadedState")]
		public void UpdateDownloadedState(string billID, string[] dataIDs)
		{
			Invoke("UpdateDownloadedState", new object[] { billID, dataIDs });
		}

		public void UpdateDownloadedStateAsync(string billID, string[] dataIDs)
		{
			if (UpdateDownloadedStateOperationCompleted == null)
				UpdateDownloadedStateOperationCompleted = new SendOrPostCallback(OnUpdateDownloadedStateOperationCompleted);
			// Same pattern as DataUploadAsync, with its own callback field so the two events stay
			// separate.
			InvokeAsync("UpdateDownloadedState", new object[] { billID, dataIDs }, UpdateDownloadedStateOperationCompleted, null);
		}

		private void OnUpdateDownloadedStateOperationCompleted(object arg)
		{
			if (UpdateDownloadedStateCompleted != null)
			{
				InvokeCompletedEventArgs e = (InvokeCompletedEventArgs)arg;
				UpdateDownloadedStateCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}
	}

	/// <summary>
	/// Same signature as the handler below, but a distinct delegate type, so an instance of one
	/// cannot be assigned to the other's event without wrapping.
	/// </summary>
	public delegate void DataUploadCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

	public delegate void UpdateDownloadedStateCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}
