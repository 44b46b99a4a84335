/*
 * Resets each object tagged Item that enters this trigger, through its ItemObject.
 */
using UnityEngine;

public class PlayerReliveClear : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Item")
		{
			ItemObject item = col.GetComponent<ItemObject>();
			item.Reset();
		}
	}
}
