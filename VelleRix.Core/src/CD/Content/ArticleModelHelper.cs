using System;
using System.Xml;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>Reads the content-model data (ModelXml) of articles.</summary>
	[Helper("VelleRix.ArticleModelHelper")]
	public class ArticleModelHelper : BaseHelper
	{
		/// <summary>
		/// The article's model fields for display, one node per Item of its ModelXml:
		/// &lt;Item&gt;&lt;Field&gt;field name&lt;/Field&gt;&lt;Label&gt;label&lt;/Label&gt;&lt;Value&gt;&lt;Text&gt;…&lt;/Text&gt;…&lt;/Value&gt;&lt;/Item&gt;
		/// with a Text per selected entry (at least one). Empty for an unknown article or one without a model.
		/// </summary>
		public XmlNodeList GetExhibitionDetail(string articleID)
		{
			XmlDocument detail = new XmlDocument();
			XmlElement root = detail.CreateElement("Detail");
			detail.AppendChild(root);
			Article a = new ArticleHelper { Assistant = Assistant }.GetArticle(articleID);
			if (a != null && !string.IsNullOrEmpty(a.ModelXml))
			{
				XmlDocument model = new XmlDocument();
				model.XmlResolver = null;
				model.LoadXml(a.ModelXml);
				foreach (XmlNode n in model.SelectNodes("/*[local-name()='Document']/*[local-name()='Items']/*[local-name()='Item']"))
				{
					XmlElement item = (XmlElement)n;
					XmlElement d = detail.CreateElement("Item");
					XmlElement field = ArticleHelper.Child(item, "FieldItem");
					XmlElement label = ArticleHelper.Child(item, "Label");
					XmlElement content = ArticleHelper.Child(item, "Content");
					d.AppendChild(detail.CreateElement("Field")).InnerText = field == null ? "" : field.GetAttribute("FieldName");
					d.AppendChild(detail.CreateElement("Label")).InnerText = label == null ? "" : label.InnerText;
					XmlNode value = d.AppendChild(detail.CreateElement("Value"));
					if (content != null)
						foreach (XmlNode s in content.ChildNodes)
							if (s is XmlElement && s.LocalName == "SelectedItem")
								value.AppendChild(detail.CreateElement("Text")).InnerText = ((XmlElement)s).GetAttribute("Text");
					if (!value.HasChildNodes)
						value.AppendChild(detail.CreateElement("Text"));
					root.AppendChild(d);
				}
			}
			return root.SelectNodes("Item");
		}
	}
}
