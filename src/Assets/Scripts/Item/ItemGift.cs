/*
 * Pickup grants one buff picked at random from typeArr, then plays the sound and resets.
 */
using UnityEngine;

public class ItemGift : ItemWithFX {

	public DuraBuff.Type[] typeArr = new DuraBuff.Type[]{ DuraBuff.Type.DoubleScore,
		 DuraBuff.Type.Magnet , DuraBuff.Type.Fly , DuraBuff.Type.SuperJump};

	public override void GetItem ()
	{
		base.GetItem ();

		// typeArr must stay non-empty, or indexing with the returned value throws.
		PlayerController.instance.AddBuff( typeArr[ SKUtils.random.Next( typeArr.Length ) ] );

		SoundManager.instance.PlaySE( "GetItem" ,1);
		Reset ();
	}
}
