// Stands in for the blog framework that the SMS handler (BelvaVan.SmartStringHandle) was written against: blog settings,
// here the blog bound to a mobile number.
using System.Globalization;
using System.Xml;
using Dottext.Framework.Data.Common;

namespace Dottext.Framework.Configuration
{
    public static class Config
    {
        /// <summary>The blog bound to the mobile number, or null when none is.</summary>
        public static BlogConfig GetConfigByMobile(string mobile)
        {
            XmlElement blog = Store.FindBlog(Store.Load(), mobile);
            if (blog == null)
                return null;
            BlogConfig conf = new BlogConfig();
            conf.BlogID = int.Parse(blog.GetAttribute("BlogID"));
            conf.Author = blog.GetAttribute("Author");
            conf.Email = blog.GetAttribute("Email");
            conf.Balance = decimal.Parse(blog.GetAttribute("Balance"), CultureInfo.InvariantCulture);
            return conf;
        }
    }

    public class BlogConfig
    {
        public int BlogID;
        public string Author;
        public string Email;
        internal decimal Balance;

        /// <summary>Whether the account balance covers the amount.</summary>
        public bool CanPay(decimal amount)
        {
            return Balance >= amount;
        }
    }
}
