/*
 * Maps a dy_puzzlereward row in dynamicdb that holds only a gain flag under the primary key id.
 */
using UnityEngine;

[Table(tableName = TableName.dy_puzzlereward, database = DataBaseName.dynamicdb)]
public class DyPuzzleReward
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "gain", columnType = ColumnType.REAL)]
    public bool gain { get; set; }
}
