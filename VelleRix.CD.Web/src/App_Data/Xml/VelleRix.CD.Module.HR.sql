-- Resumes with their education and work entries, the invitations of people to jobs (Bridge)
-- and the jobs companies offer, of the "VelleRix.CD" database (SQLite). Entities:
-- VelleRix.CD.Module.HR.* in VelleRix.CD.Module.HR. LinkUrl, FullUrl, ComapnyLinkUrl and TimeNote
-- are display values; the ORM maps every settable property, so they have columns too.

CREATE TABLE IF NOT EXISTS [HR_PersonalInformation] (
  [ID] TEXT PRIMARY KEY,
  [AccountID] TEXT,
  [FirstCandidate] TEXT,
  [SecondCandidate] TEXT,
  [Name] TEXT,
  [Sex] TEXT,
  [BirthDate] DATETIME,
  [Height] TEXT,
  [Political] TEXT,
  [National] TEXT,
  [Weight] TEXT,
  [MaritalStatus] TEXT,
  [HealthStatus] TEXT,
  [IdCard] TEXT,
  [ImageAddress] TEXT,
  [RecordSchool] TEXT,
  [School] TEXT,
  [GraduationTime] DATETIME,
  [Subject] TEXT,
  [SubjectTime] TEXT,
  [SubjectNow] TEXT,
  [ComputerAbility] TEXT,
  [AddressNow] TEXT,
  [ProfessionalTitle] TEXT,
  [Performance] TEXT,
  [JobNeed] TEXT,
  [Accommodation] TEXT,
  [Wages] TEXT,
  [Evaluation] TEXT,
  [Birthplace] TEXT,
  [HouseRegister] TEXT,
  [Email] TEXT,
  [Telephone] TEXT,
  [LinkAddress] TEXT,
  [PostCode] TEXT,
  [MobilePhone] TEXT,
  [Phone] TEXT,
  [Other] TEXT,
  [Recommend] TEXT,
  [CreateTime] DATETIME,
  [LanguageOne] TEXT,
  [LanguageOneSpeak] TEXT,
  [LanguageTwo] TEXT,
  [LanguageTwoSpeak] TEXT,
  [FirstSchool] TEXT,
  [FirstGraduate] TEXT,
  [FirstGraduateTime] DATETIME,
  [FirstSubject] TEXT,
  [JobAim] TEXT,
  [Age] INTEGER NOT NULL DEFAULT 0,
  [JobKind] TEXT,
  [OnJobTime] DATETIME,
  [JobExperienceTime] TEXT,
  [LinkUrl] TEXT,
  [FullUrl] TEXT,
  [Luminosity] TEXT,
  [EnumState] TEXT,
  [Type] TEXT,
  [ResumeName] TEXT
);

CREATE TABLE IF NOT EXISTS [HR_Education] (
  [ID] TEXT PRIMARY KEY,
  [PersonalInfoID] TEXT,
  [StartTime] DATETIME,
  [EndTime] DATETIME,
  [School] TEXT,
  [Subject] TEXT,
  [LearningStyle] TEXT,
  [Remarks] TEXT
);

CREATE TABLE IF NOT EXISTS [HR_JobExperience] (
  [ID] TEXT PRIMARY KEY,
  [PersonalInfoID] TEXT,
  [JobStartTime] DATETIME,
  [JobEndTime] DATETIME,
  [Company] TEXT,
  [Department] TEXT,
  [DutyDescribe] TEXT
);

CREATE TABLE IF NOT EXISTS [Bridge] (
  [ID] TEXT PRIMARY KEY,
  [HR_PersonalInformationID] TEXT,
  [CompanyInfoID] TEXT,
  [CreateTime] DATETIME,
  [RecruitingID] TEXT
);

CREATE TABLE IF NOT EXISTS [Recruiting] (
  [ID] TEXT PRIMARY KEY,
  [CompanyID] TEXT,
  [JobName] TEXT,
  [JobAddress] TEXT,
  [CreatTime] DATETIME,
  [LinkUrl] TEXT,
  [ComapnyLinkUrl] TEXT,
  [TimeNote] TEXT
);
