/*
 * Maps a dy_collection row in dynamicdb with an integer loop value and a count.
 */
using UnityEngine;

[Table(tableName = TableName.dy_collection, database = DataBaseName.dynamicdb)]
public class DyCollection
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "loop", columnType = ColumnType.INTEGER)]
    public int loop { get; set; }

    /// <summary>
    /// count is a TEXT column held as a string rather than a number, and this class does not
    /// interpret its contents.
    /// </summary>
    [Column(columnName = "count", columnType = ColumnType.TEXT)]
    public string count { get; set; }
}
