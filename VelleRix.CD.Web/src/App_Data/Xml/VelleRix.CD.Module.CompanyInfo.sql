-- Companies, their contacts, details and industries, person members and the industry tree of the
-- "VelleRix.CD.Module.CompanyInfo" database (SQLite, a file of its own). Entities:
-- VelleRix.CD.Module.CompanyInfo.* in VelleRix.CD.Module.CompanyInfo and
-- VelleRix.CD.Module.Product.Industry in VelleRix.CD.Module.Product.

CREATE TABLE IF NOT EXISTS [CompanyBaseInfo] (
  [ID] TEXT PRIMARY KEY,
  [AccountID] TEXT,
  [CompanyName] TEXT,
  [CompanyFound] DATETIME,
  [CompanyLicenceCard] TEXT,
  [CompanyRegisterBankroll] NUMERIC NOT NULL DEFAULT 0,
  [CompanyCorporation] TEXT,
  [ISO] TEXT,
  [CompanyEmployeeNumber] TEXT,
  [Address] TEXT,
  [Distinction] TEXT,
  [Internet] TEXT,
  [PostCord] TEXT,
  [Remark] TEXT,
  [CompanyIcon] TEXT,
  [Created] DATETIME,
  [Updated] DATETIME,
  [State] TEXT,
  [EnumState] TEXT,
  [LinkUrl] TEXT,
  [ProvideUrl] TEXT,
  [ProductUrl] TEXT,
  [IndustryID] TEXT,
  [IndustryText] TEXT,
  [ShopLogoPath] TEXT
);
CREATE INDEX IF NOT EXISTS [IX_CompanyBaseInfo_AccountID] ON [CompanyBaseInfo] ([AccountID]);

CREATE TABLE IF NOT EXISTS [CompanyContact] (
  [ID] TEXT PRIMARY KEY,
  [CompanyBaseInfoID] TEXT,
  [Name] TEXT,
  [Sex] TEXT,
  [Department] TEXT,
  [Post] TEXT,
  [CompanyTel] TEXT,
  [CompanyFax] TEXT,
  [Email] TEXT,
  [Phone] TEXT,
  [Created] DATETIME,
  [Updated] DATETIME
);

CREATE TABLE IF NOT EXISTS [CompanyExtendInfo] (
  [ID] TEXT PRIMARY KEY,
  [CompanyBaseInfoID] TEXT,
  [Type] TEXT,
  [Pattem] TEXT,
  [Product] TEXT,
  [MostlySite] TEXT,
  [Created] DATETIME,
  [Updated] DATETIME
);

CREATE TABLE IF NOT EXISTS [CompanyIndustry] (
  [ID] TEXT PRIMARY KEY,
  [IndustryID] TEXT,
  [CompanyBaseInfoID] TEXT,
  [IndustryText] TEXT
);
CREATE INDEX IF NOT EXISTS [IX_CompanyIndustry_CompanyBaseInfoID] ON [CompanyIndustry] ([CompanyBaseInfoID]);
CREATE INDEX IF NOT EXISTS [IX_CompanyIndustry_IndustryID] ON [CompanyIndustry] ([IndustryID]);

CREATE TABLE IF NOT EXISTS [PersonLeaguer] (
  [ID] TEXT PRIMARY KEY,
  [AccountID] TEXT,
  [Name] TEXT,
  [Sex] TEXT,
  [Email] TEXT,
  [Address] TEXT,
  [Phone] TEXT,
  [Created] DATETIME,
  [Updated] DATETIME
);

-- The industry tree. NO is the category number ("001-002"); the company count by region and
-- industry reads it under the name Number, the same column.
CREATE TABLE IF NOT EXISTS [Industry] (
  [ID] TEXT PRIMARY KEY,
  [NO] TEXT,
  [Number] TEXT GENERATED ALWAYS AS ([NO]) VIRTUAL,
  [Code] TEXT,
  [Title] TEXT,
  [ParentID] TEXT,
  [NodeLevel] TEXT,
  [IfLeaf] TEXT,
  [Description] TEXT,
  [Created] DATETIME,
  [Updated] DATETIME,
  [Index] INTEGER NOT NULL DEFAULT 0,
  [Remark] TEXT,
  [AttributeName] TEXT,
  [EnumState] TEXT,
  [FullUrl] TEXT,
  [ProductsCount] TEXT
);
CREATE INDEX IF NOT EXISTS [IX_Industry_ParentID] ON [Industry] ([ParentID]);
