/*
 * Enemy stats record that passes its five values and the enemy type tag to the base.
 */
using UnityEngine;
using System;


[Serializable]
public class GameDataEnemy : GameData {

	public GameDataEnemy ( int attack, int defense, int hp, int dodge, int critical) : base(attack, defense, hp,
	                                                                                       dodge, critical, GameData_Type_Enum.E_Enemy){
		
	}
}
