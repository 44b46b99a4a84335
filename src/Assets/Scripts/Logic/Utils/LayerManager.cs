/*
 * On Awake, also in the editor, copies distances to this object's camera as per-layer cull
 * distances.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LayerManager : MonoBehaviour {

	public float[] distances = new float[32];

	void Awake()
	{
		SetDistances();
	}

	private void SetDistances()
	{
		if (camera != null)
		{
			camera.layerCullDistances = distances;
		}
	}
}
