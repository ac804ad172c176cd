/*
 * Serializable pair of a delivery bill ID and a string of store data; both start null and accept
 * any value.
 */
using System;

namespace VelleRix.ID
{
	[Serializable()]
	public class CompressStore
	{
		public CompressStore()
		{
		}

		private string deliverBillID;
		public string DeliverBillID
		{
			get{ return this.deliverBillID; }
			set{ this.deliverBillID = value; }
		}

		private string storeData;
		public string StoreData
		{
			get{ return this.storeData; }
			set{ this.storeData = value; }
		}
	}
}
