-- Accounts, roles, menus, sign-on bindings, advices, comments and shop settings
-- of the "VelleRix.CD" database (SQLite).

CREATE TABLE IF NOT EXISTS [Account] (
  [ID] TEXT PRIMARY KEY,
  [LoginName] TEXT UNIQUE,
  [Password] TEXT,
  [FirstName] TEXT,
  [LastName] TEXT,
  [DepartmentID] TEXT,
  [CompanyState] INTEGER NOT NULL DEFAULT 0,
  [State] INTEGER NOT NULL DEFAULT 0,
  [Created] DATETIME,
  [Updated] DATETIME
);

CREATE TABLE IF NOT EXISTS [Role] (
  [ID] TEXT PRIMARY KEY,
  [Name] TEXT,
  [Title] TEXT,
  [RoleType] INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS [AccountRole] (
  [ID] TEXT PRIMARY KEY,
  [AccountID] TEXT,
  [RoleID] TEXT
);

CREATE TABLE IF NOT EXISTS [MenuItem] (
  [ID] TEXT PRIMARY KEY,
  [ParentID] TEXT,
  [Href] TEXT,
  [Name] TEXT,
  [Title] TEXT,
  [Type] INTEGER NOT NULL DEFAULT 0,
  [Index] INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS [UsersAlliance] (
  [ID] TEXT PRIMARY KEY,
  [PassportID] TEXT,
  [AccountID] TEXT
);

CREATE TABLE IF NOT EXISTS [Permission] (
  [ID] TEXT PRIMARY KEY,
  [OwnerID] TEXT,
  [ObjectID] TEXT,
  [Content] TEXT
);

CREATE TABLE IF NOT EXISTS [Authority] (
  [ID] TEXT PRIMARY KEY,
  [Name] TEXT
);

CREATE TABLE IF NOT EXISTS [Advice] (
  [ID] TEXT PRIMARY KEY,
  [TypeID] TEXT,
  [UserID] TEXT,
  [Title] TEXT,
  [Content] TEXT,
  [ModelXml] TEXT,
  [EnumState] TEXT,
  [CurProcessState] TEXT,
  [SN] INTEGER NOT NULL DEFAULT 0,
  [MyQueryPwd] TEXT,
  [State] INTEGER NOT NULL DEFAULT 0,
  [IsShow] INTEGER NOT NULL DEFAULT 0,
  [ReplyCount] INTEGER NOT NULL DEFAULT 0,
  [CreateDate] DATETIME,
  [Updated] DATETIME,
  [AdviceUrl] TEXT
);

CREATE TABLE IF NOT EXISTS [AdviceType] (
  [ID] TEXT PRIMARY KEY,
  [Title] TEXT,
  [ModelXml] TEXT
);

CREATE TABLE IF NOT EXISTS [ProcessHistory] (
  [ID] TEXT PRIMARY KEY,
  [ObjectID] TEXT,
  [CurLayerNO] TEXT,
  [ProcessDirectionText] TEXT,
  [ProcessText] TEXT,
  [ProcessAccountID] TEXT,
  [Remark] TEXT,
  [UpdateDate] DATETIME,
  [ProcessingText] TEXT,
  [ItemNum] INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS [Comments] (
  [ID] TEXT PRIMARY KEY,
  [ArticleID] TEXT,
  [ArticleName] TEXT,
  [AccountID] TEXT,
  [Author] TEXT,
  [Content] TEXT,
  [Created] DATETIME,
  [State] INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS [ShopValue] (
  [ID] TEXT PRIMARY KEY,
  [AccountID] TEXT,
  [Name] TEXT,
  [Value] TEXT
);
