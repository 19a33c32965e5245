using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

/// <summary>
/// The save data's queries, one generic method each. T's database and table come from its [Table],
/// its columns from its [Column] properties; every value goes in as a parameter.
/// </summary>
public static class LocalDataDAO
{
    /// <summary>
    /// The row with this id, or null when there is none.
    /// </summary>
    public static T GetObjectInfoById<T>(int id) where T : class, new()
    {
        return First(SQLiteHelper.Query<T>("SELECT * FROM " + SQLiteHelper.TableOf<T>() + " WHERE " + KeyOf<T>() + " = @id",
            new SqliteParameter("@id", id)));
    }

    /// <summary>
    /// Every row by id; an empty array when the table is empty.
    /// </summary>
    public static T[] GetAllObjects<T>() where T : class, new()
    {
        return SQLiteHelper.Query<T>("SELECT * FROM " + SQLiteHelper.TableOf<T>() + " ORDER BY " + KeyOf<T>());
    }

    /// <summary>
    /// Writes every column of the row with obj's id.
    /// </summary>
    public static void UpdateObjectsById<T>(T obj) where T : class, new()
    {
        SQLiteHelper.ColumnInfo key = SQLiteHelper.GetPrimaryKey<T>();
        List<string> sets = new List<string>();
        List<SqliteParameter> parameters = new List<SqliteParameter>();
        foreach (SQLiteHelper.ColumnInfo info in SQLiteHelper.GetColumns<T>())
        {
            if (info.property.Name == key.property.Name)
            {
                continue;
            }
            string name = "@p" + parameters.Count;
            sets.Add(SQLiteHelper.QuoteName(info.column.columnName) + " = " + name);
            parameters.Add(new SqliteParameter(name, SQLiteHelper.ToDataBaseValue(info, info.property.GetValue(obj))));
        }
        parameters.Add(new SqliteParameter("@id", SQLiteHelper.ToDataBaseValue(key, key.property.GetValue(obj))));
        SQLiteHelper.Execute<T>("UPDATE " + SQLiteHelper.TableOf<T>() + " SET " + string.Join(", ", sets)
            + " WHERE " + KeyOf<T>() + " = @id", parameters.ToArray());
    }

    /// <summary>
    /// Deletes the row with obj's id; the other fields are not looked at.
    /// </summary>
    public static void DeleteObjectsById<T>(T obj) where T : class, new()
    {
        SQLiteHelper.ColumnInfo key = SQLiteHelper.GetPrimaryKey<T>();
        SQLiteHelper.Execute<T>("DELETE FROM " + SQLiteHelper.TableOf<T>() + " WHERE " + KeyOf<T>() + " = @id",
            new SqliteParameter("@id", SQLiteHelper.ToDataBaseValue(key, key.property.GetValue(obj))));
    }

    /// <summary>
    /// Adds obj as a new row. An id of 0 leaves the id to SQLite, and obj gets the new id.
    /// </summary>
    public static void InsertObjects<T>(T obj) where T : class, new()
    {
        SQLiteHelper.ColumnInfo key = SQLiteHelper.GetPrimaryKey<T>();
        bool newId = Convert.ToInt64(key.property.GetValue(obj)) == 0;
        List<string> names = new List<string>();
        List<SqliteParameter> parameters = new List<SqliteParameter>();
        foreach (SQLiteHelper.ColumnInfo info in SQLiteHelper.GetColumns<T>())
        {
            if (newId && info.property.Name == key.property.Name)
            {
                continue;
            }
            names.Add(SQLiteHelper.QuoteName(info.column.columnName));
            parameters.Add(new SqliteParameter("@p" + parameters.Count, SQLiteHelper.ToDataBaseValue(info, info.property.GetValue(obj))));
        }
        List<string> values = new List<string>();
        foreach (SqliteParameter parameter in parameters)
        {
            values.Add(parameter.ParameterName);
        }
        object id = SQLiteHelper.ExecuteScalar<T>("INSERT INTO " + SQLiteHelper.TableOf<T>() + " (" + string.Join(", ", names)
            + ") VALUES (" + string.Join(", ", values) + "); SELECT last_insert_rowid();", parameters.ToArray());
        if (newId)
        {
            key.property.SetValue(obj, SQLiteHelper.FromDataBaseValue(key.property.PropertyType, id));
        }
    }

    /// <summary>
    /// The row whose st_id is this static id.
    /// </summary>
    public static T GetDyRoleByStId<T>(int stId) where T : class, new()
    {
        return First(SQLiteHelper.Query<T>("SELECT * FROM " + SQLiteHelper.TableOf<T>() + " WHERE \"st_id\" = @stId ORDER BY "
            + KeyOf<T>() + " LIMIT 1", new SqliteParameter("@stId", stId)));
    }

    /// <summary>
    /// A chapter's unlocked levels by id: ids (chapter - 1) * 8 + 1 to chapter * 8.
    /// </summary>
    public static T[] GetDyMapsByChapterId<T>(int chapterId) where T : class, new()
    {
        return SQLiteHelper.Query<T>("SELECT * FROM " + SQLiteHelper.TableOf<T>() + " WHERE " + KeyOf<T>() + " BETWEEN @first AND @last ORDER BY "
            + KeyOf<T>(), new SqliteParameter("@first", (chapterId - 1) * 8 + 1), new SqliteParameter("@last", chapterId * 8));
    }

    /// <summary>
    /// The unlocked level with the greatest id, or null when none is unlocked.
    /// </summary>
    public static T GetLastDyMap<T>() where T : class, new()
    {
        return First(SQLiteHelper.Query<T>("SELECT * FROM " + SQLiteHelper.TableOf<T>() + " ORDER BY " + KeyOf<T>() + " DESC LIMIT 1"));
    }

    /// <summary>
    /// A chapter's rewards: the rows whose st_id is the chapter, by id.
    /// </summary>
    public static T[] GetDyChapterRewardsByChapterId<T>(int chapterId) where T : class, new()
    {
        return SQLiteHelper.Query<T>("SELECT * FROM " + SQLiteHelper.TableOf<T>() + " WHERE \"st_id\" = @chapterId ORDER BY " + KeyOf<T>(),
            new SqliteParameter("@chapterId", chapterId));
    }

    static string KeyOf<T>()
    {
        return SQLiteHelper.QuoteName(SQLiteHelper.GetPrimaryKey<T>().column.columnName);
    }

    static T First<T>(T[] rows) where T : class
    {
        return rows.Length > 0 ? rows[0] : null;
    }
}
