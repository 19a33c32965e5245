/*
 * Maps a dy_role row in dynamicdb, keyed by id. It carries an st_id, an unlock flag and a level,
 * plus five base values (hp, atk, def, evd, cri), each with a matching extra column, and stored
 * fightpoint and card values.
 */
using UnityEngine;

[Table(tableName = TableName.dy_role, database = DataBaseName.dynamicdb)]
public class DyRole
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    [Column(columnName = "unlock", columnType = ColumnType.REAL)]
    public bool unlock { get; set; }

    [Column(columnName = "level", columnType = ColumnType.INTEGER)]
    public int level { get; set; }

    [Column(columnName = "hp", columnType = ColumnType.INTEGER)]
    public int hp { get; set; }

    [Column(columnName = "atk", columnType = ColumnType.INTEGER)]
    public int atk { get; set; }

    [Column(columnName = "def", columnType = ColumnType.INTEGER)]
    public int def { get; set; }

    [Column(columnName = "evd", columnType = ColumnType.INTEGER)]
    public int evd { get; set; }

    [Column(columnName = "cri", columnType = ColumnType.INTEGER)]
    public int cri { get; set; }

    /// <summary>
    /// fightpoint is a stored column and is not derived here from the other values, so it changes
    /// only when something assigns it.
    /// </summary>
    [Column(columnName = "fightpoint", columnType = ColumnType.INTEGER)]
    public int fightpoint { get; set; }

    [Column(columnName = "card", columnType = ColumnType.INTEGER)]
    public int card { get; set; }

    /// <summary>
    /// The extra columns are stored apart from their base values. This class never adds them
    /// together, so any combined figure has to be computed by whoever reads the row.
    /// </summary>
    [Column(columnName = "extraHp", columnType = ColumnType.INTEGER)]
    public int extraHp { get; set; }

    [Column(columnName = "extraAtk", columnType = ColumnType.INTEGER)]
    public int extraAtk { get; set; }

    [Column(columnName = "extraDef", columnType = ColumnType.INTEGER)]
    public int extraDef { get; set; }

    [Column(columnName = "extraEvd", columnType = ColumnType.INTEGER)]
    public int extraEvd { get; set; }

    [Column(columnName = "extraCri", columnType = ColumnType.INTEGER)]
    public int extraCri { get; set; }
}
