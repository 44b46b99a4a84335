/*
 * Pickup calls the player's Treatment, plays the sound and resets; the effect object is a
 * Resources prefab parented to the item.
 */
using UnityEngine;

public class ItemMedicine : ItemWithFX {

	public override void GetItem ()
	{
		base.GetItem ();
		PlayerController.instance.Treatment();

		SoundManager.instance.PlaySE( "GetItem" ,1);
		Reset ();
	}

	public override void GenFxObj ()
	{
		GameObject go = GameObject.Instantiate(Resources.Load("FX/FX_Jiaxue")) as GameObject;
		go.transform.parent = transform;
		// Offset one unit along local x and turned to face the other way.
		go.transform.localPosition = new Vector3( 1 , 0 ,0);
		go.transform.localRotation = Quaternion.Euler( new Vector3(0,-180,0));

	}
}
