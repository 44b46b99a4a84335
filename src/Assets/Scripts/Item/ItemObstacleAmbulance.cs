/*
 * An obstacle that carries a medicine pickup, loaded once on first need and reused, and reattached
 * whenever the obstacle is enabled or activated.
 */
using UnityEngine;

public class ItemObstacleAmbulance : ItemObstacle {

	public Transform medicinePosLeft;
	public Transform medicinePosRight;
	public GameObject medicine;

	void OnEnable()
	{
		CreateMedicine ();
	}

	public override void SetActive (bool isActive)
	{
		base.SetActive (isActive);
		if ( isActive )
		{
			CreateMedicine ();
		}
	}

	void CreateMedicine()
	{
		// The existing instance is kept, so repeated enables or activations never load a second
		// one.
		if ( medicine == null )
		{
			medicine = (GameObject) GameObject.Instantiate( Resources.Load( "Item/ITEM_MEDICINE") );
		}
		// World x above zero uses the right mount with a flipped rotation; zero or negative x uses
		// the left mount unrotated.
		if ( transform.position.x > 0 )
		{
			medicine.transform.parent = medicinePosRight;
			medicine.transform.localRotation = Quaternion.Euler( new Vector3(180,0,180));
		}
		else
		{
			medicine.transform.parent = medicinePosLeft;
			medicine.transform.localRotation = Quaternion.Euler( Vector3.zero );
		}

		medicine.transform.localPosition = Vector3.zero;
	}

}
