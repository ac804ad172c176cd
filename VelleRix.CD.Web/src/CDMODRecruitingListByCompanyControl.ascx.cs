/*
 * Fills RecruitingDataList with recruiting companies, each turned into a CompanyBaseInfoEx that
 * carries up to three job names, the first job's address, and links to those jobs and to the
 * company. Page_Load applies the layout settings and calls Binding on the first request only.
 * Binding either reads the built list from the shared cache, under a key made from the control's
 * ID, or calls GetCompanyBaseInfoExList to build it. GetCompanyBaseInfoExList asks
 * CompanyBaseInfoHelper for at most PageSize companies, then asks RecruitingHelper for each
 * company's jobs. The string visibility and CSS settings are turned into derived read-only
 * properties.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using VelleRix.CD.Module.HR;
using VelleRix.CD.Module.CompanyInfo;
using Jalterel.Cache;
namespace VelleRix.CD.Web
{
    public partial class CDMODRecruitingListByCompanyControl : CDWebControl
    {
        private string parentID;

        /// <summary>
        /// Channel used for job links; the raw value is stored as set and formatted by
        /// base.FormatChannelGUID on every read.
        /// </summary>
        public string ParentID
        {
            get { return base.FormatChannelGUID(parentID); }
            set { parentID = value; }
        }

        private string bindingID;

        /// <summary>
        /// Channel whose full URL prefixes each company link; like ParentID, the getter formats the
        /// stored value through FormatChannelGUID each time it is read.
        /// </summary>
        public string BindingID
        {
            get { return base.FormatChannelGUID(bindingID); }
            set { bindingID = value; }
        }

        /// <summary>
        /// Used as the number of companies fetched from offset 0; this control applies no minimum
        /// to it.
        /// </summary>
        private int pageSize;
        /// <summary>
        /// 每页的个数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        private string mainCssClass;

        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }

        private string customCssClass;

        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }

        private int recruitingMaxLength = 0;

        public int RecruitingMaxLength
        {
            get { return recruitingMaxLength; }
            set { recruitingMaxLength = value; }
        }


        private int companyMaxLength = 0;

        /// <summary>
        /// When above 0, longer company names are cut to this many characters; 0, the default, or a
        /// negative value leaves names whole.
        /// </summary>
        public int CompanyMaxLength
        {
            get { return companyMaxLength; }
            set { companyMaxLength = value; }
        }

        private string repeatDirections;

        /// <summary>
        /// The value "-1" makes Page_Load lay items out vertically; any other value, including
        /// null, gives a horizontal layout.
        /// </summary>
        public string RepeatDirections
        {
            get { return repeatDirections; }
            set { repeatDirections = value; }
        }

        private int repeatColumns;

        public int RepeatColumns
        {
            get { return repeatColumns; }
            set { repeatColumns = value; }
        }

        private string orderIndex;

        /// <summary>
        /// The value "-1" selects the company query by type; any other value, null included,
        /// selects the query by recruiting.
        /// </summary>
        public string OrderIndex
        {
            get { return orderIndex; }
            set { orderIndex = value; }
        }


        /// <summary>
        /// Returns CustomCssClass when MainCssClass is exactly "Custom", otherwise MainCssClass
        /// itself, which may be null.
        /// </summary>
        public string CssClass
        {
            get
            {
                if (MainCssClass == "Custom")
                    return CustomCssClass;
                else
                    return MainCssClass;
            }
        }

        private string pictureVisble;

        public string PictureVisble
        {
            get { return pictureVisble; }
            set { pictureVisble = value; }
        }

        private string recruitingNameVisble;

        public string RecruitingNameVisble
        {
            get { return recruitingNameVisble; }
            set { recruitingNameVisble = value; }
        }

        private string otherVisble;

        public string OtherVisble
        {
            get { return otherVisble; }
            set { otherVisble = value; }
        }

        /// <summary>
        /// OtherSelect and the two properties below map their *Visble setting to a string: "-1"
        /// gives "none", and any other value, including null, gives an empty string.
        /// </summary>
        public string OtherSelect
        {
            get
            {
                if (OtherVisble != null && OtherVisble == "-1")
                {
                    return "none";
                }
                else
                {
                    return "";
                }
            }
        }

        public string RecruitingSelect
        {
            get
            {
                if (RecruitingNameVisble != null && RecruitingNameVisble == "-1")
                {
                    return "none";
                }
                else
                {
                    return "";
                }
            }
        }

        public string PictureSelect
        {
            get
            {
                if (PictureVisble != null && PictureVisble == "-1")
                {
                    return "none";
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Each access asks HelperFactory for the helper again rather than holding an instance in a
        /// field.
        /// </summary>
        private CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get { return HelperFactory.GetHelper<CompanyBaseInfoHelper>(); }
        }

        private RecruitingHelper RecruitingHelper
        {
            get { return HelperFactory.GetHelper<RecruitingHelper>(); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Layout is set on every request, postbacks included, before any binding.
            RecruitingDataList.RepeatColumns = RepeatColumns;
            if (RepeatDirections != null && RepeatDirections == "-1")
            {
                RecruitingDataList.RepeatDirection = RepeatDirection.Vertical;
            }
            else
            {
                RecruitingDataList.RepeatDirection = RepeatDirection.Horizontal;
            }

            // Data is bound only on the first request; postbacks do not rebuild or rebind the list
            // here.
            if (!IsPostBack)
            {
                Binding();
            }

        }

        private void Binding()
        {
            // Caching is on only when the configured EnableCache value is the exact lowercase
            // string "true"; "True" or null turns it off.
            bool cache = CDHelper.Config.EnableCache == "true";
            List<CompanyBaseInfoEx> cs = null;
            if (cache)
            {
                We7Cache service = We7Cache.GetCacheService();
                We7Cache.CacheFlag flag = We7Cache.CacheFlag.Null;
                // The key includes the control's ID, so instances with different IDs cache
                // separate lists, while instances sharing an ID share one entry whatever their
                // other settings.
                string key = string.Format(CacheKeyConstants.Para_CDMODRecruitingListByCompanyControl_RecruitingList, ID);
                CachesFileMonitor.CheckAndRemoveCache(key, service);
                cs = service.RetrieveObject(key) as List<CompanyBaseInfoEx>;
                // A companion entry under the key plus "flag" holds a CacheFlag; when that entry
                // is absent the flag stays Null.
                object oflag = service.RetrieveOriginObject(key + "flag");
                if (oflag != null)
                {
                    flag = (We7Cache.CacheFlag)oflag;
                }
                // The list is rebuilt and stored only when nothing is cached and the flag is Null;
                // if the list is missing but a non-Null flag is stored, cs stays null and the
                // DataList is bound to null.
                if (cs == null && flag == We7Cache.CacheFlag.Null)
                {
                    cs = GetCompanyBaseInfoExList();
                    service.AddObject(key, cs, true);
                }
            }
            else
            {
                cs = GetCompanyBaseInfoExList();
            }

            RecruitingDataList.DataSource = cs;
            RecruitingDataList.DataBind();
        }

        private List<CompanyBaseInfoEx> GetCompanyBaseInfoExList()
        {
            List<CompanyBaseInfo> result = new List<CompanyBaseInfo>();

            string recruitingType = StateManagement.ConvertEnumToStr(UserEnumLibrary.RecruitingType.RecruitingCompany);

            // Only "-1" selects GetCompanyByType with the Recruitinged type; any other value,
            // including null, uses GetCompanyByRecruiting with the RecruitingCompany type. Both
            // fetch from offset 0 with PageSize as the count.
            if (OrderIndex != null && OrderIndex == "-1")
            {
                //代表按照ID进行排序
                recruitingType = StateManagement.ConvertEnumToStr(UserEnumLibrary.RecruitingType.Recruitinged);
                //按照ID顺序进行排序，不进行分页处理
                result = CompanyBaseInfoHelper.GetCompanyByType(0, PageSize, recruitingType);
            }
            else
            {
                //代表按照时间进行排序
                recruitingType = StateManagement.ConvertEnumToStr(UserEnumLibrary.RecruitingType.RecruitingCompany);
                //按照时间顺序排序，不进行分页处理
                result = CompanyBaseInfoHelper.GetCompanyByRecruiting(0, PageSize, recruitingType);
            }
            List<CompanyBaseInfoEx> cs = new List<CompanyBaseInfoEx>();
            // A null result from either query yields an empty list, not null.
            if (result != null)
            {
                foreach (CompanyBaseInfo c in result)
                {
                    CompanyBaseInfoEx c1 = new CompanyBaseInfoEx();
                    // Truncation edits the CompanyBaseInfo returned by the helper, not a copy.
                    // Example: with CompanyMaxLength 10, a 15-character name keeps its first 10
                    // characters; with 0 nothing is cut.
                    if (CompanyMaxLength > 0 && c.CompanyName != null && c.CompanyName.Length > CompanyMaxLength)
                    {
                        c.CompanyName = c.CompanyName.Substring(0,CompanyMaxLength);
                    }
                    // One query per company, so the number of RecruitingHelper calls equals the
                    // number of companies returned.
                    List<Recruiting> rss = RecruitingHelper.GetRecruitings(c.ID);
                    if (rss != null && rss.Count > 0)
                    {
                        // The job count decides how many slots are filled: 1 job fills
                        // RecruitingOne and LinkOne; 2 jobs fill two slots and add the "、"
                        // separator after the first name; 3 or more fill three slots with
                        // separators after the first two. Example: 5 jobs show names from rss[0],
                        // rss[1] and rss[2] only.
                        if (rss.Count < 2)
                        {
                            c1.RecruitingOne = rss[0].JobName;
                            c1.RecruitingAddress = rss[0].JobAddress;
                            // Job links are built only when ParentID is non-empty; otherwise the
                            // Link fields keep their empty default. Each link is the channel's
                            // full URL, then the job's formatted GUID, then ".html".
                            if (ParentID != null && ParentID.Length > 0)
                            {
                                c1.LinkOne = string.Format("{0}{1}", ChannelHelper.GetFullUrl(ParentID), Helper.GUIDToFormatString(rss[0].ID) + ".html");
                            }
                        }
                        else if (rss.Count < 3)
                        {
                            if (ParentID != null && ParentID.Length > 0)
                            {
                                c1.LinkOne = string.Format("{0}{1}", ChannelHelper.GetFullUrl(ParentID), Helper.GUIDToFormatString(rss[0].ID) + ".html");
                                c1.LinkTwo = string.Format("{0}{1}", ChannelHelper.GetFullUrl(ParentID), Helper.GUIDToFormatString(rss[1].ID) + ".html");
                            }
                            c1.RecruitingOne = rss[0].JobName + "、";
                            c1.RecruitingAddress = rss[0].JobAddress;
                            c1.RecruitingTwo = rss[1].JobName;
                        }
                        else
                        {
                            if (ParentID != null && ParentID.Length > 0)
                            {
                                c1.LinkOne = string.Format("{0}{1}", ChannelHelper.GetFullUrl(ParentID), Helper.GUIDToFormatString(rss[0].ID) + ".html");
                                c1.LinkTwo = string.Format("{0}{1}", ChannelHelper.GetFullUrl(ParentID), Helper.GUIDToFormatString(rss[1].ID) + ".html");
                                c1.LinkThere = string.Format("{0}{1}", ChannelHelper.GetFullUrl(ParentID), Helper.GUIDToFormatString(rss[2].ID) + ".html");
                            }
                            c1.RecruitingOne = rss[0].JobName + "、";
                            // Only the first job's address is kept, whatever the job count.
                            c1.RecruitingAddress = rss[0].JobAddress;
                            c1.RecruitingThere = rss[2].JobName;
                            c1.RecruitingTwo = rss[1].JobName + "、";
                        }
                    }
                    // Only the icon, the name and the links are copied into the new object; its
                    // other CompanyBaseInfo fields keep their defaults.
                    c1.CompanyIcon = c.CompanyIcon;
                    c1.CompanyName = c.CompanyName;
                    // The company link is built only when BindingID is set. It is the full URL of
                    // that channel followed by the company's formatted account GUID and ".html".
                    if (BindingID != null && BindingID.Length > 0)
                    {
                        c1.LinkCompany = string.Format("{0}{1}", ChannelHelper.GetFullUrl(BindingID), Helper.GUIDToFormatString(c.AccountID) + ".html");
                    }
                    cs.Add(c1);
                }
            }
            return cs;
        }

        /// <summary>
        /// Marked [Serializable] so instances, and the lists of them handed to the cache, can be
        /// serialized. Every added string field starts as an empty string, so slots the builder
        /// leaves unset bind as empty rather than null.
        /// </summary>
        [Serializable]
        public class CompanyBaseInfoEx : CompanyBaseInfo
        {
            private string recruitingOne = "";

            public string RecruitingOne
            {
                get { return recruitingOne; }
                set { recruitingOne = value; }
            }
            
            private string linkCompany = "";

            /// <summary>
            /// 关联招聘公司链接
            /// </summary>
            public string LinkCompany
            {
                get { return linkCompany; }
                set { linkCompany = value; }
            }
            

            private string linkOne = "";

            /// <summary>
            /// 关联第一个职位链接
            /// </summary>
            public string LinkOne
            {
                get { return linkOne; }
                set { linkOne = value; }
            }

            private string linkTwo = "";

            /// <summary>
            /// 关联第二个职位链接
            /// </summary>
            public string LinkTwo
            {
                get { return linkTwo; }
                set { linkTwo = value; }
            }

            private string linkThere = "";

            /// <summary>
            /// 关联职位3个链接
            /// </summary>
            public string LinkThere
            {
                get { return linkThere; }
                set { linkThere = value; }
            }

            private string recruitingTwo = "";

            public string RecruitingTwo
            {
                get { return recruitingTwo; }
                set { recruitingTwo = value; }
            }

            private string recruitingThere = "";

            public string RecruitingThere
            {
                get { return recruitingThere; }
                set { recruitingThere = value; }
            }

            private string recruitingAddress = "";

            public string RecruitingAddress
            {
                get { return recruitingAddress; }
                set { recruitingAddress = value; }
            }

            /// <summary>
            /// Copies seven base fields from it into this instance; it sets none of the job or link
            /// fields.
            /// </summary>
            public void Import(CompanyBaseInfo it)
            {
                CompanyName = it.CompanyName;
                AccountID = it.AccountID;
                Address = it.Address;
                Created = it.Created;
                ID = it.ID;
                Updated = it.Updated;
                CompanyIcon = it.CompanyIcon;
            }


        }
    }
}
