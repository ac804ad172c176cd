using System;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// A job a company offers (table Recruiting). CompanyID is the CompanyBaseInfo.ID of the
    /// offering company. LinkUrl, ComapnyLinkUrl and TimeNote are display values the lists fill
    /// in; the ORM maps every settable property, so they have columns too.
    /// </summary>
    [Serializable]
    public class Recruiting
    {
        public string ID { get; set; }
        public string CompanyID { get; set; }
        public string JobName { get; set; }
        public string JobAddress { get; set; }
        public DateTime CreatTime { get; set; }

        public string LinkUrl { get; set; }
        public string ComapnyLinkUrl { get; set; }
        public string TimeNote { get; set; }

        /// <summary>The job's file name: the formatted ID plus ".html".</summary>
        public string FullUrl
        {
            get { return Helper.GUIDToFormatString(ID) + ".html"; }
        }
    }
}
