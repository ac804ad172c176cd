/*
 * Declares the operations a service implements for site and channel partnerships, uploads and
 * download state, returning the data classes of this namespace.
 */
namespace VelleRix.ID
{
	public interface IIDService
	{
		string Ping();

		string GetIDDataPath();

		/// <summary>
		/// These lookups take the state filter as object, but UpdateChannelPartnerships takes it as
		/// a string.
		/// </summary>
		SitePartnership[] GetSharingSites( string siteID, object objEnum );
		
		SitePartnership[] GetReceivingSites( string siteID, object objEnum );

		int DelSharingSites( string siteID, string[] content );

		int AddSharingSites( string siteID, string siteName, string[] content, object objEnum );

		int DelReceivingSites( string siteID, string[] content );

		int AddReceivingSites( string siteID, string siteName, string[] content );

		string GetGroupTags();

		ChannelPartnership[] GetChannelPartnerships( string fromSiteID, string fromChannelID, object objEnum );

		int UpdateChannelPartnerships( string fromSiteID, string fromChannelID, 
			string fromChannelName, string[] ids, string[] names, string strEnum );

		SitePartnership GetSitePartnership( string fromSiteID, string toSiteID, object objEnum );

		/// <summary>
		/// Takes raw byte arrays, so the caller chooses how the data and the bill are encoded.
		/// </summary>
		void DataUpload( string siteUrl, byte[] dataBytes, byte[] billBytes );

		void UpdateDownloadedState( string billID, string[] dataIDs );
	}
}
