/*
 * Runs a database schema update once when this object starts, and keeps the object across scene
 * loads.
 */
using UnityEngine;

public class DataBaseUpdateManager : MonoBehaviour
{
    void Start()
    {
        DataBaseUpdate();
        DontDestroyOnLoad(this);
    }

    private void DataBaseUpdate()
    {
        try
        {
            // An exception from any of these column additions skips the rest of the block and is
            // ignored, so the role check below still runs.
            SQLiteHelper.AlterTable<DyRole>("extraHp", "integer", "0");
            SQLiteHelper.AlterTable<DyRole>("extraAtk", "integer", "0");
            SQLiteHelper.AlterTable<DyRole>("extraDef", "integer", "0");
            SQLiteHelper.AlterTable<DyRole>("extraEvd", "integer", "0");
            SQLiteHelper.AlterTable<DyRole>("extraCri", "integer", "0");

            SQLiteHelper.AlterTable<PlayerInfo>("playDailyAD", "bool", "false");
            SQLiteHelper.AlterTable<PlayerInfo>("vip", "bool", "false");
        }
        catch { }

        // Any role count other than 8 inserts roles 7 and 8 as locked at level 1; with 6 stored
        // roles this brings the total to 8.
        if (LocalDataService.GetAllDyRoles().Count != 8)
        {
            LocalDataService.InsertDyRole(new DyRole { st_id = 7, unlock = false, level = 1 });
            LocalDataService.InsertDyRole(new DyRole { st_id = 8, unlock = false, level = 1 });
        }
    }
}
