// Stands in for the blog framework that the SMS handler (BelvaVan.SmartStringHandle) was written against: posts, phone
// cards and account charges, kept in its store (Data.Common.Store).
using System;
using System.Globalization;
using System.Xml;
using Dottext.Framework.Components;
using Dottext.Framework.Data.Common;
using Dottext.Framework.Util;

namespace Dottext.Framework
{
    public static class Entries
    {
        /// <summary>False when a post other than entryID already has this body.</summary>
        public static bool CheckEntryContent(int entryID, string content)
        {
            foreach (XmlElement e in Store.Load().DocumentElement.SelectNodes("Entry"))
            {
                if (e.InnerText == content && e.GetAttribute("ID") != entryID.ToString())
                    return false;
            }
            return true;
        }

        /// <summary>Stores the post and returns its new ID.</summary>
        public static int Create(Entry entry)
        {
            XmlDocument doc = Store.Load();
            int id = 1;
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Entry"))
                id = Math.Max(id, int.Parse(e.GetAttribute("ID")) + 1);
            XmlElement x = doc.CreateElement("Entry");
            x.SetAttribute("ID", id.ToString());
            x.SetAttribute("BlogID", entry.BlogID.ToString());
            x.SetAttribute("Title", entry.Title);
            x.SetAttribute("SourceName", entry.SourceName);
            x.SetAttribute("Author", entry.Author);
            x.SetAttribute("Email", entry.Email);
            x.SetAttribute("IsActive", entry.IsActive.ToString());
            x.SetAttribute("PostType", entry.PostType.ToString());
            x.SetAttribute("DateCreated", entry.DateCreated.ToString("s"));
            x.InnerText = entry.Body;
            doc.DocumentElement.AppendChild(x);
            Store.Save(doc);
            return id;
        }
    }

    public static class Phones
    {
        /// <summary>Up to query.ItemCount cards of the blog that carry query.Tag among their tags.</summary>
        public static PhoneCollection GetPhoneCollection(EntryQuery query)
        {
            PhoneCollection list = new PhoneCollection();
            foreach (XmlElement p in Store.Load().DocumentElement.SelectNodes("Phone"))
            {
                if (list.Count < query.ItemCount && p.GetAttribute("BlogID") == query.BlogID.ToString()
                    && Array.IndexOf(p.GetAttribute("Tags").Split(' '), query.Tag) >= 0)
                {
                    Phone phone = new Phone();
                    phone.CardMessage = p.InnerText;
                    list.Add(phone);
                }
            }
            return list;
        }
    }

    public static class Accounts
    {
        /// <summary>
        /// Charges the account bound to the mobile number the price of one reply (setting
        /// DOGMONEYPERMESSAGE, default 0.1) and logs msg with it. False when no account is bound or
        /// its balance is short.
        /// </summary>
        public static bool PayForResultMessage(string mobile, string msg)
        {
            XmlDocument doc = Store.Load();
            XmlElement blog = Store.FindBlog(doc, mobile);
            decimal amount = decimal.Parse(Globals.GetWebConfig("DOGMONEYPERMESSAGE", "0.1"), CultureInfo.InvariantCulture);
            if (blog == null)
                return false;
            decimal balance = decimal.Parse(blog.GetAttribute("Balance"), CultureInfo.InvariantCulture);
            if (balance < amount)
                return false;
            blog.SetAttribute("Balance", (balance - amount).ToString(CultureInfo.InvariantCulture));
            XmlElement charge = doc.CreateElement("Charge");
            charge.SetAttribute("Mobile", mobile);
            charge.SetAttribute("Amount", amount.ToString(CultureInfo.InvariantCulture));
            charge.SetAttribute("Date", DateTime.Now.ToString("s"));
            charge.InnerText = msg;
            doc.DocumentElement.AppendChild(charge);
            Store.Save(doc);
            return true;
        }
    }
}
