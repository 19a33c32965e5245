/*
 * Maps one row of dy_chapterreward in dynamicdb. Through the Column attributes, its id key is
 * linked to an st_id value and a gain flag.
 */
using UnityEngine;

[Table(tableName = TableName.dy_chapterreward, database = DataBaseName.dynamicdb)]
public class DyChapterReward
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    [Column(columnName = "gain", columnType = ColumnType.REAL)]
    public bool gain { get; set; }
}
