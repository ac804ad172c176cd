/*
 * Checks the replies of SMUtil.SmartHandleMessage, and what it writes, against an XML store that
 * each test starts afresh. The constructor writes the store and only then points the current
 * directory at the temp folder, because the handler finds BlogStore.xml by relative name. Dispose
 * puts the old directory back before deleting the folder, so the process is never left inside a
 * removed folder. Handle fills every other argument with an empty string, and Entries rereads the
 * file from disk to show which posts the handler saved.
 */
using System;
using System.IO;
using System.Xml;
using BelvaVan.SmartStringHandle;
using Xunit;

namespace VelleRix.Tests.Sms
{
	/// <summary>
	/// The SMS handler over the blog framework's stand-in, whose store is BlogStore.xml in the current
	/// folder: each test runs in a temp folder holding a blog with money, one without, and one phone card.
	/// </summary>
	public class SmsHandlerTests : IDisposable
	{
		/// <summary>
		/// Only Rich's blog owns the phone card, and Poor's balance of 0.05 is turned away as too
		/// little.
		/// </summary>
		const string Rich = "13800000001", Poor = "13800000002";
		readonly TempFolder temp = new TempFolder ();
		/// <summary>
		/// Read when the object is built, before the constructor changes the current directory.
		/// </summary>
		readonly string oldFolder = Environment.CurrentDirectory;

		public SmsHandlerTests ()
		{
			File.WriteAllText (temp.File ("BlogStore.xml"),
				"<Store><Blog BlogID='1' Mobile='" + Rich + "' Author='张三' Email='zs@example.org' Balance='1.0'/>" +
				"<Blog BlogID='2' Mobile='" + Poor + "' Author='李四' Email='ls@example.org' Balance='0.05'/>" +
				"<Phone BlogID='1' Tags='王五 同学'>王五 13900000003</Phone></Store>");
			// Set last, so each handler call in a test opens this test's own store.
			Environment.CurrentDirectory = temp.Path;
		}

		public void Dispose ()
		{
			Environment.CurrentDirectory = oldFolder;
			temp.Dispose ();
		}

		static string Handle (string mobile, string content)
		{
			int flag = 0;
			// The flag goes in as zero and no test reads what the handler leaves in it.
			return SMUtil.SmartHandleMessage (mobile, "", "", content, "", ref flag);
		}

		XmlNodeList Entries ()
		{
			var doc = new XmlDocument ();
			doc.Load (temp.File ("BlogStore.xml"));
			// Saved posts appear as Entry elements beside the Blog and Phone elements.
			return doc.SelectNodes ("/Store/Entry");
		}

		[Fact]
		public void NewMessageIsStoredAsPostThenRefusedAsDuplicate ()
		{
			Assert.Equal (SMUtil.CREATEMESSAGESUCCESS, Handle (Rich, "今天天气好，出去玩"));
			var entry = (XmlElement) Entries () [0];
			// The title is the content cut at the first full-width comma, while the whole message
			// becomes the entry's text.
			Assert.Equal ("今天天气好", entry.GetAttribute ("Title"));
			Assert.Equal ("今天天气好，出去玩", entry.InnerText);
			Assert.Equal ("1", entry.GetAttribute ("BlogID"));
			Assert.Equal (Rich, entry.GetAttribute ("SourceName"));

			// The same text from the same sender is refused, and the count below shows nothing was
			// appended.
			Assert.Equal ("对不起：您的短信内容与库中已有短信有雷同，系统不能保存！", Handle (Rich, "今天天气好，出去玩"));
			Assert.Equal (1, Entries ().Count);
		}

		[Fact]
		public void UnboundMobileIsRefused ()
		{
			Assert.Equal (SMUtil.MOBILENOTBOUND, Handle ("13800000009", "你好"));
			// The binding check comes before the content is read, so even a bare "?" gets this
			// reply.
			Assert.Equal (SMUtil.MOBILENOTBOUND, Handle ("13800000009", "?"));
			Assert.Equal (0, Entries ().Count);
		}

		[Fact]
		public void SearchPhoneFindsCardOrSaysNotFound ()
		{
			Assert.Equal ("王五 13900000003", Handle (Rich, "?R#王五 电话"));
			// The prefix is accepted in either case, and a miss puts the searched text into the
			// NOTFINDPHONE format.
			Assert.Equal (string.Format (SMUtil.NOTFINDPHONE, "赵六"), Handle (Rich, "?r#赵六"));
		}

		[Fact]
		public void HelpListsCommands ()
		{
			Assert.Equal ("上传短信(发送:内容),搜索电话簿(发送:?r#内容),搜索短信(发送:?#内容),搜索朋友(发送:?p#内容)," +
				"上传新联系人(发送:r#内容),操作帮助(发送:?内容)", Handle (Rich, "?"));
		}

		[Fact]
		public void AccountWithoutBalanceIsRefused ()
		{
			Assert.Equal (SMUtil.NOTENOUGHMONEY, Handle (Poor, "?r#王五"));
			// With too little balance, help gives an empty reply rather than the refusal text.
			Assert.Equal ("", Handle (Poor, "?"));
		}

		[Fact]
		public void CommandWithoutHandlerGivesNoReply ()
		{
			Assert.Equal ("", Handle (Rich, "?#天气"));
			Assert.Equal ("", Handle (Rich, "?p#张"));
			Assert.Equal ("", Handle (Rich, "r#王五"));
			Assert.Equal ("", Handle (Rich, "ab#c"));
			// None of these prefixes, including the unknown "ab#", adds an entry.
			Assert.Equal (0, Entries ().Count);
		}
	}
}
