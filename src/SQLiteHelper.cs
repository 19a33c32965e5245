using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// SQLite access for the save data. Each class names its database and table with [Table] and its
/// columns with [Column]; properties without [Column] are not stored. The database files live in
/// Application.persistentDataPath and are made on first open from StreamingAssets/&lt;db&gt;.sql.
/// </summary>
public static class SQLiteHelper
{
    /// <summary>
    /// One stored property and the [Column] that names its column.
    /// </summary>
    public class ColumnInfo
    {
        public PropertyInfo property;
        public ColumnAttribute column;
    }

    /// <summary>
    /// The [Table] of T; the first one when a class carries several.
    /// </summary>
    public static TableAttribute GetTable<T>()
    {
        TableAttribute table = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        if (table == null)
        {
            throw new InvalidOperationException(typeof(T).Name + " has no [Table] attribute");
        }
        return table;
    }

    /// <summary>
    /// T's stored properties in declaration order; a property with several [Column] uses the first.
    /// </summary>
    public static List<ColumnInfo> GetColumns<T>()
    {
        List<ColumnInfo> columns = new List<ColumnInfo>();
        foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            object[] attributes = property.GetCustomAttributes(typeof(ColumnAttribute), true);
            if (attributes.Length == 0 || !property.CanRead || !property.CanWrite)
            {
                continue;
            }
            columns.Add(new ColumnInfo { property = property, column = (ColumnAttribute)attributes[0] });
        }
        return columns;
    }

    /// <summary>
    /// The column marked PrimaryKey; the row id of every table here.
    /// </summary>
    public static ColumnInfo GetPrimaryKey<T>()
    {
        foreach (ColumnInfo info in GetColumns<T>())
        {
            if (info.column.PrimaryKey)
            {
                return info;
            }
        }
        throw new InvalidOperationException(typeof(T).Name + " has no primary key column");
    }

    /// <summary>
    /// T's table name, quoted for SQL.
    /// </summary>
    public static string TableOf<T>()
    {
        return QuoteName(GetTable<T>().tableName.ToString());
    }

    /// <summary>
    /// A table or column name as an SQL identifier.
    /// </summary>
    public static string QuoteName(string name)
    {
        return "\"" + name.Replace("\"", "\"\"") + "\"";
    }

    public static string GetDataBasePath(DataBaseName database)
    {
        return Path.Combine(Application.persistentDataPath, database + ".db");
    }

    /// <summary>
    /// Opens a database. Any database file that is missing is made first from its script, so the
    /// first open of either gives both.
    /// </summary>
    public static SqliteConnection Open(DataBaseName database)
    {
        foreach (DataBaseName name in Enum.GetValues(typeof(DataBaseName)))
        {
            if (!File.Exists(GetDataBasePath(name)))
            {
                Create(name);
            }
        }
        SqliteConnection connection = new SqliteConnection(ConnectionString(database));
        connection.Open();
        return connection;
    }

    /// <summary>
    /// Runs StreamingAssets/&lt;db&gt;.sql on a new file in one transaction. If it fails the file is
    /// removed again, so the next open tries anew.
    /// </summary>
    static void Create(DataBaseName database)
    {
        string path = GetDataBasePath(database);
        try
        {
            string script = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, database + ".sql"));
            using (SqliteConnection connection = new SqliteConnection(ConnectionString(database)))
            {
                connection.Open();
                using (SqliteTransaction transaction = connection.BeginTransaction())
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    command.CommandText = script;
                    command.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
        }
        catch
        {
            File.Delete(path);
            throw;
        }
    }

    static string ConnectionString(DataBaseName database)
    {
        SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
        builder.DataSource = GetDataBasePath(database);
        builder.Pooling = false;
        return builder.ToString();
    }

    /// <summary>
    /// Runs a SELECT on T's database and maps each row to a new T by column name; columns the row
    /// lacks keep the property's default.
    /// </summary>
    public static T[] Query<T>(string sql, params SqliteParameter[] parameters) where T : new()
    {
        List<ColumnInfo> columns = GetColumns<T>();
        List<T> rows = new List<T>();
        using (SqliteConnection connection = Open(GetTable<T>().database))
        using (SqliteCommand command = connection.CreateCommand())
        {
            command.CommandText = sql;
            command.Parameters.AddRange(parameters);
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    ordinals[reader.GetName(i)] = i;
                }
                while (reader.Read())
                {
                    T row = new T();
                    foreach (ColumnInfo info in columns)
                    {
                        int ordinal;
                        if (ordinals.TryGetValue(info.column.columnName, out ordinal))
                        {
                            info.property.SetValue(row, FromDataBaseValue(info.property.PropertyType, reader.GetValue(ordinal)));
                        }
                    }
                    rows.Add(row);
                }
            }
        }
        return rows.ToArray();
    }

    /// <summary>
    /// Runs a statement on T's database; returns the number of rows it changed.
    /// </summary>
    public static int Execute<T>(string sql, params SqliteParameter[] parameters)
    {
        using (SqliteConnection connection = Open(GetTable<T>().database))
        using (SqliteCommand command = connection.CreateCommand())
        {
            command.CommandText = sql;
            command.Parameters.AddRange(parameters);
            return command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Runs statements on T's database; returns the first value of the first row returned.
    /// </summary>
    public static object ExecuteScalar<T>(string sql, params SqliteParameter[] parameters)
    {
        using (SqliteConnection connection = Open(GetTable<T>().database))
        using (SqliteCommand command = connection.CreateCommand())
        {
            command.CommandText = sql;
            command.Parameters.AddRange(parameters);
            return command.ExecuteScalar();
        }
    }

    /// <summary>
    /// A property's value as its column stores it: bools as 1/0, numbers on TEXT columns as
    /// invariant text, null as NULL.
    /// </summary>
    public static object ToDataBaseValue(ColumnInfo info, object value)
    {
        if (value == null)
        {
            return DBNull.Value;
        }
        switch (info.column.columnType)
        {
            case ColumnType.TEXT:
                return value is string ? value : Convert.ToString(value, CultureInfo.InvariantCulture);
            case ColumnType.INTEGER:
                if (value is bool)
                {
                    return (bool)value ? 1L : 0L;
                }
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            default:
                if (value is bool)
                {
                    return (bool)value ? 1.0 : 0.0;
                }
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A stored value as the property's type: NULL as the type's default, any non-zero number or
    /// "true" as true, numeric text parsed invariantly.
    /// </summary>
    public static object FromDataBaseValue(Type type, object value)
    {
        if (value == null || value is DBNull)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        if (type == typeof(string))
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        string text = value as string;
        if (type == typeof(bool))
        {
            if (text == null)
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            }
            bool flag;
            double number;
            if (bool.TryParse(text, out flag))
            {
                return flag;
            }
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0;
        }
        if (type.IsEnum)
        {
            return text != null ? Enum.Parse(type, text) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }
        if (text != null && text.Trim().Length == 0)
        {
            return Activator.CreateInstance(type);
        }
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Adds a column to T's table. SQLite throws when the column is already there, and so does
    /// this. DDL takes no parameters: the type must be a plain type name, and the default is
    /// written as a literal (a number, true/false as 1/0, anything else as quoted text).
    /// </summary>
    public static void AlterTable<T>(string columnName, string columnType, string defaultValue)
    {
        if (string.IsNullOrEmpty(columnType) || !IsPlainTypeName(columnType))
        {
            throw new ArgumentException("not a plain column type: " + columnType, "columnType");
        }
        Execute<T>("ALTER TABLE " + TableOf<T>() + " ADD COLUMN " + QuoteName(columnName) + " " + columnType
            + " DEFAULT " + ToLiteral(defaultValue));
    }

    static bool IsPlainTypeName(string columnType)
    {
        foreach (char c in columnType)
        {
            if (!char.IsLetterOrDigit(c) && c != '_' && c != ' ')
            {
                return false;
            }
        }
        return true;
    }

    static string ToLiteral(string value)
    {
        if (value == null)
        {
            return "NULL";
        }
        long integer;
        double number;
        bool flag;
        if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
        {
            return integer.ToString(CultureInfo.InvariantCulture);
        }
        if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
            && !double.IsNaN(number) && !double.IsInfinity(number))
        {
            return number.ToString("R", CultureInfo.InvariantCulture);
        }
        if (bool.TryParse(value, out flag))
        {
            return flag ? "1" : "0";
        }
        return "'" + value.Replace("'", "''") + "'";
    }
}
