-- Product data and attribute definitions of articles, of the "VelleRix.CD" database (SQLite).
-- Entities: VelleRix.CD.Module.Product.* in VelleRix.CD.Module.Product. The industry tree (Industry)
-- is in VelleRix.CD.Module.CompanyInfo.sql, beside the company tables its SQL joins.

CREATE TABLE IF NOT EXISTS [ProductInfo] (
  [ArticleID] TEXT,
  [Attributes] TEXT,
  [IndustryID] TEXT,
  [ID] TEXT PRIMARY KEY,
  [Unit] TEXT,
  [Price] NUMERIC NOT NULL DEFAULT 0,
  [MinAmount] INTEGER NOT NULL DEFAULT 0,
  [SumAmount] INTEGER NOT NULL DEFAULT 0,
  [DeliveryDeadlines] INTEGER NOT NULL DEFAULT 0,
  [EnumState] TEXT,
  [Remark] TEXT
);

CREATE TABLE IF NOT EXISTS [ProductAttribute] (
  [ID] TEXT PRIMARY KEY,
  [Alias] TEXT,
  [Title] TEXT,
  [Ordinal] TEXT,
  [ColumnSize] TEXT,
  [DataType] TEXT,
  [AllowNull] TEXT,
  [NumericPrecision] TEXT,
  [NumericScale] TEXT,
  [State] TEXT,
  [CatalogName] TEXT,
  [DefaultValue] TEXT,
  [IsHidden] TEXT,
  [IsReadOnly] TEXT,
  [Description] TEXT,
  [IndustryID] TEXT,
  [Created] DATETIME,
  [Updated] DATETIME
);
