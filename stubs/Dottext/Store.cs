// Stands in for the blog framework that the SMS handler (BelvaVan.SmartStringHandle) was written against: its data layer,
// here one XML file holding the blogs bound to mobile numbers, their posts, phone cards and charges.
using System.IO;
using System.Xml;
using Dottext.Framework.Util;

namespace Dottext.Framework.Data.Common
{
    /// <summary>
    /// The store file is the setting "BlogStore" (default "BlogStore.xml", relative to the current
    /// folder). Its form: Store/Blog[@BlogID,@Mobile,@Author,@Email,@Balance],
    /// Store/Entry[@ID,@BlogID,@Title,@SourceName,@Author,@Email,@IsActive,@PostType,@DateCreated] (text: body),
    /// Store/Phone[@BlogID,@Tags] (text: card; tags separated by spaces), Store/Charge[@Mobile,@Amount,@Date] (text: message).
    /// A missing file is an empty store.
    /// </summary>
    internal static class Store
    {
        static string FileName
        {
            get { return Path.GetFullPath(Globals.GetWebConfig("BlogStore", "BlogStore.xml")); }
        }

        public static XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(FileName))
                doc.Load(FileName);
            else
                doc.LoadXml("<Store/>");
            return doc;
        }

        public static void Save(XmlDocument doc)
        {
            doc.Save(FileName);
        }

        /// <summary>The blog bound to a mobile number, or null.</summary>
        public static XmlElement FindBlog(XmlDocument doc, string mobile)
        {
            foreach (XmlElement blog in doc.DocumentElement.SelectNodes("Blog"))
            {
                if (blog.GetAttribute("Mobile") == mobile)
                    return blog;
            }
            return null;
        }
    }
}
