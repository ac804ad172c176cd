using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Thinkment.Data;
using VelleRix.Utils;
using Xunit;

namespace VelleRix.Tests.Site
{
	/// <summary>
	/// The web site started as the README starts it, `bash site.sh start PORT`, on free loopback ports, with
	/// SITE_ROOT naming a copy of VelleRix.CD.Web/src (as built) in a temp folder, so the site's database
	/// (App_Data/CD.db, made from the schemas on first use) starts empty and goes away with the copy. Tests add
	/// data through the product's helpers (Helpers, Assistant) on that same database file and request pages with
	/// Get. One site serves every test class in the "Site" collection; its cache is off (Config/site.config of
	/// the copy), and each test should use data of its own.
	/// </summary>
	public class SiteFixture : IDisposable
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

		public SiteFixture () : this (false)
		{
		}

		/// <summary>The site; with shippedCache, Config/site.config stays as shipped (cache on).</summary>
		protected SiteFixture (bool shippedCache)
		{
			repo = Repository.Root;
			Root = Path.Combine (folder.Path, "src");
			VelleRix.Helper.CopyDirectory (Path.Combine (repo, "VelleRix.CD.Web/src"), Root);
			foreach (string db in Directory.GetFiles (Path.Combine (Root, "App_Data"), "*.db"))
				File.Delete (db);
			// Controls show the data as it is now: the copy runs with the cache off.
			string config = Path.Combine (Root, "Config/site.config");
			if (!shippedCache)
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
			return Send ("GET", path, null, null);
		}

		/// <summary>The reply to a form post of the fields to the path (redirects are not followed).</summary>
		public Reply Post (string path, IDictionary<string, string> fields)
		{
			byte [] form = Encoding.UTF8.GetBytes (string.Join ("&", fields.Select (f => WebUtility.UrlEncode (f.Key) + "=" + WebUtility.UrlEncode (f.Value))));
			return Send ("POST", path, "application/x-www-form-urlencoded", form);
		}

		/// <summary>The reply to a form post of name, value, name, value… to the path.</summary>
		public Reply Post (string path, params string[] form)
		{
			var fields = new Dictionary<string, string> ();
			for (int i = 0; i + 1 < form.Length; i += 2)
				fields [form [i]] = form [i + 1];
			return Post (path, fields);
		}

		Reply Send (string method, string path, string contentType, byte[] content)
		{
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create ("http://127.0.0.1:" + Port + path);
			request.AllowAutoRedirect = false;
			request.CookieContainer = Cookies;
			request.Method = method;
			if (content != null) {
				request.ContentType = contentType;
				using (Stream s = request.GetRequestStream ())
					s.Write (content, 0, content.Length);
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

		/// <summary>
		/// The reply to a postback of the page's form to path: the given name/value pairs, then the page's other
		/// field values. A name, or a value, that starts with '$' stands for the page's full control name ending
		/// so ("$TxtTitle"); a value "file:NAME" uploads a small file NAME.
		/// </summary>
		public Reply Post (string path, Reply page, params string[] fields)
		{
			string boundary = "----" + Guid.NewGuid ().ToString ("N");
			StringBuilder body = new StringBuilder ();
			List<string> pairs = new List<string> ();
			foreach (string field in fields)
				pairs.Add (FullName (page.Body, field));
			// What a browser sends besides: the values of the form's hidden and text inputs and its lists' selections.
			foreach (Match m in Regex.Matches (page.Body, "<input[^>]*type=\"(hidden|text)\"[^>]*>|<select[^>]*>.*?</select>", RegexOptions.Singleline)) {
				string name = Attribute (m.Value, "name");
				Match option = Regex.Match (m.Value, "<option selected=\"selected\"[^>]*>");
				option = option.Success ? option : Regex.Match (m.Value, "<option[^>]*>");
				string tag = m.Value.StartsWith ("<select") ? option.Value : m.Value;
				if (name != "" && tag != "" && !pairs.Contains (name))
					pairs.AddRange (new [] { name, WebUtility.HtmlDecode (Attribute (tag, "value")) });
			}
			for (int i = 0; i < pairs.Count; i += 2) {
				string name = pairs [i], value = pairs [i + 1];
				body.Append ("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"");
				if (value.StartsWith ("file:"))
					body.Append ("; filename=\"" + value.Substring (5) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n" + value + "\r\n");
				else
					body.Append ("\r\n\r\n" + value + "\r\n");
			}
			body.Append ("--" + boundary + "--\r\n");
			return Send ("POST", path, "multipart/form-data; boundary=" + boundary, Encoding.UTF8.GetBytes (body.ToString ()));
		}

		/// <summary>
		/// A press of the button on the page in a desktop browser (tests/Site/browser.js: jsdom, the page's scripts
		/// running) after filling the fields ("IdEnd=value"): "POSTED url status" and the reply, or "STOPPED".
		/// </summary>
		public string Press (string path, string button, params string[] fields)
		{
			string arguments = string.Join (" ", new [] { Repository.Path ("tests/Site/browser.js"), "http://127.0.0.1:" + Port + path, button }.Concat (fields).Select (a => "\"" + a + "\""));
			ProcessStartInfo info = new ProcessStartInfo ("node", arguments) { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
			using (Process p = Process.Start (info)) {
				string output = p.StandardOutput.ReadToEnd ();
				p.WaitForExit ();
				return output;
			}
		}

		/// <summary>
		/// Makes the channel's list pages a template of the copy, cgi-bin/templates/name.ascx, holding just the control
		/// (~/control.ascx, its ID the control's file name) with the attributes.
		/// </summary>
		public void ControlTemplate (string channelID, string name, string control, string attributes)
		{
			string templates = Path.Combine (Root, "cgi-bin/templates");
			File.WriteAllText (Path.Combine (templates, name + ".ascx"), "<%@ Control Language=\"C#\" %>\n<%@ Register TagPrefix=\"site\" TagName=\"X\" Src=\"~/" + control + ".ascx\" %>\n"
				+ "<form runat=\"server\"><site:X ID=\"" + Path.GetFileName (control) + "\" runat=\"server\" MainCssClass=\"plain\" " + attributes + " /></form>");
			File.WriteAllText (Path.Combine (templates, "groups", name + ".xml"), "<TemplateGroup name='" + name + "'><Item alias='" + channelID + "' template='" + name + ".ascx' detailTemplate='detail.ascx' /></TemplateGroup>");
		}

		static string Attribute (string tag, string name)
		{
			Match m = Regex.Match (tag, "\\s" + name + "=\"([^\"]*)\"");
			return m.Success ? m.Groups [1].Value : "";
		}

		static string FullName (string html, string name)
		{
			if (!name.StartsWith ("$"))
				return name;
			Match m = Regex.Match (html, "[\\w$]*" + Regex.Escape (name) + "(?![\\w$])");
			return m.Success ? m.Value : name;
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
		internal static int FreePort ()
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

	/// <summary>A second site as SiteFixture starts it, with the shipped cache setting (on), for the tests of the cache.</summary>
	public sealed class CachedSiteFixture : SiteFixture
	{
		public CachedSiteFixture () : base (true)
		{
		}
	}

	[CollectionDefinition ("CachedSite")]
	public class CachedSiteCollection : ICollectionFixture<CachedSiteFixture>
	{
	}
}
