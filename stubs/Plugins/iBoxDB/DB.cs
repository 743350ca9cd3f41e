// Stand-in for iBoxDB (iBoxDB.LocalServer): tables of objects keyed by fields, one JSON file per table under DB.Root.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace iBoxDB.LocalServer
{
    /// <summary>The tables that a database holds: their row type and key fields.</summary>
    public class DatabaseConfig
    {
        internal readonly Dictionary<string, KeyValuePair<Type, string[]>> mTables = new Dictionary<string, KeyValuePair<Type, string[]>>();

        public DatabaseConfig EnsureTable<T>(string tableName, params string[] names)
        {
            mTables[tableName] = new KeyValuePair<Type, string[]>(typeof(T), names);
            return this;
        }
    }

    public class DB : IDisposable
    {
        static string mRoot = ".";
        readonly long mAddress;
        readonly DatabaseConfig mConfig = new DatabaseConfig();
        bool mClosed;

        /// <summary>The folder that holds the databases' files.</summary>
        public static void Root(string dir) { mRoot = dir; }

        public DB(long address) { mAddress = address; }

        public DatabaseConfig GetConfig() { return mConfig; }
        public DatabaseConfig MinConfig() { return mConfig; }
        public AutoBox Open() { return new AutoBox(this); }
        public bool IsClosed() { return mClosed; }
        public void Dispose() { mClosed = true; }

        static readonly JsonSerializerOptions mJson = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Only two queries are understood: "from TABLE", or "from TABLE where FIELD==?" (a single
        /// = also works) with one argument. Any other query makes Match throw. Real iBoxDB's query
        /// language accepts much more than these two forms.
        /// </summary>
        static readonly Regex mQuery = new Regex(@"^\s*from\s+(\w+)(?:\s+where\s+(\w+)\s*==?\s*\?)?\s*$", RegexOptions.IgnoreCase);

        /// <summary>Reads and writes the rows of the tables; every write goes to the table's file.</summary>
        public class AutoBox
        {
            readonly DB mDB;
            readonly Dictionary<string, IList> mRows = new Dictionary<string, IList>();

            internal AutoBox(DB db) { mDB = db; }

            public bool Insert(string table, object value)
            {
                IList rows = Rows(table);
                if (IndexOf(table, rows, Keys(table, value)) >= 0) return false;
                rows.Add(Copy(value, TableType(table)));
                Save(table);
                return true;
            }

            public bool Update(string table, object value)
            {
                IList rows = Rows(table);
                int i = IndexOf(table, rows, Keys(table, value));
                if (i < 0) return false;
                rows[i] = Copy(value, TableType(table));
                Save(table);
                return true;
            }

            /// <summary>Inserts the row, or overwrites the one with the same key.</summary>
            public bool Replace(string table, object value)
            {
                IList rows = Rows(table);
                int i = IndexOf(table, rows, Keys(table, value));
                if (i < 0) rows.Add(Copy(value, TableType(table)));
                else rows[i] = Copy(value, TableType(table));
                Save(table);
                return true;
            }

            /// <summary>Deletes the row whose key fields hold these values, in the table's key order.</summary>
            public bool Delete(string table, params object[] key)
            {
                IList rows = Rows(table);
                int i = IndexOf(table, rows, key);
                if (i < 0) return false;
                rows.RemoveAt(i);
                Save(table);
                return true;
            }

            /// <summary>"from TABLE" or "from TABLE where FIELD=?": copies of the rows that match.</summary>
            public IEnumerable<T> Select<T>(string ql, params object[] args)
            {
                List<T> list = new List<T>();
                foreach (object row in Match(ql, args)) list.Add((T)Copy(row, typeof(T)));
                return list;
            }

            public long SelectCount(string ql, params object[] args) { return Match(ql, args).Count; }

            List<object> Match(string ql, object[] args)
            {
                System.Text.RegularExpressions.Match m = mQuery.Match(ql);
                if (!m.Success) throw new ArgumentException("iBoxDB: query not understood: " + ql);
                List<object> list = new List<object>();
                foreach (object row in Rows(m.Groups[1].Value))
                    if (!m.Groups[2].Success || Same(Field(row, m.Groups[2].Value), args[0])) list.Add(row);
                return list;
            }

            /// <summary>The table's row type and key fields.</summary>
            KeyValuePair<Type, string[]> Table(string table)
            {
                KeyValuePair<Type, string[]> t;
                if (!mDB.mConfig.mTables.TryGetValue(table, out t)) throw new ArgumentException("iBoxDB: no table " + table);
                return t;
            }

            Type TableType(string table) { return Table(table).Key; }

            object[] Keys(string table, object value)
            {
                string[] names = Table(table).Value;
                object[] keys = new object[names.Length];
                for (int i = 0; i < names.Length; i++) keys[i] = Field(value, names[i]);
                return keys;
            }

            int IndexOf(string table, IList rows, object[] key)
            {
                string[] names = Table(table).Value;
                for (int i = 0; i < rows.Count; i++)
                {
                    bool same = true;
                    for (int k = 0; k < names.Length && same; k++) same = Same(Field(rows[i], names[k]), key[k]);
                    if (same) return i;
                }
                return -1;
            }

            /// <summary>
            /// Each table is kept as its own JSON file, named from the DB address and the table
            /// name, and the whole file is rewritten on every insert, update, replace or delete.
            /// Real iBoxDB keeps a database in its own storage files instead.
            /// </summary>
            string FilePath(string table) { return Path.Combine(mRoot, "db" + mDB.mAddress + "." + table + ".json"); }

            IList Rows(string table)
            {
                if (mDB.mClosed) throw new ObjectDisposedException("iBoxDB");
                IList rows;
                if (mRows.TryGetValue(table, out rows)) return rows;
                Type listType = typeof(List<>).MakeGenericType(TableType(table));
                string file = FilePath(table);
                rows = File.Exists(file) ? (IList)JsonSerializer.Deserialize(File.ReadAllText(file), listType, mJson) : (IList)Activator.CreateInstance(listType);
                mRows[table] = rows;
                return rows;
            }

            void Save(string table)
            {
                Directory.CreateDirectory(mRoot);
                File.WriteAllText(FilePath(table), JsonSerializer.Serialize(mRows[table], mRows[table].GetType(), mJson));
            }

            static object Copy(object value, Type type)
            {
                return JsonSerializer.Deserialize(JsonSerializer.Serialize(value, value.GetType(), mJson), type, mJson);
            }

            static object Field(object row, string name)
            {
                FieldInfo f = row.GetType().GetField(name);
                if (f != null) return f.GetValue(row);
                PropertyInfo p = row.GetType().GetProperty(name);
                if (p != null) return p.GetValue(row);
                throw new ArgumentException("iBoxDB: no field " + name + " in " + row.GetType().Name);
            }

            /// <summary>Numbers are compared by value, whatever their types.</summary>
            static bool Same(object a, object b)
            {
                if (a != null && b != null && IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a) == Convert.ToDecimal(b);
                return Equals(a, b);
            }

            static bool IsNumber(object o)
            {
                TypeCode c = Type.GetTypeCode(o.GetType());
                return c >= TypeCode.SByte && c <= TypeCode.Decimal;
            }
        }
    }
}
