using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace VelleRix.CD
{
	/// <summary>
	/// A template group, read from cgi-bin/templates/groups/&lt;name&gt;.xml:
	/// &lt;TemplateGroup name="" description=""&gt;&lt;Item alias="[error]" template="error.ascx" detailTemplate=""/&gt;…
	/// Template and DetailTemplate are file names under cgi-bin/templates.
	/// </summary>
	public class TemplateGroup
	{
		public class Item
		{
			/// <summary>What the item serves: a channel ID or a page name such as "[error]".</summary>
			public string Alias { get; set; }
			public string Template { get; set; }
			public string DetailTemplate { get; set; }
		}

		public string Name { get; set; }
		public string Description { get; set; }
		public List<Item> Items { get; set; }

		public void FromFile(string folder, string fileName)
		{
			XmlElement root = TemplateFile.Load(folder, fileName);
			Name = root.GetAttribute("name");
			Description = root.GetAttribute("description");
			Items = new List<Item>();
			foreach (XmlElement xe in root.SelectNodes("Item"))
			{
				Item i = new Item();
				i.Alias = xe.GetAttribute("alias");
				i.Template = xe.GetAttribute("template");
				i.DetailTemplate = xe.GetAttribute("detailTemplate");
				Items.Add(i);
			}
		}
	}

	/// <summary>A file a template or data control needs besides itself (style sheet, script, xslt …).</summary>
	public class ResourceFile
	{
		public string FileName { get; set; }
	}

	/// <summary>
	/// A template's description, read from cgi-bin/templates/&lt;template&gt;.xml:
	/// &lt;Template&gt;&lt;Control file="x.ascx"/&gt;&lt;File name="y.css"/&gt;…
	/// Controls are file names under cgi-bin/templates/controls, files under cgi-bin/templates.
	/// </summary>
	public class Template
	{
		public List<string> Controls { get; set; }
		public List<ResourceFile> Files { get; set; }

		public void FromFile(string folder, string fileName)
		{
			XmlElement root = TemplateFile.Load(folder, fileName);
			Controls = new List<string>();
			foreach (XmlElement xe in root.SelectNodes("Control"))
				Controls.Add(xe.GetAttribute("file"));
			Files = TemplateFile.ReadFiles(root);
		}
	}

	/// <summary>
	/// A data control's description, read from cgi-bin/templates/controls/&lt;control&gt;.xml:
	/// &lt;DataControl&gt;&lt;File name="js/x.js"/&gt;… (files under cgi-bin/templates/controls).
	/// </summary>
	public class DataControl
	{
		public List<ResourceFile> Files { get; set; }

		public void FromFile(string folder, string fileName)
		{
			XmlElement root = TemplateFile.Load(folder, fileName);
			Files = TemplateFile.ReadFiles(root);
		}
	}

	static class TemplateFile
	{
		internal static XmlElement Load(string folder, string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(folder, fileName));
			return doc.DocumentElement;
		}

		internal static List<ResourceFile> ReadFiles(XmlElement root)
		{
			List<ResourceFile> files = new List<ResourceFile>();
			foreach (XmlElement xe in root.SelectNodes("File"))
			{
				ResourceFile f = new ResourceFile();
				f.FileName = xe.GetAttribute("name");
				files.Add(f);
			}
			return files;
		}
	}
}
