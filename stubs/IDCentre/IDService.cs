// Stands in for the ID centre, the server that links the sites of a group: it tells a site which of its
// partners take a channel's data, keeps what the sites upload, tells the uploading site that its data
// arrived (NoticeClientOfSuccess) and hands each bill with its data on to the receiving site
// (DataDownload), as the real centre does. It answers from App_Data/IDCentre.xml (see CentreData).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using VelleRix.ID;
using Side = VelleRix.UserEnumLibrary.SitePartnership;

namespace IDCentre
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(Name = "IDServiceSoap", Namespace = "http://tempuri.org/")]
	[XmlInclude(typeof(Side))]
	public class IDService : WebService, IIDService
	{
		static readonly object sync = new object();

		static string DataFile
		{
			get { return Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "IDCentre.xml"); }
		}

		/// <summary>Runs change on the data file's content and saves it; returns change's result.</summary>
		static T Change<T>(Func<CentreData, T> change)
		{
			lock (sync)
			{
				CentreData data = CentreData.Load(DataFile);
				T result = change(data);
				data.Save(DataFile);
				return result;
			}
		}

		static CentreData Data
		{
			get
			{
				lock (sync)
					return CentreData.Load(DataFile);
			}
		}

		static List<SitePartnership> SiteList(CentreData data, object objEnum)
		{
			return (Side)objEnum == Side.Publisher ? data.Publishers : data.Subscribers;
		}

		[WebMethod]
		public string Ping()
		{
			return "Pong";
		}

		[WebMethod]
		public string GetIDDataPath()
		{
			return Data.DataPath;
		}

		[WebMethod]
		public string GetGroupTags()
		{
			return Data.GroupTags;
		}

		/// <summary>The partnerships of the side objEnum in which siteID gives data.</summary>
		[WebMethod]
		public SitePartnership[] GetSharingSites(string siteID, object objEnum)
		{
			return SiteList(Data, objEnum).FindAll(p => p.FromSiteID == siteID).ToArray();
		}

		/// <summary>The partnerships of the side objEnum in which siteID takes data.</summary>
		[WebMethod]
		public SitePartnership[] GetReceivingSites(string siteID, object objEnum)
		{
			return SiteList(Data, objEnum).FindAll(p => p.ToSiteID == siteID).ToArray();
		}

		/// <summary>Ends siteID's giving to the sites whose IDs content lists, on both sides.</summary>
		[WebMethod]
		public int DelSharingSites(string siteID, string[] content)
		{
			Predicate<SitePartnership> match = p => p.FromSiteID == siteID && Array.IndexOf(content, p.ToSiteID) >= 0;
			return Change(d => d.Subscribers.RemoveAll(match) + d.Publishers.RemoveAll(match));
		}

		/// <summary>Adds, on the side objEnum, a partnership from siteID to each site whose ID content lists.</summary>
		[WebMethod]
		public int AddSharingSites(string siteID, string siteName, string[] content, object objEnum)
		{
			return Change(d =>
			{
				foreach (string to in content)
					SiteList(d, objEnum).Add(new SitePartnership { ID = Guid.NewGuid().ToString("B"), FromSiteID = siteID, FromSiteName = siteName, ToSiteID = to, EnumState = new string('0', 20) });
				return content.Length;
			});
		}

		/// <summary>Ends siteID's taking from the sites whose IDs content lists, on both sides.</summary>
		[WebMethod]
		public int DelReceivingSites(string siteID, string[] content)
		{
			Predicate<SitePartnership> match = p => p.ToSiteID == siteID && Array.IndexOf(content, p.FromSiteID) >= 0;
			return Change(d => d.Subscribers.RemoveAll(match) + d.Publishers.RemoveAll(match));
		}

		/// <summary>Subscribes siteID to each site whose ID content lists.</summary>
		[WebMethod]
		public int AddReceivingSites(string siteID, string siteName, string[] content)
		{
			return Change(d =>
			{
				foreach (string from in content)
					d.Subscribers.Add(new SitePartnership { ID = Guid.NewGuid().ToString("B"), FromSiteID = from, ToSiteID = siteID, ToSiteName = siteName, EnumState = new string('0', 20) });
				return content.Length;
			});
		}

		/// <summary>For Subscriber the channels that take what the channel gives; for Publisher those that give to it.</summary>
		[WebMethod]
		public ChannelPartnership[] GetChannelPartnerships(string fromSiteID, string fromChannelID, object objEnum)
		{
			if ((Side)objEnum == Side.Publisher)
				return Data.ChannelPartnerships.FindAll(p => p.ToSiteID == fromSiteID && p.ToChannelID == fromChannelID).ToArray();
			return Data.ChannelPartnerships.FindAll(p => p.FromSiteID == fromSiteID && p.FromChannelID == fromChannelID).ToArray();
		}

		/// <summary>
		/// Sets the channels that take what the channel gives: ids "toSiteID→toChannelID", names
		/// "toSiteName→toChannelName", all with the state strEnum; the site URLs come from the subscriptions.
		/// </summary>
		[WebMethod]
		public int UpdateChannelPartnerships(string fromSiteID, string fromChannelID, string fromChannelName, string[] ids, string[] names, string strEnum)
		{
			return Change(d =>
			{
				d.ChannelPartnerships.RemoveAll(p => p.FromSiteID == fromSiteID && p.FromChannelID == fromChannelID);
				for (int i = 0; i < ids.Length; i++)
				{
					string[] id = ids[i].Split('→'), name = names[i].Split('→');
					SitePartnership sp = d.Subscribers.Find(p => p.FromSiteID == fromSiteID && p.ToSiteID == id[0]);
					d.ChannelPartnerships.Add(new ChannelPartnership
					{
						ID = Guid.NewGuid().ToString("B"), FromSiteID = fromSiteID, FromChannelID = fromChannelID, FromChannelName = fromChannelName,
						ToSiteID = id[0], ToChannelID = id[1], ToSiteName = name[0], ToChannelName = name[1],
						ToSiteUrl = sp != null ? sp.ToSiteUrl : null, EnumState = strEnum
					});
				}
				return ids.Length;
			});
		}

		/// <summary>The partnership of the side objEnum from fromSiteID to toSiteID, or null.</summary>
		[WebMethod]
		public SitePartnership GetSitePartnership(string fromSiteID, string toSiteID, object objEnum)
		{
			return SiteList(Data, objEnum).Find(p => p.FromSiteID == fromSiteID && p.ToSiteID == toSiteID);
		}

		/// <summary>
		/// Keeps the uploaded bills (gzipped DeliveryBill[]) and data (gzipped ShareData[]), tells the site at
		/// siteUrl that they arrived, then hands each bill with its data to the bill's ToSiteUrl.
		/// </summary>
		[WebMethod]
		public void DataUpload(string siteUrl, byte[] dataBytes, byte[] billBytes)
		{
			ShareData[] data = (ShareData[])Unpack(dataBytes);
			DeliveryBill[] bills = (DeliveryBill[])Unpack(billBytes);
			Change(d =>
			{
				foreach (DeliveryBill b in bills)
				{
					d.Bills.RemoveAll(x => x.ID == b.ID);
					d.Bills.Add(b);
				}
				foreach (ShareData s in data)
				{
					d.Data.RemoveAll(x => x.ID == s.ID);
					d.Data.Add(s);
				}
				return 0;
			});
			new IDClientService(siteUrl).NoticeClientOfSuccess(Array.ConvertAll(bills, b => b.ID), Array.ConvertAll(data, s => s.ID));
			foreach (DeliveryBill b in bills)
				new IDClientService(b.ToSiteUrl).DataDownload(Pack(b), Pack(Array.FindAll(data, s => s.DeliveryBillID == b.BillID)));
		}

		/// <summary>Marks the bill and the listed data as taken by the receiving site.</summary>
		[WebMethod]
		public void UpdateDownloadedState(string billID, string[] dataIDs)
		{
			Change(d =>
			{
				foreach (DeliveryBill b in d.Bills.FindAll(x => x.ID == billID))
					b.EnumState = b.EnumState.Substring(0, 4) + "01" + b.EnumState.Substring(6);
				foreach (ShareData s in d.Data.FindAll(x => Array.IndexOf(dataIDs, x.ID) >= 0))
					s.EnumState = "01" + s.EnumState.Substring(2);
				return 0;
			});
		}

		/// <summary>The object of BinaryFormatter's gzipped form; the sites' VelleRix.ID.Client records read as their VelleRix.ID twins.</summary>
		public static object Unpack(byte[] bytes)
		{
			using (Stream zip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
				return new BinaryFormatter { Binder = new ClientTypes() }.Deserialize(zip);
		}

		/// <summary>The gzipped BinaryFormatter form of the object.</summary>
		public static byte[] Pack(object obj)
		{
			MemoryStream ms = new MemoryStream();
			using (Stream zip = new GZipStream(ms, CompressionMode.Compress, true))
				new BinaryFormatter().Serialize(zip, obj);
			return ms.ToArray();
		}

		/// <summary>Binds VelleRix.ID.Client.X (whose fields are named as VelleRix.ID.X's) to VelleRix.ID.X.</summary>
		class ClientTypes : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (!typeName.StartsWith("VelleRix.ID.Client."))
					return null;
				return typeof(ShareData).Assembly.GetType("VelleRix.ID." + typeName.Substring("VelleRix.ID.Client.".Length), true);
			}
		}
	}
}
