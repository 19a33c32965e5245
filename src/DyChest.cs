/*
 * Maps a dy_chest row in dynamicdb that holds an st_id, an integer state and an unlock time, keyed
 * by id.
 */
using UnityEngine;

[Table(tableName = TableName.dy_chest, database = DataBaseName.dynamicdb)]
public class DyChest
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    [Column(columnName = "state", columnType = ColumnType.INTEGER)]
    public int state { get; set; }

    /// <summary>
    /// The unlock time is kept as a string in a TEXT column, and this class does no parsing or
    /// checking of its format.
    /// </summary>
    [Column(columnName = "unlocktime", columnType = ColumnType.TEXT)]
    public string unlocktime { get; set; }
}
