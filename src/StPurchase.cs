/*
 * Maps an st_purchase row in staticdb with a text type, a rewardid with its count, and a price.
 */
using UnityEngine;

[Table(tableName = TableName.st_purchase, database = DataBaseName.staticdb)]
public class StPurchase
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    [Column(columnName = "rewardid", columnType = ColumnType.INTEGER)]
    public int rewardid { get; set; }

    [Column(columnName = "count", columnType = ColumnType.INTEGER)]
    public int count { get; set; }

    /// <summary>
    /// price is TEXT and held as a string rather than a number, so readers format or parse it as
    /// they need.
    /// </summary>
    [Column(columnName = "price", columnType = ColumnType.TEXT)]
    public string price { get; set; }
}
