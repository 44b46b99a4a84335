/*
 * Pickup that turns on basketball mode, plays a sound and resets itself.
 */
using UnityEngine;

public class ItemBasketball : ItemWithFX
{

	public override void GetItem()
	{
		base.GetItem();
		PlayerController.instance.isPlayBasketball = true;
		SoundManager.instance.PlaySE("GetItem");
		
		Reset();
	}
}
