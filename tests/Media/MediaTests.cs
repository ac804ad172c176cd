using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using VelleRix.Tests.Site;
using Xunit;

namespace VelleRix.Tests.Media
{
	/// <summary>The upload page with its progress poll, and the video page (mencoder, ffmpeg, player code).</summary>
	[Collection ("Site")]
	public class MediaTests
	{
		readonly string Site;
		static readonly HttpClient Client = new HttpClient ();

		public MediaTests (SiteFixture site)
		{
			Site = "http://127.0.0.1:" + site.Port + "/";
		}

		// Gets the page, then posts its form (hidden fields and button) with one file to the form's action.
		string PostFile (string page, string field, string button, string file, out string action)
		{
			string form = Client.GetStringAsync (Site + page).Result;
			action = Regex.Match (form, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value;
			var content = new MultipartFormDataContent ();
			foreach (Match m in Regex.Matches (form, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				content.Add (new StringContent (m.Groups[2].Value), m.Groups[1].Value);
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
				string id = action.Substring (action.IndexOf ("UploadID=") + 9);
				Assert.Equal ("pb.UploadComplete();ClearTimer();", Client.GetStringAsync (Site + "Ajax/UploadFile.aspx?UploadID=" + id + "&t=0.5").Result.Trim ());
				Assert.Equal ("", Client.GetStringAsync (Site + "Ajax/UploadFile.aspx?UploadID=" + Guid.NewGuid () + "&t=0.5").Result.Trim ());
			}
		}

		[Fact]
		public void UploadProgressReadsErrorWhenTheUploadsPageFails ()
		{
			string id = Guid.NewGuid ().ToString ();
			var content = new MultipartFormDataContent ();
			content.Add (new StringContent ("not view state"), "__VIEWSTATE");
			content.Add (new ByteArrayContent (new byte[1000]), "UploadedFile", "blob.bin");
			Assert.Equal (500, (int) Client.PostAsync (Site + "Upload.aspx?UploadID=" + id, content).Result.StatusCode);
			Assert.Equal ("pb.UploadError();ClearTimer();", Client.GetStringAsync (Site + "Ajax/UploadFile.aspx?UploadID=" + id + "&t=0.5").Result.Trim ());
		}

		[Fact]
		public void VideoIsConvertedWithStillAndPlayerCode ()
		{
			using (var temp = new TempFolder ()) {
				string clip = temp.File ("clip" + Guid.NewGuid ().ToString ("N") + ".avi");
				Process.Start ("ffmpeg", "-v error -f lavfi -i testsrc=duration=2:size=160x120:rate=10 " + clip).WaitForExit ();
				string action;
				string page = PostFile ("Video.aspx", "VideoFile", "Convert", clip, out action);
				string flv = Regex.Match (page, "<param name=\"movie\" value=\"/player/vcastr.swf\\?vcastr_file=/playfile/(\\d{18}\\.flv)\" />").Groups[1].Value;
				string still = Regex.Match (page, "<img id=\"Still\" src=\"/imgfile/(\\d{18}\\.jpg)\"").Groups[1].Value;
				Assert.NotEqual ("", flv);
				Assert.Contains ("<embed src=\"/player/vcastr.swf?vcastr_file=/playfile/" + flv + "\"", page);
				byte[] video = Client.GetByteArrayAsync (Site + "playfile/" + flv).Result;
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
				Assert.Contains ("视频转换失败", PostFile ("Video.aspx", "VideoFile", "Convert", temp.File ("junk.avi"), out action));
			}
		}
	}
}
