/*
 * Runs the startup loading screen. InitLoadingMenu instantiates the UI root prefab, registers it
 * with GameCore, and then instantiates the loading prefab under that root. Start shows a random
 * hint and launches a coroutine. The coroutine calls a fixed sequence of manager load and init
 * methods, opens the main menu and turns on the main update loop. It then pads the elapsed real
 * time up to a 3.6 second minimum before hiding and destroying the loading object.
 */
using UnityEngine;
using System.Collections;

public class LoadingMenu : MonoBehaviour
{

    public const bool SIMULATOR_LOAD_DELAY = true;
    public UILabel hintLabel;

	void Start () 
	{

				// The int overload of Random.Range excludes the upper bound, so with 5 hints the
				// index is 0 to 4.
				int randomIndex = UnityEngine.Random.Range(0,GameDefine.LoadingHintStringArr.Length);
		
				// The hint is written only when the label is assigned and its GameObject is
				// active.
				if(hintLabel && hintLabel.gameObject.activeSelf)
				{
                	hintLabel.text = GameDefine.LoadingHintStringArr[randomIndex];
				}


		
				StartCoroutine(LoadGameData());
	}

    IEnumerator LoadGameData()
    {

            //最低启动时间为3.6秒
            float startTimer = Time.realtimeSinceStartup;

			// All of these calls run synchronously in the coroutine's first frame, before any
			// yield.
			GameAttrDataMgr.Instance.StartupLoadAndInit();
			KSoundMgr.Instance.InitAndLoad();
            GameDataMgr.Instance.LoadGameData();
            KMissionMgr.Instance.InitMissionData();
            KAchievementMgr.Instance.InitAndLoad();
            KDailyQuestMgr.Instance.InitAndLoad();
            WeekMissionMgr.Instance.InitAndLoad();
            KPlayerCharMgr.Instance.Init();
            SoundManager.LoadAndInit();
            KPlayerNameMgr.Instance.InitLoad();
            HDiscount.InitData();
            HDailyActivity.InitData();
            HWeekEndActivity.InitDate();

			KNetMgr.Instance.LoadUserInfoInServer();
            GameManager.LoadGameManager();
            KMenuMgr.Instance.OpenMenu("Menu-MainMenu", false, 0.5f, null);

            GameCore.Instance.gameMainUpdate.startUpdate = true;


            //等待跳过画面，并销毁
            float delta = Time.realtimeSinceStartup - startTimer;
            // Worked example: if loading took 1.2 s of real time, the coroutine waits another 2.4
            // s. If it took 3.6 s or more, it continues at once.
            if (delta < 3.6f)
            {
                yield return new WaitForSeconds(3.6f - delta);
            }

            // Destroy takes effect only at the end of the frame, so deactivating first hides the
            // screen immediately.
            this.gameObject.SetActive(false);

            Destroy(this.gameObject);





        
    }

    public static void InitLoadingMenu()
    {
        {
            GameObject uiRootObj = Instantiate(Resources.Load("Prefab/GameUIRoot")) as GameObject;
            GameCore.Instance.SetGameUIRoot(uiRootObj);
        }
        {
            GameObject loadingObj = Instantiate(Resources.Load("Prefab/Menu-Loading")) as GameObject;
            // The UI root must be created and registered before this line, because the loading
            // object is parented to GameCore's UI root here.
            CommTools.SetToChild(loadingObj.transform, GameCore.Instance.GetUIRoot().transform);
        }
    }



}
