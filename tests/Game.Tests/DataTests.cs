/*
 * Each test boots through GameRun and then works on the save databases, through LocalDataService
 * or, in one case, through a raw SQLite query on the dynamic database. Boot writes staticdb.db and
 * dynamicdb.db under dataPath. A second Boot in the same test reads back what the first one
 * stored, and that is how persistence is checked. The static checks pin table sizes and id ranges,
 * so a changed data file fails here.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

/// <summary>
/// The save data through LocalDataService: the databases a first start makes, what a second start
/// sees, and the rules the screens rely on.
/// </summary>
public class DataTests : GameRun
{
    [Fact]
    public void FirstStartMakesBothDatabasesForANewPlayer()
    {
        Boot();

        Assert.True(File.Exists(Path.Combine(dataPath, "staticdb.db")));
        Assert.True(File.Exists(Path.Combine(dataPath, "dynamicdb.db")));
        Assert.NotNull(GameObject.Find("DataBaseUpdateManager"));
        Assert.Empty(EngineLoop.Errors);

        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(1, player.characterid);
        Assert.Equal(1, player.luckycircleLv);
        Assert.Equal(0, player.gameguidestep);
        Assert.True(player.sp >= 6 && player.coin > 0 && player.diamond > 0);
        // Roles exist for all eight static ids from the start, in id order. Only role 1 is
        // unlocked, which matches characterid 1.
        Assert.Equal(Enumerable.Range(1, 8), LocalDataService.GetAllDyRoles().Select(r => r.st_id));
        Assert.Equal(new[] { 1 }, LocalDataService.GetAllDyRoles().Where(r => r.unlock).Select(r => r.st_id));
        // A new player owns only map 1, so it is also the last map.
        Assert.Equal(1, LocalDataService.GetLastDyMap().id);
    }

    [Fact]
    public void StaticDataHasTheCountsTheCodeAssumes()
    {
        Boot();

        Assert.Equal(8, LocalDataService.GetAllStRoles().Count);
        StMap[] maps = LocalDataService.GetAllStMaps();
        Assert.Equal(Enumerable.Range(1, 32), maps.Select(m => m.id));
        // Every eighth map (8, 16, 24, 32) holds boss 5, and all the others have bossID 0.
        Assert.All(maps, m => Assert.Equal(m.id % 8 == 0 ? 5 : 0, m.bossID));
        Assert.All(maps, m => Assert.True(Enum.IsDefined(typeof(Game_Type_Enum), m.gameType)));
        // The collection field is comma-separated. Its third value must never fall from one map to
        // the next, so the largest one, on map 32, is the count of collections in both databases.
        int[] thirds = maps.Select(m => int.Parse(m.collection.Split(',')[2])).ToArray();
        Assert.Equal(thirds.OrderBy(t => t), thirds);
        int collections = thirds.Max();
        Assert.Equal(collections, LocalDataService.GetAllStCollections().Length);
        Assert.Equal(collections, LocalDataService.GetAllDyCollections().Length);
        // Range(4, 23) covers purchase ids 4 to 26. int.Parse throws on a price that is not a
        // whole number, and that fails the check.
        Assert.All(Enumerable.Range(4, 23), id => int.Parse(LocalDataService.GetDyPurchaseById(id).price));
        Assert.Equal(3, LocalDataService.GetAllStChests().Count);
        // Every chest of a fresh save has state -1.
        Assert.All(LocalDataService.GetAllDyChests(), c => Assert.Equal(-1, c.state));
        Assert.NotNull(LocalDataService.GetStSignUpById(28));
        Assert.Equal(25, LocalDataService.GetAllStADBuffs().Length);
        Assert.Equal(5, LocalDataService.GetAllDyPuzzleRewards().Count);
        Assert.All(Enumerable.Range(1, 4), id => Assert.Equal(id, LocalDataService.GetDyMaterialByStId(id).st_id));
        Assert.All(Enumerable.Range(1, 4), id => Assert.NotNull(LocalDataService.GetStEquipmentById(id)));
    }

    [Fact]
    public void ASecondStartSeesWhatTheFirstSaved()
    {
        Boot();
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.coin = 4321;
        player.vip = true;
        player.music = false;
        player.lastRestoreSpLeftTime = 57;
        LocalDataService.UpdatePlayerInfo(player);
        LocalDataService.InsertDyMap(new DyMap { id = 2, star = 3, chest1 = true });

        // This second Boot reopens the files the first one wrote, as a restart would.
        Boot();

        player = LocalDataService.GetPlayerInfo();
        Assert.Equal(4321, player.coin);
        Assert.True(player.vip);
        Assert.False(player.music);
        Assert.Equal(57, player.lastRestoreSpLeftTime);
        DyMap map = LocalDataService.GetLastDyMap();
        Assert.Equal(2, map.id);
        Assert.Equal(3, map.star);
        Assert.True(map.chest1);
        // chest2 was never set, so it comes back as false.
        Assert.False(map.chest2);
        // The second start does not add roles again, so there are still eight.
        Assert.Equal(8, LocalDataService.GetAllDyRoles().Count);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FlagsAreStoredAsOneOrZeroAndTheLeftTimeAsText()
    {
        Boot();
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.vip = true;
        player.lastRestoreSpLeftTime = 120;
        LocalDataService.UpdatePlayerInfo(player);

        // Opens the dynamic database directly to see the stored form, which LocalDataService
        // converts back on read.
        using (SqliteConnection connection = SQLiteHelper.Open(DataBaseName.dynamicdb))
        using (SqliteCommand command = connection.CreateCommand())
        {
            // SQLite's typeof() returns the storage class of the value, which tells text apart
            // from integer.
            command.CommandText = "SELECT vip, isSignUped, typeof(lastRestoreSpLeftTime), lastRestoreSpLeftTime FROM playerinfo WHERE id = 1";
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                Assert.True(reader.Read());
                // vip set to true is stored as 1, and the untouched isSignUped flag as 0.
                // GetDouble reads either an integer or a real.
                Assert.Equal(1.0, reader.GetDouble(0));
                Assert.Equal(0.0, reader.GetDouble(1));
                Assert.Equal("text", reader.GetString(2));
                Assert.Equal("120", reader.GetString(3));
            }
        }
    }

    [Fact]
    public void LookupsByIdAndInserts()
    {
        Boot();

        // There is no static role 99 and, on a fresh save, no dynamic map 2. Both lookups return
        // null rather than throwing.
        Assert.Null(LocalDataService.GetStRoleById(99));
        Assert.Null(LocalDataService.GetDyMapById(2));
        Assert.Equal(3, LocalDataService.GetDyRoleByStId(3).st_id);

        DyPuzzle first = new DyPuzzle { st_id = 4 };
        DyPuzzle second = new DyPuzzle { st_id = 4 };
        LocalDataService.InsertDyPuzzle(first);
        LocalDataService.InsertDyPuzzle(second);
        // Insert writes the new row id back into the object, so the two puzzles get different ids
        // even with the same st_id.
        Assert.NotEqual(0, first.id);
        Assert.NotEqual(first.id, second.id);
        LocalDataService.DeleteDyPuzzle(first);
        // Deleting the first leaves only the second, which also shows that a fresh save starts
        // with no puzzles.
        Assert.Equal(new[] { second.id }, LocalDataService.GetAllDyPuzzles().Select(p => p.id));

        DyRole role = new DyRole { st_id = 9, level = 1 };
        // st_id 9 has no static role, yet the insert and the lookup by st_id still work, and the
        // lookup returns the inserted row's id.
        LocalDataService.InsertDyRole(role);
        Assert.Equal(9, LocalDataService.GetDyRoleByStId(9).st_id);
        Assert.Equal(role.id, LocalDataService.GetDyRoleByStId(9).id);
    }

    [Fact]
    public void ChapterMapsLastMapAndChapterRewards()
    {
        Boot();
        // Maps 2, 8 and 9 fall on both sides of the chapter boundary after 8. Map 1 already exists
        // from the first start.
        foreach (int id in new[] { 2, 8, 9 })
        {
            LocalDataService.InsertDyMap(new DyMap { id = id });
        }

        // Chapter 1 holds ids 1 to 8 and chapter 2 starts at 9. Results come in id order, and a
        // chapter with no saved maps gives an empty result.
        Assert.Equal(new[] { 1, 2, 8 }, LocalDataService.GetDyMapsByChapterId(1).Select(m => m.id));
        Assert.Equal(new[] { 9 }, LocalDataService.GetDyMapsByChapterId(2).Select(m => m.id));
        Assert.Empty(LocalDataService.GetDyMapsByChapterId(3));
        Assert.Equal(9, LocalDataService.GetLastDyMap().id);

        DyChapterReward[] rewards = LocalDataService.GetDyChapterRewardsByChapterId(2);
        // Chapter 2's rewards are ids 4, 5 and 6, and they start ungained.
        Assert.Equal(new[] { 4, 5, 6 }, rewards.Select(r => r.id));
        rewards[1].gain = true;
        // Only the middle reward is updated, so only its gain flag may change.
        LocalDataService.UpdateDyChapterReward(rewards[1]);
        Assert.Equal(new[] { false, true, false }, LocalDataService.GetDyChapterRewardsByChapterId(2).Select(r => r.gain));
    }

    [Fact]
    public void AlterTableAddsAColumnOnceAndThrowsWhenItIsThere()
    {
        Boot();

        // AlterTable throws when the column is already on the table, for extraHp on DyRole as well
        // as vip on PlayerInfo.
        Assert.ThrowsAny<Exception>(() => SQLiteHelper.AlterTable<DyRole>("extraHp", "integer", "0"));
        Assert.ThrowsAny<Exception>(() => SQLiteHelper.AlterTable<PlayerInfo>("vip", "bool", "false"));
        // bonus is new on DyChallenge, so the first call succeeds and the repeat throws.
        SQLiteHelper.AlterTable<DyChallenge>("bonus", "integer", "0");
        Assert.ThrowsAny<Exception>(() => SQLiteHelper.AlterTable<DyChallenge>("bonus", "integer", "0"));
    }
}
