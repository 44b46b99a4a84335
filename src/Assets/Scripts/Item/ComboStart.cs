/*
 * Marker item that starts the player's combo stage and survives relive clears.
 */
using UnityEngine;
using static GameDefine;

public class ComboStart : ItemObject
{
	public override void GetItem()
	{
		Debug.LogError ("ComboStart");
		PlayerController.instance.SetComboStage(true);
	}

	public override bool CheckReliveClear ()
	{
		return false;
	}
}
