-- Content tables of the database "VelleRix.CD" (SQLite): channels, their tags, articles,
-- attachments, visitors and article visits. Entities: VelleRix.CD.* in VelleRix.Core.

CREATE TABLE IF NOT EXISTS [Channel] (
  [ID] TEXT PRIMARY KEY,
  [ParentID] TEXT,
  [Name] TEXT,
  [ChannelName] TEXT,
  [Description] TEXT,
  [State] INTEGER NOT NULL DEFAULT 1,
  [Index] INTEGER NOT NULL DEFAULT 0,
  [FullUrl] TEXT,
  [FullPath] TEXT,
  [ChannelFolder] TEXT,
  [TitleImage] TEXT,
  [RealUrl] TEXT
);
CREATE INDEX IF NOT EXISTS [IX_Channel_ParentID] ON [Channel] ([ParentID]);

CREATE TABLE IF NOT EXISTS [ChannelTag] (
  [ID] TEXT PRIMARY KEY,
  [ChannelID] TEXT,
  [Identifier] TEXT
);

-- LinkUrl, TimeNote, Icon and FullChannelPath are display values the controls set; the ORM
-- maps every settable property, so they have columns too.
CREATE TABLE IF NOT EXISTS [Article] (
  [ID] TEXT PRIMARY KEY,
  [Title] TEXT,
  [SubTitle] TEXT,
  [Description] TEXT,
  [Content] TEXT,
  [Author] TEXT,
  [Source] TEXT,
  [Thumbnail] TEXT,
  [VideoCode] TEXT,
  [AccountID] TEXT,
  [OwnerID] TEXT,
  [ChannelFullUrl] TEXT,
  [ChannelName] TEXT,
  [IndustryID] TEXT,
  [ModelXml] TEXT,
  [EnumState] TEXT,
  [ContentType] TEXT,
  [Tags] TEXT,
  [State] INTEGER NOT NULL DEFAULT 0,
  [IsShow] INTEGER NOT NULL DEFAULT 0,
  [IsImage] INTEGER NOT NULL DEFAULT 0,
  [IsDeleted] INTEGER NOT NULL DEFAULT 0,
  [AllowComments] INTEGER NOT NULL DEFAULT 0,
  [Index] INTEGER NOT NULL DEFAULT 0,
  [Clicks] INTEGER NOT NULL DEFAULT 0,
  [Created] DATETIME,
  [Updated] DATETIME,
  [Overdue] DATETIME,
  [LinkUrl] TEXT,
  [TimeNote] TEXT,
  [Icon] TEXT,
  [FullChannelPath] TEXT
);
CREATE INDEX IF NOT EXISTS [IX_Article_OwnerID] ON [Article] ([OwnerID]);

CREATE TABLE IF NOT EXISTS [Attachment] (
  [ID] TEXT PRIMARY KEY,
  [ArticleID] TEXT,
  [FileName] TEXT,
  [FilePath] TEXT,
  [FileType] TEXT,
  [FileSize] INTEGER NOT NULL DEFAULT 0,
  [Created] DATETIME
);

CREATE TABLE IF NOT EXISTS [PageVisitor] (
  [ID] TEXT PRIMARY KEY,
  [AccountID] TEXT,
  [VisitDate] DATETIME,
  [OnlineTime] DATETIME
);

CREATE TABLE IF NOT EXISTS [Statistics] (
  [ID] TEXT PRIMARY KEY,
  [VisitorID] TEXT,
  [ArticleID] TEXT,
  [OwnerID] TEXT,
  [VisitDate] DATETIME
);
