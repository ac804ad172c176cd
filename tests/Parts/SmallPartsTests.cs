using VelleRix.VideoUtil;
using VelleRix.WebServices.WD;
using Xunit;

namespace VelleRix.Tests.Parts
{
	public class SmallPartsTests
	{
		[Fact]
		public void TrialCheckRefusesToday ()
		{
			Assert.False (VersionValid.IsValid ("any"));
		}

		[Fact]
		public void UploadFileNameHelpers ()
		{
			Assert.Equal ("a.avi", UploadHelper.GetFileName ("C:\\v\\a.avi"));
			Assert.Equal ("a.flv", UploadHelper.GetVirtualFileName ("/video/a.flv"));
			Assert.Equal ("flv", UploadHelper.GetExtension ("a.flv"));
			Assert.Equal ("noext", UploadHelper.GetExtension ("noext"));
		}

		[Fact]
		public void WDProxyTakesItsUrlFromConfiguration ()
		{
			// Mono reads the configuration of the process's entry program once System.Web is
			// loaded, so the proxy is made in a program of its own: this assembly, with its .config.
			Assert.Equal ("http://localhost:8091/WD/WDWebService.asmx True", TestProgram.Run ("wd-url"));
		}
	}
}
