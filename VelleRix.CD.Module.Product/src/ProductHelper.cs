/*
 * Looks up and stores ProductInfo rows by ArticleID through the inherited Assistant. The readers
 * return the first matching row or its price, falling back to "" or null. EditOrInsertProduct
 * updates the existing row for an article, or inserts a new one when there is none.
 */
using System;
using System.Web;
using System.Reflection;
using System.Collections.Generic;

using Thinkment.Data;
using VelleRix;
using VelleRix.CD;
using VelleRix.Utils;

namespace VelleRix.CD.Module.Product
{
    [Serializable]
    [HelperAttribute("VelleRix.ProductHelper")]
    public class ProductHelper : BaseHelper
    {

        /// <summary>
        /// 根据文章ID得到产品的单价
        /// </summary>
        /// <param name="articleID">文章ID</param>
        /// <returns>返回产品单价</returns>
        public string GetProductPrice(string articleID)
        {
            Criteria create = new Criteria(CriteriaType.Equal, "ArticleID", articleID);
            // Counts before listing, so a found product costs two queries; returns "" when the
            // article has no product.
            if (Assistant.Count<ProductInfo>(create) > 0)
            {
                List<ProductInfo> list = Assistant.List<ProductInfo>(create);
                return list[0].Price.ToString();
            }
            return "";
        }

        public ProductInfo GetProductByArticleID(string articleID)
        {
            Criteria create = new Criteria(CriteriaType.Equal, "ArticleID", articleID);
            if (Assistant.Count<ProductInfo>(create) > 0)
            {
                List<ProductInfo> list = Assistant.List<ProductInfo>(create);
                return list[0];
            }
            // Returns null when no ProductInfo row has this ArticleID.
            return null;
        }

        public void EditOrInsertProduct(ProductInfo pi, string articleID)
        {
            Criteria create = new Criteria(CriteriaType.Equal, "ArticleID", articleID);
            // Set before branching, so both the update and the insert carry the article ID.
            pi.ArticleID = articleID;
            //如果存在则更新该文章关联的产品信息。
            if (Assistant.Count<ProductInfo>(create) > 0)
            {
                ProductInfo productResult = Assistant.List<ProductInfo>(create)[0];
                // Reuses the stored row's ID so the update targets it. Only the listed columns are
                // written, so Remark, IndustryID and Attributes keep their stored values.
                pi.ID = productResult.ID;
                Assistant.Update(pi, new string[] {"ArticleID","MinAmount","DeliveryDeadlines","EnumState","Price","SumAmount","Unit"});
            }
            else
            {
                //如果文章ID不对应信息，则新建信息，并且和文章建立关联
                pi.ID = Helper.CreateNewID();
                // The whole object is inserted, so every field of pi is stored on this path.
                Assistant.Insert(pi);
            }
        }
    }
}
