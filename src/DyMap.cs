/*
 * Maps a dy_map row in dynamicdb, keyed by id. It holds an integer star value and two separate
 * boolean flags, chest1 and chest2, each stored in its own column.
 */
using UnityEngine;

[Table(tableName = TableName.dy_map, database = DataBaseName.dynamicdb)]
public class DyMap
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "star", columnType = ColumnType.INTEGER)]
    public int star { get; set; }

    [Column(columnName = "chest1", columnType = ColumnType.REAL)]
    public bool chest1 { get; set; }

    [Column(columnName = "chest2", columnType = ColumnType.REAL)]
    public bool chest2 { get; set; }
}
