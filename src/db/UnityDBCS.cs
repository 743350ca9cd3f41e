/*
 * Keeps an iBoxDB database under Application.persistentDataPath and caches the client's saved
 * rows. OnCreateLocalDB declares each table with its key and then opens an AutoBox, and most other
 * methods call OnTryCreateLocaldb first so the database opens on demand. Mail methods go straight
 * to two tables keyed by role and mail ID. Login, setting and create-room data each live in one
 * cached object that a query replaces and a save writes back with Replace. Bundles and notices are
 * cached by name in dictionaries loaded in bulk. Database errors are caught, and logged outside
 * the mail methods.
 */
using iBoxDB.LocalServer;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace db
{
    
    public class UnityDBCS
    {
        /// <summary>
        /// The open database handle; Dispose closes it.
        /// </summary>
        public DB server;
        /// <summary>
        /// The AutoBox used for every read and write. Null means closed or never opened, and
        /// OnTryCreateLocaldb checks exactly this to reopen.
        /// </summary>
        public DB.AutoBox db;
        /// <summary>
        /// The cached rows start with their class defaults. The Get methods return these same
        /// objects, so edits made through them are what the OnSave methods write.
        /// </summary>
        CreatRoomTable m_creatroom = new CreatRoomTable();
        LoginTable m_login = new LoginTable();
        SettingTable m_setting = new SettingTable();
        /// <summary>
        /// Caches keyed by bundle Name and notice name. The Query methods read only these, never
        /// the database.
        /// </summary>
        Dictionary<string, MTBundle> m_BundleDic = new Dictionary<string, MTBundle>();
        Dictionary<string, NoticeInfo> m_NoticeDic = new Dictionary<string, NoticeInfo>();
        public static UnityDBCS GetInstance()
        {
            // Creates the single instance on the first call. The constructor does no work, so the
            // database opens only when asked.
            if (inst == null)
            {
                inst = new UnityDBCS();
            }
            return inst;
        }
        static UnityDBCS inst = null;
        public bool OnCreateLocalDB()
        {
            return OnCreateLocalDB(17);
        }
        /// <summary>
        /// Closes only an open database. Clearing db lets the next operation reopen it through
        /// OnTryCreateLocaldb. Errors are logged, not thrown.
        /// </summary>
        public void OnCloseLocalDB()
        {
            try
            {
                if (server == null) return;
                if (server.IsClosed()) return;
                server.Dispose();
                server = null;
                db = null;
            }
            catch (Exception ex)
            {
                Debug.Log("close local db faile" + ex.ToString());
            }
        }
        /// <summary>
        /// Opens only when db is null. If opening fails, db stays null, so the caller's next db
        /// call throws inside its own try and is caught there.
        /// </summary>
        public void OnTryCreateLocaldb()
        {
            if (db == null)
            {
                OnCreateLocalDB();
            }
        }
        public bool OnCreateLocalDB(int dbIndex)
        {
            try
            {
                // Sets the directory before the DB is constructed. Tables are declared on its
                // config and must be declared before Open.
                DB.Root(Application.persistentDataPath);
                Xamarin_IL2CPP_MakeSureClassesAreLinked();
                server = new DB(dbIndex);

                // Mail keys are (RoleID, MailID), which is why the delete methods pass both values
                // in that order.
                server.GetConfig().EnsureTable<RecvMailData>("t_common_mail", new string[] { "RoleID", "MailID" });
                server.GetConfig().EnsureTable<RecvMailData>("t_system_mail", new string[] { "RoleID", "MailID" });
                server.GetConfig().EnsureTable<LoginTable>("t_login", new string[] { "ID" });
                server.GetConfig().EnsureTable<SettingTable>("t_setting", new string[] { "ID" });
                server.GetConfig().EnsureTable<CreatRoomTable>("t_creatroom", new string[] { "ID" });

                // Bundle and notice rows are keyed by their name fields, the same keys the
                // dictionaries use.
                server.GetConfig().EnsureTable<MTBundle>("t_bundle", new string[] { "Name" });
                server.GetConfig().EnsureTable<NoticeInfo>("t_notice", new string[] { "name" });

                server.MinConfig();
                // Returns true only when Open gives back a handle. Any exception is logged and
                // yields false.
                db = server.Open();
                if (db == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Debug.Log(" create local db faile " + ex.ToString());
            }
            return false;
        }

        public void onSaveCommonMail(RecvMailData data)
        {
            // Insert errors are swallowed, so the caller gets no sign that a mail write failed.
            OnTryCreateLocaldb();
            try
            {
                RecvMailData mail = data;
                db.Insert("t_common_mail", mail);
            }
            catch (Exception e)
            {


            }
        }
        public void onSaveSystemMail(RecvMailData data)
        {
            OnTryCreateLocaldb();
            try
            {
                RecvMailData mail = data;
                db.Insert("t_system_mail", mail);
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Update overwrites the row with the same (RoleID, MailID) key; errors are swallowed here
        /// too.
        /// </summary>
        public void onRefreshCommonMail(RecvMailData data)
        {
            OnTryCreateLocaldb();
            try
            {
                RecvMailData mail = data;
                db.Update("t_common_mail", mail);

            }
            catch (Exception e)
            {

            }
        }
        public void onRefreshSystemMail(RecvMailData data)
        {
            OnTryCreateLocaldb();
            try
            {
                RecvMailData mail = data;
                db.Update("t_system_mail", mail);
            }
            catch (Exception e)
            {

            }
        }
        public void onDeleteCommonMail(ulong roleID, ulong mailID)
        {
            OnTryCreateLocaldb();
            try
            {
                db.Delete("t_common_mail", roleID, mailID);
            }
            catch (Exception e)
            {

            }
        }
        public void onDeleteSysteMail(ulong roleID, ulong mailID)
        {
            OnTryCreateLocaldb();
            try
            {
                db.Delete("t_system_mail", roleID, mailID);
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Returns an empty list when no row matches or the query throws. The ? takes roleID.
        /// </summary>
        public List<RecvMailData> queryCommonMail(ulong roleID)
        {
            OnTryCreateLocaldb();
            var retVal = new List<RecvMailData>();
            try
            {
                foreach (RecvMailData data in db.Select<RecvMailData>("from t_common_mail where RoleID=?", roleID))
                {
                    retVal.Add(data);
                }
            }
            catch (Exception e)
            {

            }
            return retVal;
        }
        public List<RecvMailData> querySystemMail(ulong roleID)
        {
            OnTryCreateLocaldb();
            var retVal = new List<RecvMailData>();
            try
            {
                foreach (RecvMailData data in db.Select<RecvMailData>("from t_system_mail where RoleID=?", roleID))
                {
                    retVal.Add(data);
                }
            }
            catch (Exception e)
            {

            }
            return retVal;
        }
        /// <summary>
        /// 保存登录界面表
        /// </summary>
        public void OnSaveLoginTable()
        {
            // Replace writes m_login as it is now, inserting a row or overwriting the one with the
            // same ID.
            OnTryCreateLocaldb();
            try
            {
                LoginTable data = m_login;
                db.Replace("t_login", data);
            }
            catch (Exception e)
            {
                Debug.Log(" execute t_login insert faile " + e.ToString());
            }
        }

        /// <summary>
        /// 从本地数据库获得登录界面表配置
        /// </summary>
        public void QueryLoginTable()
        {
            OnTryCreateLocaldb();
            try
            {
                // Loads only when exactly one row exists, and only if that row's ID equals the
                // cached ID. For example, one row with ID 0 and the default m_login.ID of 0 loads
                // that row, while one row with ID 5 leaves the defaults. Zero or several rows also
                // leave the defaults.
                if (db.SelectCount("from t_login") == 1)
                {
                    foreach (LoginTable data in db.Select<LoginTable>("from t_login where ID=?", m_login.ID))
                    {
                        m_login = data;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(" query t_login table faile " + e.ToString());
            }
        }

        public void OnSaveSettingTable()
        {
            OnTryCreateLocaldb();
            try
            {
                SettingTable data = m_setting;
                db.Replace("t_setting", data);
            }
            catch (Exception e)
            {
                Debug.Log(" execute t_setting insert faile " + e.ToString());
            }
        }
        public void OnSaveCreatRoomTable()
        {
            OnTryCreateLocaldb();
            try
            {
                CreatRoomTable data = m_creatroom;
                db.Replace("t_creatroom", data);
            }
            catch (Exception e)
            {
                Debug.Log(" execute t_creatroom insert faile " + e.ToString());
            }
        }
        public void QuerCreatRoomTable(ulong roleID)
        {
            OnTryCreateLocaldb();
            try
            {
                // roleID is matched against ID. The last matching row replaces the cache, and no
                // match keeps the current object.
                foreach (CreatRoomTable data in db.Select<CreatRoomTable>("from t_creatroom where ID=?", roleID))
                {
                    m_creatroom = data;
                }
            }
            catch (Exception e)
            {
                Debug.Log(" query t_creatroom table faile " + e.ToString());
            }
        }

        public void QuerySettingTable(ulong roleID)
        {
            OnTryCreateLocaldb();
            try
            {
                foreach (SettingTable data in db.Select<SettingTable>("from t_setting where ID=?", roleID))
                {
                    m_setting = data;
                }

            }
            catch (Exception e)
            {
                Debug.Log(" query t_setting table faile " + e.ToString());
            }
        }
        public void OnLoginBundlesTable()
        {
            OnTryCreateLocaldb();
            try
            {
                // Rebuilds the bundle cache from the table. A duplicate Name would make Add throw,
                // which is caught and logged, leaving only the entries read up to that point.
                m_BundleDic.Clear();
                foreach (MTBundle data in db.Select<MTBundle>("from t_bundle"))
                {
                    if (data != null)
                    {
                        m_BundleDic.Add(data.Name, data);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(" query bundle table faile " + e.ToString());
            }
        }
        /// <summary>
        /// call this save bundle table
        /// </summary>
        /// <param name="data"></param>
        public void OnSaveBundlesTable(MTBundle data)
        {
            OnTryCreateLocaldb();
            // The cache is updated before the write, so it holds data even if Replace fails. data
            // must not be null, since data.Name is read outside the try.
            if (m_BundleDic.ContainsKey(data.Name))
            {
                m_BundleDic[data.Name] = data;
            }
            else
            {
                m_BundleDic.Add(data.Name, data);
            }
            try
            {
                MTBundle bundle = data;
                db.Replace("t_bundle", bundle);
            }
            catch (Exception e)
            {
                Debug.Log("replace t_bundle table faile " + e.ToString());
            }
        }

        public void OnLoginNoticeTable()
        {
            // No OnTryCreateLocaldb call here, so the database must already be open. A null db
            // throws inside the try and is only logged.
            try
            {
                m_NoticeDic.Clear();
                foreach (NoticeInfo data in db.Select<NoticeInfo>("from t_notice"))
                {
                    if (data != null)
                    {
                        m_NoticeDic.Add(data.name, data);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(" query bundle table faile " + e.ToString());
            }
        }
        public void OnSaveNoticeTable(NoticeInfo data)
        {
            // Updates the cache first, then the database, and has no open check either.
            if (m_NoticeDic.ContainsKey(data.name))
            {
                m_NoticeDic[data.name] = data;
            }
            else
            {
                m_NoticeDic.Add(data.name, data);
            }
            try
            {
                NoticeInfo notice = data;
                db.Replace("t_notice", notice);
            }
            catch (Exception e)
            {
                Debug.Log("replace notice table faile " + e.ToString());
            }
        }
        public NoticeInfo QueryNoticeTable(string noticeName)
        {
            // Reads the cache only. Returns null for an unknown name, or for any name before
            // OnLoginNoticeTable has run.
            if (m_NoticeDic.ContainsKey(noticeName))
            {
                return m_NoticeDic[noticeName];
            }
            return null;
        }


        /// <summary>
        /// call this restore data
        /// </summary>
        public MTBundle QueryBundlesTable(string bundleName)
        {
            // Reads the cache only. Game.OnLoad fills it at startup through OnLoginBundlesTable.
            if (m_BundleDic.ContainsKey(bundleName))
            {
                return m_BundleDic[bundleName];
            }
            return null;
        }

        private static void Xamarin_IL2CPP_MakeSureClassesAreLinked()
        {
            // Ticks is zero only at DateTime.MinValue, so in practice the body does not run. It
            // references these FileStream and File members so they are kept in IL2CPP builds.
            if (DateTime.Now.Ticks == 0)
            {
                new System.IO.FileStream(string.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 1);
                new System.IO.FileStream(string.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 1, false);
                System.IO.File.Delete(System.IO.FileAccess.ReadWrite.ToString());
                System.IO.File.Exists(System.IO.FileShare.ReadWrite.ToString());
                string.Intern(System.IO.FileOptions.None.ToString());
                System.Threading.Thread.Sleep(System.IO.FileMode.OpenOrCreate.GetHashCode());
            }
        }

        public CreatRoomTable GetCreatRoomTable()
        {
            // Returns the live cached object, so changes to it are saved by OnSaveCreatRoomTable.
            return m_creatroom;
        }
        public SettingTable GetSetingTable()
        {
            return m_setting;
        }
        public LoginTable GetLoginTable()
        {
            return m_login;
        }
    }
}
