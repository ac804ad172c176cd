// Stands in for the blog framework that the SMS handler (BelvaVan.SmartStringHandle) was written against: its helpers.
using System.Configuration;

namespace Dottext.Framework.Util
{
    public static class Globals
    {
        /// <summary>The appSettings value of key, or defaultValue when it is not set.</summary>
        public static string GetWebConfig(string key, string defaultValue)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }
    }
}
