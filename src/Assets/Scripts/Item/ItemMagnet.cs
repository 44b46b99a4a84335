/*
 * Pickup runs the base pickup, grants the Magnet buff, plays the sound, then resets.
 */
using UnityEngine;

public class ItemMagnet : ItemWithFX {

	public override void GetItem ()
	{
		base.GetItem ();

		PlayerController.instance.AddBuff( DuraBuff.Type.Magnet );

		SoundManager.instance.PlaySE( "GetItem" , 1);
		Reset ();
	}
}
