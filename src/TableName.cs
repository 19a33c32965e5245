/// <summary>
/// The save data's tables, named as in the databases; [Table(tableName = ...)] picks one.
/// </summary>
public enum TableName
{
    playerinfo,
    st_role,
    dy_role,
    st_map,
    dy_map,
    dy_chapterreward,
    st_equipment,
    st_material,
    dy_material,
    st_purchase,
    st_signup,
    st_chest,
    dy_chest,
    dy_puzzle,
    dy_puzzlereward,
    st_collection,
    dy_collection,
    st_adbuff,
    dy_challenge
}
