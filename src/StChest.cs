/*
 * Maps an st_chest row in staticdb, where each id key has a text name and an integer time.
 */
using UnityEngine;

[Table(tableName = TableName.st_chest, database = DataBaseName.staticdb)]
public class StChest
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// time is a plain integer, and its unit is not set by this class.
    /// </summary>
    [Column(columnName = "time", columnType = ColumnType.INTEGER)]
    public int time { get; set; }
}
