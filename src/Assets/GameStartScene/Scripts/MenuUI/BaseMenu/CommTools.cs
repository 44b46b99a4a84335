/*
 * Static helpers for transforms, resource prefabs, 0–255 colours and a weighted random index pick.
 */
using UnityEngine;

public static class CommTools
{
	public static void SetToChild(Transform child, Transform parent)
	{
		// Setting parent keeps the world pose, so the local values are reset afterwards to sit the
		// child exactly on the parent.
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one;
	}

	public static GameObject CreatePrefabFromResources(string path)
	{
		return GameObject.Instantiate(Resources.Load(path)) as GameObject;
	}

	public static void ResetTransformZ(Transform trans, float z)
	{
		Vector3 pos = trans.localPosition;
		trans.localPosition = new Vector3(pos.x, pos.y, z);
	}

	public static void ResetTransformY(Transform trans, float y)
	{
		Vector3 pos = trans.localPosition;
		trans.localPosition = new Vector3(pos.x, y, pos.z);
	}

	public static Color ConvertColor(int r, int g, int b, float a = 1f)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a);
	}

	//按权重随机，返回下标
	public static int Gambling_NoSort(int[] weights)
	{
		int total = 0;
		for (int i = 0; i < weights.Length; i++)
		{
			total += weights[i];
		}
		// With weights {2,3,5}, a value of 4 passes index 0 (4 − 2 = 2) and stops at index 1; a
		// zero weight is never picked while some weight is positive.
		int value = Random.Range(0, total);
		int index = 0;
		while (value >= weights[index])
		{
			value -= weights[index];
			index++;
		}
		return index;
	}
}
