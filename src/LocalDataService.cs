/*
 * Static pass-through layer between game code and LocalDataDAO, grouped into static (St) and
 * dynamic (Dy) record types by region. Every method makes exactly one DAO call with its own type
 * argument, so what happens on a missing id, a duplicate or a failure is decided by the DAO, not
 * here. No state is kept. The class derives from MonoBehaviour, but every member is static, so
 * callers need no instance.
 */
using System.Collections.Generic;
using UnityEngine;


public class LocalDataService : MonoBehaviour
{
    #region PlayerInfo

    //读取角色信息
    public static PlayerInfo GetPlayerInfo()
    {
        // Player data is read from one record at the fixed id 1, so every caller gets that same
        // row.
        return LocalDataDAO.GetObjectInfoById<PlayerInfo>(1);
    }

    //更新角色信息
    public static void UpdatePlayerInfo(PlayerInfo playerInfo)
    {
        LocalDataDAO.UpdateObjectsById<PlayerInfo>(playerInfo);
    }

    #endregion

    #region StRole
    //根据Id获取静态角色数据
    public static StRole GetStRoleById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StRole>(id);
    }
    #endregion

    #region DyRole

    //根据静态Id获取动态角色数据
    public static DyRole GetDyRoleByStId(int stId)
    {
        // Looks up by the static role id through its own DAO query, not through the plain id
        // lookup used by most getters here.
        return LocalDataDAO.GetDyRoleByStId<DyRole>(stId);
    }
    //获取所有静态角色数据
    public static List<StRole> GetAllStRoles()
    {
        // The List constructor copies the DAO's array, so adding or removing items on the result
        // leaves that array untouched. A null array from the DAO would make this constructor
        // throw.
        return new List<StRole>(LocalDataDAO.GetAllObjects<StRole>());
    }

    //获取所有动态角色数据
    public static List<DyRole> GetAllDyRoles()
    {
        // Copied into a new list the same way as GetAllStRoles.
        return new List<DyRole>(LocalDataDAO.GetAllObjects<DyRole>());
    }

    //更新动态角色数据
    public static void UpdateDyRole(DyRole dyRole)
    {
        LocalDataDAO.UpdateObjectsById<DyRole>(dyRole);
    }

    //添加动态角色数据
    public static void InsertDyRole(DyRole dyRole)
    {
        // Adds a new record, while UpdateDyRole changes an existing one. No existence check is
        // made here, so the caller must pick the right one of the two.
        LocalDataDAO.InsertObjects<DyRole>(dyRole);
    }
    #endregion

    #region StMap
    //根据Id获取静态关卡数据
    public static StMap GetStMapById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StMap>(id);
    }

    //获取所有静态关卡数据
    public static StMap[] GetAllStMaps()
    {
        // Unlike the list getters, the DAO's array is returned as is, with no copy made.
        return LocalDataDAO.GetAllObjects<StMap>();
    }
    #endregion

    #region DyMap
    //根据Id获取动态关卡数据
    public static DyMap GetDyMapById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<DyMap>(id);
    }

    //根据章节Id获取动态关卡数据
    public static DyMap[] GetDyMapsByChapterId(int chapterId)
    {
        // Filtering by chapter is done inside the DAO query, not in this method.
        return LocalDataDAO.GetDyMapsByChapterId<DyMap>(chapterId);
    }

    //获取玩家最新解锁的关卡
    public static DyMap GetLastDyMap()
    {
        // Which map counts as the latest unlocked one is decided inside the DAO. No ordering or
        // filtering is applied here.
        return LocalDataDAO.GetLastDyMap<DyMap>();
    }

    //更新动态关卡数据
    public static void UpdateDyMap(DyMap dyMap)
    {
        LocalDataDAO.UpdateObjectsById<DyMap>(dyMap);
    }

    //添加动态关卡数据
    public static void InsertDyMap(DyMap dyMap)
    {
        LocalDataDAO.InsertObjects<DyMap>(dyMap);
    }
    #endregion

    #region DyChapterReward
    //根据章节Id获取动态章节奖励数据
    public static DyChapterReward[] GetDyChapterRewardsByChapterId(int chapterId)
    {
        // The chapter filter runs in a dedicated DAO query, as with GetDyMapsByChapterId.
        return LocalDataDAO.GetDyChapterRewardsByChapterId<DyChapterReward>(chapterId);
    }

    //根据Id获取动态章节奖励数据
    public static DyChapterReward GetDyChapterRewardById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<DyChapterReward>(id);
    }

    //更新动态章节奖励数据
    public static void UpdateDyChapterReward(DyChapterReward dyChapterReward)
    {
        LocalDataDAO.UpdateObjectsById<DyChapterReward>(dyChapterReward);
    }
    #endregion

    #region StEquipment
    //根据Id获取静态装备数据
    public static StEquipment GetStEquipmentById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StEquipment>(id);
    }
    #endregion

    #region StMaterial

    //根据Id获取静态材料数据
    public static StMaterial GetStMaterialById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StMaterial>(id);
    }
    #endregion

    #region DyMaterial
    //根据Id获取动态材料数据
    public static DyMaterial GetDyMaterialByStId(int id)
    {
        // Despite StId in the name, the argument goes to the plain id lookup, GetObjectInfoById.
        // This differs from GetDyRoleByStId, which uses a separate static-id query.
        return LocalDataDAO.GetObjectInfoById<DyMaterial>(id);
    }

    //更新动态材料数据
    public static void UpdateDyMaterial(DyMaterial dyMaterial)
    {
        LocalDataDAO.UpdateObjectsById<DyMaterial>(dyMaterial);
    }

    //添加动态材料数据
    public static void InsertDyMaterial(DyMaterial dyMaterial)
    {
        LocalDataDAO.InsertObjects<DyMaterial>(dyMaterial);
    }
    #endregion

    #region StPurchase
    //根据Id获取购入点数据
    public static StPurchase GetDyPurchaseById(int id)
    {
        // Both methods in this region read and write the StPurchase type, even though their names
        // say Dy.
        return LocalDataDAO.GetObjectInfoById<StPurchase>(id);
    }

    //更新购入点数据
    public static void UpdateDyPurchase(StPurchase dyPurchase)
    {
        LocalDataDAO.UpdateObjectsById<StPurchase>(dyPurchase);
    }
    #endregion

    #region StSignUp
    //根据Id获取奇遇点数据
    public static StSignUp GetStSignUpById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StSignUp>(id);
    }
    #endregion

    #region StChest
    //根据Id获取静态宝箱数据
    public static StChest GetStChestById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StChest>(id);
    }
    //获取所有静态宝箱数据
    public static List<StChest> GetAllStChests()
    {
        return new List<StChest>(LocalDataDAO.GetAllObjects<StChest>());
    }
    #endregion

    #region DyChest
    //根据Id获取动态宝箱数据
    public static DyChest GetDyChestById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<DyChest>(id);
    }
    //获取所有动态宝箱数据
    public static List<DyChest> GetAllDyChests()
    {
        return new List<DyChest>(LocalDataDAO.GetAllObjects<DyChest>());
    }

    //更新动态宝箱数据
    public static void UpdateDyChest(DyChest dyChest)
    {
        LocalDataDAO.UpdateObjectsById<DyChest>(dyChest);
    }

    //添加动态宝箱信息
    public static void InsertDyChest(DyChest dyChest)
    {
        LocalDataDAO.InsertObjects<DyChest>(dyChest);
    }

    //删除动态宝箱信息
    public static void DeleteDyChest(DyChest dyChest)
    {
        // Deletion is keyed on the passed object through DeleteObjectsById. DyChest and DyPuzzle
        // are the only types this class can delete.
        LocalDataDAO.DeleteObjectsById<DyChest>(dyChest);
    }
    #endregion

    #region DyPuzzle
    //获取所有拼图数据
    public static List<DyPuzzle> GetAllDyPuzzles()
    {
        return new List<DyPuzzle>(LocalDataDAO.GetAllObjects<DyPuzzle>());
    }

    //添加拼图信息
    public static void InsertDyPuzzle(DyPuzzle dyPuzzle)
    {
        LocalDataDAO.InsertObjects<DyPuzzle>(dyPuzzle);
    }

    //删除拼图信息
    public static void DeleteDyPuzzle(DyPuzzle dyPuzzle)
    {
        LocalDataDAO.DeleteObjectsById<DyPuzzle>(dyPuzzle);
    }

    #endregion

    #region DyPuzzleReward
    //获取所有拼图奖励数据
    public static List<DyPuzzleReward> GetAllDyPuzzleRewards()
    {
        return new List<DyPuzzleReward>(LocalDataDAO.GetAllObjects<DyPuzzleReward>());
    }

    //更新动态拼图奖励数据
    public static void UpdateDyPuzzleReward(DyPuzzleReward dyPuzzleReward)
    {
        LocalDataDAO.UpdateObjectsById<DyPuzzleReward>(dyPuzzleReward);
    }
    #endregion

    #region StCollection
    //根据Id获取静态收藏数据
    public static StCollection GetStCollectionById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StCollection>(id);
    }
    #endregion

    #region DyCollection
    //根据Id获取动态收藏数据
    public static DyCollection GetDyCollectionById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<DyCollection>(id);
    }

    //获取所有静态收藏数据
    public static StCollection[] GetAllStCollections()
    {
        // This and GetAllDyCollections hand back the DAO's array without copying it, unlike the
        // list-returning getters.
        return LocalDataDAO.GetAllObjects<StCollection>();
    }

    //获取所有动态收藏数据
    public static DyCollection[] GetAllDyCollections()
    {
        return LocalDataDAO.GetAllObjects<DyCollection>();
    }

    //更新动态收藏数据
    public static void UpdateDyCollection(DyCollection dyCollection)
    {
        LocalDataDAO.UpdateObjectsById<DyCollection>(dyCollection);
    }
    #endregion

    #region StADBuff
    //根据Id获取静态广告Buff数据
    public static StADBuff GetStADBuffById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StADBuff>(id);
    }
    //获取所有静态广告Buff数据
    public static StADBuff[] GetAllStADBuffs()
    {
        // Returned uncopied, like the other array getters.
        return LocalDataDAO.GetAllObjects<StADBuff>();
    }
    #endregion
}
