/*
 * Maps an st_role row in staticdb with a name, two skill slots each paired with a description, and
 * an integer price.
 */
using UnityEngine;

[Table(tableName = TableName.st_role, database = DataBaseName.staticdb)]
public class StRole
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// Skills are fixed numbered pairs of name and description. Adding a third skill means adding
    /// two properties and two matching columns.
    /// </summary>
    [Column(columnName = "skill1", columnType = ColumnType.TEXT)]
    public string skill1 { get; set; }

    [Column(columnName = "skilldescription1", columnType = ColumnType.TEXT)]
    public string skilldescription1 { get; set; }

    [Column(columnName = "skill2", columnType = ColumnType.TEXT)]
    public string skill2 { get; set; }

    [Column(columnName = "skilldescription2", columnType = ColumnType.TEXT)]
    public string skilldescription2 { get; set; }

    [Column(columnName = "price", columnType = ColumnType.INTEGER)]
    public int price { get; set; }
}
