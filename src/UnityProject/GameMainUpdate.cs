/*
 * While startUpdate is set, this component advances the hint menu and the player character every
 * frame. On Android it opens the quit-confirm menu on the back key, and on quit it forces a save
 * once data has loaded.
 */
using UnityEngine;

public class GameMainUpdate : MonoBehaviour
{ 
    [HideInInspector]
    public bool startUpdate = false;

	private void Update()
	{
		if (startUpdate)
		{
			TopHintMenuMgr.Instance.UpdateFrame();
			KPlayerCharMgr.Instance.UpdateCharUpdateFrame();
		}
        if (Application.platform == RuntimePlatform.Android)
        { 
            // Android's hardware back button is reported as KeyCode.Escape; this check runs even
            // while startUpdate is false.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                KMenuMgr.Instance.OpenMenu(GameMenu.HConfirmQuit, true, 0.5f, null);
            }
        }
	}

	private void OnApplicationQuit()
	{
		if (GameAttrDataMgr.Instance.IsLoaded())
		{
			Debug.Log("Close Game Callback save Data");
			GameAttrDataMgr.Instance.LazyForceSaveData();
		}
	}

	private void OnEnable()
	{

	}

	private void OnDisable()
	{

	}
}
