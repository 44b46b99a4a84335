/*
 * Reparents coins tagged Item that enter this trigger, so they move with it.
 */
using UnityEngine;

public class KeepCoinCollider : MonoBehaviour {

	void OnTriggerEnter( Collider col )
	{
		if ( col.tag == "Item" )
		{
			ItemCoin itemCoin = col.GetComponent<ItemCoin>();

			if ( itemCoin == null)
			{
				return;
			}

			itemCoin.transform.parent = transform;
		}
	}
}
