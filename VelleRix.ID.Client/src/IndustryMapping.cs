/*
 * Links an industry ID and name to a tag ID and name under its own ID. Each property is a plain
 * get/set over a private field with no validation. The serializable mark lets runtime serializers
 * store those private fields by name.
 */
using System;

namespace VelleRix.ID.Client
{
    [Serializable]
    public class IndustryMapping
    {
        private string id;
        public string ID
        {
            get { return this.id; }
            set { this.id = value; }
        }
        private string industryID;
        public string IndustryID
        {
            get { return this.industryID; }
            set { this.industryID = value; }
        }
        private string industryName;
        public string IndustryName
        {
            get { return this.industryName; }
            set { this.industryName = value; }
        }
        private string tagID;
        public string TagID
        {
            get { return this.tagID; }
            set { this.tagID = value; }
        }
        private string tagName;
        public string TagName
        {
            get { return this.tagName; }
            set { this.tagName = value; }
        }
    }
}
