/*
 * Maps an st_collection row in staticdb. Apart from the id key, every column is TEXT, so randomid,
 * reward, rewardformula and droprate arrive as raw strings.
 */
using UnityEngine;

[Table(tableName = TableName.st_collection, database = DataBaseName.staticdb)]
public class StCollection
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// These strings come back unparsed, so any list, formula or rate format inside them must be
    /// handled by the code that reads them.
    /// </summary>
    [Column(columnName = "randomid", columnType = ColumnType.TEXT)]
    public string randomid { get; set; }

    [Column(columnName = "reward", columnType = ColumnType.TEXT)]
    public string reward { get; set; }

    [Column(columnName = "rewardformula", columnType = ColumnType.TEXT)]
    public string rewardformula { get; set; }

    [Column(columnName = "droprate", columnType = ColumnType.TEXT)]
    public string droprate { get; set; }
}
