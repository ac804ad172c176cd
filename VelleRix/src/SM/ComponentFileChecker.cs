/*
 * Unpacks a component package into a fresh folder under TempPath, then loads each top-level XML
 * file there through CompFile and collects their components. TempPath and FileName must be set
 * before Validate is called.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace VelleRix.SM
{
	public class ComponentFileChecker
	{
		private string fileName;
		private bool isValid;
		private List<CompFile.Comp> components;
		private string tempPath;

		public ComponentFileChecker ()
		{
			components = new List<CompFile.Comp> ();
			isValid = true;
		}

		public bool IsValid {
			get { return isValid; }
		}

		public List<CompFile.Comp> Components {
			get { return components; }
		}

		public string TempPath {
			get { return tempPath; }
			set { tempPath = value; }
		}

		public string FileName {
			get { return fileName; }
			set { fileName = value; }
		}

		public byte[] ToBinary ()
		{
			using (FileStream fs = File.Open (FileName, FileMode.Open, FileAccess.Read))
			using (BinaryReader br = new BinaryReader (fs)) {
				return br.ReadBytes ((int)fs.Length);
			}
		}

		public void Validate ()
		{
			//创建解压目录
			var unzipPath = Path.Combine (TempPath, Guid.NewGuid ().ToString ());
			// A new GUID-named folder keeps separate runs from sharing extracted files.
			Directory.CreateDirectory (unzipPath);

			try {
				using (FileStream fs = File.Open (FileName, FileMode.Open, FileAccess.Read)) {
					ZipUtils.ExtractZip (fs, unzipPath);

					DirectoryInfo dirInfo = new DirectoryInfo (unzipPath);

					// The search is not recursive, so XML files inside subfolders are not loaded.
					FileInfo[] cfgFiles = dirInfo.GetFiles ("*.xml");
					foreach (FileInfo file in cfgFiles) {
						CompFile compFile = new CompFile (file.FullName);
						try {
							compFile.Load ();
							// Components is never cleared, so repeated Validate calls add to the
							// earlier results.
							Components.AddRange (compFile.Components);
						} catch (Exception ex) {
							// Any load failure stops the loop, and the original error is kept as
							// the inner exception.
							throw new Exception ("组件配置文件不合法．", ex);
						}
					}
				}
			} finally {
				// This runs even when extraction or loading fails, and it removes the folder with
				// everything in it.
				Directory.Delete (unzipPath, true);
			}
		}
	}
}
