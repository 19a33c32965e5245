/*
 * Creates a material reward entry under a parent from a prefab and stores the material id and
 * count. Init then shows the icon "material"+id and the label "x"+count before the base
 * initialization runs.
 */
using UnityEngine;

public class ClearItem : GameCtrlBase
{
	private int materialId;

	private int num;

	public static GameObject ShowClearItem(GameObject parent, int _materialId, int _num)
	{
		GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/Map/ClearItem"));
		obj.name = "ClearItem";
		ClearItem uiCtrl = obj.GetComponent<ClearItem>();
		uiCtrl.materialId = _materialId;
		uiCtrl.num = _num;
		uiCtrl.Init();
		return obj;
	}

	protected override void Init()
	{
		UpdateUI();
		base.Init();
	}

	private void UpdateUI()
	{
		this["icon"].Set("material" + materialId);
		this["num"].Set("x" + num);
	}
}
