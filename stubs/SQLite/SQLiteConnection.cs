// Stand-in for SQLite.Net-PCL's connection (SQLite.Net, SQLite.Net.Interop and the Windows Phone 8
// platform): the members the app calls, doing the real SQL on SQLitePCLRaw's e_sqlite3.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;
using SQLiteNetExtensions.Attributes;
using SQLitePCL;

namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform { }
}

namespace SQLite.Net.Platform.WindowsPhone8
{
    public class SQLitePlatformWP8 : ISQLitePlatform { }
}

namespace SQLite.Net
{
    public class SQLiteException : Exception
    {
        public SQLiteException(string message) : base(message) { }
    }

    public class SQLiteConnection : IDisposable
    {
        private sqlite3 handle;

        static SQLiteConnection()
        {
            Batteries_V2.Init();
        }

        /// <summary>
        /// Opens the file at databasePath, creating it when it is missing.
        /// </summary>
        public SQLiteConnection(ISQLitePlatform platform, string databasePath)
        {
            if (raw.sqlite3_open(databasePath, out handle) != raw.SQLITE_OK)
            {
                throw new SQLiteException("No es pot obrir " + databasePath);
            }
        }

        /// <summary>
        /// Creates the table of T, a column per mapped property, unless it exists already.
        /// </summary>
        public int CreateTable<T>()
        {
            TableMapping map = TableMapping.Get(typeof(T));
            IEnumerable<string> columns = map.Columns.Select(c => c.Declaration);
            // When the table already exists, this stub leaves it as it is, whereas SQLite.Net's
            // CreateTable also adds columns for newly mapped properties.
            return Execute("create table if not exists \"" + map.TableName + "\" (" + string.Join(", ", columns) + ")");
        }

        public int DropTable<T>()
        {
            return Execute("drop table if exists \"" + TableMapping.Get(typeof(T)).TableName + "\"");
        }

        /// <summary>
        /// Inserts the row and, for an autoincrement key, writes the new key back into obj.
        /// </summary>
        public int Insert(object obj)
        {
            TableMapping map = TableMapping.Get(obj.GetType());
            List<TableMapping.Column> columns = map.Columns.Where(c => !c.IsAutoIncrement).ToList();
            int count = Execute("insert into \"" + map.TableName + "\" (" + string.Join(", ", columns.Select(c => "\"" + c.Name + "\"")) +
                ") values (" + string.Join(", ", columns.Select(c => "?")) + ")", columns.Select(c => c.GetValue(obj)).ToArray());
            if (map.PK != null && map.PK.IsAutoIncrement)
            {
                map.PK.SetValue(obj, raw.sqlite3_last_insert_rowid(handle));
            }
            return count;
        }

        /// <summary>
        /// Writes every column of the row that has obj's primary key.
        /// </summary>
        public int Update(object obj)
        {
            TableMapping map = TableMapping.Get(obj.GetType());
            List<TableMapping.Column> columns = map.Columns.Where(c => c != map.PK).ToList();
            List<object> args = columns.Select(c => c.GetValue(obj)).ToList();
            // For a type with no primary key, this stub fails here with a NullReferenceException,
            // while SQLite.Net's Update throws a NotSupportedException saying the type has no PK.
            args.Add(map.PK.GetValue(obj));
            return Execute("update \"" + map.TableName + "\" set " + string.Join(", ", columns.Select(c => "\"" + c.Name + "\" = ?")) +
                " where \"" + map.PK.Name + "\" = ?", args.ToArray());
        }

        public int UpdateAll(IEnumerable objects)
        {
            int count = 0;
            foreach (object obj in objects)
            {
                count += Update(obj);
            }
            return count;
        }

        /// <summary>
        /// Runs the SQL with args bound to its ? in order, and builds a T from each row, filling the
        /// properties whose column names match the row's, in any case.
        /// </summary>
        public List<T> Query<T>(string query, params object[] args)
        {
            return Query(TableMapping.Get(typeof(T)), query, args).Cast<T>().ToList();
        }

        /// <summary>
        /// This stub runs the select at once and returns a list, while SQLite.Net returns a
        /// TableQuery that runs only when enumerated and can first be narrowed with Where or
        /// OrderBy.
        /// </summary>
        public IEnumerable<T> Table<T>()
        {
            return Query<T>("select * from \"" + TableMapping.Get(typeof(T)).TableName + "\"");
        }

        /// <summary>
        /// Runs action in one transaction: an exception rolls back all it wrote and is thrown on.
        /// </summary>
        public void RunInTransaction(Action action)
        {
            // This stub uses a plain begin and commit, so a RunInTransaction nested in another
            // fails because SQLite rejects a second begin; SQLite.Net nests these calls through
            // savepoints.
            Execute("begin transaction");
            try
            {
                action();
                Execute("commit");
            }
            catch
            {
                Execute("rollback");
                throw;
            }
        }

        public void Close()
        {
            if (handle != null)
            {
                raw.sqlite3_close_v2(handle);
                handle = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        internal List<object> Query(TableMapping map, string query, params object[] args)
        {
            List<object> rows = new List<object>();
            sqlite3_stmt stmt = Prepare(query, args);
            try
            {
                while (Step(stmt) == raw.SQLITE_ROW)
                {
                    object row = Activator.CreateInstance(map.Type);
                    for (int i = 0; i < raw.sqlite3_column_count(stmt); i++)
                    {
                        TableMapping.Column column = map.FindColumn(raw.sqlite3_column_name(stmt, i).utf8_to_string());
                        if (column != null)
                        {
                            column.SetValue(row, ReadColumn(stmt, i));
                        }
                    }
                    rows.Add(row);
                }
            }
            finally
            {
                raw.sqlite3_finalize(stmt);
            }
            return rows;
        }

        internal int Execute(string query, params object[] args)
        {
            sqlite3_stmt stmt = Prepare(query, args);
            try
            {
                while (Step(stmt) == raw.SQLITE_ROW) { }
            }
            finally
            {
                raw.sqlite3_finalize(stmt);
            }
            return raw.sqlite3_changes(handle);
        }

        private sqlite3_stmt Prepare(string query, object[] args)
        {
            sqlite3_stmt stmt;
            if (raw.sqlite3_prepare_v2(handle, query, out stmt) != raw.SQLITE_OK)
            {
                throw new SQLiteException(raw.sqlite3_errmsg(handle).utf8_to_string());
            }
            for (int i = 0; i < args.Length; i++)
            {
                // In this stub, DateTime, TimeSpan or Guid values reach Convert.ToInt64 and throw.
                // SQLite.Net binds them, storing DateTime and TimeSpan as ticks or text and Guid
                // as text.
                object value = args[i];
                if (value == null)
                    raw.sqlite3_bind_null(stmt, i + 1);
                else if (value is string)
                    raw.sqlite3_bind_text(stmt, i + 1, (string)value);
                else if (value is decimal || value is double || value is float)
                    raw.sqlite3_bind_double(stmt, i + 1, Convert.ToDouble(value, CultureInfo.InvariantCulture));
                else
                    raw.sqlite3_bind_int64(stmt, i + 1, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            return stmt;
        }

        private int Step(sqlite3_stmt stmt)
        {
            int result = raw.sqlite3_step(stmt);
            if (result != raw.SQLITE_ROW && result != raw.SQLITE_DONE)
            {
                throw new SQLiteException(raw.sqlite3_errmsg(handle).utf8_to_string());
            }
            return result;
        }

        private static object ReadColumn(sqlite3_stmt stmt, int index)
        {
            switch (raw.sqlite3_column_type(stmt, index))
            {
                case raw.SQLITE_NULL: return null;
                case raw.SQLITE_INTEGER: return raw.sqlite3_column_int64(stmt, index);
                case raw.SQLITE_FLOAT: return raw.sqlite3_column_double(stmt, index);
                default: return raw.sqlite3_column_text(stmt, index).utf8_to_string();
            }
        }
    }

    /// <summary>
    /// The table of a type: its name from [Table], a column per public read-write property that has
    /// no [Ignore] and no relationship attribute, named by [Column].
    /// </summary>
    internal class TableMapping
    {
        private static readonly Dictionary<Type, TableMapping> mappings = new Dictionary<Type, TableMapping>();

        public Type Type { get; private set; }
        public string TableName { get; private set; }
        public List<Column> Columns { get; private set; }
        public Column PK { get; private set; }

        public static TableMapping Get(Type type)
        {
            lock (mappings)
            {
                TableMapping map;
                if (!mappings.TryGetValue(type, out map))
                {
                    map = new TableMapping(type);
                    mappings[type] = map;
                }
                return map;
            }
        }

        private TableMapping(Type type)
        {
            Type = type;
            TableAttribute table = type.GetCustomAttribute<TableAttribute>();
            TableName = table != null ? table.Name : type.Name;
            Columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && !p.IsDefined(typeof(IgnoreAttribute)) && !p.IsDefined(typeof(RelationshipAttribute)))
                .Select(p => new Column(p))
                .ToList();
            PK = Columns.FirstOrDefault(c => c.IsPK);
        }

        public Column FindColumn(string name)
        {
            return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? Columns.FirstOrDefault(c => string.Equals(c.Property.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The key column of this type that points to rows of foreignType: the property named
        /// propertyName, or else the one marked [ForeignKey(foreignType)].
        /// </summary>
        public Column ForeignKey(Type foreignType, string propertyName)
        {
            return Columns.FirstOrDefault(c => !string.IsNullOrEmpty(propertyName) ? c.Property.Name == propertyName :
                c.Property.GetCustomAttribute<ForeignKeyAttribute>() != null && c.Property.GetCustomAttribute<ForeignKeyAttribute>().ForeignType == foreignType);
        }

        public class Column
        {
            public Column(PropertyInfo property)
            {
                Property = property;
                ColumnAttribute column = property.GetCustomAttribute<ColumnAttribute>();
                Name = column != null ? column.Name : property.Name;
                IsPK = property.IsDefined(typeof(PrimaryKeyAttribute));
                IsAutoIncrement = property.IsDefined(typeof(AutoIncrementAttribute));
            }

            public PropertyInfo Property { get; private set; }
            public string Name { get; private set; }
            public bool IsPK { get; private set; }
            public bool IsAutoIncrement { get; private set; }

            private Type ValueType
            {
                get { return Nullable.GetUnderlyingType(Property.PropertyType) ?? Property.PropertyType; }
            }

            public string Declaration
            {
                get
                {
                    Type type = ValueType;
                    string sqlType = type == typeof(string) ? "varchar"
                        : type == typeof(decimal) || type == typeof(double) || type == typeof(float) ? "float" : "integer";
                    return "\"" + Name + "\" " + sqlType
                        + (IsPK ? " primary key" : "")
                        + (IsAutoIncrement ? " autoincrement" : "")
                        + (Property.IsDefined(typeof(NotNullAttribute)) ? " not null" : "")
                        + (Property.IsDefined(typeof(UniqueAttribute)) ? " unique" : "");
                }
            }

            public object GetValue(object obj)
            {
                return Property.GetValue(obj);
            }

            public void SetValue(object obj, object value)
            {
                Type type = ValueType;
                if (value != null)
                {
                    value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
                Property.SetValue(obj, value);
            }
        }
    }
}
