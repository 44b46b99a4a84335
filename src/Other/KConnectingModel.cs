/*
 * Shows or hides the GameObject this component is attached to, through Open and Close.
 */
using UnityEngine;

public class KConnectingModel : MonoBehaviour {

	public void Close()
	{
		this.gameObject.SetActive(false);
	}

	public void Open()
	{
		this.gameObject.SetActive(true);
	}


}
