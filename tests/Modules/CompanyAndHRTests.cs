/*
 * Tests the company-info, contact, industry, person and HR helpers as resolved from a ModuleSite,
 * which each test creates new and disposes afterwards. Most tests start by calling Register, which
 * creates a company account through AddCompanyBaseInfo with the Enabled state, one industry and a
 * contact whose email comes from the login. Later assertions read those records back through the
 * other helpers. Many assertions pin down exact ordering and paging: the first number passed to
 * the list methods acts as a start offset and the second as a count. Results with no match are
 * also pinned, as null, an empty list or an empty string.
 */
using System;
using System.Collections.Generic;
using VelleRix.CD;
using VelleRix.CD.Module.CompanyInfo;
using VelleRix.CD.Module.HR;
using VelleRix.CD.Module.Product;
using Xunit;

namespace VelleRix.Tests.Modules
{
	/// <summary>The jobs of the company-info and HR helpers, as the site gets them from its HelperFactory.</summary>
	public class CompanyAndHRTests : IDisposable
	{
		/// <summary>An EnumState with the company slot enabled ("01") and the recruiting slot "01".</summary>
		const string Enabled = "0101" + "0000000000000000";

		/// <summary>
		/// xUnit creates a new instance for each test, so every test starts with an empty site.
		/// </summary>
		readonly ModuleSite site = new ModuleSite ();

		public void Dispose ()
		{
			site.Dispose ();
		}

		CompanyBaseInfoHelper Companies { get { return site.Get<CompanyBaseInfoHelper> (); } }

		/// <summary>Registers a company account through AddCompanyBaseInfo.</summary>
		Account Register (string login, string name, string address, string industryID)
		{
			// No ID is given; callers read a.ID after registration, so AddCompanyBaseInfo must
			// fill it in.
			Account a = new Account { LoginName = login, Password = "pw", CompanyState = 1, State = 1 };
			Assert.True (Companies.AddCompanyBaseInfo (a, new CompanyBaseInfo { CompanyName = name, Address = address, EnumState = Enabled },
				new CompanyExtendInfo { Product = "tea" }, new CompanyIndustry { IndustryID = industryID },
				new CompanyContact { Name = "Contact " + login, Email = login + "@example.org" }, "company"));
			return a;
		}

		[Fact]
		public void RegisterCompanyAndCheckNameAndMail ()
		{
			Account a = Register ("acme", "Acme", "浙江杭州", "i1");
			CompanyBaseInfo c = Companies.GetCompany (a.ID);
			Assert.Equal ("Acme", c.CompanyName);
			Assert.Equal ("company", site.Get<AccountHelper> ().GetAccountRolesByRoleID ("company") [0].RoleID);
			Assert.Equal (a.ID, site.Get<AccountHelper> ().GetAccountByLoginName ("acme").ID);
			// The Existnter checks return false when the value is already taken and true when it
			// is free. An email check that excludes the contact's own ID counts as free.
			Assert.False (Companies.ExistnterCompany ("Acme"));
			Assert.True (Companies.ExistnterCompany ("Other"));
			CompanyContactHelper contacts = site.Get<CompanyContactHelper> ();
			Assert.False (contacts.ExistnterEmail ("acme@example.org", null));
			Assert.True (contacts.ExistnterEmail ("acme@example.org", contacts.GetContact (c.ID).ID));

			// A failing step (no industry row) removes the account again and stores no company.
			Account b = new Account { LoginName = "broken", Password = "pw", CompanyState = 1 };
			// A null industry makes registration fail. The account is removed again and the
			// company name stays free.
			Assert.False (Companies.AddCompanyBaseInfo (b, new CompanyBaseInfo { CompanyName = "Broken" }, new CompanyExtendInfo (), null, new CompanyContact (), "company"));
			Assert.Null (site.Get<AccountHelper> ().GetAccountByLoginName ("broken"));
			Assert.True (Companies.ExistnterCompany ("Broken"));
		}

		[Fact]
		public void ReadOneCompanyProfile ()
		{
			Account a = Register ("acme", "Acme", "浙江杭州", "i1");
			string id = Companies.GetID (a.ID);
			Assert.Equal ("Acme", Companies.GetCompanyByID (id).CompanyName);
			Assert.Equal (a.ID, Companies.GetCompanyInfo (id).AccountID);
			// Lookup by state matches the "01" that Enabled begins with; "02" finds nothing.
			Assert.Equal (id, Companies.GetCompany (a.ID, "01").ID);
			Assert.Null (Companies.GetCompany (a.ID, "02"));
			Assert.Equal (id, Companies.GetCompanyByState (a.ID, "0", "cm").ID);
			// An unknown account gives an empty string, not null.
			Assert.Equal ("", Companies.GetID ("nobody"));
			CompanyContact contact = site.Get<CompanyContactHelper> ().GetCompanyContact (id);
			Assert.Equal ("Contact acme", site.Get<CompanyContactHelper> ().GetContactNames (contact.ID));
			Assert.Equal ("tea", site.Get<CompanyExtendInfoHelper> ().GetCompanyExtendInfo (id).Product);
			CompanyIndustryHelper industries = site.Get<CompanyIndustryHelper> ();
			Assert.Equal (new[] { "i1" }, industries.GetIndustryID (id).ToArray ());
			Assert.True (industries.ExistCompany (id, "i1"));
			Assert.Null (industries.GetCompanyIndustry ("nobody"));
		}

		[Fact]
		public void EditCompanyProfile ()
		{
			Account a = Register ("acme", "Acme", "浙江杭州", "i1");
			CompanyBaseInfo c = Companies.GetCompany (a.ID);
			CompanyContact contact = site.Get<CompanyContactHelper> ().GetContact (c.ID);
			CompanyExtendInfo extend = site.Get<CompanyExtendInfoHelper> ().GetCompanyExtendInfo (c.ID);
			c.CompanyName = "Acme Tea";
			contact.Phone = "123";
			extend.Product = "green tea";
			Assert.True (site.Get<CompanyAllInfoHelper> ().UpdateCompanyInfo (c, contact, extend, new List<CompanyIndustry> {
				new CompanyIndustry { ID = "ci2", IndustryID = "i2", CompanyBaseInfoID = c.ID } }));
			Assert.Equal ("Acme Tea", Companies.GetCompany (a.ID).CompanyName);
			Assert.Equal ("123", site.Get<CompanyContactHelper> ().GetContact (c.ID).Phone);
			Assert.Equal ("green tea", site.Get<CompanyExtendInfoHelper> ().GetCompanyExtendInfo (c.ID).Product);
			Assert.Equal (new[] { "i2" }, site.Get<CompanyIndustryHelper> ().GetIndustryID (c.ID).ToArray ());
			Companies.UpdateShopLogoPath (a.ID, "/logo.png");
			Assert.Equal ("/logo.png", Companies.GetCompany (a.ID).ShopLogoPath);
		}

		[Fact]
		public void DeleteCompany ()
		{
			Account a = Register ("acme", "Acme", "浙江杭州", "i1");
			string id = Companies.GetID (a.ID);
			Assert.True (site.Get<CompanyAllInfoHelper> ().DeleteCompanyInfo (a.ID));
			Assert.Null (site.Get<AccountHelper> ().GetAccount (a.ID));
			Assert.Null (Companies.GetCompany (a.ID));
			Assert.Null (site.Get<CompanyContactHelper> ().GetContact (id));
			Assert.Null (site.Get<CompanyExtendInfoHelper> ().GetCompanyExtendInfo (id));
		}

		[Fact]
		public void AdminStateChanges ()
		{
			Account a = Register ("acme", "Acme", "浙江杭州", "i1");
			// Status 1 sets the account's State to 0 and the company's State to "0".
			Assert.True (Companies.OperCompanyBaseInfo (a.ID, 1));
			Assert.Equal (0, site.Get<AccountHelper> ().GetAccount (a.ID).State);
			Assert.Equal ("0", Companies.GetCompany (a.ID).State);
			// The unknown ID is skipped, so only one company is updated and its EnumState begins
			// "02".
			Assert.Equal (1, Companies.CompanyBaseInfoUsingToCommend (new List<string> { a.ID, "nobody" }, "2"));
			Assert.StartsWith ("02", Companies.GetCompany (a.ID).EnumState);
			// With "2", nothing matches until CompanyBaseInfoRecruiting has run. After that one
			// company matches, and the first four state characters are "0202".
			Assert.Equal (1, Companies.CompanyBaseInfoUsingToRecruiting (new List<string> { a.ID }, "0"));
			Assert.Equal (0, Companies.CompanyBaseInfoUsingToRecruiting (new List<string> { a.ID }, "2"));
			Companies.CompanyBaseInfoRecruiting (a.ID);
			Assert.Equal (1, Companies.CompanyBaseInfoUsingToRecruiting (new List<string> { a.ID }, "2"));
			Assert.Equal ("0202", Companies.GetCompany (a.ID).EnumState.Substring (0, 4));
		}

		[Fact]
		public void PublicCompanyListsAndCounts ()
		{
			IndustryHelper tree = site.Get<IndustryHelper> ();
			// Green is a child of Tea, so its Number begins with Tea's NO.
			Industry tea = tree.AddIndustry (new Industry { Title = "Tea" }, VelleRix.Helper.EmptyGUID);
			Industry green = tree.AddIndustry (new Industry { Title = "Green" }, tea.ID);
			Register ("a", "Acme", "浙江杭州", green.ID);
			// "other" is not in the industry tree, so Bolt counts by address but never by
			// industry.
			Register ("b", "Bolt", "浙江宁波", "other");
			Register ("c", "Core", "江苏南京", green.ID);
			Assert.Equal (3, Companies.GetCompanyCount ());
			// Acme and Bolt have addresses starting with 浙江; Core's does not.
			Assert.Equal (2, Companies.GetCompanyCountByAddress ("浙江"));
			// The given SQL reads Industry.Number as a prefix: "001" takes in "001-001".
			Assert.Equal (1, Companies.GetCompanyCountByAddress ("浙江", tea.NO));
			Assert.Equal (2, Companies.GetCompanyByIndustry (0, 10, "浙江").Count);
			Assert.Equal (new[] { "Acme" }, Companies.GetCompanyByIndustry (0, 10, "浙江", tea.NO).ConvertAll (c => c.CompanyName).ToArray ());

			// The industry list and its count agree, and the list pages.
			Assert.Equal (2, Companies.GetCompanyCounts (green.ID));
			// Sorted by Updated, newest first: Core was registered after Acme. A start of 1 skips
			// Core and leaves Acme.
			Assert.Equal (new[] { "Core", "Acme" }, Companies.GetCompanyByIndustryID (green.ID, 0, 10, "Updated").ConvertAll (c => c.CompanyName).ToArray ());
			Assert.Equal (new[] { "Acme" }, Companies.GetCompanyByIndustryID (green.ID, 1, 10, "Updated").ConvertAll (c => c.CompanyName).ToArray ());
			// An industry with no companies gives null, not an empty list.
			Assert.Null (Companies.GetCompanyByIndustryID ("none", 0, 10, "Updated"));

			Assert.Equal (1, Companies.GetSearcherCompanyCount ("ol"));
			Assert.Equal ("Bolt", Companies.GetCompanyBySearcherName (0, 10, "ol", "Updated") [0].CompanyName);
			// All three companies have the recruiting state "01" from Enabled.
			Assert.Equal (3, Companies.GetCompanyByRecruiting (0, 10, "01").Count);
		}

		[Fact]
		public void AdminOverviewRows ()
		{
			Register ("acme", "Acme", "浙江杭州", "i1");
			Register ("bolt", "Bolt", "浙江宁波", "i1");
			// An empty filter returns every row, ordered by login name ascending, with the company
			// joined to its contact's name.
			List<CompanyAllInfo> rows = site.Get<CompanyAllInfoHelper> ().GetCompanyInfo ("", 0, 10, "LoginName", true);
			Assert.Equal (new[] { "Acme/Contact acme", "Bolt/Contact bolt" }, rows.ConvertAll (r => r.CompanyName + "/" + r.Name).ToArray ());
			Assert.Single (site.Get<CompanyAllInfoHelper> ().GetCompanyInfo ("bo", 0, 10, "LoginName", true));
		}

		[Fact]
		public void AdminRowsFilteredByLoginName ()
		{
			Register ("acme", "Acme", "浙江杭州", "i1");
			Register ("bolt", "Bolt", "浙江宁波", "i1");
			CompanyAllInfoHelper all = site.Get<CompanyAllInfoHelper> ();
			// Four overloads with the same "bo" filter must each return only Bolt.
			foreach (List<CompanyAllInfo> rows in new[] { all.GetCompanyInfos ("bo", 0, 10, "LoginName", true), all.GetCompanyInfos ("bo", 0, 10, "LoginName", true, ""),
				all.GetCompanyInfo ("bo", 0, 10, "LoginName", "01", true), all.GetCompanyInfo ("bo", 0, 10, "LoginName", "01", true, "i1") })
				Assert.Equal ("Bolt", Assert.Single (rows).CompanyName);
		}

		[Fact]
		public void OneCompanysRowFilledFromItsRecords ()
		{
			Account bolt = Register ("bolt", "Bolt", "浙江宁波", "i1");
			CompanyAllInfo row = Assert.Single (site.Get<CompanyAllInfoHelper> ().GetCompanyInfo (Companies.GetID (bolt.ID)));
			// One row joins the account ID, the company, the contact's name, the address and the
			// company's EnumState.
			Assert.Equal (bolt.ID + "/Bolt/Contact bolt/浙江宁波/" + Enabled, row.AccountID + "/" + row.CompanyName + "/" + row.Name + "/" + row.Address + "/" + row.EnumState);
		}

		[Fact]
		public void IndustryPagesInMemoryTakeFromAndCount ()
		{
			foreach (string name in new[] { "A", "B", "C" })
				Register (name.ToLower (), name, "浙江杭州", "i1");
			Register ("d", "D", "浙江杭州", "i2");
			Func<List<CompanyBaseInfo>, string> names = l => string.Join (",", l.ConvertAll (c => c.CompanyName).ToArray ());
			// Sorted by CompanyName descending: i1 holds C, B, A. Start 1 with count 1 gives B,
			// and start 2 with count 5 gives only A. Across i1 and i2 the order is D, C, B, A, so
			// starts 0 and 2 with count 2 give "D,C" and "B,A".
			Assert.Equal ("B", names (Companies.GetCompanyByIndustryID (1, 1, "01", "i1", "CompanyName")));
			Assert.Equal ("A", names (Companies.GetCompanyByIndustryID (2, 5, "01", "i1", "CompanyName")));
			Assert.Equal ("D,C", names (Companies.GetCompanyByIndustryID (0, 2, "01", new List<string> { "i1", "i2" }, "CompanyName")));
			Assert.Equal ("B,A", names (Companies.GetCompanyByIndustryID (2, 2, "01", new List<string> { "i1", "i2" }, "CompanyName")));
		}

		[Fact]
		public void EmptyIdListsAndUnknownRolesGiveNoCompanies ()
		{
			Account acme = Register ("acme", "Acme", "浙江杭州", "i1");
			Register ("bolt", "Bolt", "浙江宁波", "i2");
			string id = Companies.GetID (acme.ID);
			CompanyIndustryHelper links = site.Get<CompanyIndustryHelper> ();
			List<string> none = new List<string> ();
			// Empty ID lists count 0 and list nothing; only i1's single company counts in the last
			// check.
			Assert.Equal ("0/0/0/1", links.GetCompanyCount (none) + "/" + links.GetCompanyIDList (none).Count + "/" + links.GetCompanyCounts (none) + "/" + links.GetCompanyCount (new List<string> { "i1" }));
			// An empty list of company IDs gives null, while a single ID finds that company.
			Assert.Null (Companies.GetCompanyByIndustry (none, 0, 10));
			Assert.Equal ("Acme", Assert.Single (Companies.GetCompanyByIndustry (new List<string> { id }, 0, 10)).CompanyName);
			Assert.Equal (0, Companies.GetCompanyCountByVip ("no such role"));

			// A failed update (no industry list) leaves the company's industries as they were.
			CompanyBaseInfo c = Companies.GetCompany (acme.ID);
			Assert.False (site.Get<CompanyAllInfoHelper> ().UpdateCompanyInfo (c, site.Get<CompanyContactHelper> ().GetContact (id), site.Get<CompanyExtendInfoHelper> ().GetCompanyExtendInfo (id), null));
			Assert.Equal (new[] { "i1" }, links.GetIndustryID (id).ToArray ());
		}

		[Fact]
		public void PersonMembers ()
		{
			PersonLeaguerHelper people = site.Get<PersonLeaguerHelper> ();
			// A person account with CompanyState 0 and its ID set by the caller.
			Account a = new Account { ID = VelleRix.Helper.CreateNewID (), LoginName = "li", CompanyState = 0 };
			Assert.True (people.AddPersonLeaguer (a, new PersonLeaguer { Name = "Li", Email = "li@example.org" }, "member"));
			Assert.Equal ("member", site.Get<AccountHelper> ().GetAccountRolesByRoleID ("member") [0].RoleID);
			PersonLeaguer p = people.GetPersonLeaguer (a.ID);
			Assert.Equal ("Li", people.GetPersonLeaguers ("", 0, 10, "Created", true) [0].Name);
			Assert.Equal (a.ID, people.GetAccountIDByID (p.ID));
			Assert.False (people.ExistnterPersonLeaguer ("Li"));
			Assert.True (people.ExistnterEmail ("li@example.org", p.ID));
			p.Phone = "555";
			Assert.True (people.UpdatePersonLeaguer (p));
			Assert.Equal ("555", people.GetAllPersonLeaguer () [0].Phone);
			// Deleting the person also deletes its account.
			Assert.True (people.DeletePersonLeaguer (a.ID));
			Assert.Null (people.GetPersonLeaguer (a.ID));
			Assert.Null (site.Get<AccountHelper> ().GetAccount (a.ID));
		}

		[Fact]
		public void KeepResumeRecords ()
		{
			HRHelper hr = site.Get<HRHelper> ();
			// A new resume gets EnumState "1" and an AuditText built from it.
			hr.AddResume (new HR_PersonalInformation { ID = "r1", AccountID = "p1", Name = "Li" });
			HR_PersonalInformation r = hr.GetPerInfo ("r1") [0];
			Assert.Equal ("1", r.EnumState);
			Assert.Contains ("已启用", r.AuditText);
			// Only the listed Name field is written, so AccountID p1 survives even though the
			// passed object lacks it.
			hr.UpdateResume (new HR_PersonalInformation { ID = "r1", Name = "Wang" }, new[] { "Name" });
			hr.UpdateEnumState ("r1", "2");
			r = hr.GetPerInfo ("r1") [0];
			Assert.Equal ("Wang/2/p1", r.Name + "/" + r.EnumState + "/" + r.AccountID);
			hr.DeleteResume ("r1");
			Assert.Empty (hr.GetPerInfo ("r1"));
			// The data classes' page names.
			Assert.Equal ("a_b.html", new Bidding { ID = "{a-b}" }.FullUrl);
		}

		[Fact]
		public void ResumeListsAndCompanyInvitations ()
		{
			HRHelper hr = site.Get<HRHelper> ();
			foreach (string id in new[] { "r1", "r2", "r3" })
				hr.AddResume (new HR_PersonalInformation { ID = id, AccountID = id == "r3" ? "p3" : "p1" });
			Assert.Equal (3, hr.GetResumeCount ());
			// Resumes come back last-added first: r3, r2, r1 with a count of 2.
			Assert.Equal (new[] { "r3", "r2" }, hr.GetAllResume (0, 2).ConvertAll (r => r.ID).ToArray ());
			Assert.Equal (new[] { "r2", "r1" }, hr.GetPersonalInformation ("p1", 0, 10, 0).ConvertAll (r => r.ID).ToArray ());
			Assert.Null (hr.GetPersonalInformation ("nobody", 0, 10, 0));
			// Mode 0 counts p1's own two resumes; mode 9 counts all three.
			Assert.Equal (2, hr.GetResumeNumber ("p1", 0));
			Assert.Equal (3, hr.GetResumeNumber ("p1", 9));

			// Company "acme" invites person p3 for its job; its resume view then shows p3's resume.
			Account acme = Register ("acme", "Acme", "浙江杭州", "i1");
			string companyID = Companies.GetID (acme.ID);
			site.Assistant.Insert (new Recruiting { ID = "job1", CompanyID = companyID, JobName = "Tea taster", CreatTime = DateTime.Now });
			Assert.False (hr.ExistGetResume ("p3", "job1"));
			hr.AddGetResume ("p3", "job1");
			Assert.True (hr.ExistGetResume ("p3", "job1"));
			Assert.Equal ("p3", hr.GetCompanyPersonalID (companyID) [0].HR_PersonalInformationID);
			// Mode 1 with the company's account ID lists resumes of the people invited to that
			// company's jobs, here only r3.
			Assert.Equal (new[] { "r3" }, hr.GetPersonalInformation (acme.ID, 0, 10, 1).ConvertAll (r => r.ID).ToArray ());
			Assert.Equal (1, hr.GetResumeNumber (acme.ID, 1));
		}

		[Fact]
		public void ResumeEducationAndWorkEntries ()
		{
			HRHelper hr = site.Get<HRHelper> ();
			hr.AddEducation (new HR_Education { PersonalInfoID = "r1", School = "B", StartTime = new DateTime (2004, 9, 1) });
			hr.AddEducation (new HR_Education { PersonalInfoID = "r1", School = "A", StartTime = new DateTime (2000, 9, 1) });
			hr.AddJob (new HR_JobExperience { PersonalInfoID = "r1", Company = "Y", JobStartTime = new DateTime (2010, 1, 1) });
			hr.AddJob (new HR_JobExperience { PersonalInfoID = "r1", Company = "X", JobStartTime = new DateTime (2008, 1, 1) });
			List<HR_Education> schools = hr.GetEducation ("r1");
			// Education and jobs are ordered by start date ascending whatever the order they were
			// added in.
			Assert.Equal ("A,B", schools [0].School + "," + schools [1].School);
			List<HR_JobExperience> jobs = hr.GetJob ("r1");
			Assert.Equal ("X,Y", jobs [0].Company + "," + jobs [1].Company);
			hr.DeleteEducation (schools [0].ID);
			hr.DeleteJob (jobs [1].ID);
			// A trailing "+" appears if more than one entry remains, which makes the assertion
			// fail.
			Assert.Equal ("B", hr.GetEducation ("r1") [0].School + (hr.GetEducation ("r1").Count == 1 ? "" : "+"));
			Assert.Equal ("X", hr.GetJob ("r1") [0].Company + (hr.GetJob ("r1").Count == 1 ? "" : "+"));
		}

		[Fact]
		public void RecruitingListsOfTheSite ()
		{
			RecruitingHelper jobs = site.Get<RecruitingHelper> ();
			site.Assistant.Insert (new Recruiting { ID = "j2", CompanyID = "c1", JobName = "Tea taster", JobAddress = "Hangzhou", CreatTime = new DateTime (2020, 1, 2) });
			site.Assistant.Insert (new Recruiting { ID = "j1", CompanyID = "c2", JobName = "Driver", CreatTime = new DateTime (2020, 1, 3) });
			site.Assistant.Insert (new Recruiting { ID = "j3", CompanyID = "c1", JobName = "Tea buyer", CreatTime = new DateTime (2020, 1, 1) });
			Assert.Equal ("c2", jobs.GetRecruiting ("j1").CompanyID);
			Assert.Null (jobs.GetRecruiting ("none"));
			// Jobs are ordered by CreatTime newest first. For c1 that is j2 (2 January) then j3 (1
			// January); overall, start 0 with count 2 gives j1 and j2.
			Assert.Equal (new[] { "j2", "j3" }, jobs.GetRecruitings ("c1").ConvertAll (j => j.ID).ToArray ());
			Assert.Equal (new[] { "j1", "j2" }, jobs.GetRecruitings (0, 2).ConvertAll (j => j.ID).ToArray ());
			Assert.Equal (new[] { "j2", "j3" }, jobs.GetRecruitings (1, 2, 0).ConvertAll (j => j.ID).ToArray ());
			// "Tea" matches two job names and an empty filter matches all three.
			Assert.Equal (2, jobs.GetRecruitingCount ("Tea", 0));
			Assert.Equal (3, jobs.GetRecruitingCount ("", 0));
			// Start 1 of the two "Tea" jobs, newest first, leaves only j3.
			Assert.Equal (new[] { "j3" }, jobs.GetRecruitings ("Tea", 1, 5, 0).ConvertAll (j => j.ID).ToArray ());
		}
	}
}
