/*
 * Coins tagged Item that enter this trigger are absorbed toward this transform.
 */
using UnityEngine;

public class PlayerMagnet : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Item")
		{
			ItemCoin itemCoin = col.GetComponent<ItemCoin>();
			if (itemCoin == null) return;
			itemCoin.UseAbsorb(this.transform);
		}
	}
}
