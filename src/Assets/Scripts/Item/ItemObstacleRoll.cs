/*
 * A hit only counts when the player is not rolling.
 */
using UnityEngine;

public class ItemObstacleRoll : ItemObstacle {

	public override void GetItem ()
	{
		if ( !PlayerController.instance.IsRoll() )
		{
			base.GetItem ();
		}
	}
}
