using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Thinkment.Data;
using VelleRix.Utils;
using Xunit;

namespace VelleRix.Tests.Site
{
	/// <summary>
	/// The web site started as the README starts it, `bash site.sh start PORT`, on free loopback ports, with
	/// SITE_ROOT naming a copy of 001_VelleRixCDWeb/src (as built) in a temp folder, so the site's database
	/// (App_Data/CD.db, made from the schemas on first use) starts empty and goes away with the copy. Tests add
	/// data through the product's helpers (Helpers, Assistant) on that same database file and request pages with
	/// Get. One site serves every test class in the "Site" collection; its cache is off (Config/site.config of
	/// the copy), and each test should use data of its own.
	/// </summary>
	public sealed class SiteFixture : IDisposable
	{
		readonly TempFolder folder = new TempFolder ();
		readonly string repo;

		/// <summary>The served web root (the copy).</summary>
		public readonly string Root;
		public readonly int Port;
		/// <summary>The ORM on the site's databases, and the product's helpers on it.</summary>
		public readonly ObjectAssistant Assistant = new ObjectAssistant ();
		public readonly HelperFactory Helpers;
		/// <summary>The session cookie and any others the site sets.</summary>
		public readonly CookieContainer Cookies = new CookieContainer ();

		public SiteFixture ()
		{
			DirectoryInfo d = new DirectoryInfo (AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists (Path.Combine (d.FullName, "site.sh")))
				d = d.Parent;
			repo = d.FullName;
			Root = Path.Combine (folder.Path, "src");
			VelleRix.Helper.CopyDirectory (Path.Combine (repo, "001_VelleRixCDWeb/src"), Root);
			foreach (string db in Directory.GetFiles (Path.Combine (Root, "App_Data"), "*.db"))
				File.Delete (db);
			// Controls show the data as it is now: the copy runs with the cache off.
			string config = Path.Combine (Root, "Config/site.config");
			File.WriteAllText (config, File.ReadAllText (config).Replace ("<EnableCache>true</EnableCache>", "<EnableCache>false</EnableCache>"));
			// The copy's data sources name their files in full, for the site and for Assistant alike.
			foreach (string xml in Directory.GetFiles (Path.Combine (Root, "App_Data/Xml"), "*.xml"))
				File.WriteAllText (xml, File.ReadAllText (xml).Replace ("{$App}", Root));
			Assistant.LoadDataSource (Path.Combine (Root, "App_Data/Xml"));
			Helpers = new HelperFactory (Assistant);
			Port = FreePort ();
			SiteSh ("start " + Port);
		}

		public void Dispose ()
		{
			SiteSh ("stop " + Port);
			folder.Dispose ();
		}

		/// <summary>The reply to a GET of the path (redirects are not followed).</summary>
		public Reply Get (string path)
		{
			return Send (path, null);
		}

		/// <summary>The reply to a POST of the form (name=value pairs, URL-encoded here) to the path.</summary>
		public Reply Post (string path, params string[] form)
		{
			StringBuilder body = new StringBuilder ();
			for (int i = 0; i + 1 < form.Length; i += 2)
				body.Append (i == 0 ? "" : "&").Append (Uri.EscapeDataString (form [i])).Append ('=').Append (Uri.EscapeDataString (form [i + 1]));
			return Send (path, body.ToString ());
		}

		Reply Send (string path, string form)
		{
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create ("http://127.0.0.1:" + Port + path);
			request.AllowAutoRedirect = false;
			request.CookieContainer = Cookies;
			if (form != null) {
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				byte[] data = Encoding.UTF8.GetBytes (form);
				using (Stream s = request.GetRequestStream ())
					s.Write (data, 0, data.Length);
			}
			HttpWebResponse response;
			try {
				response = (HttpWebResponse) request.GetResponse ();
			} catch (WebException e) when (e.Response != null) {
				response = (HttpWebResponse) e.Response;
			}
			using (response)
			using (StreamReader reader = new StreamReader (response.GetResponseStream ()))
				return new Reply { Status = (int) response.StatusCode, Body = reader.ReadToEnd (), Location = response.Headers ["Location"], ContentType = response.ContentType };
		}

		void SiteSh (string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo ("bash", Path.Combine (repo, "site.sh") + " " + arguments) { UseShellExecute = false };
			info.EnvironmentVariables ["SITE_ROOT"] = Root;
			using (Process p = Process.Start (info)) {
				p.WaitForExit ();
				Assert.Equal (0, p.ExitCode);
			}
		}

		/// <summary>A port that is free, and so is the next one (the FastCGI server's).</summary>
		static int FreePort ()
		{
			while (true) {
				TcpListener l = new TcpListener (IPAddress.Loopback, 0);
				l.Start ();
				int port = ((IPEndPoint) l.LocalEndpoint).Port;
				l.Stop ();
				try {
					TcpListener next = new TcpListener (IPAddress.Loopback, port + 1);
					next.Start ();
					next.Stop ();
					return port;
				} catch (SocketException) {
				}
			}
		}
	}

	public class Reply
	{
		public int Status;
		public string Body;
		public string Location;
		public string ContentType;
	}

	[CollectionDefinition ("Site")]
	public class SiteCollection : ICollectionFixture<SiteFixture>
	{
	}
}
