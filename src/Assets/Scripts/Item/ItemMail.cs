/*
 * Pickup awards a gold box when isSpecialMail is set, otherwise a normal box, then plays the sound
 * and resets.
 */
using UnityEngine;

public class ItemMail : ItemWithFX {

	public bool isSpecialMail = false;

	public override void GetItem ()
	{
		base.GetItem ();
		if (isSpecialMail)
		{
			GameCore.Instance.EatAwardBox( GameDefine.AwardChestType.GoldBox );
		}
		else
		{
			GameCore.Instance.EatAwardBox( GameDefine.AwardChestType.NormalBox );
		}

		SoundManager.instance.PlaySE( "GetItem" ,1);
		Reset ();
	}
}
