/*
 * Maps one row of the dy_challenge table in dynamicdb. Each Column attribute binds a property to a
 * named integer column, and id is the primary key.
 */
using UnityEngine;

[Table(tableName = TableName.dy_challenge, database = DataBaseName.dynamicdb)]
public class DyChallenge
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "record", columnType = ColumnType.INTEGER)]
    public int record { get; set; }

    [Column(columnName = "challengecount", columnType = ColumnType.INTEGER)]
    public int challengecount { get; set; }

    [Column(columnName = "addcount", columnType = ColumnType.INTEGER)]
    public int addcount { get; set; }
}
