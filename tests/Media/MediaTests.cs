/*
 * Drives a running site over HTTP, reached through SiteFixture in the "Site" collection, to test
 * file upload with its Ajax progress poll and the video conversion page. One further test runs
 * HttpUploadModule in process. PostFile scrapes a page's form action and hidden fields with
 * regular expressions and posts them back as multipart data, so these tests depend on the exact
 * markup the pages render. The in-process test feeds the module an ISAPIWorkerRequest that hands
 * out the body in small chunks. It flips Mono's private application-start flag by reflection and
 * restores it in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using VelleRix.Tests.Site;
using VelleRix.UploadFile;
using Xunit;

namespace VelleRix.Tests.Media
{
	/// <summary>The upload page with its progress poll, and the video page (mencoder, ffmpeg, player code).</summary>
	[Collection ("Site")]
	public class MediaTests
	{
		readonly string Site;
		/// <summary>
		/// One client shared by all tests; calls block on .Result.
		/// </summary>
		static readonly HttpClient Client = new HttpClient ();

		public MediaTests (SiteFixture site)
		{
			Site = "http://127.0.0.1:" + site.Port + "/";
		}

		// Gets the page, then posts its form (hidden fields and button) with one file to the form's action.
		string PostFile (string page, string field, string button, string file, out string action)
		{
			string form = Client.GetStringAsync (Site + page).Result;
			// The action keeps its query string, which carries UploadID for the progress poll.
			action = Regex.Match (form, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value;
			var content = new MultipartFormDataContent ();
			// Only hidden inputs whose attributes appear in the order name, id, value are matched;
			// any other order is silently left out of the post.
			foreach (Match m in Regex.Matches (form, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				content.Add (new StringContent (m.Groups[2].Value), m.Groups[1].Value);
			// Sends the button's name so the page sees the button as clicked.
			content.Add (new StringContent ("go"), button);
			content.Add (new ByteArrayContent (File.ReadAllBytes (file)), field, Path.GetFileName (file));
			return Client.PostAsync (Site + action, content).Result.Content.ReadAsStringAsync ().Result;
		}

		[Fact]
		public void UploadProgressReadsComplete ()
		{
			using (var temp = new TempFolder ()) {
				// Above the 4 MB that ASP.NET lets through unless Web.config says more.
				File.WriteAllBytes (temp.File ("blob.bin"), new byte[5000000]);
				string action;
				string page = PostFile ("Upload.aspx", "UploadedFile", "Send", temp.File ("blob.bin"), out action);
				Assert.Contains ("blob.bin: 5000000 bytes", page);
				Assert.Contains ("<script>pb.UploadComplete()</script>", page);
				// Adding 9, the length of "UploadID=", takes everything after it as the upload ID.
				string id = action.Substring (action.IndexOf ("UploadID=") + 9);
				// A finished upload polls as the completion script, while an ID the site never saw
				// gives an empty answer.
				Assert.Equal ("pb.UploadComplete();ClearTimer();", Client.GetStringAsync (Site + "Ajax/UploadFile.aspx?UploadID=" + id + "&t=0.5").Result.Trim ());
				Assert.Equal ("", Client.GetStringAsync (Site + "Ajax/UploadFile.aspx?UploadID=" + Guid.NewGuid () + "&t=0.5").Result.Trim ());
			}
		}

		[Fact]
		public void UploadProgressReadsErrorWhenTheUploadsPageFails ()
		{
			string id = Guid.NewGuid ().ToString ();
			var content = new MultipartFormDataContent ();
			// Invalid view state makes the page fail with status 500; the poll for that ID then
			// reports the error script.
			content.Add (new StringContent ("not view state"), "__VIEWSTATE");
			content.Add (new ByteArrayContent (new byte[1000]), "UploadedFile", "blob.bin");
			Assert.Equal (500, (int) Client.PostAsync (Site + "Upload.aspx?UploadID=" + id, content).Result.StatusCode);
			Assert.Equal ("pb.UploadError();ClearTimer();", Client.GetStringAsync (Site + "Ajax/UploadFile.aspx?UploadID=" + id + "&t=0.5").Result.Trim ());
		}

		[Fact]
		public void UploadModuleKeepsABodyThatArrivesInChunksSmallerThanAsked ()
		{
			// 1000 bytes counting 0 to 255 and wrapping, so a byte that lands in the wrong place
			// changes the result.
			byte[] body = Enumerable.Range (0, 1000).Select (i => (byte) i).ToArray ();
			var worker = new System.Web.Hosting.ISAPIWorkerRequest (body);
			// The module reads the request of a started application (Mono's factory flag), as a host hands it over.
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
			// Reaches the private singleton HttpApplicationFactory.theFactory and its
			// app_start_needed flag, saving the flag's value to restore it later.
			Type factory = typeof (HttpApplication).Assembly.GetType ("System.Web.HttpApplicationFactory");
			object theFactory = factory.GetField ("theFactory", flags).GetValue (null);
			FieldInfo startNeeded = factory.GetField ("app_start_needed", flags);
			object was = startNeeded.GetValue (theFactory);
			var app = new HttpApplication ();
			AppDomain.CurrentDomain.SetData (".appVPath", "/");
			// The application's private context and HttpContext.Current both become a context over
			// the chunked worker.
			typeof (HttpApplication).GetField ("context", flags).SetValue (app, HttpContext.Current = new HttpContext (worker));
			try {
				// False makes the application count as started while the module's BeginRequest
				// handler is invoked directly.
				startNeeded.SetValue (theFactory, false);
				typeof (HttpUploadModule).GetMethod ("context_BeginRequest", flags).Invoke (new HttpUploadModule (), new object[] { app, EventArgs.Empty });
			} finally {
				startNeeded.SetValue (theFactory, was);
				HttpContext.Current = null;
			}
			// Cached is non-null only if the module recorded the whole body as preloaded and read;
			// it must then equal all 1000 bytes.
			Assert.Equal (body, worker.Cached);
		}

		[Fact]
		public void VideoIsConvertedWithStillAndPlayerCode ()
		{
			using (var temp = new TempFolder ()) {
				// A unique name so converted output from earlier runs cannot be mistaken for this
				// one.
				string clip = temp.File ("clip" + Guid.NewGuid ().ToString ("N") + ".avi");
				// ffmpeg's lavfi test source makes a 2-second, 160x120, 10 fps clip; ffmpeg must
				// be on the PATH.
				Process.Start ("ffmpeg", "-v error -f lavfi -i testsrc=duration=2:size=160x120:rate=10 " + clip).WaitForExit ();
				string action;
				string page = PostFile ("Video.aspx", "VideoFile", "Convert", clip, out action);
				// Both generated file names are expected to be 18 digits; an empty capture fails
				// at the assertions below.
				string flv = Regex.Match (page, "<param name=\"movie\" value=\"/player/vcastr.swf\\?vcastr_file=/playfile/(\\d{18}\\.flv)\" />").Groups[1].Value;
				string still = Regex.Match (page, "<img id=\"Still\" src=\"/imgfile/(\\d{18}\\.jpg)\"").Groups[1].Value;
				Assert.NotEqual ("", flv);
				Assert.Contains ("<embed src=\"/player/vcastr.swf?vcastr_file=/playfile/" + flv + "\"", page);
				byte[] video = Client.GetByteArrayAsync (Site + "playfile/" + flv).Result;
				// FLV files start with the ASCII letters "FLV" and JPEG files with bytes FF D8.
				Assert.Equal ("FLV", System.Text.Encoding.ASCII.GetString (video, 0, 3));
				byte[] image = Client.GetByteArrayAsync (Site + "imgfile/" + still).Result;
				Assert.Equal (new byte[] { 0xFF, 0xD8 }, new[] { image[0], image[1] });
			}
		}

		[Fact]
		public void VideoThatCannotBeConvertedSaysSo ()
		{
			using (var temp = new TempFolder ()) {
				File.WriteAllText (temp.File ("junk.avi"), "not a video");
				string action;
				// Text that is not a video makes the page show its conversion-failure message.
				Assert.Contains ("视频转换失败", PostFile ("Video.aspx", "VideoFile", "Convert", temp.File ("junk.avi"), out action));
			}
		}
	}
}

namespace System.Web.Hosting
{
	/// <summary>
	/// A worker request of the class name whose private fields the upload module fills with the body it read (IIS's):
	/// 100 bytes preloaded, the rest handed out at most 30 bytes a read.
	/// </summary>
	public class ISAPIWorkerRequest : SimpleWorkerRequest
	{
		readonly byte[] body;
		/// <summary>
		/// Starts at 100 because GetPreloadedEntityBody already hands out the first 100 bytes.
		/// </summary>
		int read = 100;
		int _contentAvailLength, _contentTotalLength;
		byte[] _preloadedContent;
		bool _preloadedContentRead;

		public ISAPIWorkerRequest (byte[] body) : base ("/", Path.GetTempPath (), "Upload.aspx", "UploadID=chunks", TextWriter.Null)
		{
			this.body = body;
		}

		public byte[] Cached
		{
			// Returns the preloaded content only once it is marked read and the available length
			// equals the total length.
			get { return _preloadedContentRead && _contentAvailLength == _contentTotalLength ? _preloadedContent : null; }
		}

		public override string MapPath (string path) { return Path.Combine (Path.GetTempPath (), path.TrimStart ('/')); }
		public override string GetHttpVerbName () { return "POST"; }
		public override bool IsClientConnected () { return true; }
		/// <summary>
		/// False makes the module read the rest of the body through ReadEntityBody.
		/// </summary>
		public override bool IsEntireEntityBodyIsPreloaded () { return false; }
		public override byte[] GetPreloadedEntityBody () { return body.Take (100).ToArray (); }

		public override string GetKnownRequestHeader (int index)
		{
			// Content-Length is the full body length, 1000 in the test, with multipart boundary
			// "b"; every other header is null.
			return index == HeaderContentLength ? body.Length.ToString () : index == HeaderContentType ? "multipart/form-data; boundary=b" : null;
		}

		public override int ReadEntityBody (byte[] buffer, int size)
		{
			// Gives at most 30 bytes per call whatever size is asked for. With 1000 bytes, reads
			// from 100 onward return 30 each until 990, then 10, then 0.
			int n = Math.Min (Math.Min (size, 30), body.Length - read);
			Array.Copy (body, read, buffer, 0, n);
			read += n;
			return n;
		}
	}
}
