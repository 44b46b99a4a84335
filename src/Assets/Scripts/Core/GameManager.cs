/*
 * Runs the game's state machine and, from Update, drives the area, pattern, player and runner
 * managers each frame. LoadGameManager instantiates the prefab and calls Initialize, PreLoad and
 * Init in that order. StartGame then enters GameMain, and GameOver, Relive, DeathSprint and
 * Restart move between states. UpdateFrame updates a different set of managers in each state and
 * skips the GameMain work while paused. During the tutorial, ShowGameGuide tracks the player's Z
 * against the GameSetting guide positions and slows Time.timeScale for the damage and heal steps,
 * while slideToMedical waits for a right swipe.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Only Init, GameMain and GameOver get per-frame work in UpdateFrame.
	/// </summary>
	public enum State
	{
		Idle,
		Preload,
		Init,
		Start,
		GameMain,
        Dead,
        
		GameOver,
		NewScore
	}
    /// <summary>
    /// Chosen in SetWeather; Init always uses Fine, while Restart picks one of the four values at
    /// random.
    /// </summary>
    public enum Weather
    {
        Fine,
        Fog,
        Evening,
        Rain
    }

	public static GameManager instance;
	public State state;


    public int selectPlayer;
    public AreaManager areaManager;
    public PatternManager patternManager;
    public PlayerController playerController;
    public CameraFollow cameraFol;
    public Vector3 posStart;
	public bool isPause = false;

    /// <summary>
    /// Read each frame by WeatherUpdate to switch the rain on or off around tunnels.
    /// </summary>
    Weather weather;

    public static void LoadGameManager()
    {
        GameObject gameManagerObj;

        // The call order matters: Initialize sets the singletons and the hidden clip handle,
        // PreLoad fills the pools, and Init places the first clips from those pools.
        gameManagerObj = (GameObject)Instantiate(Resources.Load("Prefab/GameManager"));
        GameManager manager = gameManagerObj.GetComponent<GameManager>();
        manager.Initialize();
        manager.PreLoad();
        manager.Init();
    }

    public void Initialize()
    {
        // Sets the singleton and initializes the sub-managers before PreLoad needs them; the
        // tutorial flag is cached here and cleared later when the tutorial finishes.
        instance = this;
        areaManager.Initialize();
        patternManager.Initialize();
        playerController.Initialize();
        SetState(State.Idle);

        _showTutorialFlag = GameCore.Instance.GetTutorialFlag();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}


	/// <summary>
	/// Sets the flag that UpdateFrame checks and pauses the player and the runners; Resume undoes
	/// all three.
	/// </summary>
	public void Pause()
	{
		isPause = true;
		playerController.SetPause(true);
		RunnerSetPause(isPause);
	}
	public void Resume()
	{
		isPause = false;
		playerController.SetPause(false);
		RunnerSetPause(isPause);
	}


    /// <summary>
    /// The Dead case does nothing, so every state is stored just as given.
    /// </summary>
    public void SetState(State state)
    {
        switch(state)
        {
            case State.Dead:
                break;
        }
        this.state = state;
    }
    

    /// <summary>
    /// Init updates only the player and the runners, GameMain updates everything unless paused, and
    /// GameOver keeps patterns and runners moving; the remaining states do nothing.
    /// </summary>
    public void UpdateFrame(float deltaTime)
    {
        switch (state)
        {
            case State.Init:
                playerController.UpdateFrame(deltaTime);
				RunnerManager.instance.UpdateFrame(deltaTime);
                break;
            case State.GameMain:
				if(!isPause)
				{
					areaManager.UpdateFrame(deltaTime);
					patternManager.UpdateFrame(deltaTime);
					playerController.UpdateFrame(deltaTime);
					RunnerManager.instance.UpdateFrame(deltaTime);
					SettingMaterial.instance.UpdateFrame(deltaTime);
                    WeatherUpdate();
                    
                    if(_showTutorialFlag)
                        ShowGameGuide();
				}
                break;
            case State.GameOver:
				patternManager.UpdateFrame(deltaTime);
				RunnerManager.instance.UpdateFrame(deltaTime);
                break;
        }
    }
    

	#region guide related
    
    /// <summary>
    /// True while the tutorial runs; it enables ShowGameGuide and slideToMedical.
    /// </summary>
    private bool _showTutorialFlag;
    /// <summary>
    /// Orders the tutorial analytics events: 0 before Begain, 1 after it, 2 after Jump, and 3 after
    /// End.
    /// </summary>
    private int _analyCount = 0;
    /// <summary>
    /// Index of the next GameSetting.guidePos checkpoint; indexes 4 and 5 run the damage and heal
    /// steps.
    /// </summary>
    int guidePosIndex;
    bool guideShowArrow = false;

    /// <summary>
    /// True while the player is being slowed before the damage car; while set, Update skips normal
    /// input.
    /// </summary>
    private bool _showingDamageGuide;
    /// <summary>
    /// Heal step phase: 0 is the damage step, 1 slows toward the swipe prompt, 2 waits for a right
    /// swipe, 3 speeds back up, and 4 is done.
    /// </summary>
    private int _showingHealGuideStage;
    void Update(){

        // Normal input is read except during the damage slow-down and heal phase 1; in phase 2,
        // slideToMedical reads the swipe itself.
        if (!_showingDamageGuide && _showingHealGuideStage != 1)
        {
			PlayerInput.instance.UpdateAction();
		}
		
		if(_showTutorialFlag)
			slideToMedical();
		
		UpdateFrame(Time.deltaTime); 
	} 
    
    public void PreLoad()
	{
		// Reads the saved character before loading it, then fills the pools and leaves the player
		// idle at Z -6.
		SetState(State.Preload);
		GetSavedPlayer();
		areaManager.PreLoad();
		patternManager.PreLoad();
		playerController.ReLoadPlayer(selectPlayer);
        playerController.SetPosition(new Vector3(0, 0, -6));
        playerController.PlayIdle();
		RunnerManager.instance.LoadandInit(30);
	}
	
	public void ReloadPlayer(int id)
	{
		selectPlayer = id;
		playerController.ReLoadPlayer(selectPlayer);
	}

	public void Init()
	{
		// Places the first clips and patterns, points the camera at the player, and enters
		// State.Init, where only the player and runners update until StartGame.
		areaManager.Init();
		areaManager.SpawnAreaStart();
		patternManager.Init();
		patternManager.SpawnPatternStart();

		cameraFol.target = playerController.selfTransform;
		ResetPlayer();

		ResetRunner();
		SoundManager.instance.PlayBGM("bgm", 1.0f, 1.0f);

		SetState(State.Init);

        guidePosIndex = 0;
        guideShowArrow = false;
        SetWeather(Weather.Fine);
        Test();
	}

    public void StartGame()
    {
        SoundManager.instance.PlaySE("StarRun", 1.0f);
        // Resume clears any earlier pause before the run starts.
        Resume();
        playerController.StartRun();
        RunnerRun();
        SetState(State.GameMain);
        Umeng.Analytics.Event("Run Start");
    }
	public void Restart()
	{
        // Returns to State.Init with reset managers and a random weather; StartGame must be called
        // again to enter GameMain.
        SetState(State.Init);

        SettingMaterial.instance.Reset();

		ResetPlayer();
		
		ResetRunner();
        CameraFollow.instance.Reset();
        areaManager.Reset();
		patternManager.Reset();
		SoundManager.instance.PlayBGM("bgm", 1.0f, 1.0f);

        SetWeather(Weather.Fine + SKUtils.random.Next(4));

        guidePosIndex = 0;
        guideShowArrow = false;
        Umeng.Analytics.Event("Run Start");
    }

	public void GetSavedPlayer()
	{
		selectPlayer = KPlayerCharMgr.Instance.GetNowSelectCharID();
	}
	public void ReloadPlayer()
	{
		playerController.ReLoadPlayer(selectPlayer);
	}

	public void ResetPlayer()
	{
		playerController.SetPosition(posStart);
		playerController.Reset();
        
        playerController.ResetSpeed();
        playerController.SetLife(1);
        playerController.PlayIdle();
	}

    public bool IsGameMain()
    {
        return state == State.GameMain;
    }

    public void GameOver()
    {
        // During the tutorial, CheckGameGuideRelive moves the player back to a checkpoint and
        // returns true, so the run continues; only otherwise does the state become GameOver.
        if(!CheckGameGuideRelive())
        {
            SetState(State.GameOver);
            GameCore.Instance.RunningGameOver();
            RenderController.instance.Reset();
        
            Umeng.Analytics.Event("Run End");
        }
    }

    public void Relive()
    {
        // Lifts the player one unit, centres X, restarts the run and calls
        // PatternManager.PlayerReliveClear before returning to GameMain.
        playerController.Reset();
        playerController.isPlayBasketball = true;
        playerController.SetLife(1);
        Vector3 posNew = playerController.selfTransform.position + Vector3.up;
        posNew.x = 0;
        playerController.SetPosition(posNew);

        playerController.StartRun();
        patternManager.PlayerReliveClear();
        SetState(State.GameMain);
    }

    public void DeathSprint()
    {
        // Works like Relive but keeps the player's position and adds the DeadSprint buff.
        playerController.Reset();
        playerController.SetLife(1);
        playerController.StartRun();
        patternManager.PlayerReliveClear();
        playerController.AddBuff(DuraBuff.Type.DeadSprint);
        SetState(State.GameMain);
	}

	public void ResetRunner()
	{
		// Start runners are not placed while the tutorial flag is set.
		if(GameCore.Instance.GetTutorialFlag()){
			return;
		}
		RunnerManager.instance.ResetGameStartRunner(transform);
	}
	public void RunnerRun()
	{
		RunnerManager.instance.StartRun();
	}
	public void RunnerSetPause(bool pause){
		RunnerManager.instance.SetPause(pause);
	}

    public void ShowCamera(bool active)
    {
        CameraFollow.instance.ShowCamera(active);
    }

	//ID为2的时白名单的动作
	public bool IsWhiteMan()
	{
		// The last decimal digit of the character id picks the role: 2 here and 3 for IsBoy, so id
		// 12 counts as 2.
		return selectPlayer % 10 == 2;
	}

    //==== For Boy Role ====//
    public bool IsBoy()
    {
        return selectPlayer % 10 == 3;
    }

    public void SetWeather(Weather weather)
    {
        // Only Fine resets the renderer; the other three set the fog distance to 0 and differ in
        // sky and fog colours, and only Rain turns the rain on.
        this.weather = weather;
        if(weather == Weather.Fine)
        {
              SkyBoxFollow.instance.SetSkyColor(new Color32(255, 255, 255, 255));
            SkyBoxFollow.instance.SetRain(false);
            RenderController.instance.SetFogColor(new Color(0.85f, 0.95f, 1, 1));
			RenderController.instance.Reset();
        }
        else if(weather == Weather.Fog)
        {
            SkyBoxFollow.instance.SetSkyColor(new Color32(255, 255, 255, 255));
            SkyBoxFollow.instance.SetRain(false);
            RenderController.instance.SetFogColor(new Color(0.85f, 0.95f, 1, 1));
			RenderController.instance.SetFogDistance(0);
        }
        else if(weather == Weather.Evening)
        {
            SkyBoxFollow.instance.SetSkyColor(new Color(1, 0.64f, 0.37f, 1));
            SkyBoxFollow.instance.SetRain(false);
            RenderController.instance.SetFogColor(new Color(1, 0.81f, 0.57f, 1));
            RenderController.instance.SetFogDistance(0);
        }
        else if(weather == Weather.Rain)
        {
            SkyBoxFollow.instance.SetSkyColor(new Color(0.082f, 0.31f, 0.51f, 1));
            SkyBoxFollow.instance.SetRain(true);
            RenderController.instance.SetFogColor(new Color(0.082f, 0.18f, 0.30f, 1));
            RenderController.instance.SetFogDistance(0);
        }
    }
    public void WeatherUpdate()
    {
        // While it rains, the rain is hidden whenever the player's Z lies strictly inside
        // AreaManager's real tunnel range.
        if(weather == Weather.Rain)
        {
            if (areaManager.IsInTunnel(playerController.GetPosZ()))
            {
                SkyBoxFollow.instance.SetRain(false);
            }
            else
            {
                SkyBoxFollow.instance.SetRain(true);
            }
        }
    }


    public void ShowGameGuide()
    {
        // Called every unpaused GameMain frame while the tutorial runs, and works in Z relative to
        // PatternManager.START_POS. The Begain event is sent only once, on the first call.
        if(guidePosIndex == 0 && _analyCount == 0)
        {
            _analyCount++;
            Umeng.Analytics.Event("Tutorial Begain");
        }

        float posZ = playerController.GetPosZ();

        float absoPosZ = posZ - PatternManager.START_POS;
        // Checkpoints 4 and 5 run the damage and heal phases in the order set by
        // _showingHealGuideStage; outside them, life is set back to 25 every frame.
        if (guidePosIndex == 4 || guidePosIndex == 5)
        {
            // 被ダメージ時のポーズとポース後にアニメーション停止する挙動の再現

            if (_showingHealGuideStage == 0)
            {
                showDamageGuide(absoPosZ);
            }

            // スライドダウンしてもらうまで、かつreleaseしてない間にポーズしている予定
            if (_showingHealGuideStage == 1 || _showingHealGuideStage == 2)
            {
                showHealGuide(absoPosZ);
            }
            // スライドダウン处理
            if (_showingHealGuideStage == 3)
            {
                hideHealGuide(absoPosZ);
            }
        }
        else
        {
            GameCore.Instance.SetLifePoint(25);
        }
		
        if (guidePosIndex < GameSetting.guidePos.Length)
        {
            // A negative deltaZ means the checkpoint is still ahead. The arrow appears
            // guideShowPos before the checkpoint (never at index 4, whose arrow comes from
            // showHealGuide), and the index advances once the player passes the checkpoint.
            float deltaZ = absoPosZ - GameSetting.guidePos[guidePosIndex];
            if (!guideShowArrow && (deltaZ + GameSetting.guideShowPos) > 0 &&
				guidePosIndex < GameSetting.guideArrow.Length && !guideShowArrow && guidePosIndex != 4)
            {
                GameGuide.instance.ShowArrow(GameSetting.guideArrow[guidePosIndex]);
                guideShowArrow = true;
            }

            // これ以上表示する必要がなければ次の要素へ
            if (deltaZ > 0)
            {
                guidePosIndex += 1;
                // Reaching index 8 sets label 2 and sends the Jump or Shoot event, depending on
                // _analyCount.
                if(guidePosIndex == 8)
                {
                    GameGuide.instance.SetLabel(2);
                    GAEvent();
                }
                GameGuide.instance.Reset();
                guideShowArrow = false;
            }
        }
        else if (absoPosZ > GameSetting.guideLastInfo)
        {
            GameGuide.instance.SetLabel(3);
            GameCore.Instance.SetTutorialDone();
            _showTutorialFlag = false;
            if(_analyCount == 2)
            {
                _analyCount++;
                Umeng.Analytics.Event("Tutorial End");
            }
        }
    }
	private void showDamageGuide(float playerPos)
	{
		// Slows time linearly over the 18 units past checkpoint 3: 9 units past it gives a
		// timeScale of 0.5, clamped at 0. The first frame sets life to 100 and shows the tutorial
		// UI, and passing kDamageCarPos moves on to heal phase 1.
		if (playerPos < GameGuide.kDamageCarPos)
		{
			if(!_showingDamageGuide)
			{
				GameCore.Instance.SetLifePoint(100);
				GameGuide.instance.ShowLifeBarForTutorial();
				GameGuide.instance.ShowDamageDescription();
			}
        	float ratio = 1 - (playerPos - (GameSetting.guidePos[3])) / 18;
			
			Time.timeScale = Mathf.Max(ratio,0);
			_showingDamageGuide = true;
		}
		else{
			_showingDamageGuide = false;
			_showingHealGuideStage = 1;
            CameraFollow.instance.InactiveShake();
            Umeng.Analytics.Event("Tutorial Slide");
		}

	}

	private void showHealGuide(float playerPos)
	{
		GameGuide.instance.ShowHealDescription();
		CameraFollow.instance.InactiveShake();
	
		// Slows time over the 17 units past kDamageCarPos. Below 0.1 it shows the swipe arrow and
		// enters phase 2, where timeScale can reach 0 and only the swipe in slideToMedical
		// restores it.
		float ratio = 1 - (playerPos - GameGuide.kDamageCarPos) / 17;
		Time.timeScale = Mathf.Max(ratio,0);
		if(ratio < 0.1f && !guideShowArrow){
			GameGuide.instance.ShowArrow(GameSetting.guideArrow[4]);
            guideShowArrow = true;
			_showingHealGuideStage = 2;
		}

	}

	private void slideToMedical()
	{
		// Runs from Update rather than UpdateFrame, so it keeps working while timeScale is 0; any
		// input other than a right swipe is discarded.
		if (_showingHealGuideStage == 2)
		{
			PlayerInput.Direction inputDirection = PlayerInput.instance.GetInput();
            
            // swipeしてくる想定
			if(inputDirection == PlayerInput.Direction.Right)
			{
				// ここで先へ進む
				_showingHealGuideStage = 3;
				Time.timeScale = 1;
				GameGuide.instance.HideArrow(GameSetting.guideArrow[4]);
				GameGuide.instance.HideHealDescription();
				GameGuide.instance.HideDamageDescription();
			}
			else{   
				PlayerInput.instance.Reset();
			}
		}
	}


	private void hideHealGuide(float playerPos)
	{
		// Midpoint between kMedicalCarPos and checkpoint 5. Before it, timeScale falls from 1 at
		// kMedicalCarPos toward a floor of 0.1; for example, with kMedicalCarPos at 100 and the
		// midpoint at 120, a position of 110 gives 0.5. Past the midpoint, timeScale rises by 0.05
		// per frame up to 1.
		float HEAL_IN_INTERVAL = (GameSetting.guidePos[5] + GameGuide.kMedicalCarPos) / 2;
		if(playerPos < HEAL_IN_INTERVAL){
			float ratio = (HEAL_IN_INTERVAL - playerPos) / (HEAL_IN_INTERVAL - GameGuide.kMedicalCarPos);
			Time.timeScale = Mathf.Max(ratio,0.1f);
		}else{
			float ratio = Time.timeScale + 0.05f;
			Time.timeScale = Mathf.Min(1,ratio);
		}

		// Five units before checkpoint 5 it hides the tutorial UI and moves to phase 4, which ends
		// the heal handling.
		if (playerPos > (GameSetting.guidePos[5] - 5))
		{
			GameGuide.instance.HideLifeBarForTutorial();
			GameGuide.instance.HideAllDescription();
			GameGuide.instance.SetLabel(0);
			// 解説終了後を走らせなければいけない
			_showingHealGuideStage += 1;
		}
	}
    
    /// ____  Analy _ For Game Guide  ____
    private void GAEvent()
    {
        // Jump is sent on the first arrival at index 8 and moves the count from 1 to 2; Shoot is
        // sent while the count is 2 and leaves it unchanged.
        if(_analyCount == 1)
        {
            _analyCount++;
            Umeng.Analytics.Event("Tutorial Jump");
        }
        else if(_analyCount == 2)
        {
            Umeng.Analytics.Event("Tutorial Shoot");
        }
        
    }

	public bool CheckGameGuideRelive()
    {
        // In the tutorial, it moves the player to the X from guidePosSavedPlace and a Z 16 units
        // before the current checkpoint, sets the lane from the sign of X, and returns true. Past
        // the last saved place, it ends the tutorial and returns false. Outside the tutorial, it
        // calls Treatment(true) and returns false.
        if(_showTutorialFlag)
        {
            Vector3 pos = Vector3.zero;
            if (guidePosIndex >= GameSetting.guidePosSavedPlace.Length)
            {
                GameCore.Instance.SetTutorialDone();
                _showTutorialFlag = false;
                return false;
            }
            pos.x = GameSetting.guidePosSavedPlace[guidePosIndex];
            pos.y = 0;
            pos.z = PatternManager.START_POS + GameSetting.guidePos[guidePosIndex] - 13 - 3;
            playerController.SetPosition(pos);

            if(pos.x < 0)
                playerController.SetPlace(PlayerController.Place.Left);
            else if(pos.x > 0)
                playerController.SetPlace(PlayerController.Place.Right);
            else
                playerController.SetPlace(PlayerController.Place.Middle);

            guideShowArrow = false;
            GameGuide.instance.Reset();
            playerController.isNoCollide = false;
            playerController.Play(PlayerAnimation.State.Run);

            // The clear effect and Treatment(false) are skipped while the damage slow-down or heal
            // phase 1 is running.
            if(!_showingDamageGuide && _showingHealGuideStage != 1)
            {
                CameraFollow.instance.PlayFX("Clear");
                playerController.Treatment(false);
                
            }
            return true;
        }
		else{
			playerController.Treatment(true);
            return false;
        }
    }
    #endregion
    // ==================== ActivityCalendar Control Character ==================== //

    // 每天换装活动是否控制人物
    public bool IsActivityCharacter()
    {
        // Compares the last digit of the character id with the daily activity's character id.
        if (selectPlayer % 10 == HDailyActivity.GetCharID())
            return true;

        return false;
    }
    // 限时换装活动是否控制人物
    public bool IsActivityWeekendCharacter()
    {
        // InitDate runs on every check, before the weekend character id is read.
        HWeekEndActivity.InitDate();
        if (selectPlayer % 10 == HWeekEndActivity.GetCharID())
            return true;

        return false;
    }

    // ==================== Just For Test Anything You Like  ==================== //


    public void Test()
    {

    }
}
