/*
 * Maps the playerinfo table in dynamicdb, one row per id. It holds sp, coin and diamond counts, a
 * character id, login and sign-up days, setting flags, restore timing, guide steps, item counts,
 * equipment levels, lucky-circle progress, a charge amount and several purchase, ad and vip flags.
 * Every value is a plain property bound by its Column attribute. The class computes nothing, so
 * ranges and encodings are kept by the code that reads and writes it.
 */
using UnityEngine;

[Table(tableName = TableName.playerinfo, database = DataBaseName.dynamicdb)]
public class PlayerInfo
{
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "sp", columnType = ColumnType.INTEGER)]
    public int sp { get; set; }

    [Column(columnName = "coin", columnType = ColumnType.INTEGER)]
    public int coin { get; set; }

    [Column(columnName = "diamond", columnType = ColumnType.INTEGER)]
    public int diamond { get; set; }

    [Column(columnName = "characterid", columnType = ColumnType.INTEGER)]
    public int characterid { get; set; }

    /// <summary>
    /// Login and sign-up days are stored as integers, and how a day is encoded is not defined here.
    /// </summary>
    [Column(columnName = "lastLoginDay", columnType = ColumnType.INTEGER)]
    public int lastLoginDay { get; set; }
    [Column(columnName = "lastSignUpDay", columnType = ColumnType.INTEGER)]
    public int lastSignUpDay { get; set; }

    /// <summary>
    /// isSignUped is its own stored flag, not derived from lastSignUpDay, so the two stay
    /// consistent only if writers update both.
    /// </summary>
    [Column(columnName = "isSignUped", columnType = ColumnType.REAL)]
    public bool isSignUped { get; set; }

    /// <summary>
    /// music, sound and shadow are independent boolean settings stored on the player row.
    /// </summary>
    [Column(columnName = "music", columnType = ColumnType.REAL)]
    public bool music { get; set; }

    [Column(columnName = "sound", columnType = ColumnType.REAL)]
    public bool sound { get; set; }

    [Column(columnName = "shadow", columnType = ColumnType.REAL)]
    public bool shadow { get; set; }

    /// <summary>
    /// The restore time is held as a string and is not parsed or validated by this class.
    /// </summary>
    [Column(columnName = "lastRestoreSpTime", columnType = ColumnType.TEXT)]
    public string lastRestoreSpTime { get; set; }

    [Column(columnName = "lastRestoreSpLeftTime", columnType = ColumnType.TEXT)]
    public int lastRestoreSpLeftTime { get; set; }

    /// <summary>
    /// Game and UI guide progress are tracked as two separate integer steps.
    /// </summary>
    [Column(columnName = "gameguidestep", columnType = ColumnType.INTEGER)]
    public int gameguidestep { get; set; }
    [Column(columnName = "uiguidestep", columnType = ColumnType.INTEGER)]
    public int uiguidestep { get; set; }

    /// <summary>
    /// item1 to item3 and equipment1lv to equipment4lv are fixed numbered slots. Adding a slot
    /// means adding both a property and its matching column.
    /// </summary>
    [Column(columnName = "item1", columnType = ColumnType.INTEGER)]
    public int item1 { get; set; }
    [Column(columnName = "item2", columnType = ColumnType.INTEGER)]
    public int item2 { get; set; }
    [Column(columnName = "item3", columnType = ColumnType.INTEGER)]
    public int item3 { get; set; }

    [Column(columnName = "equipment1lv", columnType = ColumnType.INTEGER)]
    public int equipment1lv { get; set; }
    [Column(columnName = "equipment2lv", columnType = ColumnType.INTEGER)]
    public int equipment2lv { get; set; }
    [Column(columnName = "equipment3lv", columnType = ColumnType.INTEGER)]
    public int equipment3lv { get; set; }
    [Column(columnName = "equipment4lv", columnType = ColumnType.INTEGER)]
    public int equipment4lv { get; set; }

    /// <summary>
    /// Lucky-circle level and experience are separate columns, and no level-up from experience
    /// happens here.
    /// </summary>
    [Column(columnName = "luckycircleLv", columnType = ColumnType.INTEGER)]
    public int luckycircleLv { get; set; }
    [Column(columnName = "luckycircleExp", columnType = ColumnType.INTEGER)]
    public int luckycircleExp { get; set; }
    [Column(columnName = "chargemoney", columnType = ColumnType.INTEGER)]
    public int chargemoney { get; set; }

    /// <summary>
    /// Each first-charge tier has its own flag, so the tiers are tracked independently of each
    /// other and of chargemoney.
    /// </summary>
    [Column(columnName = "firstcharge6", columnType = ColumnType.REAL)]
    public bool firstcharge6 { get; set; }
    [Column(columnName = "firstcharge12", columnType = ColumnType.REAL)]
    public bool firstcharge12 { get; set; }

    [Column(columnName = "playDailyAD", columnType = ColumnType.REAL)]
    public bool playDailyAD { get; set; }

    [Column(columnName = "vip", columnType = ColumnType.REAL)]
    public bool vip { get; set; }
}
