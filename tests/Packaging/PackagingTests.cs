/*
 * Checks component packaging: a manifest round-trips through CompFile, ComponentFileChecker
 * accepts or refuses a zip according to the comp.xml inside it, and ZipUtils extracts and re-zips
 * a folder. Zip builds the test archives from name and text pairs in a TempFolder that each test
 * disposes.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using VelleRix.SM;
using Xunit;

namespace VelleRix.Tests.Packaging
{
	public class PackagingTests
	{
		/// <summary>
		/// One component at version 3, with an empty state attribute and a single codon naming a
		/// class and an assembly.
		/// </summary>
		const string Manifest = "<Components><Component name=\"Channels\" version=\"3\" author=\"a\" state=\"\">" +
			"<Codon name=\"c\" class=\"VelleRix.CD.Components.ChannelProcessor\" assembly=\"VelleRix.CD.Components\"/></Component></Components>";

		/// <summary>
		/// Arguments come in name, text pairs, and an odd count throws when the missing text is
		/// read. The archive is complete only once the stream is disposed at the end of the using
		/// block.
		/// </summary>
		static void Zip (string zipFile, params string[] nameAndText)
		{
			using (var zs = new ZipOutputStream (File.Create (zipFile))) {
				for (int i = 0; i < nameAndText.Length; i += 2) {
					zs.PutNextEntry (new ZipEntry (nameAndText [i]));
					var bytes = System.Text.Encoding.UTF8.GetBytes (nameAndText [i + 1]);
					zs.Write (bytes, 0, bytes.Length);
				}
			}
		}

		[Fact]
		public void ManifestSavedAndLoadedBack ()
		{
			using (var t = new TempFolder ()) {
				var f = new CompFile (t.File ("m.xml"));
				// FromXml is given the Component element itself, not the root.
				var comp = (CompFile.Comp)new CompFile.Comp ().FromXml (LoadElement (Manifest));
				f.Components.Add (comp);
				f.Save ();
				Assert.StartsWith ("<?xml version=\"1.0\" encoding=\"utf-8\"?>", File.ReadAllText (t.File ("m.xml")));

				var back = new CompFile (t.File ("m.xml"));
				// Loading twice still gives one component, so Load replaces the list instead of
				// adding to it; the empty state reads as 0.
				back.Load ();
				back.Load ();
				var c = Assert.Single (back.Components);
				Assert.Equal ("Channels", c.Name);
				Assert.Equal (3, c.Version);
				Assert.Equal (0, c.State);
				var codon = Assert.Single (c.Codons);
				Assert.Equal ("VelleRix.CD.Components.ChannelProcessor", codon.ClassName);
				Assert.Equal ("VelleRix.CD.Components", codon.AssemblyName);
			}
		}

		static System.Xml.XmlElement LoadElement (string xml)
		{
			var doc = new System.Xml.XmlDocument ();
			doc.LoadXml (xml);
			// LoadXml drops whitespace by default, so the root's first child is the Component
			// element.
			return (System.Xml.XmlElement)doc.DocumentElement.FirstChild;
		}

		[Fact]
		public void PackageCheckedWithGoodAndBadManifest ()
		{
			using (var t = new TempFolder ()) {
				Directory.CreateDirectory (t.File ("tmp"));
				Zip (t.File ("good.zip"), "comp.xml", Manifest, "bin/x.dll", "x");
				var good = new ComponentFileChecker { FileName = t.File ("good.zip"), TempPath = t.File ("tmp") };
				// Validate reads comp.xml from the archive, and ToBinary hands back the whole
				// file, equal to it in length.
				good.Validate ();
				Assert.Equal ("Channels", Assert.Single (good.Components).Name);
				Assert.Equal (new FileInfo (t.File ("good.zip")).Length, good.ToBinary ().Length);

				// Version "v" is not a number, so Validate throws a plain Exception with a fixed
				// message and leaves the temp folder empty.
				Zip (t.File ("bad.zip"), "comp.xml", "<Components><Component name=\"x\" version=\"v\"/></Components>");
				var bad = new ComponentFileChecker { FileName = t.File ("bad.zip"), TempPath = t.File ("tmp") };
				var ex = Assert.Throws<Exception> (() => bad.Validate ());
				Assert.Equal ("组件配置文件不合法．", ex.Message);
				Assert.Empty (Directory.GetFileSystemEntries (t.File ("tmp")));
			}
		}

		[Fact]
		public void ExtractSkipsEntryClimbingOutOfTarget ()
		{
			using (var t = new TempFolder ()) {
				// The second entry's path leads above the target folder; extraction writes the
				// first entry and does not write that one beside the target.
				Zip (t.File ("p.zip"), "a/b.txt", "inside", "../evil.txt", "outside");
				using (var fs = File.OpenRead (t.File ("p.zip")))
					ZipUtils.ExtractZip (fs, t.File ("out"));
				Assert.Equal ("inside", File.ReadAllText (Path.Combine (t.File ("out"), "a", "b.txt")));
				Assert.False (File.Exists (t.File ("evil.txt")));

				ZipUtils.CreateZip (t.File ("out"), File.Create (t.File ("again.zip")));
				using (var fs = File.OpenRead (t.File ("again.zip")))
					ZipUtils.ExtractZip (fs, t.File ("again"));
				Assert.Equal ("inside", File.ReadAllText (Path.Combine (t.File ("again"), "a", "b.txt")));
			}
		}
	}
}
