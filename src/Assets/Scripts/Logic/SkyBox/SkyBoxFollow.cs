/*
 * Keeps a sky backdrop at a fixed z offset from a target every frame, leaving x and y unchanged.
 * It also tints its sprites, toggles rain and switches a background by area, and Awake registers
 * the singleton and turns rain off.
 */
using UnityEngine;

public class SkyBoxFollow : MonoBehaviour {

    public static SkyBoxFollow instance;
    public Transform followTarget;
    public float distance;
    public SpriteRenderer[] skyArr;
    public GameObject bgLjz = null;
    private Transform _ts;
    public ParticleSystem rain;
    public bool isRaining;

    void Awake()
    {
        instance = this;
        SetRain(false);
    }
    public Transform selfTransform
    {
        get
        {
            if (_ts == null) _ts = transform;
            return _ts;
        }
    }

    public void SetSkyColor(Color color)
    {
        if (skyArr != null)
        {
            for (int i = 0; i < skyArr.Length; i++)
            {
                skyArr[i].color = color;
            }
        }
    }

    public void SetRain(bool active)
    {
        
        // Skips work when both the flag and the object already match the request.
        if (isRaining == active && rain.gameObject.activeSelf == active) return;
        isRaining = active;
        rain.gameObject.SetActive(active);
    }

    void Update()
    {
        Vector3 pos = selfTransform.position;
        pos.z = followTarget.position.z + distance;
        this.selfTransform.position = pos;
    }

    /// <summary>
    /// 先简单地实现： 闹市街显示bg
    /// </summary>
    /// <param name="type"></param>
    public void ShowBG(GameDefine.Area_Define type)
    {
        // LuJiaZui hides the background, other areas numbered 2 or lower show it, and higher ones
        // leave it unchanged.
        if (type == GameDefine.Area_Define.Area_LuJiaZui)
        {
            bgLjz.SetActive(false);
        }
        else if ((int)type <= 2)
        {
            bgLjz.SetActive(true);
        }
    }
}
