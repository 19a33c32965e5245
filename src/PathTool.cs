/*
 * Maps resource types to fixed prefab path prefixes with an optional subpath appended, and maps
 * boss types to numbered boss paths.
 */
using UnityEngine;

public class PathTool
{
	public static string GetPathByResType(Resource_Type_Enum type, string subPath = "")
	{
		string path = string.Empty;
		switch(type)
		{
		case Resource_Type_Enum.E_EnemyDestoryEffect:
			path = "Prefabs/Enemy/Enemydeadeffect";
			break;
		case Resource_Type_Enum.E_Drop1:
			path = "Prefabs/Dropout/Drop1";
			break;
		case Resource_Type_Enum.E_Drop2:
			path = "Prefabs/Dropout/Drop2";
			break;
		case Resource_Type_Enum.E_Drop3:
			path = "Prefabs/Dropout/Drop3";
			break;
		case Resource_Type_Enum.E_Drop4:
			path = "Prefabs/Dropout/Drop4";
			break;
		case Resource_Type_Enum.E_Coin:
			path = "Prefabs/Dropout/Coin";
			break;
		case Resource_Type_Enum.E_UIEffect:
			// Only this entry ends with a slash, so subPath supplies the file name for UI effects.
			path = "New/Effect/UI/";
			break;
		default:
			// An unlisted type logs a message and returns subPath alone.
			Debug.Log("GetPathByResType:" + type.ToString() + " is Null!");
			break;
		}
		
		return path + subPath;
	}

	public static string GetPathByBossType(Boss_Type_Enum bossType) {
		string path = string.Empty;
		// Uses the enum's integer value, so a value of 3 gives New/Boss/Boss3.
		path = "New/Boss/Boss" + (int)bossType;
		
		return path;
	}
}
