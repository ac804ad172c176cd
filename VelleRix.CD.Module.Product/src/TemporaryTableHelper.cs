/*
 * Reads industry and product attribute records through the Assistant data layer.
 * ExistBottomIndustryID tells whether an industry has no child industries. CreateDT builds an
 * empty DataTable whose columns come from the attribute record attached to an industry, which
 * GetProductAttribute fetches.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD.Module.Product
{
    [Serializable]
    [VelleRix.Utils.Helper("VelleRix.TemporaryTableHelper")]
    public class TemporaryTableHelper : BaseHelper
    {
        /// <summary>
        /// 判断是否还有子栏目,有则返回false,否则返回true.
        /// </summary>
        /// <param name="industryID"></param>
        /// <returns></returns>
        public bool ExistBottomIndustryID(string industryID)
        {
            // Lists the Industry records whose ParentID equals the given id. True therefore means
            // a bottom node, and an id that matches no records at all also gives true.
            Criteria criteria = new Criteria(CriteriaType.Equal, "ParentID", industryID);
            List<Industry> children = Assistant.List<Industry>(criteria, null);
            if (children.Count > 0)
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// 获得栏目对应的属性
        /// </summary>
        /// <param name="industryID"></param>
        /// <returns></returns>
        private ProductAttribute GetProductAttribute(string industryID)
        {
            // Only the first matching attribute record is used, in the order Assistant.List
            // returns them; no match gives null.
            Criteria criteria = new Criteria(CriteriaType.Equal, "IndustryID", industryID);
            List<ProductAttribute> productAttributeInfo = Assistant.List<ProductAttribute>(criteria, null);
            if (productAttributeInfo.Count > 0)
            {
                return productAttributeInfo[0];
            }
            else
                return null;

        }

        /// <summary>
        /// 创建临时表结构
        /// </summary>
        /// <param name="industryID"></param>
        public DataTable CreateDT(string industryID)
        {
            // Column names are the values held in the attribute's string properties, not the
            // property names. With Alias "Color", Title "Size" and every other property "", the
            // table gets columns ID, Color and Size, in that order. All columns are string typed,
            // and the table has no rows.
            DataTable dataTable = new DataTable();
            ProductAttribute productAttribute = GetProductAttribute(industryID);
            if (productAttribute != null)
            {
                // ID is always the first column when an attribute record exists.
                DataColumn ID = new DataColumn("ID", typeof(string));
                dataTable.Columns.Add(ID);

                // Only "" is skipped; a property holding null is not equal to "" and still reaches
                // the DataColumn constructor.
                if (productAttribute.Alias != "")
                {
                    DataColumn Alias = new DataColumn(productAttribute.Alias, typeof(string));
                    dataTable.Columns.Add(Alias);
                }

                // If two properties hold the same value, or one holds "ID", Columns.Add throws
                // DuplicateNameException, because a DataTable cannot hold two columns with the
                // same name.
                if (productAttribute.AllowNull != "")
                {
                    DataColumn AllowNull = new DataColumn(productAttribute.AllowNull, typeof(string));
                    dataTable.Columns.Add(AllowNull);
                }

                if (productAttribute.CatalogName != "")
                {
                    DataColumn CatalogName = new DataColumn(productAttribute.CatalogName, typeof(string));
                    dataTable.Columns.Add(CatalogName);
                }

                if (productAttribute.ColumnSize != "")
                {
                    DataColumn ColumnSize = new DataColumn(productAttribute.ColumnSize, typeof(string));
                    dataTable.Columns.Add(ColumnSize);
                }

                if (productAttribute.DataType != "")
                {
                    DataColumn DataType = new DataColumn(productAttribute.DataType, typeof(string));
                    dataTable.Columns.Add(DataType);
                }

                if (productAttribute.DefaultValue != "")
                {
                    DataColumn DefaultValue = new DataColumn(productAttribute.DefaultValue, typeof(string));
                    dataTable.Columns.Add(DefaultValue);
                }

                if (productAttribute.Description != "")
                {
                    DataColumn Description = new DataColumn(productAttribute.Description, typeof(string));
                    dataTable.Columns.Add(Description);
                }

                if (productAttribute.IndustryID != "")
                {
                    DataColumn IndustryID = new DataColumn(productAttribute.IndustryID, typeof(string));
                    dataTable.Columns.Add(IndustryID);
                }

                if (productAttribute.IsHidden != "")
                {
                    DataColumn IsHidden = new DataColumn(productAttribute.IsHidden, typeof(string));
                    dataTable.Columns.Add(IsHidden);
                }

                if (productAttribute.IsReadOnly != "")
                {
                    DataColumn IsReadOnly = new DataColumn(productAttribute.IsReadOnly, typeof(string));
                    dataTable.Columns.Add(IsReadOnly);
                }

                if (productAttribute.NumericPrecision != "")
                {
                    DataColumn NumericPrecision = new DataColumn(productAttribute.NumericPrecision, typeof(string));
                    dataTable.Columns.Add(NumericPrecision);
                }

                if (productAttribute.NumericScale != "")
                {
                    DataColumn NumericScale = new DataColumn(productAttribute.NumericScale, typeof(string));
                    dataTable.Columns.Add(NumericScale);
                }

                if (productAttribute.Ordinal != "")
                {
                    DataColumn Ordinal = new DataColumn(productAttribute.Ordinal, typeof(string));
                    dataTable.Columns.Add(Ordinal);
                }

                if (productAttribute.State != "")
                {
                    DataColumn State = new DataColumn(productAttribute.State, typeof(string));
                    dataTable.Columns.Add(State);
                }

                if (productAttribute.Title != "")
                {
                    DataColumn Title = new DataColumn(productAttribute.Title, typeof(string));
                    dataTable.Columns.Add(Title);
                }
            }

            // With no attribute record the result is an empty table with no columns, not null.
            return dataTable;
        }

    }
}
