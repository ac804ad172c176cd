/*
 * Checks the Query, Export, Import and Update jobs of the site component processors by running the
 * component host against throwaway site folders. Site copies the web project's configs,
 * data-source XML and SQL schema into a new folder and opens the database once, so every site
 * starts with empty tables. Assistant opens that same database. Each test seeds channels, tags,
 * templates or data files. It then runs the host, either in-process through Program.Run with a
 * StringWriter or as a child process. Finally it checks the listing text, the files written and
 * the rows in the target site's database. Dispose clears the static BaseHelper.SiteRoot before
 * deleting the temporary folder, so no test leaves a site root for the next one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Thinkment.Data;
using VelleRix.CD;
using VelleRix.SM;
using Xunit;

namespace VelleRix.Tests.Components
{
	/// <summary>The jobs of the site components' processors (VelleRix.CD.Components), each run through the example host on temporary site folders.</summary>
	public class ComponentTests : IDisposable
	{
		/// <summary>
		/// Every site, package and zip a test makes lives under this folder. xUnit builds a new
		/// class instance for each test method, so each test gets its own folder.
		/// </summary>
		readonly TempFolder temp = new TempFolder ();
		/// <summary>
		/// Channels whose ParentID is this value are top-level. The Channels Query lists them and
		/// leaves their children out.
		/// </summary>
		const string Top = VelleRix.Helper.EmptyGUID;

		public void Dispose ()
		{
			// SiteRoot is static and shared by every test in the process. It is cleared before the
			// folder is deleted, so no later test sees a path that is gone.
			BaseHelper.SiteRoot = null;
			temp.Dispose ();
		}

		static string Manifest (string name)
		{
			// The tests pass these component manifests (Templates, Channels, Site, Install,
			// DBUpdate, MSSQLMigrate) as the host's first argument.
			return Repository.Path ("VelleRix.CD.Components/manifests/" + name + ".xml");
		}

		/// <summary>A site as the processors need it: its settings, data-source file and schema.</summary>
		string Site (string name)
		{
			// temp.File maps a name to a path inside the temporary folder. web is the shipped web
			// project whose files seed each site.
			string site = temp.File (name), web = Repository.Path ("VelleRix.CD.Web/src");
			Directory.CreateDirectory (Path.Combine (site, "Config"));
			Directory.CreateDirectory (Path.Combine (site, "App_Data/Xml"));
			// The database is made from the schema beside the data-source file when it is first opened.
			foreach (string f in new [] { "Config/db.config", "Config/site.config", "App_Data/Xml/VelleRix.CD.Content.xml", "App_Data/Xml/VelleRix.CD.Content.sql" })
				File.Copy (Path.Combine (web, f), Path.Combine (site, f));
			// Null criteria counts every row. The count is thrown away; the call only makes sure
			// the database file exists before the host touches the site.
			Assistant (site).Count<Channel> (null);
			return site;
		}

		/// <summary>The site's database, opened as db.config says.</summary>
		static ObjectAssistant Assistant (string site)
		{
			var oa = new ObjectAssistant ();
			// The connection string must be loaded before LoadDataSource. That way the database
			// named by the second argument below uses this SQLite file instead of the connection
			// written in the XML.
			oa.LoadDBConnectionString ("Data Source=" + site + "/App_Data/CD.db;Version=3", "Thinkment.Data.SqliteDriver");
			oa.LoadDataSource (Path.Combine (site, "App_Data/Xml"), "VelleRix.CD");
			return oa;
		}

		static string ChannelIDs (string site)
		{
			// Channel IDs in ID order joined by commas, for example "A,B,C". A site with no
			// channels gives an empty string.
			return string.Join (",", Assistant (site).List<Channel> (null, new [] { new Order ("ID") }).ConvertAll (c => c.ID).ToArray ());
		}

		/// <summary>Writes files under a folder: name, text, name, text…</summary>
		static void Write (string folder, params string[] nameAndText)
		{
			// The arguments must come in name/text pairs. With an odd count, nameAndText[i + 1]
			// runs past the end of the array.
			for (int i = 0; i < nameAndText.Length; i += 2) {
				string f = Path.Combine (folder, nameAndText [i]);
				// Creates any missing parent folders, such as controls/js for controls/js/list.js.
				Directory.CreateDirectory (Path.GetDirectoryName (f));
				File.WriteAllText (f, nameAndText [i + 1]);
			}
		}

		/// <summary>Two groups; news.xml names home.ascx (control list.ascx, file site.css) and article.ascx.</summary>
		static void AddTemplates (string site)
		{
			// The resulting tree has two group files under groups/. home.ascx.xml lists control
			// list.ascx and file site.css. list.ascx.xml lists js/list.js under controls/.
			// other.xml is an empty group that a named export must leave out.
			Write (Path.Combine (site, "cgi-bin/templates"),
				"groups/news.xml", "<TemplateGroup name=\"News\" description=\"News pages\"><Item template=\"home.ascx\" detailTemplate=\"article.ascx\"/></TemplateGroup>",
				"groups/other.xml", "<TemplateGroup name=\"Other\"/>",
				"home.ascx", "home", "home.ascx.xml", "<Template><Control file=\"list.ascx\"/><File name=\"site.css\"/></Template>",
				"article.ascx", "article", "article.ascx.xml", "<Template/>", "site.css", "body{}",
				"controls/list.ascx", "list", "controls/list.ascx.xml", "<DataControl><File name=\"js/list.js\"/></DataControl>",
				"controls/js/list.js", "var x;");
		}

		static string Host (params string[] args)
		{
			var output = new StringWriter ();
			// The run happens in-process, so an exception thrown by a processor surfaces in the
			// test as an exception from Host.
			ComponentHost.Program.Run (args, output);
			return output.ToString ();
		}

		/// <summary>The host run as a program, as the README runs it.</summary>
		static string HostProgram (params string[] args)
		{
			// CodeBase is a URI, and LocalPath turns it into a file path. Each argument is wrapped
			// in quotes so paths containing spaces stay single arguments.
			var psi = new ProcessStartInfo ("mono", "\"" + new Uri (typeof (ComponentHost.Program).Assembly.CodeBase).LocalPath + "\" \"" + string.Join ("\" \"", args) + "\"") {
				UseShellExecute = false, RedirectStandardOutput = true
			};
			using (var p = Process.Start (psi)) {
				// All output is read before WaitForExit, so a full output pipe cannot leave the
				// child blocked while the test waits for it.
				string output = p.StandardOutput.ReadToEnd ();
				p.WaitForExit ();
				// A non-zero exit code from the child fails the test before its output is checked.
				Assert.Equal (0, p.ExitCode);
				return output;
			}
		}

		[Fact]
		public void TemplateGroupsListedExportedAndImported ()
		{
			// Both sites come from the same shipped files. package is the Export target that
			// Import later reads from.
			string site = Site ("site"), other = Site ("other"), package = temp.File ("package");
			AddTemplates (site);
			// The zip holds the Templates manifest as Templates.xml. The host is handed the
			// archive instead of the XML file.
			Directory.CreateDirectory (temp.File ("zip"));
			File.Copy (Manifest ("Templates"), temp.File ("zip/Templates.xml"));
			ZipUtils.CreateZip (temp.File ("zip"), File.Create (temp.File ("templates.zip")));
			// Each listed group is one line: group file name, group name and description,
			// separated by tabs and ended by a newline. An empty description leaves a trailing
			// tab, as the "other.xml" line shows.
			string listed = HostProgram (temp.File ("templates.zip"), "Query", site);
			Assert.Contains ("news.xml\tNews\tNews pages\n", listed);
			Assert.Contains ("other.xml\tOther\t\n", listed);

			// Only the named group, with the templates, controls and files it needs, laid out as cgi-bin/templates.
			Host (Manifest ("Templates"), "Export", site, "-target", package, "NEWS.xml");
			// Group and template descriptors sit at the package root and under controls/. Files
			// that templates name are placed under templates/.
			foreach (string f in new [] { "groups/news.xml", "home.ascx", "article.ascx.xml", "controls/list.ascx.xml", "templates/site.css", "templates/controls/js/list.js" })
				Assert.True (File.Exists (Path.Combine (package, f)), f);
			Assert.False (File.Exists (Path.Combine (package, "groups/other.xml")));

			// The trailing "name;value" argument is written as a parameter into the target's
			// site.config, which the last check below reads back.
			Host (Manifest ("Templates"), "Import", other, "-source", package, "CD.RootUrl;http://cms.example/");
			Assert.Contains ("news.xml\tNews\tNews pages\n", Host (Manifest ("Templates"), "Query", other));
			Assert.True (File.Exists (Path.Combine (other, "cgi-bin/templates/home.ascx")));
			Assert.Contains ("http://cms.example/", File.ReadAllText (Path.Combine (other, "Config/site.config")));

			// The shipped group carries every template it names.
			string shipped = Site ("shipped");
			// The shipped template folder is copied in, so the export below runs over the real
			// templates instead of the test set.
			VelleRix.Helper.CopyDirectory (Repository.Path ("VelleRix.CD.Web/src/cgi-bin/templates"), Path.Combine (shipped, "cgi-bin/templates"));
			// No group is named here. The export is then read back from groups/plain.xml in the
			// target.
			Host (Manifest ("Templates"), "Export", shipped, "-target", temp.File ("plain"));
			TemplateGroup plain = new TemplateGroup ();
			plain.FromFile (temp.File ("plain/groups"), "plain.xml");
			foreach (TemplateGroup.Item i in plain.Items)
				foreach (string t in new [] { i.Template, i.DetailTemplate })
					Assert.True (t == "" || File.Exists (temp.File ("plain/" + t + ".xml")), t);
		}

		[Fact]
		public void ChannelsExportedAndImportedBack ()
		{
			string site = Site ("site"), other = Site ("other");
			// This assistant stays open on the site's database. It is reused after the import to
			// read the rows the host wrote.
			ObjectAssistant oa = Assistant (site);
			// A holds B, which holds C; D is another top-level channel.
			foreach (string[] ch in new [] { new [] { "A", Top }, new [] { "B", "A" }, new [] { "C", "B" }, new [] { "D", Top } })
				oa.Insert (new Channel { ID = ch [0], ParentID = ch [1], Name = "n" + ch [0] });
			// Only top-level channels are listed, each as ID, name and an empty third column.
			// Child B does not appear.
			string listed = Host (Manifest ("Channels"), "Query", site);
			Assert.Contains ("A\tnA\t\nD\tnD\t\n", listed);
			Assert.DoesNotContain ("B\t", listed);

			// Exporting A carries its whole subtree, B and C, but not the sibling D. That is why
			// the other site ends with exactly A,B,C.
			Host (Manifest ("Channels"), "Export", site, "-target", temp.File ("out"), "A");
			Host (Manifest ("Channels"), "Import", other, "-source", temp.File ("out"));
			Assert.Equal ("A,B,C", ChannelIDs (other));
			// Back into the site: the stored channels are updated, not doubled.
			oa.Update (new Channel { ID = "A", ParentID = Top, Name = "changed" });
			Host (Manifest ("Channels"), "Import", site, "-source", temp.File ("out"));
			Assert.Equal ("A,B,C,D", ChannelIDs (site));
			Assert.Equal ("nA", oa.List<Channel> (new Criteria (CriteriaType.Equal, "ID", "A")) [0].Name);

			// A failure is logged in the site's log and reaches the host.
			Assert.Throws<FileNotFoundException> (() => Host (Manifest ("Channels"), "Import", site, "-source", temp.Path));
			// The processor records the failure under this event name in the site's
			// App_Data/Logs/events.log.
			Assert.Contains ("SiteCreaction_ChannelProcessor_Import", File.ReadAllText (Path.Combine (site, "App_Data/Logs/events.log")));
		}

		[Fact]
		public void WholeSiteClonedIntoEmptySite ()
		{
			// The empty site has its schema but no rows, so everything it holds after Import came
			// from the clone.
			string site = Site ("site"), empty = Site ("empty");
			AddTemplates (site);
			ObjectAssistant oa = Assistant (site);
			oa.Insert (new Channel { ID = "A", ParentID = Top });
			oa.Insert (new Channel { ID = "B", ParentID = "A" });
			// A tag on child B checks that channel tags travel with the cloned channels.
			oa.Insert (new ChannelTag { ID = "t", ChannelID = "B", Identifier = "hot" });
			// The Site manifest's Query lists the whole-site component by its display name,
			// between tabs.
			Assert.Contains ("\t整个站点\t", Host (Manifest ("Site"), "Query", site));

			// The target folder does not exist yet.
			Host (Manifest ("Site"), "Export", site, "-target", temp.File ("new/clone"));
			Host (Manifest ("Site"), "Import", empty, "-source", temp.File ("new/clone"));
			Assert.Equal ("A,B", ChannelIDs (empty));
			// Assert.Single fails unless exactly one tag was stored in the empty site.
			ChannelTag tag = Assert.Single (Assistant (empty).List<ChannelTag> (null));
			Assert.Equal ("t B hot", tag.ID + " " + tag.ChannelID + " " + tag.Identifier);
			// The template files, including a control file two folders deep, are copied along with
			// the database rows.
			Assert.True (File.Exists (Path.Combine (empty, "cgi-bin/templates/controls/js/list.js")));
		}

		[Fact]
		public void InstallParametersApplied ()
		{
			string site = Site ("site");
			// Each argument is split at its first semicolon only, so "Title;A;B" stores the value
			// "A;B". "NoValue" has no semicolon and adds no parameter.
			Host (Manifest ("Install"), "Import", site, "CD.RootUrl;http://cms.example/", "Title;A;B", "NoValue");
			XmlDocument doc = new XmlDocument ();
			doc.Load (Path.Combine (site, "Config/site.config"));
			Assert.Equal ("http://cms.example/", doc.SelectSingleNode ("//Parameter[@Name='CD.RootUrl']/@Value").Value);
			Assert.Equal ("A;B", doc.SelectSingleNode ("//Parameter[@Name='Title']/@Value").Value);
			Assert.Null (doc.SelectSingleNode ("//Parameter[@Name='NoValue']"));
		}

		[Fact]
		public void DatabaseUpdatedFromUpdateXml ()
		{
			string site = Site ("site"), data = temp.File ("data");
			// This is the connection the Update job must write into the shipped Content.xml,
			// matching the site's own database.
			string conn = "Data Source=" + site + "/App_Data/CD.db;Version=3";
			// The site's own list of its databases, whose "{$App}" is the site folder.
			Directory.CreateDirectory (Path.Combine (site, "App_Data/DB"));
			File.Copy (Repository.Path ("VelleRix.CD.Web/src/App_Data/DB/CD.XML"), Path.Combine (site, "App_Data/DB/CD.XML"));
			// DB/Content.xml is a shipped data-source file with an SqlDbDriver connection that the
			// job copies into the site and rewrites. Update.XML has two Database blocks. The
			// SqliteDriver block holds an invalid statement, then an insert of 'new'. The
			// SqlDbDriver block inserts 'other'.
			Write (data, "DB/Content.xml", "<Objects><Database name=\"VelleRix.CD\" driver=\"Thinkment.Data.SqlDbDriver\" connectionString=\"Server=.\"><Object type=\"VelleRix.CD.Channel, VelleRix.Core\"/></Database></Objects>",
				"Update.XML", "<Update><Database db=\"VelleRix.CD\" driver=\"Thinkment.Data.SqliteDriver\"><Sql>NOT SQL</Sql><Sql>INSERT INTO [Channel] ([ID]) VALUES ('new')</Sql></Database>" +
				"<Database db=\"VelleRix.CD\" driver=\"Thinkment.Data.SqlDbDriver\"><Sql>INSERT INTO [Channel] ([ID]) VALUES ('other')</Sql></Database></Update>");
			Host (Manifest ("DBUpdate"), "Update", site, "-data", data);

			// The shipped file takes the site's driver and connection and keeps its objects.
			XmlDocument doc = new XmlDocument ();
			doc.Load (Path.Combine (site, "App_Data/DB/Content.xml"));
			XmlElement db = (XmlElement)doc.SelectSingleNode ("/Objects/Database");
			// Both attributes are compared as one string, so a failure shows the driver and the
			// connection together.
			Assert.Equal ("Thinkment.Data.SqliteDriver " + conn, db.GetAttribute ("driver") + " " + db.GetAttribute ("connectionString"));
			Assert.NotNull (db.SelectSingleNode ("Object"));
			// A failing statement is skipped; scripts for another driver do not run.
			Assert.Equal ("new", ChannelIDs (site));
		}

		[Fact]
		public void DatabaseUpdateOnASiteNotVisitedYetMakesItsDatabasesFirst ()
		{
			// This site is not built through Site, so it has no database until the Update job
			// makes one.
			string site = temp.File ("fresh"), data = temp.File ("data");
			foreach (string folder in new [] { "Config", "App_Data" })
				VelleRix.Helper.CopyDirectory (Repository.Path ("VelleRix.CD.Web/src/" + folder), Path.Combine (site, folder));
			// Removes the .db files copied from the web project, so the update must create the
			// module databases itself.
			foreach (string db in Directory.GetFiles (Path.Combine (site, "App_Data"), "*.db"))
				File.Delete (db);
			// The update targets the CompanyInfo module's database, which only the job itself can
			// have created here.
			Write (data, "Update.XML", "<Update><Database db=\"VelleRix.CD.Module.CompanyInfo\" driver=\"Thinkment.Data.SqliteDriver\">" +
				"<Sql>INSERT INTO [Industry] ([ID], [Title]) VALUES ('new', '新行业')</Sql></Database></Update>");
			Host (Manifest ("DBUpdate"), "Update", site, "-data", data);
			// The site then opens its database, with its tables and the update's row.
			string xml = Path.Combine (site, "App_Data/Xml/VelleRix.CD.Module.CompanyInfo.xml");
			// Puts the site folder in place of "{$App}" in the data-source file, so opening it
			// from the test reaches the database the job made.
			File.WriteAllText (xml, File.ReadAllText (xml).Replace ("{$App}", site));
			var oa = new ObjectAssistant ();
			oa.LoadFromFile (xml);
			// The first Industry row must carry the title inserted by the update script.
			Assert.Equal ("新行业", oa.List<VelleRix.CD.Module.Product.Industry> (null, null) [0].Title);
		}

		[Fact]
		public void MigrationQueryListsOleDbDatabases ()
		{
			string site = Site ("site"), data = temp.File ("data");
			// Modules.xml lists two OleDb databases, a and b, and one SQLite database, c, which
			// the Query must skip.
			Write (site, "App_Data/Access/Modules.xml", "<Objects><Database name=\"a\" driver=\"Thinkment.Data.OleDbDriver\"/>" +
				"<Database name=\"b\" driver=\"Thinkment.Data.OleDbDriver\"/><Database name=\"c\" driver=\"Thinkment.Data.SqliteDriver\"/></Objects>");
			// Sql.xml names the config files to inspect. The second lists no OleDb database, so it
			// produces no line.
			Write (data, "Sql.xml", "<Install><Database><ConfigFile>App_Data\\Access\\Modules.xml</ConfigFile></Database>" +
				"<Database><ConfigFile>App_Data\\Xml\\VelleRix.CD.Content.xml</ConfigFile></Database></Install>");
			// Expected output: a "manifest / processor: job" header, then one line for each config
			// file that has OleDb databases. Each such line holds the path, the names joined with
			// ";" and a message. A return-code line ends the output.
			Assert.Equal ("MSSQLMigrate / MSSQLMigrateProcessor: Query\nApp_Data\\Access\\Modules.xml\ta;b\t总共2个数据库需要更新。\nReturnCode: 0, Message: \n",
				Host (Manifest ("MSSQLMigrate"), "Query", site, "-data", data));
		}

		/// <summary>Reports where the type its argument names is found, looked up as the migration's Import looks up a data type.</summary>
		public class TypeLookup : VelleRix.CD.Components.BaseProcessor
		{
			protected override void Query ()
			{
				// Config.Arguments[0] is the first argument after the site. The assembly file that
				// Type.GetType resolves for it is reported as the item's ID.
				data.Add (new ComponentData { ID = Type.GetType (Config.Arguments [0]).Assembly.Location });
			}
		}

		[Fact]
		public void MigrationFindsModuleTypesInSiteBin ()
		{
			string site = Site ("site");
			// The module assemblies are copied into the site's bin, so the type named below can be
			// found there.
			VelleRix.Helper.CopyDirectory (Repository.Path ("VelleRix.CD.Web/src/bin"), Path.Combine (site, "bin"));
			// A one-codon component file that points at TypeLookup in the test assembly. The host
			// loads it in place of a shipped manifest.
			Write (temp.Path, "lookup.xml", "<Components><Component name=\"Lookup\" version=\"1\"><Codon name=\"TypeLookup\" class=\"" + typeof (TypeLookup).FullName + "\" assembly=\"VelleRix.Tests\"/></Component></Components>");
			// The reported path must be the copy under the site's bin, followed by the listing's
			// tab.
			Assert.Contains (Path.Combine (site, "bin", "VelleRix.CD.Module.CompanyInfo.dll") + "\t",
				Host (temp.File ("lookup.xml"), "Query", site, "VelleRix.CD.Module.CompanyInfo.CompanyBaseInfo, VelleRix.CD.Module.CompanyInfo"));
		}
	}
}
