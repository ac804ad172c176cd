/*
 * Holds one record as plain data: its own ID and a bill ID, a title, a "from" and a "to" site (ID,
 * name, URL) and channel (ID, name), three DateTime values and a state string. Every property is a
 * bare get/set over its own private field. Nothing is validated, so null, empty or repeated values
 * are stored exactly as given. No method reads or combines the fields, and no call order is
 * required.
 */
using System;

namespace VelleRix.ID.Client
{
    /// <summary>
    /// Runtime serializers that honour this attribute write the private fields by name, so renaming
    /// a field changes what older serialized data maps onto.
    /// </summary>
    [Serializable]
    public class DeliveryBill
    {
        /// <summary>
        /// The setter accepts any string, including null. Uniqueness of the ID is not checked
        /// anywhere in this class.
        /// </summary>
        private string id;
        public string ID
        {
            get { return this.id; }
            set { this.id = value; }
        }
        private string billID;
        public string BillID
        {
            get { return this.billID; }
            set { this.billID = value; }
        }
        private string title;
        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }
        private string fromSiteID;
        public string FromSiteID
        {
            get { return this.fromSiteID; }
            set { this.fromSiteID = value; }
        }
        private string fromSiteName;
        public string FromSiteName
        {
            get { return this.fromSiteName; }
            set { this.fromSiteName = value; }
        }
        private string fromSiteUrl;
        public string FromSiteUrl
        {
            get { return this.fromSiteUrl; }
            set { this.fromSiteUrl = value; }
        }
        private string fromChannelID;
        public string FromChannelID
        {
            get { return this.fromChannelID; }
            set { this.fromChannelID = value; }
        }
        private string fromChannelName;
        public string FromChannelName
        {
            get { return this.fromChannelName; }
            set { this.fromChannelName = value; }
        }
        private string toSiteID;
        public string ToSiteID
        {
            get { return this.toSiteID; }
            set { this.toSiteID = value; }
        }
        private string toSiteName;
        public string ToSiteName
        {
            get { return this.toSiteName; }
            set { this.toSiteName = value; }
        }
        private string toSiteUrl;
        public string ToSiteUrl
        {
            get { return this.toSiteUrl; }
            set { this.toSiteUrl = value; }
        }
        private string toChannelID;
        public string ToChannelID
        {
            get { return this.toChannelID; }
            set { this.toChannelID = value; }
        }
        private string toChannelName;
        public string ToChannelName
        {
            get { return this.toChannelName; }
            set { this.toChannelName = value; }
        }
        /// <summary>
        /// None of the three DateTime fields has an initializer, so a new instance holds
        /// DateTime.MinValue (0001-01-01 00:00:00) in each until it is set. That value cannot be
        /// told apart from one deliberately assigned.
        /// </summary>
        private DateTime created;
        public DateTime Created
        {
            get { return this.created; }
            set { this.created = value; }
        }
        private DateTime updated;
        public DateTime Updated
        {
            get { return this.updated; }
            set { this.updated = value; }
        }
        private DateTime overdue;
        public DateTime Overdue
        {
            get { return this.overdue; }
            set { this.overdue = value; }
        }
        /// <summary>
        /// The state is a free-form string, not an enum type, so any text or null is accepted
        /// without a check.
        /// </summary>
        private string enumState;
        public string EnumState
        {
            get { return this.enumState; }
            set { this.enumState = value; }
        }
    }
}
