// Stands in for the blog framework that the SMS handler (BelvaVan.SmartStringHandle) was written against: its posts and
// phone cards.
using System;
using System.Collections.Generic;

namespace Dottext.Framework.Components
{
    public enum PostType
    {
        BlogPost
    }

    /// <summary>A post.</summary>
    public class Entry
    {
        public int BlogID;
        public string Title;
        public string Body;
        public string SourceName;
        public string Author;
        public string Email;
        public bool IsActive;
        public PostType PostType;
        public DateTime DateCreated;
    }

    /// <summary>A search: at most ItemCount items of one blog carrying Tag.</summary>
    public class EntryQuery
    {
        public int BlogID;
        public int ItemCount;
        public string Tag;
    }

    /// <summary>A phone card: the text sent back for a phone-book search.</summary>
    public class Phone
    {
        public string CardMessage;
    }

    public class PhoneCollection : List<Phone>
    {
    }
}
