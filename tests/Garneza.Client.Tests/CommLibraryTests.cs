/*
 * Tests the CommLibrary helpers against real files in the test output folder: account storage
 * under User, Setting.xml, and the daily log. The constructor wipes the User folder, and xUnit
 * creates a new instance for each test, so every test starts with no accounts. NewUser is shared
 * with FrmMainTests.
 */
using System;
using System.IO;
using System.Linq;
using Garneza.Client.CommLibrary.Models;
using Garneza.Client.CommLibrary.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garneza.Client.Tests
{
    /// <summary>
    /// Parallel runs are turned off because these tests and FrmMainTests share the User and log
    /// folders and the current directory.
    /// </summary>
    public class CommLibraryTests
    {
        private static readonly string AppBase = AppDomain.CurrentDomain.BaseDirectory;

        public CommLibraryTests()
        {
            var users = Path.Combine(AppBase, "User");
            if (Directory.Exists(users)) Directory.Delete(users, true);
        }

        /// <summary>
        /// Every account built here is on sitealpha.example with password "secret", so its id is
        /// the name plus ".sitealpha.example".
        /// </summary>
        internal static UserInfo NewUser(string userName, string loginTime)
        {
            return new UserInfo
            {
                Domain = "sitealpha.example", SiteName = "Site Alpha", SiteLogo = @"Images\sitealpha.png",
                UserName = userName, PassWord = "secret", SavePass = true, IsFirst = true,
                LoginTime = loginTime, CompanyName = "Alpha Trading"
            };
        }

        [Fact]
        public void SavedAccountReadsBackWholeAndKeepsItsCreateTime()
        {
            var user = NewUser("demo", "20261224100000000");
            user.AutoLogin = true;
            user.IsLogin = true;
            user.ProcessId = "42";
            UserUtil.Save(user);

            // The id is UserName.Domain, which matches the folder Save created.
            var saved = UserUtil.GetModel("demo.sitealpha.example");
            Assert.Equal(new object[] { "sitealpha.example", "Site Alpha", @"Images\sitealpha.png", "demo", "secret", true, true, true, "20261224100000000", true, "42", "Alpha Trading" },
                new object[] { saved.Domain, saved.SiteName, saved.SiteLogo, saved.UserName, saved.PassWord, saved.SavePass, saved.AutoLogin, saved.IsFirst, saved.LoginTime, saved.IsLogin, saved.ProcessId, saved.CompanyName });
            // NewUser leaves CreateTime null, so Save filled it in; yyyyMMddHHmmssfff gives 17
            // digits.
            Assert.Matches(@"^\d{17}$", saved.CreateTime);

            // A CreateTime that is already set must survive a resave, as happens when an account
            // is edited.
            saved.CreateTime = "20200101000000000";
            UserUtil.Save(saved);
            Assert.Equal("20200101000000000", UserUtil.GetModel("demo.sitealpha.example").CreateTime);
            Assert.Null(UserUtil.GetModel("nobody.sitealpha.example"));
        }

        [Fact]
        public void AddRefusesAnExistingAccountAndKeepsTheSavedOne()
        {
            Assert.True(UserUtil.Add(NewUser("demo", "1")));
            var again = NewUser("demo", "2");
            again.PassWord = "other";

            // Same name and domain give the same id, so the different password is never written.
            Assert.False(UserUtil.Add(again));
            Assert.Equal("secret", UserUtil.GetModel("demo.sitealpha.example").PassWord);
        }

        [Fact]
        public void ListHasNewestLoginFirst()
        {
            // The accounts are saved out of order, so the result depends on the LoginTime sort and
            // not on creation or folder order.
            UserUtil.Save(NewUser("old", "20261224090000000"));
            UserUtil.Save(NewUser("newest", "20261224110000000"));
            UserUtil.Save(NewUser("middle", "20261224100000000"));

            Assert.Equal(new[] { "newest", "middle", "old" }, UserUtil.GetList().Select(user => user.UserName));
        }

        [Fact]
        public void DeleteRemovesOnlyThatAccount()
        {
            UserUtil.Save(NewUser("demo", "1"));
            UserUtil.Save(NewUser("kept", "2"));

            // A fresh object with the same name and domain finds the same folder; its other fields
            // play no part.
            UserUtil.Delete(NewUser("demo", "1"));

            Assert.Null(UserUtil.GetModel("demo.sitealpha.example"));
            Assert.Equal("kept", UserUtil.GetList().Single().UserName);
        }

        [Fact]
        public void SettingsAndSitesComeFromTheShippedFile()
        {
            // Read from Setting.xml in the test output folder.
            Assert.Equal("兴旺通", SettingUtil.GetSoftName());
            var sites = SiteUtil.GetList();
            // The order matches the file, and the first site is the default that GetModel returns.
            Assert.Equal(new[] { "sitealpha.example", "galvevex.example" }, sites.Select(site => site.Domain));
            Assert.Equal("Galvevex", sites[1].Name);
            Assert.Equal(@"Images\galvevex.png", sites[1].Logo);
            Assert.Equal("Site Alpha", SiteUtil.GetModel().Name);
        }

        [Fact]
        public void HttpsOnlyForTheSitesThatHaveIt()
        {
            Assert.True(Common.GetIsHttpsDomain("sitealpha.example"));
            // "galvevex.example" contains none of the listed names.
            Assert.False(Common.GetIsHttpsDomain("galvevex.example"));
        }

        [Fact]
        public void LogLinesAreAppendedToTodaysFile()
        {
            var file = Path.Combine(Path.Combine(AppBase, "log"), DateTime.Now.ToString("yyyyMMdd") + ".txt");
            // Deleted first so the assertions see only the entries this test writes.
            if (File.Exists(file)) File.Delete(file);

            Common.SetLog("first entry");
            Common.SetLog(new InvalidOperationException("broken pipe"), "second entry");

            var text = File.ReadAllText(file);
            Assert.Contains("first entry", text);
            Assert.Contains("second entry", text);
            // Exception.ToString begins with the full type name, System.InvalidOperationException,
            // followed by the message.
            Assert.Contains("InvalidOperationException: broken pipe", text);
        }
    }
}
