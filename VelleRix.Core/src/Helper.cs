using System;
using System.IO;
using System.Web;
using System.Web.Services.Protocols;
using System.Xml;

namespace VelleRix
{
	/// <summary>
	/// Small utilities for IDs, URL names, text filtering, folders and SOAP faults.
	/// </summary>
	public static class Helper
	{
		/// <summary>The fault kinds a web method reports through RaiseException.</summary>
		public enum FaultCode
		{
			/// <summary>An error inside this site (a SOAP Server fault).</summary>
			System
		}

		/// <summary>The ID of "no object" and of the root's parent, in the braced form of every ID.</summary>
		public const string EmptyGUID = "{00000000-0000-0000-0000-000000000000}";

		/// <summary>A new unique ID in the braced form, e.g. "{0f8fad5b-d9cb-469f-a165-70867728950e}".</summary>
		public static string CreateNewID()
		{
			return Guid.NewGuid().ToString("B");
		}

		/// <summary>
		/// The ID as the file name used in ".html" URLs: braces dropped, '-' becomes '_'.
		/// Null gives "".
		/// </summary>
		public static string GUIDToFormatString(string guid)
		{
			if (guid == null)
				return "";
			return RemoveBracket(guid).Replace("-", "_");
		}

		/// <summary>True when the text is a GUID, braced or not.</summary>
		public static bool IsGUID(string text)
		{
			Guid g;
			return text != null && Guid.TryParse(text, out g);
		}

		/// <summary>True for null, "" and EmptyGUID.</summary>
		public static bool IsEmptyID(string id)
		{
			return string.IsNullOrEmpty(id) || id == EmptyGUID;
		}

		/// <summary>The text without '{' and '}'.</summary>
		public static string RemoveBracket(string text)
		{
			if (text == null)
				return null;
			return text.Replace("{", "").Replace("}", "");
		}

		/// <summary>
		/// Encodes HTML in the text, keeping the line breaks ("&lt;br/&gt;") and spaces ("&amp;nbsp;")
		/// that callers put in before.
		/// </summary>
		public static string FilterHtmlChars(string text)
		{
			if (text == null)
				return null;
			return HttpUtility.HtmlEncode(text).Replace("&lt;br/&gt;", "<br/>").Replace("&amp;nbsp;", "&nbsp;");
		}

		/// <summary>
		/// Drops the characters that would end a quoted JavaScript string, an HTML attribute or a
		/// "|"/"&amp;"-separated list: quotes, backslash, '&amp;', '|', '&lt;', '&gt;' and line breaks.
		/// </summary>
		public static string FilterJSChars(string text)
		{
			if (text == null)
				return null;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
			foreach (char c in text)
			{
				if ("'\"\\&|<>\r\n".IndexOf(c) < 0)
					sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The URL with the query parameter name set to value (replacing the parameter when the URL has it).
		/// The value goes in as given, so a format placeholder such as "{0}" stays usable.
		/// </summary>
		public static string AddParamToUrl(string url, string name, string value)
		{
			int q = url.IndexOf('?');
			string query = "";
			if (q >= 0)
			{
				foreach (string p in url.Substring(q + 1).Split('&'))
				{
					if (p != "" && p != name && !p.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase))
						query += p + "&";
				}
				url = url.Substring(0, q);
			}
			return url + "?" + query + name + "=" + value;
		}

		/// <summary>Copies a folder with all its files and subfolders; existing files are overwritten.</summary>
		public static void CopyDirectory(string src, string dest)
		{
			Directory.CreateDirectory(dest);
			foreach (string file in Directory.GetFiles(src))
				File.Copy(file, Path.Combine(dest, Path.GetFileName(file)), true);
			foreach (string dir in Directory.GetDirectories(src))
				CopyDirectory(dir, Path.Combine(dest, Path.GetFileName(dir)));
		}

		/// <summary>The readable text of a SOAP fault: its code, actor, message and detail.</summary>
		public static string SoapExceptionInfo(SoapException se)
		{
			string detail = se.Detail != null ? se.Detail.InnerText : "";
			return string.Format("SOAP fault {0} at {1}: {2} {3}", se.Code, se.Actor, se.Message, detail).Trim();
		}

		/// <summary>
		/// A SOAP fault for a web method's error, with the error's number and source in its detail,
		/// for the method to throw.
		/// </summary>
		public static Exception RaiseException(string method, string message, string number, string source, FaultCode code)
		{
			XmlDocument doc = new XmlDocument();
			XmlNode detail = doc.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);
			XmlElement error = doc.CreateElement("Error");
			AddText(doc, error, "Number", number);
			AddText(doc, error, "Message", message);
			AddText(doc, error, "Source", source);
			detail.AppendChild(error);
			return new SoapException(message, SoapException.ServerFaultCode, method, detail);
		}

		static void AddText(XmlDocument doc, XmlElement parent, string name, string value)
		{
			XmlElement e = doc.CreateElement(name);
			e.InnerText = value ?? "";
			parent.AppendChild(e);
		}
	}
}
