/*
 * Maps an st_adbuff row from the staticdb database, giving each id key a text name and a text info
 * string.
 */
using UnityEngine;

[Table(tableName = TableName.st_adbuff, database = DataBaseName.staticdb)]
public class StADBuff
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "info", columnType = ColumnType.TEXT)]
    public string info { get; set; }
}
