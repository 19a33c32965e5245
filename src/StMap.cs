/*
 * Maps an st_map row in staticdb holding enemy, boss and turret figures, target and type, coin and
 * collection, fightpoint, three star values, and scene settings such as color, intensity,
 * rotation, skybox, fog and post-effect color. Every column is a plain property. The exception is
 * gameType, which turns the type text into Game_Type_Enum on every read.
 */
using UnityEngine;

[Table(tableName = TableName.st_map, database = DataBaseName.staticdb)]
public class StMap
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "enemyType", columnType = ColumnType.TEXT)]
    public string enemyType { get; set; }

    [Column(columnName = "enemyAttack", columnType = ColumnType.INTEGER)]
    public int enemyAttack { get; set; }

    [Column(columnName = "enemyHp", columnType = ColumnType.INTEGER)]
    public int enemyHp { get; set; }

    [Column(columnName = "bossID", columnType = ColumnType.INTEGER)]
    public int bossID { get; set; }

    [Column(columnName = "bossAttack", columnType = ColumnType.INTEGER)]
    public int bossAttack { get; set; }

    [Column(columnName = "bossHp", columnType = ColumnType.INTEGER)]
    public int bossHp { get; set; }

    [Column(columnName = "bossName", columnType = ColumnType.TEXT)]
    public string bossName { get; set; }

    [Column(columnName = "turretAttack", columnType = ColumnType.INTEGER)]
    public int turretAttack { get; set; }

    [Column(columnName = "turretHp", columnType = ColumnType.INTEGER)]
    public int turretHp { get; set; }

    [Column(columnName = "target", columnType = ColumnType.TEXT)]
    public string target { get; set; }

    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }
    /// <summary>
    /// gameType has no Column attribute and is computed from type on each get. The empty setter
    /// discards any assigned value, so changes must go through type.
    /// </summary>
    public Game_Type_Enum gameType
    {
        // Enum.Parse is case-sensitive here and runs again on every read. It throws
        // ArgumentNullException when type is null and ArgumentException when type is empty or
        // names no member. For example, type "X" works only if Game_Type_Enum has a member named
        // exactly X.
        get { return (Game_Type_Enum)System.Enum.Parse(typeof(Game_Type_Enum), type); }
        set { }
    }

    [Column(columnName = "coin", columnType = ColumnType.INTEGER)]
    public int coin { get; set; }

    [Column(columnName = "collection", columnType = ColumnType.TEXT)]
    public string collection { get; set; }

    [Column(columnName = "fightpoint", columnType = ColumnType.INTEGER)]
    public int fightpoint { get; set; }

    /// <summary>
    /// star1 to star3 are three separate integer columns, one per star.
    /// </summary>
    [Column(columnName = "star1", columnType = ColumnType.INTEGER)]
    public int star1 { get; set; }

    [Column(columnName = "star2", columnType = ColumnType.INTEGER)]
    public int star2 { get; set; }

    [Column(columnName = "star3", columnType = ColumnType.INTEGER)]
    public int star3 { get; set; }

    /// <summary>
    /// color, rotation, skybox, fogcolor and postEffectColor stay as text, and this class does not
    /// convert them into Unity types.
    /// </summary>
    [Column(columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    [Column(columnName = "intensity", columnType = ColumnType.REAL)]
    public float intensity { get; set; }

    [Column(columnName = "rotation", columnType = ColumnType.TEXT)]
    public string rotation { get; set; }

    [Column(columnName = "skybox", columnType = ColumnType.TEXT)]
    public string skybox { get; set; }

    [Column(columnName = "fogcolor", columnType = ColumnType.TEXT)]
    public string fogcolor { get; set; }

    /// <summary>
    /// The fog start and end distances are independent REAL values, read as floats.
    /// </summary>
    [Column(columnName = "fogstartdistance", columnType = ColumnType.REAL)]
    public float fogstartdistance { get; set; }

    [Column(columnName = "fogenddistance", columnType = ColumnType.REAL)]
    public float fogenddistance { get; set; }

    [Column(columnName = "postEffectColor", columnType = ColumnType.TEXT)]
    public string postEffectColor { get; set; }
}
