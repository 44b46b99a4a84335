/*
 * Pickup grants the SuperJump buff, plays the pickup sound, then resets.
 */
using UnityEngine;

public class ItemDoubleJump : ItemWithFX {

	public override void GetItem ()
	{
		PlayerController.instance.AddBuff( DuraBuff.Type.SuperJump );

		SoundManager.instance.PlaySE( "GetItem" ,1);
		Reset ();
	}
}
