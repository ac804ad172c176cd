using System;
using System.Diagnostics;
using System.IO;

namespace VelleRix.Utils
{
	/// <summary>
	/// The site's error log: each entry goes to the trace and is appended to
	/// App_Data/Logs/events.log under the site root (there is no Windows event log here).
	/// </summary>
	public static class EventLogHelper
	{
		static readonly object sync = new object();

		/// <summary>Writes one entry: time, type, source and the exception with its stack.</summary>
		public static void WriteToLog(string source, Exception ex, EventLogEntryType type)
		{
			WriteToLog(source, Convert.ToString(ex), type);
		}

		/// <summary>Writes one entry: time, type, source and the message.</summary>
		public static void WriteToLog(string source, string message, EventLogEntryType type)
		{
			string entry = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}", DateTime.Now, type, source, message);
			Trace.WriteLine(entry);
			try
			{
				string folder = Path.Combine(VelleRix.CD.BaseHelper.SiteRoot, "App_Data", "Logs");
				lock (sync)
				{
					Directory.CreateDirectory(folder);
					File.AppendAllText(Path.Combine(folder, "events.log"), entry + Environment.NewLine);
				}
			}
			catch (IOException)
			{
				// The entry is in the trace; a log file that cannot be written must not replace the error being logged.
			}
			catch (UnauthorizedAccessException)
			{
			}
		}
	}
}
