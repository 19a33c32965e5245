using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chapter3D Display Controller
/// </summary>
public class Chapter3DCtrl : GameCtrlBase
{
	/// <summary>
	/// The chapter number is 1-based.
	/// </summary>
	private int chapterIndex;

	public List<Map3DCtrl> mapList = new List<Map3DCtrl>();
	
	/// <summary>
	/// Show the 3D map.
	/// </summary>
	/// <returns>The chapter3 d.</returns>
	/// <param name="_parent">Parent.</param>
	/// <param name="_index">Index.</param>
	public static Chapter3DCtrl ShowChapter3D(GameObject _parent, int _index)
	{
		GameObject obj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("UIPrefabs/Map/Chapter" + _index));
		obj.name = "Chapter" + _index;
		Chapter3DCtrl uiCtrl = obj.GetComponent<Chapter3DCtrl>();
		uiCtrl.chapterIndex = _index;
		uiCtrl.Init();
		return uiCtrl;
	}

    /// <summary>
    /// Init this instance.
    /// </summary>
	protected override void Init()
	{
		// Each chapter holds eight maps, so map id = i + (chapter - 1) * 8; chapter 2 holds maps 9
		// to 16.
		for (int i = 1; i <= 8; i++)
		{
			Map3DManager.instance.maps.Add(Map3DCtrl.ShowMap3D(
                this["mapgrid"].target.transform.GetChild(i - 1).gameObject, i + (chapterIndex - 1) * 8));
			// The map just added to the shared list is also kept in this chapter's own list.
			mapList.Add(Map3DManager.instance.maps[Map3DManager.instance.maps.Count - 1]);
		}
		base.Init();
	}

    /// <summary>
    /// Gets the map point.
    /// </summary>
    /// <returns>The map point.</returns>
    /// <param name="index">Index.</param>
    public Vector3 GetMapPoint(int index)
	{
		// The index is a 0-based child of the mapnodes node.
		return this["mapnodes"].target.transform.GetChild(index).position;
	}
}
