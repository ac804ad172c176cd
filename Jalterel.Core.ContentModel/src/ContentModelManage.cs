using System;
using System.IO;
using System.Xml;

namespace Jalterel.Core.ContentModel
{
    /// <summary>
    /// The content model's modes and its check of model XML.
    /// </summary>
    public class ContentModelManage
    {
        /// <summary>How a content-model form is shown: to fill in, read-only, to edit, or as plain text.</summary>
        public enum ContentAppMode
        {
            Add,
            Browse,
            Modify,
            BrowseSimple
        }

        /// <summary>Items per row of a content-model form.</summary>
        public enum ContentColMode
        {
            Single,
            Twice,
            Trice
        }

        /// <summary>
        /// Checks that the model XML (the text, or the file it names when isFileName) is well formed: true when it
        /// is; throws when the text is empty, the file is missing or the XML is malformed.
        /// </summary>
        public static bool ValidateXmlData(string xml, bool isFileName)
        {
            if (isFileName && !File.Exists(xml))
                throw new Exception(xml + " 文件不存在！");
            if (!isFileName && (xml == null || xml.Trim() == ""))
                throw new Exception("模型内容为空！");
            XmlDocument doc = new XmlDocument();
            if (isFileName)
                doc.Load(xml);
            else
                doc.LoadXml(xml);
            return true;
        }
    }
}
