/*
 * Defines three serializable data classes made only of fields and get/set properties, with no
 * logic. ProductAttribute carries column-style metadata such as data type, size, precision and
 * nullability. ProductInfo holds unit, price, quantities, state and attributes for an article, and
 * ProductAttributeValue holds a value with its own data type. ProductHelper reads and writes
 * ProductInfo, finding records by ArticleID. Most members are strings, including ones that hold
 * numbers or flags, so any parsing is left to callers.
 */
using System;
using System.Web;

using VelleRix;
using VelleRix.CD;
using VelleRix.Utils;
using Thinkment.Data;

namespace VelleRix.CD.Module.Product
{
    /// <summary>
    /// 产品属性
    /// </summary>
    [Serializable]
    public class ProductAttribute
    {
        #region Field

        /// <summary>
        /// Nothing in this class assigns an ID.
        /// </summary>
        private string id;
        private string alias;
        private string title;
        /// <summary>
        /// Ordinal, ColumnSize, NumericPrecision and NumericScale are strings, so numeric values
        /// are neither parsed nor range-checked here.
        /// </summary>
        private string ordinal;
        private string columnSize;
        private string dataType;
        /// <summary>
        /// AllowNull, IsHidden and IsReadOnly are string flags. This class fixes no set of allowed
        /// values, so readers and writers must agree on the encoding.
        /// </summary>
        private string allowNull;
        private string numericPrecision;
        private string numericScale;
        private string state;
        private string catalogName;
        /// <summary>
        /// DefaultValue is kept as text whatever DataType says.
        /// </summary>
        private string defaultValue;
        private string isHidden;
        private string isReadOnly;
        private string description;
        private string industryID;
        /// <summary>
        /// Created and Updated start at the object's construction time, in local time from
        /// DateTime.Now; nothing in this class changes them afterwards.
        /// </summary>
        private DateTime created = DateTime.Now;
        private DateTime updated = DateTime.Now;
        #endregion

        #region Properties
        
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        public string Ordinal
        {
            get { return ordinal; }
            set { ordinal = value; }
        }
        public string ColumnSize
        {
            get { return columnSize; }
            set { columnSize = value; }
        }
        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }
        public string AllowNull
        {
            get { return allowNull; }
            set { allowNull = value; }
        }
        public string NumericPrecision
        {
            get { return numericPrecision; }
            set { numericPrecision = value; }
        }
        public string NumericScale
        {
            get { return numericScale; }
            set { numericScale = value; }
        }
        public string State
        {
            get { return state; }
            set { state = value; }
        }
        public string CatalogName
        {
            get { return catalogName; }
            set { catalogName = value; }
        }
        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }
        public string IsHidden
        {
            get { return isHidden; }
            set { isHidden = value; }
        }
        public string IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public string IndustryID
        {
            get { return industryID; }
            set { industryID = value; }
        }
        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }
        public DateTime Updated
        {
            get { return updated; }
            set { updated = value; }
        }

        #endregion
    }
    /// <summary>
    /// 产品信息表-实体类
    /// </summary>
    [Serializable]
    public class ProductInfo
    {
        #region Field
        /// <summary>
        /// Null on construction. ProductHelper.EditOrInsertProduct sets it to a new ID on insert,
        /// or to the stored row's ID on update.
        /// </summary>
        private string id;
        private string industryID;
        private string unit; //单位
        /// <summary>
        /// A decimal that defaults to 0. ProductHelper.GetProductPrice turns it into text with
        /// decimal.ToString, which formats by the current culture.
        /// </summary>
        private decimal price;//单价
        /// <summary>
        /// The numeric fields default to 0 when not set. EditOrInsertProduct updates MinAmount,
        /// SumAmount and DeliveryDeadlines.
        /// </summary>
        private int minAmount;//最小起订量
        private int sumAmount;//总数量
        private int deliveryDeadlines;//交货期限
        private string remark;//备注
        private string attributes;
        /// <summary>
        /// The key ProductHelper uses to find this record. EditOrInsertProduct overwrites it with
        /// the article ID it is given.
        /// </summary>
        private string articleID;
        /// <summary>
        /// Kept as given; EditOrInsertProduct includes it among the columns it updates.
        /// </summary>
        private string enumState;


        #endregion
        #region Properties

        public string ArticleID
        {
            get { return articleID; }
            set { articleID = value; }
        }
        public string Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }
        public string IndustryID
        {
            get { return industryID; }
            set { industryID = value; }
        }
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }
        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }
        public int MinAmount
        {
            get { return minAmount; }
            set { minAmount = value; }
        }
        public int SumAmount
        {
            get { return sumAmount; }
            set { sumAmount = value; }
        }
        public int DeliveryDeadlines
        {
            get { return deliveryDeadlines; }
            set { deliveryDeadlines = value; }
        }
        public string EnumState
        {
            get { return enumState; }
            set { enumState = value; }
        }

        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        #endregion
    }
    /// <summary>
    /// 产品属性值
    /// </summary>
    [Serializable]
    public class ProductAttributeValue
    {
        #region Field
        private string id;
        /// <summary>
        /// One string; nothing here splits it or converts it according to DataType.
        /// </summary>
        private string values;
        private string attributeID;
        private string industryID;
        private string dataType;
        /// <summary>
        /// Gets the same construction-time default as ProductAttribute.
        /// </summary>
        private DateTime created = DateTime.Now;
        private DateTime updated = DateTime.Now;

        #endregion
        #region Properties

        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        public string Values
        {
            get { return values; }
            set { values = value; }
        }
        public string AttributeID
        {
            get { return attributeID; }
            set { attributeID = value; }
        }
        public string IndustryID
        {
            get { return industryID; }
            set { industryID = value; }
        }
        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }
        public DateTime Updated
        {
            get { return updated; }
            set { updated = value; }
        }
        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }
        #endregion
    }
    
}
