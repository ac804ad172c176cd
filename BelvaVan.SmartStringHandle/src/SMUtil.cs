/*
 * Turns an incoming SMS into a reply string. SmartHandleMessage first calls ParseCommand, which
 * chooses a CommandType from the leading prefix and strips that prefix from a copy of the text,
 * then dispatches to one handler. Plain text is saved as a blog entry by SaveSMtoDatabase, "?r#"
 * looks up a contact card through SearchPhones, and a leading "?" produces the command list from
 * HelpMessage. Every handler finds the account by mobile number through Config.GetConfigByMobile.
 * The search and help handlers also check that the account can pay a per-message price, read from
 * the web config key DOGMONEYPERMESSAGE with "0.1" as the default.
 */
using System;
using System.Data;
using Dottext.Framework;
using Dottext.Framework.Util;
using Dottext.Framework.Components;
using Dottext.Framework.Configuration;
using Dottext.Framework.Data.Common;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace BelvaVan.SmartStringHandle
{
    /// <summary>
    /// Static lookup tables shared by the parser, the help text, the entry title and the search
    /// keyword.
    /// </summary>
    public sealed class Contents
    {
        /// <summary>
        /// Order matters: ParseCommand tests indices 1 to 5 in turn, and "?" is a prefix of "?r#",
        /// "?#" and "?p#", so it must come after them. Index 0 describes plain text with no prefix,
        /// and the trailing "" is skipped by HelpMessage.
        /// </summary>
        public static string[] CommandName = { " ", "?r#", "?#", "?p#", "r#","?",""};
        /// <summary>
        /// Parallel to CommandName by index, because HelpMessage pairs entry i with CommandName[i].
        /// Both arrays must keep the same length and order.
        /// </summary>
        public static string[] CommandDescription = { "上传短信", "搜索电话簿", "搜索短信", "搜索朋友", "上传新联系人","操作帮助", "" };
        /// <summary>
        /// Holds both ASCII and full-width punctuation, plus '#'. A space or any of these ends the
        /// first word used as an entry title or as a search keyword.
        /// </summary>
        public static char[] SplitChars = { ' ', ',', '，', '.', '。', '?', ';', '!', '~', ':', '：', '(', '（', ')', '）', '[', ']', '{', '}', '<', '>', '〈', '〉', '#' };
    }
    public class SMUtil
    {
        public const string MOBILENOTBOUND = "您的手机号并没有绑定到示例帐户上，请您到示例网（www.sms-portal.example）上进行绑定操作再试。（示例网）";
        public const string CANNOTCREATE="您的短信保存到库中时发生错误，请您到示例网（www.sms-portal.example）查阅，或联系管理员。（示例网）";
        public const string CREATEMESSAGESUCCESS = "您的短信已经成功保存到您的示例网中。(SMS-PORTAL.EXAMPLE)";
        public const string CANNOTSEARCHPHONE="查询通讯录时发生错误，请您到示例网（www.sms-portal.example）查阅，或联系管理员。（示例网）";
        /// <summary>
        /// The {0} is filled with the whole trimmed search text, not only the keyword that was
        /// searched.
        /// </summary>
        public const string NOTFINDPHONE = "示例网没有找到{0}相关的联系人，请您换个关键字再试试。（示例网）";
        public const string NOTENOUGHMONEY = "您的示例帐户余额不足，请您充值后再试。（示例网）";
        /// <summary>
        /// Every member is static, so no instances are made.
        /// </summary>
        private  SMUtil() { }



        /// <summary>
        /// Returns "" for whitespace-only content and for any command type with no handler here
        /// (NewPhone, SearchFriend, SearchMessage, Unknown). A null content throws at Trim.
        /// </summary>
        public static string SmartHandleMessage(string mobile, string SenderAddCode, string RecvAddCode,string content, string sendTime,ref int flag)
        {
            string ReturnMessage = string.Empty;
            ///判断短信类型：新加短信 新加通讯录 搜索短信 搜索通讯录

            if (content.Trim() != "")
            {
                // A copy is passed because ParseCommand strips the command prefix from it, while
                // the original content is kept.
                string strippedContent = content;
                // Example: "?r# Li Ming" yields SearchPhone, and strippedContent becomes " Li
                // Ming".
                switch (ParseCommand(ref strippedContent))
                {
                    case CommandType.NewMessage://加入短信息
                        // For NewMessage nothing is stripped, so the full text is saved.
                        ReturnMessage = SaveSMtoDatabase(mobile, strippedContent, sendTime);
                        break;
                    case CommandType.NewPhone://保存新的朋友资料//目前用不到
                        break;
                    case CommandType.SearchFriend://搜索朋友//暂时用不到
                        break;
                    case CommandType.SearchMessage://搜索短信
                        break;
                    case CommandType.SearchPhone://搜索朋友电话
                        ReturnMessage = SearchPhones(mobile, strippedContent, sendTime);
                        break;
                    case CommandType.Help:
                        ReturnMessage = HelpMessage(mobile);
                        break;
                    case CommandType.Unknown:
                        break;
                }
            }
            return ReturnMessage;
        }

        /// <summary>
        /// Matching runs on a lowercased copy, so "R#" and "?R#" are recognised too. The prefix is
        /// removed from the original text by the prefix's length. Leading spaces are not trimmed: "
        /// ?r#x" matches no prefix, and its '#' at index 3 makes it Unknown.
        /// </summary>
        public static CommandType ParseCommand(ref string Message)
        {
            string lowerMessage = Message.ToLower();
            if (lowerMessage.StartsWith(Contents.CommandName[1]))
            {
                Message = Message.Remove(0, Contents.CommandName[1].Length);
                return CommandType.SearchPhone;
            }
            else if (lowerMessage.StartsWith(Contents.CommandName[2]))
            {
                Message = Message.Remove(0, Contents.CommandName[2].Length);
                return CommandType.SearchMessage;
            }
            else if (lowerMessage.StartsWith(Contents.CommandName[3]))
            {
                Message = Message.Remove(0, Contents.CommandName[3].Length);
                return CommandType.SearchFriend;
            }
            else if (lowerMessage.StartsWith(Contents.CommandName[4]))
            {
                Message = Message.Remove(0, Contents.CommandName[4].Length);
                return CommandType.NewPhone;
            }
            else if (lowerMessage.StartsWith(Contents.CommandName[5]))
            {
                // Any text starting with "?" but not with "?r#", "?#" or "?p#" lands here, for
                // example "?hello". The caller does not use the rest.
                Message = Message.Remove(0, Contents.CommandName[5].Length);
                return CommandType.Help;
            }
            else if (lowerMessage.IndexOf('#')>=0 && Message.IndexOf('#') < 5)
            {
                return CommandType.Unknown;
            }

            return CommandType.NewMessage;
        }


        /// <summary>
        /// The duplicate check runs before the account lookup, so a duplicate is refused even for
        /// an unbound phone. Any exception becomes CANNOTCREATE.
        /// </summary>
        public static string SaveSMtoDatabase(string mobile, string content, string sendTime)
        {
            string message = "";
            try
            {
                if (!Entries.CheckEntryContent(0, content))
                {
                    return "对不起：您的短信内容与库中已有短信有雷同，系统不能保存！";
                }
                BlogConfig conf = Config.GetConfigByMobile(mobile);
                if (conf != null)
                {
                    Entry entry = new Entry();
                    // The title is the text before the first separator: "Hi, there" gives "Hi". A
                    // text that starts with a separator gives an empty title.
                    entry.Title = content.Split(Contents.SplitChars)[0];
                    entry.Body = content;
                    entry.IsActive = true;
                    entry.SourceName = mobile;
                    entry.Author = conf.Author;
                    entry.Email = conf.Email;
                    entry.PostType = PostType.BlogPost;
                    entry.BlogID = conf.BlogID;
                    // The date uses the server clock, not sendTime.
                    entry.DateCreated = DateTime.Now;
                    // A positive id from Entries.Create is treated as success; any other value
                    // gives CANNOTCREATE.
                    int _entryId = Entries.Create(entry);
                    if (_entryId > 0)
                    {
                        message = CREATEMESSAGESUCCESS;
                    }
                    else
                        message = CANNOTCREATE;
                }
                else
                {
                    message = MOBILENOTBOUND;
                }
            }
            catch (System.Exception ex)
            {
                message = CANNOTCREATE;
            }
            return message;
        }

        public static string SearchPhones(string mobile, string content, string sendTime)
        {
            string message = "";
            try
            {
                BlogConfig conf = Config.GetConfigByMobile(mobile);
                // A config value that decimal.Parse rejects throws, and the catch reports that as
                // CANNOTSEARCHPHONE.
                decimal moneyPerMessage = decimal.Parse(Globals.GetWebConfig("DOGMONEYPERMESSAGE", "0.1"));
                // An unbound phone leaves conf null, and the exception is reported as
                // CANNOTSEARCHPHONE, not as MOBILENOTBOUND.
                if (conf.CanPay(moneyPerMessage))
                {
                    EntryQuery query = new EntryQuery();
                    query.BlogID = conf.BlogID;
                    // Up to two results are requested, but only the first card is returned.
                    query.ItemCount = 2;
                    // Only the first word is searched: " Li Ming" is trimmed and gives the tag
                    // "Li".
                    query.Tag = CheckKeyWord(content.Trim());
                    PhoneCollection list = Phones.GetPhoneCollection(query);
                    if (list.Count > 0)
                    {
                        message = list[0].CardMessage;
                    }
                    else
                    {
                        message = string.Format(SMUtil.NOTFINDPHONE, content.Trim());
                    }
                }
                else
                    message = NOTENOUGHMONEY;
            }
            catch (System.Exception ex)
            {
                message = CANNOTSEARCHPHONE;
            }
            return message;
        }
        /// <summary>
        /// Unlike the other handlers there is no try block, so lookup or parse errors reach the
        /// caller. An unbound phone gets MOBILENOTBOUND, as a text it sends to be saved does; an
        /// account that can't pay gets "".
        /// </summary>
        public static string HelpMessage(string mobile)
        {
            BlogConfig conf = Config.GetConfigByMobile(mobile);
            decimal moneyPerMessage = decimal.Parse(Globals.GetWebConfig("DOGMONEYPERMESSAGE", "0.1"));
            if (conf == null)
            {
                return MOBILENOTBOUND;
            }
            if (conf.CanPay(moneyPerMessage))
            {
                string message = "";
                // The trailing "" entry is skipped. Entry 0, " ", trims to nothing, so its part
                // reads "(发送:内容)" with no prefix.
                for (int i = 0; i < Contents.CommandName.Length; i++)
                {
                    if (Contents.CommandName[i] != "")
                    {
                        message += Contents.CommandDescription[i] + "(发送:" + Contents.CommandName[i].Trim() + "内容),";
                    }
                }
                // Drops the comma left after the last part.
                if (message.EndsWith(",")) message = message.Remove(message.Length - 1);
                return message;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Returns the first non-empty token, or "" when the text is empty or made only of
        /// separators, such as "?.!".
        /// </summary>
        public static string CheckKeyWord(string content)
        {
            string[] words = content.Split(Contents.SplitChars);
            string message = "";
            for (int i = 0; i < words.Length; i++)
            {
                if (words[i] != "")
                {
                    message = words[i];
                    break;
                }
            }
            return message;
        }

        /// <summary>
        /// Passes the result of Accounts.PayForResultMessage back unchanged.
        /// </summary>
        public static bool CreateAccountLog(string mobile,string msg)
        {
            return Accounts.PayForResultMessage(mobile, msg);
        }
        /// <summary>
        /// 将返回的内容转换成不带html标签的文本内容
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string ConvertHtmlToText(string content)
        {
            // Only the exact lowercase "<br>" becomes a newline. Other tags, "<BR>" and "<br/>"
            // are left as they are.
            return content.Replace("<br>", "\n");
        }
    }
}
