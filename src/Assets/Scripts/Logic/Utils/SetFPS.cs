/*
 * Applies the inspector-set frame-rate cap once, when the component starts.
 */
using UnityEngine;

public class SetFPS : MonoBehaviour {

    public int fpsTarget;

    void Start()
    {
        Application.targetFrameRate = fpsTarget;
    }
}
