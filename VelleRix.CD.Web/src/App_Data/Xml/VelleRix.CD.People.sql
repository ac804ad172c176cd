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

-- The site's advice type: its form (a content model) asks for a title and a text, which are stored
-- in the advice's Title and Content (KeyItem Name). The advice forms and lists of the templates name it.
INSERT OR IGNORE INTO [AdviceType] ([ID], [Title], [ModelXml]) VALUES ('{ad71ce00-0000-0000-0000-000000000001}', '留言反馈',
'<Document xmlns="urn:contentmodel"><Items>'
|| '<Item><Label>标题</Label><Control Type="TextBox" ID="AdviceTitle" /><Content /><KeyItem Input="false" Name="Title" /></Item>'
|| '<Item><Label>内容</Label><Control Type="TextBox" ID="AdviceContent" TextMode="MultiLine" Rows="6" /><Content /><KeyItem Input="false" Name="Content" /></Item>'
|| '</Items></Document>');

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
