/*
 * Reads and writes a component list as XML shaped Components/Component/Codon. Load parses the file
 * named by FileName into Comp objects, and each Comp builds its Codon children in FromXml. Save
 * rebuilds the whole document from the current list through ToXml. FileName must be set before
 * either call, and Load replaces whatever the list held.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VelleRix.SM
{
	public class CompFile
	{
		private List<Comp> components;

		private string fileName;

		public CompFile ()
		{
			components = new List<Comp> ();
		}

		public CompFile (string fn)
		{
			components = new List<Comp> ();
			fileName = fn;
		}

		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		public List<Comp> Components
		{
			get { return components; }
		}

		public void Load ()
		{
			Components.Clear ();
			var xmlDoc = new XmlDocument ();
			// With no resolver, external DTDs or entities that the file refers to are not fetched.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load (FileName);
			// Only Component elements directly under a root element named Components are read; any
			// other elements are ignored.
			foreach (XmlElement xe in xmlDoc.SelectNodes ("/Components/Component")) {
				Components.Add (new Comp ().FromXml (xe) as Comp);
			}
		}

		/// <summary>
		/// Overwrites FileName with a fresh document, so anything in the file that is not held in
		/// Components is lost.
		/// </summary>
		public void Save ()
		{
			var xmlDoc = new XmlDocument ();
			var xmlDeclaration = xmlDoc.CreateXmlDeclaration ("1.0", "utf-8", "");
			xmlDoc.AppendChild (xmlDeclaration);

			var xe = xmlDoc.CreateElement ("Components");
			foreach (Comp comp in Components) {
				xe.AppendChild (comp.ToXml (xmlDoc));
			}

			xmlDoc.AppendChild (xe);
			xmlDoc.Save (FileName);
		}

		/// <summary>
		/// One Component element: Version and State are written as integer attributes, and its
		/// Codons become child elements.
		/// </summary>
		public class Comp : IX
		{
			private string name;

			public int State {
				get { return state; }
				set { state = value; }
			}

			private string description;
			private int version;
			private string author;
			private string publisher;
			private List<Codon> codons;
			private int state;

			public Comp ()
			{
				codons = new List<Codon> ();
			}

			public string Name {
				set { name = value; }
				get { return name; }
			}

			public string Description {
				set { description = value; }
				get { return description; }
			}

			public int Version {
				set { version = value; }
				get { return version; }
			}

			public string Author {
				set { author = value; }
				get { return author; }
			}

			public string Publisher {
				set { publisher = value; }
				get { return publisher; }
			}

			public List<Codon> Codons {
				get { return codons; }
			}

			public XmlElement ToXml (XmlDocument doc)
			{
				var xe = doc.CreateElement ("Component");
				xe.SetAttribute ("name", name);
				xe.SetAttribute ("version", version.ToString ());
				xe.SetAttribute ("description", description);
				xe.SetAttribute ("author", author);
				xe.SetAttribute ("publisher", publisher);
				xe.SetAttribute ("state", state.ToString ());

				foreach (Codon codon in Codons) {
					xe.AppendChild (codon.ToXml (doc));
				}

				return xe;
			}

			public IX FromXml (XmlElement xe)
			{
				// Cleared first, so reusing an instance does not append to codons from an earlier
				// load.
				Codons.Clear ();

				name = xe.GetAttribute ("name");
				// GetAttribute returns "" for a missing attribute, and Convert.ToInt32("") throws,
				// so version is required. State falls back to 0 instead: state="" gives 0, and
				// state="3" gives 3.
				version = Convert.ToInt32 (xe.GetAttribute ("version"));
				description = xe.GetAttribute ("description");
				author = xe.GetAttribute ("author");
				publisher = xe.GetAttribute ("publisher");
				var s = xe.GetAttribute ("state");
				if (s == "")
					s = "0";
				state = Convert.ToInt32 (s);

				// This is a relative path, so only Codon elements that are direct children of this
				// Component are read.
				foreach (XmlElement child in xe.SelectNodes ("Codon")) {
					codons.Add (new Codon ().FromXml (child) as Codon);
				}

				return this;
			}
		}

		/// <summary>
		/// Names a class and an assembly; any missing attribute loads as an empty string.
		/// </summary>
		public class Codon : IX
		{
			public Codon ()
			{
			}

			public string Name {
				set { name = value; }
				get { return name; }
			}

			public string ClassName {
				set { className = value; }
				get { return className; }
			}

			public string AssemblyName {
				set { assemblyName = value; }
				get { return assemblyName; }
			}

			public XmlElement ToXml (XmlDocument doc)
			{
				var xe = doc.CreateElement ("Codon");
				xe.SetAttribute ("name", name);
				xe.SetAttribute ("class", className);
				xe.SetAttribute ("assembly", assemblyName);
				return xe;
			}

			public IX FromXml (XmlElement xe)
			{
				name = xe.GetAttribute ("name");
				className = xe.GetAttribute ("class");
				assemblyName = xe.GetAttribute ("assembly");
				return this;
			}

			private string name;
			private string className;
			private string assemblyName;
		}
	}
}
