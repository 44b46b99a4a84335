/*
 * On Start, adds a rotation component to the first child and attaches a copy of the FX_Item effect
 * at the item's centre. Pickup here plays only the coin effect; subclasses add the rest.
 */
using UnityEngine;

public class ItemWithFX : ItemObject {
	void Start()
	{
		AddAnimation ();
		GenFxObj ();
	}

	public virtual void GenFxObj()
	{
		GameObject go = GameObject.Instantiate(Resources.Load("FX/FX_Item")) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
	}

	public virtual void AddAnimation()
	{
		Transform child = transform.GetChild ( 0 );
		if ( child != null )
		{
			child.gameObject.AddComponent<AnimationRotation>();
		}
	}

	public override void GetItem ()
	{
		PlayerController.instance.fxPlayer.Play ( "GetCoin" );
	}
}
