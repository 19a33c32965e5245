/*
 * Maps an st_material row in staticdb that holds an integer id key and a text name.
 */
using UnityEngine;

[Table(tableName = TableName.st_material, database = DataBaseName.staticdb)]
public class StMaterial
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }
}
