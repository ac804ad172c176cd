using System;
using System.Diagnostics;
using VelleRix.WebServices.WD;

namespace VelleRix.Tests
{
	/// <summary>The test assembly run as a program, for what must be seen from a process's start.</summary>
	public static class TestProgram
	{
		public static int Main (string[] args)
		{
			if (args.Length > 0 && args [0] == "wd-url") {
				using (var ws = new WDWebService ())
					Console.Write (ws.Url + " " + ws.UseDefaultCredentials);
				return 0;
			}
			return 1;
		}

		public static string Run (params string[] args)
		{
			var psi = new ProcessStartInfo ("mono", "\"" + new Uri (typeof (TestProgram).Assembly.CodeBase).LocalPath + "\" " + string.Join (" ", args)) {
				UseShellExecute = false, RedirectStandardOutput = true
			};
			using (var p = Process.Start (psi)) {
				var output = p.StandardOutput.ReadToEnd ();
				p.WaitForExit ();
				return output;
			}
		}
	}
}
