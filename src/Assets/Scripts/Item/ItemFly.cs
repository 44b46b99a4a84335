/*
 * Pickup runs the base pickup, grants the Fly buff, plays the sound, then resets.
 */
using UnityEngine;

public class ItemFly : ItemWithFX {

	public override void GetItem ()
	{
		base.GetItem ();

		PlayerController.instance.AddBuff( DuraBuff.Type.Fly );

		SoundManager.instance.PlaySE( "GetItem" ,1);
		Reset ();
	}
}
