/*
 * Maps a dy_puzzle row in dynamicdb that pairs its primary key id with an st_id.
 */
using UnityEngine;

[Table(tableName = TableName.dy_puzzle, database = DataBaseName.dynamicdb)]
public class DyPuzzle
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }
}
