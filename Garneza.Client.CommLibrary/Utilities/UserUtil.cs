/*
 * Keeps each account as XML in User\<id>\UserInfo.xml. GetUserId and GetFile map an account to
 * that path, GetModel and GetList read it back, Save writes it, Add refuses an id already on disk,
 * and Delete removes the folder. Nothing is cached, so every call goes to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Garneza.Client.CommLibrary.Models;

namespace Garneza.Client.CommLibrary.Utilities
{
    /// <summary>
    /// 保存的帐号：程序目录下User文件夹中每个帐号一个文件夹，以帐号Id（UserName.Domain）命名
    /// </summary>
    public static class UserUtil
    {
        private static readonly string UserPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "User");
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(UserInfo));

        private static string GetUserId(UserInfo user)
        {
            // For example, user "demo" on "sitealpha.example" gives "demo.sitealpha.example".
            return user.UserName + "." + user.Domain;
        }

        private static string GetFile(string userId)
        {
            return Path.Combine(Path.Combine(UserPath, userId), "UserInfo.xml");
        }

        public static UserInfo GetModel(string userId)
        {
            var file = GetFile(userId);
            // An unknown id gives null rather than an exception.
            if (!File.Exists(file)) return null;
            using (var stream = File.OpenRead(file))
            {
                return (UserInfo)Serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// 所有帐号，最近登录的在前
        /// </summary>
        public static List<UserInfo> GetList()
        {
            // A missing User folder means there are no accounts, not an error.
            if (!Directory.Exists(UserPath)) return new List<UserInfo>();
            // Each subfolder name is used as the id as it stands, and folders without UserInfo.xml
            // are skipped. An ordinal sort of fixed-width yyyyMMddHHmmssfff strings is a time
            // sort. A null LoginTime compares lowest, so that account comes last.
            return Directory.GetDirectories(UserPath)
                .Select(dir => GetModel(Path.GetFileName(dir)))
                .Where(user => user != null)
                .OrderByDescending(user => user.LoginTime, StringComparer.Ordinal)
                .ToList();
        }

        public static void Save(UserInfo user)
        {
            // Only an account without a CreateTime gets one, so an edited account keeps its first
            // value.
            if (String.IsNullOrEmpty(user.CreateTime))
            {
                user.CreateTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            var file = GetFile(GetUserId(user));
            // CreateDirectory does nothing when the folder already exists, and File.Create then
            // overwrites any earlier file.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = File.Create(file))
            {
                Serializer.Serialize(stream, user);
            }
        }

        /// <summary>
        /// 添加帐号，已存在时返回false
        /// </summary>
        public static bool Add(UserInfo user)
        {
            // Only the id is compared, so the same name on another domain counts as a different
            // account.
            if (GetModel(GetUserId(user)) != null) return false;
            Save(user);
            return true;
        }

        public static void Delete(UserInfo user)
        {
            var dir = Path.GetDirectoryName(GetFile(GetUserId(user)));
            // Deletes the account's folder recursively. Nothing happens if the folder is already
            // gone.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }
}
