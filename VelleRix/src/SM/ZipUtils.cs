/*
 * Zips a directory tree into a stream, and unpacks a zip stream into a folder, skipping entries
 * whose resolved path falls outside that folder.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace VelleRix.SM
{
	public static class ZipUtils
	{
		public static void CreateZip (string path, Stream os)
		{
			FastZip fz = new FastZip ();
			// The true argument recurses into subfolders, and the null filters include every file
			// and folder.
			fz.CreateZip (os, path, true, null, null);
		}

		public static void ExtractZip (Stream input, string target)
		{
			var root = Path.GetFullPath (target);
			// The trailing separator keeps the prefix test exact: with root C:\t\a\, an entry
			// resolving to C:\t\ab\x is rejected, whereas a root of C:\t\a would match it.
			if (!root.EndsWith (Path.DirectorySeparatorChar.ToString ()))
				root += Path.DirectorySeparatorChar;

			using (ZipInputStream zipStream = new ZipInputStream (input)) {
				ZipEntry theEntry;

				byte[] data = new byte[4096];
				while ((theEntry = zipStream.GetNextEntry ()) != null) {
					var name = theEntry.Name;
					// An entry named ../x.xml resolves above root, fails the StartsWith test and
					// is skipped.
					var fileName = Path.GetFullPath (Path.Combine (root, name));
					if (!fileName.StartsWith (root, StringComparison.OrdinalIgnoreCase)) {
						continue;
					}
					var directoryName = Path.GetDirectoryName (fileName);
					if (!Directory.Exists (directoryName)) {
						Directory.CreateDirectory (directoryName);
					}

					if (theEntry.IsFile) {
						using (var fs = File.Create (fileName)) {
							int size;
							// Read returns 0 at the end of the current entry, so this loop copies
							// exactly one entry in 4096-byte chunks.
							while ((size = zipStream.Read (data, 0, data.Length)) > 0) {
								if (size > 0) {
									fs.Write (data, 0, size);
								}
							}
							fs.Flush ();
							fs.Close ();
						}
					} else if (theEntry.IsDirectory) {
						if (!Directory.Exists (fileName))
							Directory.CreateDirectory (fileName);
					}
				}
			}
		}
	}
}
