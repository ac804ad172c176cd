using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// Reads the jobs companies offer. The lists take an order: 0 by ID, any other value newest
    /// CreatTime first.
    /// </summary>
    [Serializable]
    [Helper("VelleRix.RecruitingHelper")]
    public class RecruitingHelper : BaseHelper
    {
        /// <summary>The job with this ID, or null.</summary>
        public Recruiting GetRecruiting(string id)
        {
            List<Recruiting> list = Assistant.List<Recruiting>(new Criteria(CriteriaType.Equal, "ID", id), null, 0, 1);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>The jobs of the company (its CompanyBaseInfo.ID), newest first.</summary>
        public List<Recruiting> GetRecruitings(string companyID)
        {
            return Assistant.List<Recruiting>(new Criteria(CriteriaType.Equal, "CompanyID", companyID), Orders(2));
        }

        /// <summary>A page of all jobs, newest first.</summary>
        public List<Recruiting> GetRecruitings(int from, int count)
        {
            return GetRecruitings(from, count, 2);
        }

        public List<Recruiting> GetRecruitings(int from, int count, int order)
        {
            return GetRecruitings(null, from, count, order);
        }

        /// <summary>A page of the jobs whose name contains searchKey (all jobs for an empty key).</summary>
        public List<Recruiting> GetRecruitings(string searchKey, int from, int count, int order)
        {
            return Assistant.List<Recruiting>(Search(searchKey), Orders(order), from, count);
        }

        /// <summary>The number of jobs GetRecruitings(searchKey, …) pages through; order does not change it.</summary>
        public int GetRecruitingCount(string searchKey, int order)
        {
            return Assistant.Count<Recruiting>(Search(searchKey));
        }

        static Criteria Search(string searchKey)
        {
            if (string.IsNullOrEmpty(searchKey))
                return null;
            return new Criteria(CriteriaType.Like, "JobName", "%" + searchKey + "%");
        }

        static Order[] Orders(int order)
        {
            return new Order[] { order == 0 ? new Order("ID") : new Order("CreatTime", OrderMode.Desc) };
        }
    }
}
