/*
 * Maps an st_signup row in staticdb, where each id key names a rewardid and the count of that
 * reward.
 */
using UnityEngine;

[Table(tableName = TableName.st_signup, database = DataBaseName.staticdb)]
public class StSignUp
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "rewardid", columnType = ColumnType.INTEGER)]
    public int rewardid { get; set; }

    [Column(columnName = "count", columnType = ColumnType.INTEGER)]
    public int count { get; set; }
}
