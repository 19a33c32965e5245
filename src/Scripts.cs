/*
 * Attributes that mark a class with a database and table, a property with column details, and a
 * property with a web value name, for code that reads them through reflection.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]

public class TableAttribute : Attribute
{
    public TableAttribute()
    {

    }
    public DataBaseName database { get; set; }

    public TableName tableName { get; set; }

}

[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
public class ColumnAttribute : Attribute
{
    public ColumnAttribute()
    {

    }
    public string columnName { get; set; }

    public ColumnType columnType { get; set; }

    /// <summary>
    /// PrimaryKey and NotNull are false unless set in the attribute usage.
    /// </summary>
    public bool PrimaryKey { get; set; }
    /// <summary>
    /// 是否不为空
    /// </summary>
    public bool NotNull { get; set; }

}



[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
public class WebValueAttribute : Attribute
{
    public WebValueAttribute()
    {

    }
    public string webValueName { get; set; }



}
