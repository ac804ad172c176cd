/*
 * Reads and maintains Industry records through the inherited Assistant data access. Industry
 * records form a category tree: each node points to its parent through ParentID, and top nodes
 * carry Helper.EmptyGUID as their ParentID. AddIndustry builds each node's hyphen-separated NO
 * from its parent's NO plus a three-digit sibling number from GetLastNoByParentID, and sets
 * NodeLevel to the number of segments. GetAllLastByParentID, GetLastByParentID and
 * GetAllChildIndustrysByParentID walk the tree and append into the SubIDs or SubIndustry lists
 * held on the instance, so a caller assigns a fresh list before each walk. UpdateProductsCount
 * combines these walks with article counts from the ArticleHelper that the HelperFactory in
 * application state supplies.
 */
using System;
using System.Web;
using System.Text;
using System.Reflection;
using System.Collections.Generic;

using Thinkment.Data;
using VelleRix;
using VelleRix.CD;
using VelleRix.Utils;

namespace VelleRix.CD.Module.Product
{
    [Serializable]
    [HelperAttribute("VelleRix.IndustryHelper")]
    public class IndustryHelper : BaseHelper
    {
        /// <summary>
        /// Format for the per-ID key that GetIndustry(string, string[]) uses in both
        /// HttpContext.Items and the cache; ID "42" gives "IndustryID42".
        /// </summary>
        private static readonly string IndustryKeyID = "IndustryID{0}";

        /// <summary>
        /// 得到当前工业分类树的所有层级
        /// </summary>
        /// <returns></returns>
        public Dictionary<string,string> GetLevelsAndLeafs()
        {
            // This criteria only gates the count check below; the List call passes null, so it
            // does not filter the rows.
            Criteria create = new Criteria(CriteriaType.NotEqual, "NodeLevel", null);

            // NodeLevel and IfLeaf are selected, with Distinct, so one row comes back per level
            // and leaf flag.
            ListField[] listFields = new ListField[2];
            listFields[0] = new ListField();
            listFields[0].FieldName = "NodeLevel";
            listFields[0].Adorn = Adorns.Distinct;
            listFields[1] = new ListField();
            listFields[1].FieldName = "IfLeaf";

            // Rows come back by NodeLevel ascending, then by IfLeaf within each level.
            Order[] orders = new Order[2];
            orders[0] = new Order();
            orders[0].Name = "NodeLevel";
            orders[0].Mode = OrderMode.Asc;
            orders[1] = new Order("IfLeaf");

            // Returns null, not an empty dictionary, when no row has a non-null NodeLevel, so
            // callers must check for null.
            if (Assistant.Count<Industry>(create) > 0)
            {
                List<Industry> industrys = Assistant.List<Industry>(null,orders,0,0,listFields);
                Dictionary<string, string> nodeLevels = new Dictionary<string, string>();
                foreach(Industry industry in industrys)
                {
                    // A level holding both leaves and inner nodes keeps its last flag in IfLeaf
                    // order, so it maps to "1" when any of its nodes is a leaf.
                    nodeLevels[industry.NodeLevel] = industry.IfLeaf;
                }
                return nodeLevels;
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// 得到当前工业分类树的所有层级
        /// </summary>
        /// <returns></returns>
        public List<string> GetNodeLevels()
        {
            // Uses the same distinct NodeLevel projection as GetLevelsAndLeafs but without the
            // leaf flag, so each level appears once.
            ListField[] listFields = new ListField[1];
            listFields[0] = new ListField();
            listFields[0].FieldName = "NodeLevel";
            listFields[0].Adorn = Adorns.Distinct;

            Order[] orders = new Order[1];
            orders[0] = new Order();
            orders[0].Name = "NodeLevel";
            orders[0].Mode = OrderMode.Asc;

            // Returns null when the table is empty; otherwise returns the levels in the query's
            // ascending order.
            if (Assistant.Count<Industry>(null) > 0)
            {
                List<Industry> industrys = Assistant.List<Industry>(null, orders,0, 0, listFields);
                List<string> nodeLevels = new List<string>();
                foreach (Industry oneIndustry in industrys)
                {
                    nodeLevels.Add(oneIndustry.NodeLevel);
                }
                return nodeLevels;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据父节点Id获取子节点(可选删除状态 
        /// </summary>
        /// <param name="parentID">父节点Id</param>
        /// <returns></returns>
        public List<Industry> GetIndustrys(string parentID)
        {
            // The one-argument overload excludes deleted categories rather than keeping only
            // in-use ones.
            return GetIndustrys(parentID, true);
        }
        /// <summary>
        /// 根据父节点Id获取子节点(可选删除状态 
        /// </summary>
        /// <param name="parentID">父节点Id</param>
        /// <param name="OnlyInUser">是否只提取正常状态的分类</param>
        /// <returns></returns>
        public List<Industry> GetIndustrys(string parentID,bool OnlyInUser)
        {
            // The EnumState condition chosen below is nested under this ParentID criteria, so both
            // constrain the child query.
            Criteria create1 = new Criteria(CriteriaType.Equal, "ParentID", parentID);

            if (OnlyInUser)
            {
                // Only the two characters of EnumState starting at UserEnumLibrary.Position[3] are
                // compared with the code from ConvertEnumToStr. In this branch a row passes when
                // that slice is not the Delete code.
                string state = StateManagement.ConvertEnumToStr(UserEnumLibrary.IndustryType.Delete);
                Criteria create = new Criteria(CriteriaType.NotEqual, "EnumState", state);
                create.Adorn = Adorns.SubString;
                create.Start = UserEnumLibrary.Position[3];
                create.Length=2;
                create1.Criterias.Add(create);
            }
            else
            {
                // With OnlyInUser false the test becomes equality with the InUse code, so only
                // in-use rows are kept and rows in any other state, Delete included, are dropped.
                string state = StateManagement.ConvertEnumToStr(UserEnumLibrary.IndustryType.InUse);
                Criteria create = new Criteria(CriteriaType.Equal, "EnumState", state);
                create.Adorn = Adorns.SubString;
                create.Start = UserEnumLibrary.Position[3];
                create.Length = 2;
                create1.Criterias.Add(create);
            }
            // Children come back in their Index order.
            Order [] orders=new Order []{new Order("Index")};
            List<Industry> iList = Assistant.List<Industry>(create1, orders);
            // Returns null only if Assistant.List itself returns null.
            if (iList != null)
            {
                return iList;
            }
            return null;
        }

        /// <summary>
        /// Looks up one category in three tiers: the per-request HttpContext.Items, then the shared
        /// HttpContext.Cache, then the database. It dereferences HttpContext.Current, so it needs a
        /// live request. A null or empty ID returns null without touching either store.
        /// </summary>
        public Industry GetIndustry(string industryID,string [] fields)
        {
            if (industryID != null&&industryID!=string.Empty)
            {
                HttpContext context = HttpContext.Current;
                string keyID = string.Format(IndustryKeyID, industryID);
                Industry industry = (Industry)context.Items[keyID];
                if (industry == null)
                {
                    industry = (Industry)context.Cache[keyID];
                    if (industry == null)
                    {
                        if (industryID != null && industryID != string.Empty)
                        {
                            Order[] orders = new Order[] { new Order("ID") };
                            Criteria create = new Criteria(CriteriaType.Equal, "ID", industryID);
                            List<Industry> industrysInCache = Assistant.List<Industry>(create, orders);
                            // With no match, industry stays null and nothing is cached, so the
                            // next call queries the database again.
                            if (industrysInCache.Count > 0)
                            {
                                industry = industrysInCache[0];
                            }
                        }
                        if (industry != null)
                        {
                            // Stays in the shared cache for CacheTime.Min, so other requests reuse
                            // it.
                            CacherCache(keyID, context, industry, CacheTime.Min);
                        }
                    }
                    // A null result is stored in Items as well. IDictionary.Add throws when the
                    // key already exists, even with a null value, so the key is removed first.
                    if (context.Items[keyID] == null)
                    {
                        context.Items.Remove(keyID);
                        context.Items.Add(keyID, industry);
                    }
                }
                return industry;
            }
            return null;
        }

        /// <summary>
        /// 增加一个分类
        /// </summary>
        /// <param name="industry">分类对象</param>
        /// <param name="parentID">父分类</param>
        public Industry AddIndustry(Industry industry, string parentID)
        {
            if (industry.ID == null || industry.ID.Length < 1)
            {
                industry.ID = Helper.CreateNewID();
            }
            industry.ParentID = parentID;
            //根据父输出当前分类的NO
            if (GetParentNo(parentID) == "")
                industry.NO = GetLastNoByParentID(parentID);
            else
                industry.NO = GetParentNo(parentID) + "-" + GetLastNoByParentID(parentID);
            industry.NodeLevel = industry.NO.Split('-').Length.ToString();
            industry.Created = DateTime.Now;
            industry.Updated = DateTime.Now;
            industry.Code = "";
            Assistant.Insert(industry);
            return industry;
        }



        /// <summary>
        /// 根据父ID提取父类信息的NO
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        public string GetParentNo(string parentID)
        {
            // Returns "" for Helper.EmptyGUID and for IDs with no matching row. Only the NO column
            // is fetched.
            if (parentID != Helper.EmptyGUID)
            {
                Criteria create = new Criteria(CriteriaType.Equal, "ID", parentID);
                if (Assistant.Count<Industry>(create) > 0)
                {
                    List<Industry> list = Assistant.List<Industry>(create,null,0,0,new string[]{"NO"});
                    return list[0].NO;
                }
            }
            return "";
        }
        /// <summary>
        /// 根据父ID和ORDER提取下级分类的最后一个分类NO
        /// </summary>
        /// <param name="parentID">父ID</param>
        /// <returns></returns>
        public string GetLastNoByParentID(string parentID)
        {
            Criteria create = new Criteria(CriteriaType.Equal, "ParentID", parentID);
            // With no existing children, numbering starts at "001".
            if (Assistant.Count<Industry>(create) > 0)
            {
                List<Industry> list = Assistant.List<Industry>(create,null,0,0,new string[] { "NO" });
                List<string> no = new List<string>();
                foreach (Industry industry in list)
                {

                    // Takes the three characters after the last hyphen. A NO without a hyphen
                    // gives -1 + 1 = 0, so its first three characters are used. Fewer than three
                    // characters there make Substring throw ArgumentOutOfRangeException.
                    int lastHyphen = industry.NO.LastIndexOf('-');
                    string value = industry.NO.Substring(lastHyphen + 1, 3);
                    no.Add(value);
                }
                // This is a plain string sort. It matches numeric order only because every segment
                // is zero-padded to three digits, e.g. "009" < "010".
                no.Sort();
                // Takes the largest segment plus one and pads it to three digits, so "010" gives
                // 11 and then "011". Gaps below the maximum are not reused, and past 999 the
                // result has four digits without padding.
                string LastNo = System.Convert.ToString(int.Parse(no[no.Count - 1]) + 1);
                if (LastNo.Length == 1)
                    LastNo = "00" + LastNo;
                else if (LastNo.Length == 2)
                    LastNo = "0" + LastNo;
                return LastNo;
            }
            else
                return "001";
        }

        /// <summary>
        /// 更新一条分类数据记录
        /// </summary>
        /// <param name="industry">分类对象</param>
        public void UpdateIndustry(Industry industry)
        {
            // Stamps Updated, then writes the whole object back with no column list, unlike
            // UpdateProductsCount.
            industry.Updated = DateTime.Now;
            Assistant.Update(industry);
        }

        /// <summary>
        /// 删除一个实体所有节点
        /// </summary>
        /// <param name="IndustryID">IndustryID</param>
        public void DeleteIndustry(string IndustryID)
        {
            // Works depth-first: each child's subtree is removed before the node itself. For the
            // children only ID and Title are fetched, and only ID is used.
            Criteria create = new Criteria(CriteriaType.Equal, "ParentID", IndustryID);
            List<Industry> list = Assistant.List<Industry>(create,null,0,0, new string[] { "ID", "Title" });
            foreach (Industry industry in list)
            {
                DeleteIndustry(industry.ID);
            }
            // Delete receives a bare Industry that carries just the ID.
            Industry i = new Industry();
            i.ID = IndustryID;
            Assistant.Delete(i);
        }

        /// <summary>
        /// 获取所有工业分类
        /// </summary>
        /// <returns></returns>
        public Industry[] GetAllIndustrys()
        {
            // Returns the whole table ordered by ID, as an array.
            Order[] orders = new Order[] { new Order("ID") };
            return Assistant.List<Industry>(null,orders).ToArray();
        }

        public void GetProduct(string IndustryID)
        { }

        /// <summary>
        /// 判断某个节点是否还有子节点
        /// </summary>
        /// <param name="parentID">父节点</param>
        /// <returns></returns>
        public bool IsIndustry(string parentID)
        {
            // True when at least one row names parentID as its parent, meaning the node has
            // children; IfLeaf is not consulted.
            Criteria create = new Criteria(CriteriaType.Equal, "ParentID", parentID);
            if (Assistant.Count<Industry>(create) > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 根据某个层次查出所有层次的分类
        /// </summary>
        /// <param name="layer">层次(1,2,3)</param>
        /// <returns></returns> 
        public List<Industry> GetIndustryName(string layer)
        {
            // layer is compared as a string, e.g. "2" for second-level nodes, which matches the
            // NodeLevel values AddIndustry writes.
            Criteria create = new Criteria(CriteriaType.Equal, "NodeLevel", layer);
            if (Assistant.Count<Industry>(create) == 0)
            {
                return null;//如果指定层次不存在则返回NULL
            }
            else
            {
                return Assistant.List<Industry>(create);
            }
        }
        /// <summary>
        /// 根据ID得到工业分类名称
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetName(string id)
        {
            // Returns the Title of the first row with this ID, or "" when there is none. It counts
            // before listing, so a hit costs two queries.
            Criteria create = new Criteria(CriteriaType.Equal, "ID", id);
            if (Assistant.Count<Industry>(create)>0)
            {
                List<Industry> list = Assistant.List<Industry>(create);
                return list[0].Title;
            }
            return "";

        }
        /// <summary>
        /// 根据一个ID列表获取工业分类名称
        /// </summary>
        /// <param name="industryID">工业分类ID列表</param>
        /// <returns></returns>
        public string GetIndustryName(List<string> industryID)
        {
            // Each name is followed by " 、", including the last, so IDs A and B give "TitleA
            // 、TitleB 、". An unknown ID adds an empty name plus the separator, and a null list
            // gives "".
            StringBuilder sb = new StringBuilder();
            if (industryID != null)
            {
                foreach (string industry in industryID)
                {
                    sb.Append(GetName(industry));
                    sb.Append(" 、");
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 获取所有的工业分类
        /// </summary>
        /// <returns>工业分类集合</returns>
        public List<Industry> GetIndustry()
        {
            // Uses a CriteriaType.None criteria, while GetAllIndustrys and GetAllIndustry pass
            // null.
            Criteria create = new Criteria(CriteriaType.None);
            return Assistant.List<Industry>(create);
        }

        /// <summary>
        /// 返回整个树中最后一级子节点的集合
        /// </summary>
        /// <returns></returns>
        public List<Industry> GetAllChildIndustrys()
        {
            // IfLeaf is a string flag, and leaves are the rows holding "1". Returns null when
            // there are none; otherwise results are ordered by ID.
            Criteria create = new Criteria(CriteriaType.Equal, "IfLeaf", "1");
            Order[] orders = new Order[] { new Order("ID") };
            if (Assistant.Count<Industry>(create) > 0)
                return Assistant.List<Industry>(create, orders);
            else return null;
        }

        /// <summary>
        /// 返回实体公司根树的工业分类
        /// </summary>
        /// <returns></returns>
        public List<Industry> GetCompanyIndustryRoot()
        {
            // Returns null when no row has Helper.EmptyGUID as its parent.
            Criteria create = new Criteria(CriteriaType.Equal, "ParentID", Helper.EmptyGUID);
            if (Assistant.Count<Industry>(create) > 0)
            {
                return Assistant.List<Industry>(create);
            }

            else return null;
        }

        /// <summary>
        /// 声明定义，用于存储当前父分类下的所有子分类的ID
        /// </summary>
        private List<string> subIDs;

        /// <summary>
        /// Shared accumulator for GetAllLastByParentID and GetLastByParentID. Only
        /// UpdateProductsCount assigns it in this class, so any other caller must set a list first
        /// or the first Add throws NullReferenceException. It keeps earlier results until it is
        /// replaced.
        /// </summary>
        public List<string> SubIDs
        {
            get { return subIDs; }
            set { subIDs = value; }
        }
        /// <summary>
        /// 获取当前节点的全部最后分类ID
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        public List<string> GetAllLastByParentID(string parentID)
        {

            // Walks down from parentID: leaf children (IfLeaf "1") are appended, and other
            // children are searched recursively. A non-leaf child without children adds nothing.
            // For example, P with leaf A and non-leaf B, where B has leaf C, appends A then C.
            Criteria create = new Criteria(CriteriaType.Equal, "ParentID", parentID);
            if (Assistant.Count<Industry>(create) > 0)
            {
                List<Industry> list = Assistant.List<Industry>(create);
                foreach (Industry i in list)
                {
                    if (i.IfLeaf == "1")
                    {
                        SubIDs.Add(i.ID);

                    }
                    else
                        GetAllLastByParentID(i.ID);

                }
            }
            // Returns the shared list itself, including anything it held before the call.
            return SubIDs;
        }
        /// <summary>
        /// 获取当前节点的全部直聚子分类
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        public List<string> GetLastByParentID(string parentID)
        {

            // Same walk as GetAllLastByParentID, except that a parentID without children adds its
            // own ID, so a leaf category yields itself. That fallback applies only to the starting
            // node, because deeper levels recurse through GetAllLastByParentID.
            Criteria create = new Criteria(CriteriaType.Equal, "ParentID", parentID);
            if (Assistant.Count<Industry>(create) > 0)
            {
                List<Industry> list = Assistant.List<Industry>(create);
                foreach (Industry i in list)
                {
                    if (i.IfLeaf == "1")
                    {
                        SubIDs.Add(i.ID);

                    }
                    else
                        GetAllLastByParentID(i.ID);

                }
            }
            else
            {
                SubIDs.Add(parentID);
            }
            return SubIDs;
        }

        /// <summary>
        /// 根据ID得到Industry分类的对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Industry GetIndustry(string id)
        {
            // An uncached lookup, unlike the two-argument overload: returns the first row with
            // this ID, or null.
            Criteria create = new Criteria(CriteriaType.Equal, "ID", id);
            if (Assistant.Count<Industry>(create)>0)
            {
                List<Industry> list = Assistant.List<Industry>(create);
                return list[0];
            }
            return null;
        }
        /// <summary>
        /// 根据工业分类名称得到工业分类编码
        /// </summary>
        /// <param name="industryname">工业分类名称</param>
        /// <returns>工业分类编号</returns>
        public string GetIndustryNO(string industryname)
        {
            // Titles are matched exactly. When several rows share a title, the first one the query
            // returns wins, and no order is given.
            Criteria create = new Criteria(CriteriaType.Equal, "Title", industryname);
            if (Assistant.Count<Industry>(create) > 0)
            {
                List<Industry> list = Assistant.List<Industry>(create);
                if (list != null)
                {
                    return list[0].NO;
                }
                else
                {
                    return "";
                }

            }
            else
                return "";

        }
      
        /// <summary>
        /// 通过分类名称得到分类ID
        /// </summary>
        /// <param name="IndustryName"></param>
        /// <returns></returns>
        public string GetIndustryID(string IndustryName)
        {
            // Same title lookup as GetIndustryNO but returns the ID; gives "" when no title
            // matches.
            Criteria create = new Criteria(CriteriaType.Equal, "Title", IndustryName);
            if (Assistant.Count<Industry>(create) > 0)
            {
                List<Industry> list = Assistant.List<Industry>(create);
                if (list != null)
                {
                    return list[0].ID;
                }
                else
                {
                    return "";
                }

            }
            else
                return "";
        } 
        
        /// <summary>
        /// 声明定义，用于存储当前父分类下的所有子分类
        /// </summary>
        private List<Industry> subIndustry;

        /// <summary>
        /// Accumulator for GetAllChildIndustrysByParentID, under the same rule as SubIDs: it must
        /// hold a list before the walk, or the first Add throws.
        /// </summary>
        public List<Industry> SubIndustry
        {
            get { return subIndustry; }
            set { subIndustry = value; }
        }
        /// <summary>
        /// 获取当前节点的全部最后分类IndustryName
        /// </summary>
        /// <param name="IndustryName"></param>
        /// <returns></returns>
        public List<Industry> GetAllChildIndustrysByParentID(string IndustryName)
        {
            // The argument is a title, not an ID. Each level resolves the title to an ID through
            // GetIndustryID and recurses with the child's Title. An unknown title adds nothing.
            string parentID = GetIndustryID(IndustryName);
            if (parentID != "")
            {
                Criteria create = new Criteria(CriteriaType.Equal, "ParentID", parentID);
                if (Assistant.Count<Industry>(create) > 0)
                {
                    List<Industry> list = Assistant.List<Industry>(create);
                    foreach (Industry i in list)
                    {
                        if (i.IfLeaf == "1")
                        {
                            SubIndustry.Add(i);

                        }
                        else
                        {
                            GetAllChildIndustrysByParentID(i.Title);
                        }
                    }
                }
            }
            // Returns null only when SubIndustry was never assigned.
            if(SubIndustry != null)
            return SubIndustry;
            return null;
        }
        
        /// <summary>
        /// 根据分类ID得到GUID路径
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetFullUrl(string id)
        {
            Industry industry = new Industry();
            // Reads FullUrl from the first row with this ID.
            Criteria create = new Criteria(CriteriaType.Equal, "ID", id);
            if (Assistant.Count<Industry>(create) > 0)
            {
                industry = Assistant.List<Industry>(create)[0];
            }
            if (industry != null)
            {
                return industry.FullUrl;
            }
            return "";
        }

        /// <summary>
        /// HttpContext.Current is null outside a request, so HelperFactory and ArticleHelper below
        /// work only while a request is being served.
        /// </summary>
        private HttpContext context
        {
            get
            {
                return HttpContext.Current;
            }
        }
        /// <summary>
        /// 建立HepperFactory对象的方法 
        /// </summary>
        protected HelperFactory HelperFactory
        {
            // Reads the factory from application state under HelperFactory.ApplicationID and casts
            // it, on every access.
            get { return (HelperFactory)(context.Application[HelperFactory.ApplicationID]); ; }
        }

        /// <summary>
        ///得到网站信息帮助类的接口的方法
        /// </summary>
        protected ArticleHelper ArticleHelper
        {
            get
            {
                // Resolved through the factory on each use, so UpdateProductsCount asks the
                // factory again for every counted ID.
                return HelperFactory.GetHelper<ArticleHelper>();
            }
        }
        /// <summary>
        /// 得到所有分类
        /// </summary>
        /// <returns></returns>
        public List<Industry> GetAllIndustry()
        {
            // Newest Updated first. UpdateProductsCount writes only ProductsCount, so it leaves
            // this order unchanged.
            Order[] orders = new Order[] { new Order("Updated",OrderMode.Desc) };
            return Assistant.List<Industry>(null, orders);
        }
        /// <summary>
        /// 更新分类产品数量
        /// </summary>
        /// <returns></returns>
        public int UpdateProductsCount()
        {
            // Stores ProductsCount for each category as comma-separated totals, one per
            // ProductInfoType name in Enum.GetNames order. Each total sums article counts over all
            // leaf IDs below the category (the category itself when it has no children). For
            // example, three types with totals 4, 0 and 2 give "4,0,2". Returns the number of
            // categories written.
            List<Industry> list = GetAllIndustry();
            int returnCount = 0;
            if (list != null)
            {
                foreach (Industry industry in list)
                {
                    StringBuilder strBuilder = new StringBuilder();
                    // Only the number of ProductInfoType names is used; the type code sent is the
                    // loop position j, not the enum value.
                    string[] strs = Enum.GetNames(typeof(UserEnumLibrary.ProductInfoType));
                    for(int j=0;j<strs.Length;j++)
                    {
                     // Reset on every pass so leaf IDs from earlier passes are not counted again.
                     // A category that is itself a leaf collects its own ID.
                     SubIDs = new List<string>();
                    //分别得到所有子
                    List<string> subID = GetLastByParentID(industry.ID);
                    string count="0";
                    int allcount = 0;
                    foreach (string id in subID)
                    {
                        // The position is sent as two digits: j = 3 gives "03", and j = 12 gives
                        // "12".
                        if (j > 9)
                           count = ArticleHelper.GetArticleCountByIndustryID(id, j.ToString());
                        else
                            count = ArticleHelper.GetArticleCountByIndustryID(id, "0" + j.ToString());
                        // Each count comes back as a string, and int.Parse throws FormatException
                        // if it is not a whole number.
                        allcount+= int.Parse(count);
                        
                    }
                    strBuilder.Append(allcount.ToString());
                    if (j != strs.Length - 1)
                    {
                        strBuilder.Append(",");
                    }
                   }
                    industry.ProductsCount = strBuilder.ToString();
                    // Only the ProductsCount column is written, and each category in the list adds
                    // one to the return value.
                    Assistant.Update(industry, new string[] { "ProductsCount" });
                    returnCount++;
                }
            }
            return returnCount;
        }
    }
}
