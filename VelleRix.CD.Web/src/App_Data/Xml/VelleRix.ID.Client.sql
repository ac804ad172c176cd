-- The data shared with partner sites through the ID centre: the "VelleRix.ID.Client" database (SQLite).
-- EnumState is a 20-character state (see DataSynchHelper); SharingData and AttachData hold base64 text.

CREATE TABLE IF NOT EXISTS [ShareData] (
  [ID] TEXT PRIMARY KEY,
  [Title] TEXT,
  [FromChannelID] TEXT,
  [FromAccountID] TEXT,
  [FromSiteUrl] TEXT,
  [FromRowID] TEXT,
  [SharingData] TEXT,
  [AttachData] TEXT,
  [EntryType] TEXT,
  [EntryAssembly] TEXT,
  [Created] DATETIME,
  [Updated] DATETIME,
  [Overdue] DATETIME,
  [EnumState] TEXT,
  [DeliveryBillID] TEXT
);

CREATE TABLE IF NOT EXISTS [DeliveryBill] (
  [ID] TEXT PRIMARY KEY,
  [BillID] TEXT,
  [Title] TEXT,
  [FromSiteID] TEXT,
  [FromSiteName] TEXT,
  [FromSiteUrl] TEXT,
  [FromChannelID] TEXT,
  [FromChannelName] TEXT,
  [ToSiteID] TEXT,
  [ToSiteName] TEXT,
  [ToSiteUrl] TEXT,
  [ToChannelID] TEXT,
  [ToChannelName] TEXT,
  [Created] DATETIME,
  [Updated] DATETIME,
  [Overdue] DATETIME,
  [EnumState] TEXT
);

CREATE TABLE IF NOT EXISTS [IndustryMapping] (
  [ID] TEXT PRIMARY KEY,
  [IndustryID] TEXT,
  [IndustryName] TEXT,
  [TagID] TEXT,
  [TagName] TEXT
);
