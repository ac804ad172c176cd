-- The workflow tables (SQLite). One table per entity of VelleRix.WF, one column per property; State
-- columns hold WFState as an integer (Ready 0, Waiting 1, Finished 2, Skiped 3, Canceled 4).
CREATE TABLE [Process] (
    [ID] TEXT PRIMARY KEY,
    [Name] TEXT,
    [Description] TEXT
);
CREATE TABLE [Command] (
    [ID] TEXT PRIMARY KEY
);
CREATE TABLE [Node] (
    [ID] TEXT PRIMARY KEY,
    [ProcessID] TEXT,
    [ParentID] TEXT,
    [CommandID] TEXT,
    [Name] TEXT,
    [AccountID] TEXT,
    [Index] INTEGER NOT NULL DEFAULT 0,
    [Maximum] INTEGER NOT NULL DEFAULT 0,
    [Minimum] INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE [Sign] (
    [ID] TEXT PRIMARY KEY,
    [NodeID] TEXT,
    [AccountID] TEXT,
    [Required] INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE [Task] (
    [ID] TEXT PRIMARY KEY,
    [AccountID] TEXT,
    [Name] TEXT,
    [Description] TEXT,
    [ProcessID] TEXT,
    [Started] DATETIME,
    [State] INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE [Step] (
    [ID] TEXT PRIMARY KEY,
    [TaskID] TEXT,
    [AccountID] TEXT,
    [NodeID] TEXT,
    [NextNodeID] TEXT,
    [Index] INTEGER NOT NULL DEFAULT 0,
    [State] INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE [Mark] (
    [ID] TEXT PRIMARY KEY,
    [StepID] TEXT,
    [AccountID] TEXT,
    [SignID] TEXT,
    [Description] TEXT,
    [State] INTEGER NOT NULL DEFAULT 0,
    [Required] INTEGER NOT NULL DEFAULT 0,
    [Updated] DATETIME
);
