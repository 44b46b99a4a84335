/*
 * Marker item that ends the player's combo stage and survives relive clears.
 */
using UnityEngine;
using static GameDefine;

public class ComboEnd : ItemObject
{
	public override void GetItem()
	{
		Debug.LogError ("ComboEnd");
		PlayerController.instance.SetComboStage(false);
	}

	public override bool CheckReliveClear ()
	{
		return false;
	}
}
