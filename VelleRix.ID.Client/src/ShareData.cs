/*
 * Holds one shared entry as plain data: its ID and title, source channel, account, site URL and
 * row IDs, two string payloads, a type name and an assembly name, three DateTime values, a state
 * string and a delivery bill ID. Each property is a bare get/set over a private field, with no
 * checks or parsing. Created and Updated are the only fields that start with a value.
 */
using System;

namespace VelleRix.ID.Client
{
    [Serializable]
    public class ShareData
    {
        private string id;
        public string ID
        {
            get { return this.id; }
            set { this.id = value; }
        }
        private string title;
        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }
        private string fromChannelID;
        public string FromChannelID
        {
            get { return this.fromChannelID; }
            set { this.fromChannelID = value; }
        }
        private string fromAccountID;
        public string FromAccountID
        {
            get { return this.fromAccountID; }
            set { this.fromAccountID = value; }
        }
        private string fromSiteUrl;
        public string FromSiteUrl
        {
            get { return this.fromSiteUrl; }
            set { this.fromSiteUrl = value; }
        }
        private string fromRowID;
        public string FromRowID
        {
            get { return this.fromRowID; }
            set { this.fromRowID = value; }
        }
        /// <summary>
        /// Both payloads are kept as raw strings. This class never parses or size-checks them.
        /// </summary>
        private string sharingData;
        public string SharingData
        {
            get { return this.sharingData; }
            set { this.sharingData = value; }
        }
        private string attachData;
        public string AttachData
        {
            get { return this.attachData; }
            set { this.attachData = value; }
        }
        private string entryType;
        public string EntryType
        {
            get { return this.entryType; }
            set { this.entryType = value; }
        }
        /// <summary>
        /// The type and assembly names are only stored. Nothing here loads or resolves them.
        /// </summary>
        private string entryAssembly;
        public string EntryAssembly
        {
            get { return this.entryAssembly; }
            set { this.entryAssembly = value; }
        }
        /// <summary>
        /// Each DateTime.Now call reads local time when the object is constructed, so a new
        /// instance is stamped with its creation time. Because the two initializers are separate
        /// calls, Created and Updated can differ by a few ticks.
        /// </summary>
        private DateTime created = DateTime.Now;
        public DateTime Created
        {
            get { return this.created; }
            set { this.created = value; }
        }
        private DateTime updated = DateTime.Now;
        public DateTime Updated
        {
            get { return this.updated; }
            set { this.updated = value; }
        }
        /// <summary>
        /// Unlike Created and Updated, Overdue has no initializer and stays DateTime.MinValue until
        /// assigned.
        /// </summary>
        private DateTime overdue;
        public DateTime Overdue
        {
            get { return this.overdue; }
            set { this.overdue = value; }
        }
        private string enumState;
        public string EnumState
        {
            get { return this.enumState; }
            set { this.enumState = value; }
        }
        /// <summary>
        /// The ID is held as a plain string and is not checked against any existing DeliveryBill.
        /// </summary>
        private string deliveryBillID;
        public string DeliveryBillID
        {
            get { return this.deliveryBillID; }
            set { this.deliveryBillID = value; }
        }
    }
}
