/*
 * Maps an st_equipment row in staticdb with a name, a type, a quality, an integer property amount
 * and its propertyType.
 */
using UnityEngine;

[Table(tableName = TableName.st_equipment, database = DataBaseName.staticdb)]
public class StEquipment
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// type, quality and propertyType are free text rather than enums, so a value matches only when
    /// its spelling in the table matches what readers compare against.
    /// </summary>
    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    [Column(columnName = "quality", columnType = ColumnType.TEXT)]
    public string quality { get; set; }

    [Column(columnName = "property", columnType = ColumnType.INTEGER)]
    public int property { get; set; }

    [Column(columnName = "propertyType", columnType = ColumnType.TEXT)]
    public string propertyType { get; set; }
}
