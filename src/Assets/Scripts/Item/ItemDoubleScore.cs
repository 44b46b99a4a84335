/*
 * Pickup runs the base pickup, grants DoubleScore, plays the sound, then resets.
 */
using UnityEngine;

public class ItemDoubleScore : ItemWithFX {

	public override void GetItem ()
	{
		base.GetItem ();

		PlayerController.instance.AddBuff( DuraBuff.Type.DoubleScore );

		SoundManager.instance.PlaySE( "GetItem" ,1);
		Reset ();
	}
}
