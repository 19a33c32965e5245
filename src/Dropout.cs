using UnityEngine;

/// <summary>
/// A pickup the level places from its layout ("Coin_20" is 20 coin; "Drop1_5" 5 diamond, "Drop2_10"
/// 10 sp, "Drop3_0" / "Drop3_1" the level's puzzle chests, "Drop4_7" collection item 7): the hero
/// touching it takes it once and it goes.
/// </summary>
public class Dropout : SceneObjectScriptableBase
{
    /// <summary>
    /// Which pickup this view is; PathTool loads it for that type.
    /// </summary>
    public Resource_Type_Enum resType;

    /// <summary>
    /// The amount, the chest's index or the collection item's id.
    /// </summary>
    private int value;

    public override void Build(params string[] properties)
    {
        value = int.Parse(properties[0]);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.tag.Equals("Player"))
        {
            return;
        }
        Destroy(gameObject);
        switch (resType)
        {
            case Resource_Type_Enum.E_Coin:
                LevelManager.Instance.buffManager.AddCoin(value);
                break;
            case Resource_Type_Enum.E_Drop1:
                LevelManager.Instance.buffManager.AddDiamond(value);
                break;
            case Resource_Type_Enum.E_Drop2:
                LevelManager.Instance.buffManager.AddSp(value);
                break;
            case Resource_Type_Enum.E_Drop3:
                LevelManager.Instance.chestFound[value] = true;
                MainGameUIManager.Instance.UpdatePuzzleCount();
                ShowCollectionsAnimation("puzzle");
                break;
            case Resource_Type_Enum.E_Drop4:
                LevelManager.Instance.collectionFound.Add(value.ToString());
                MainGameUIManager.Instance.UpdateCollectionCount();
                ShowCollectionsAnimation("collection");
                break;
        }
    }

    /// <summary>
    /// The pickup animation over the hero.
    /// </summary>
    private void ShowCollectionsAnimation(string type)
    {
        Transform animation = UIManager.playerSpawnPool.Spawn("SceneCollectionsAnimation", PlayerController.curPlayer.transform.position + Vector3.up * 1.5f, Quaternion.identity);
        animation.GetComponent<SceneCollectionsAnimation>().Build(type);
    }
}
