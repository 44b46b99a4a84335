/*
 * Runs the player character of a three-lane runner, with lanes at x = -2, 0 and 2. Each frame,
 * UpdateFrame advances the model's animation. During the main game it also reads one direction
 * input, moves the CharacterController forward and sideways, and ticks the timed buffs kept in
 * buffDict. Lane changes switch curPlace at once, and the lateral velocity in direction then
 * carries the body there; vertical velocity lives in moveDir, and both go into one Move per frame
 * whose forward part feeds the distance score. Hits arrive through Blocked, DecreaseLife and
 * OnTriggerEnter, which check the shield, combo-stage and sprint flags before taking life points
 * or ending the game. Inside shooting areas an Up input becomes a basketball shot or dunk instead
 * of a jump. Initialize must run first, because it sets the static instance, the cached children
 * and the buff dictionary that Reset and the update methods use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MissionEventDefine = MissionDefine.MissionEventDefine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// One frame's decoded input, set by GetInputDirection. Null means no press. The lane, combo,
    /// roll and jump logic all read it within the same frame.
    /// </summary>
    public enum DirectionInput
    {
        Null,
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// The declaration order Left &lt; Middle &lt; Right matters: Blocked compares lastPlace with
    /// curPlace to tell which way the latest lane change went.
    /// </summary>
    public enum Place
    {
        Left,
        Middle,
        Right,
    }

    /// <summary>
    /// Passed with every shot or dunk to AddShootScore.
    /// </summary>
    public enum ShootStyle
    {
        None,
        Shoot,
        Dunk
    }

    /// <summary>
    /// Set by Initialize; Roll reads its own state through it.
    /// </summary>
    public static PlayerController instance;

    //UnityEngine.Object
    [HideInInspector]
    public CharacterController characterController;
    [HideInInspector]
    public GameObject playerObj;
    [HideInInspector]
    public PlayerAnimation playerAnimation;
    [HideInInspector]
    public GameObject selfGameObject;
    [HideInInspector]
    public Transform selfTransform;
    [HideInInspector]
    public GameObject magnetObj;
    [HideInInspector]
    public GameObject reliveClearObj;
    public GameObject shadowObj;
    public GameObject shoesLeft;
    public GameObject shoesRight;
    public GameObject flyCloak;
    public FXPlayer fxPlayer;

    /// <summary>
    /// -1 means no model is loaded yet. ReLoadPlayer compares against it to decide whether to load
    /// a new prefab, and CheckIsWhiteRole reads it.
    /// </summary>
    private int playerId = -1;
    private int life = 1;
    [HideInInspector]
    public float speed;
    public float speedMoveStart = 8.0f;
    public float speedMoveAdd = 0.1f;
    public float speedMoveMax = 20.0f;
    /// <summary>
    /// Added on top of speed, not in place of it, while start sprint, death sprint or fly is on.
    /// </summary>
    public float speedSprint = 20.0f;
    /// <summary>
    /// Vertical velocity loses gravity*deltaTime every frame, and jumpValue is the take-off
    /// velocity. With 8 and 20, a jump lasts 2*8/20 = 0.8 s and peaks at 8*8/(2*20) = 1.6 units.
    /// </summary>
    public float gravity = 20.0f;
    public float jumpValue = 8.0f;
    /// <summary>
    /// While flying, the body climbs at flyUpSpeed each frame that y is below flyHeight, then holds
    /// its height.
    /// </summary>
    public float flyHeight = 6.0f;
    public float flyUpSpeed = 5f;
    public int coin;
    public int score;
    public int scoreMultiple;
    /// <summary>
    /// Distance run but not yet reported as score; AddScore keeps it at or below 1.
    /// </summary>
    public float movePosZ;
    public int sideHitCount;
    [HideInInspector]
    public Dictionary<DuraBuff.Type, DuraBuff> buffDict;

    /// <summary>
    /// While true, OnTriggerEnter ignores every trigger. PlayerDead and SetReliveClear(true) set
    /// it; StartRun and SetReliveClear(false) clear it.
    /// </summary>
    public bool isNoCollide = false;
    public bool isJump = false;
    /// <summary>
    /// Armed by a ground jump made with buffDoubleJump, and spent by the next Up input while
    /// airborne.
    /// </summary>
    private bool jumpSecond = false;
    public bool buffDoubleJump = false;
    public bool buffSuperJump = false;
    public bool buffDoubleScore = false;
    public bool buffMagnet = false;
    public bool buffFly = false;
    public bool buffProtect = false;
    public bool buffDoubleCoin = false;
    public bool buffStartSprint;
    public bool buffDeathSprint = false;

    /// <summary>
    /// While true, Blocked neither spends the shield nor takes life points.
    /// </summary>
    public bool comboStage = false;

    public Place curPlace = Place.Middle;
    /// <summary>
    /// The lane held before the latest SetPlace; Blocked sends the player back to it.
    /// </summary>
    private Place lastPlace = Place.Middle;

    public bool keyInput = true;
    public bool touchInput = true;
    private bool activeInput = false;
    private DirectionInput directInput = DirectionInput.Null;
    /// <summary>
    /// Vertical velocity carried across frames, plus a forward part rebuilt every frame in
    /// MoveForward. It is zeroed whenever the controller is grounded.
    /// </summary>
    private Vector3 moveDir;
    private Vector2 currentPos;
    /// <summary>
    /// Lateral velocity toward curPlace. A lane change sets it to ±max, CheckLane decays it, and
    /// Blocked sets it to ±10.
    /// </summary>
    private Vector3 direction;
    private Vector3 currentPosCharacter;

    private bool checkSideCollision = false;

    private float countDelayInput;

    /// <summary>
    /// Time.time of the first click of a possible double click; 0 means none is pending.
    /// </summary>
    private float doubleClickTime = 0;
    /// <summary>
    /// realtimeSinceStartup of the last Up input. A jump request stays valid for one second
    /// (IsInputUp) until InputUpClear spends it.
    /// </summary>
    private float inputUpTime = 0;

    /// <summary>
    /// The lane and time of the last obstacle hit, used by CheckDoubleBlock to swallow repeated
    /// hits.
    /// </summary>
    private Place blockPlace = Place.Left;
    private float blockTime = 0f;

    //在空中搜集到的金币数
    private int getCoinCountWhenFly = 0;

    /// <summary>
    /// One-shot flag set by Treatment(false). The next Blocked call that reaches the life check
    /// costs 0 instead of 25 and clears the flag.
    /// </summary>
    public bool isHitAmbulance;

    /// <summary>
    /// Must be called once before any other method. It publishes the static instance, caches the
    /// transform, the CharacterController and the Magnet and ReliveClear children, then calls Init.
    /// </summary>
    public void Initialize()
    {
        instance = this;
        selfGameObject = gameObject;
        selfTransform = transform;
        characterController = GetComponent<CharacterController>();
        magnetObj = transform.FindChild("Magnet").gameObject;
        reliveClearObj = transform.FindChild("ReliveClear").gameObject;
        Init();
    }

    /// <summary>
    /// Resets the run counters and allocates a fresh buffDict, which Reset and the buff methods
    /// expect to exist.
    /// </summary>
    public void Init()
    {
        speed = speedMoveStart;
        coin = 0;
        score = 0;
        movePosZ = 0;
        scoreMultiple = 1;
        doubleClickTime = 0;
        buffDict = new Dictionary<DuraBuff.Type, DuraBuff>();
    }

    /// <summary>
    /// Prepares a new run without reallocating. The setter methods are called rather than plain
    /// flags being cleared, so effects, shoes, cloak, sprint FX and the relive-clear object are
    /// also switched off.
    /// </summary>
    public void Reset()
    {
        coin = 0;
        score = 0;
        movePosZ = 0;
        buffDict.Clear();
        sideHitCount = 0;

        // 玩家方向变量恢复到最初状态
        doubleClickTime = 0;
        activeInput = false;
        directInput = DirectionInput.Null;
        curPlace = Place.Middle;
        lastPlace = Place.Middle;
        currentPos = Vector2.zero;


        //投篮相关状态设置

        isShoot = false;
        inDunkArea = false;
        isPlayBasketball = false;
        inShootArea = false;

        isNoCollide = false;
        isJump = false;
        jumpSecond = false;

        // 准备起跑
        buffDoubleScore = false;
        buffDeathSprint = false;
        buffDoubleCoin = false;
        SetSuperJump(false);
        SetMagnet(false);
        SetFly(false);
        SetProtect(false);
        ResetStartSprint();
        SetReliveClear(false);

        shadowObj.SetActive(true);
    }

    // 恢复速度
    public void ResetSpeed()
    {
        speed = speedMoveStart;
    }

    // 加速
    public void SpeedUp(float deltaTime)
    {
        // The check comes before the add, so speed can pass speedMoveMax by at most one step of
        // speedMoveAdd*deltaTime. At the default 0.1, speed gains 1 unit per 10 s of play.
        if (speed < speedMoveMax)
        {
            speed += speedMoveAdd * deltaTime;
        }
    }

    // 冲刺速度
    public float GetSpeedSprint()
    {
        // For example, a speed of 12 plus the default speedSprint of 20 gives 32.
        return speed + speedSprint;
    }
    
    // 百分比表示app移动得多快
    public float GetCurSpeedLevel()
    {
        // Returns 0 at start speed and about 1 at max. With the defaults, a speed of 14 gives
        // (14-8)/(20-8) = 0.5. The value can slightly exceed 1 after SpeedUp overshoots.
        return (speed - speedMoveStart) / (speedMoveMax - speedMoveStart);
    }

    /// <summary>
    /// The mission event's place is chosen by priority: magnet first, then fly, then the current
    /// lane. coin counts the raw amount, while the running total gets the doubled amount. For num 3
    /// with double coin, coin rises by 3 and AddRunningGetCoin receives 6.
    /// </summary>
    public void AddCoin(int num, bool isFlyCoin = false)
    {
        if (this.buffMagnet)
        {
            KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.GetCoin, num, MissionDefine.GetCoinPlace.WithMagnet);
        }
        else if (this.buffFly)
        {
            KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.GetCoin, num, MissionDefine.GetCoinPlace.InFly);
        }
        else
        {
            KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.GetCoin, num, this.GetCoinPlace());
        }

        coin += num;
        // Only coins flagged isFlyCoin and picked up while flying are added to the count that
        // GetCoinCountWhenFly reports.
        if (buffFly && isFlyCoin)
        {
            getCoinCountWhenFly += num;
        }
        if (buffDoubleCoin) //双倍金币
        {
            num = num * 2;
        }
        GameAttrDataMgr.Instance.AddRunningGetCoin(num);
    }

    public void AddScore(float posZ)
    {
        // Reports whole units only. Starting from movePosZ 0.4, a posZ of 1.9 gives 2.3; the loop
        // adds 2 points and leaves 0.3. Because the test is strict, exactly 1.0 waits for the next
        // call.
        this.movePosZ += posZ;

        //在记录系统中，为了方便计数，不使用浮点，因此每跑过一米再计数
        while (movePosZ > 1)
        {
            movePosZ -= 1;
            GameAttrDataMgr.Instance.AddRunningGetScore(1);
        }
    }

    public void SetScoreMultiple(int multiple)
    {
        scoreMultiple = multiple;
    }

    // 状态机
    #region

    public bool IsActive()
    {
        // True once ReLoadPlayer has created a model.
        return playerObj != null;
    }

    public bool IsGround()
    {
        return characterController.isGrounded;
    }

    // 重载角色
    public void ReLoadPlayer(int id)
    {
        // Loads the prefab Character/Player_<id> only when no model exists or the id has changed.
        // The same id reuses the current model, which is still re-parented, re-initialised and set
        // to idle.
        if (playerObj == null)
        {
            playerObj = Instantiate(Resources.Load("Character/Player_" + id)) as GameObject;
        }
        else if (playerId != id)
        {
            Destroy(playerObj);
            playerObj = Instantiate(Resources.Load("Character/Player_" + id)) as GameObject;
        }
        playerId = id;

        playerObj.transform.parent = selfTransform;
        playerObj.transform.localPosition = Vector3.zero;
        playerAnimation = playerObj.GetComponent<PlayerAnimation>();
        playerAnimation.Initialize();
        PlayIdle();
    }

    public void SetPosition(Vector3 pos)
    {
        selfTransform.position = pos;
    }

    public void SetAngle(Vector3 angle)
    {
        playerObj.transform.eulerAngles = angle;
    }

    public float GetPosZ()
    {
        return selfTransform.position.z;
    }

    // 待机
    public void PlayIdle()
    {
        // Tilts the model 11 degrees on x for the idle pose; StartRun sets it back to zero.
        SetAngle(new Vector3(11, 0, 0));
        playerAnimation.Play(PlayerAnimation.State.Idle);
    }

    public void StartRun()
    {
        // Clears PlayerInput so presses made before the run are not replayed. It also re-enables
        // collisions, gives the player the ball and adds any skin skill.
        PlayerInput.instance.Reset();
        
        isNoCollide = false;
        isPlayBasketball = true;
        SetAngle(new Vector3(0, 0, 0));
        playerAnimation.Play(PlayerAnimation.State.Turn);
        AddSkinSkillPlus();
    }

    public void Play(PlayerAnimation.State state)
    {
        playerAnimation.Play(state);
    }

    public void SetPause(bool pause)
    {
        playerAnimation.SetPause(pause);
    }

    //角色死亡
    public void PlayerDead(PlayerAnimation.State type = PlayerAnimation.State.Dead)
    {
        SoundManager.instance.PlaySE("Dead");
        // Turning collisions off stops pickups and hits from landing after death, before GameOver
        // runs.
        isNoCollide = true;
        playerAnimation.Play(type);
        GameManager.instance.GameOver();
    }

    public void SetLife(int life)
    {
    }

    public void SetPlace(Place cur)
    {
        lastPlace = curPlace;
        curPlace = cur;
    }



    // 检测双重cd
    public bool CheckDoubleBlock(float posX)
    {
        // Returns true when a hit lands in the same lane within 0.05 s of the previous one. It
        // also refreshes the time, so a continuous scrape keeps being swallowed. Hits in Middle at
        // 10.00 and 10.03 make the second return true; a third at 10.10 returns false and starts a
        // new window.
        Place blockPlace_new = ConvertToPlace(posX);
        //双倍计算
        if (blockPlace == blockPlace_new && blockTime > SKUtils.Now() - 0.05f)
        {
            blockTime = SKUtils.Now();
            return true;
        }

        blockPlace = blockPlace_new;
        blockTime = SKUtils.Now();

        return false;
    }

    //角色受到阻挡
    public void Blocked(Vector3 vect, float posX)
    {
        // The order matters. The combo always stops. The shield absorbs the hit unless in combo
        // stage. Repeated hits are dropped before any mission event or life loss.
        GameAttrDataMgr.Instance.StopCombo();

        if (buffProtect && !comboStage)
        {
            ProtectUsed();
            return;
        }

        {
            if (CheckDoubleBlock(posX))
            {
                return;
            }
        }
        KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.SlipItem, 1, null);

        // Each counted side hit costs 25 life points, or 0 once after Treatment(false).
        int lifeLoss = 25;//默认25

        if( isHitAmbulance )
        {
            lifeLoss = 0;
            isHitAmbulance = false;
        }

        // ReduceLifePoint returning true ends the run here. In combo stage the life check is
        // skipped entirely, but the hit animation and bounce still play.
        if ( !comboStage && GameCore.Instance.ReduceLifePoint(lifeLoss))
        {
            KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.CrashDead, 1, null);
            KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.UnderArrest, 1, null);
            PlayerDead(PlayerAnimation.State.Dead);
            return; //死亡立即返回
        }

        SoundManager.instance.PlaySE("Hit");
        playerAnimation.Play(PlayerAnimation.State.Hit);

        {
            // Undoes a lane change that runs into the blocked side. Moving Middle to Right
            // (lastPlace < curPlace) and then hit with Vector3.left, the player returns to Middle
            // with direction (-10,0,0); the mirror case handles Vector3.right. Lane changes in the
            // other direction are left alone.
            if (vect == Vector3.left)
            {
                if (lastPlace < curPlace)
                {
                    SetPlace(lastPlace);
                    direction = Vector3.left * 10;
                }
            }
            else if (vect == Vector3.right)
            {
                if (lastPlace > curPlace)
                {
                    SetPlace(lastPlace);
                    direction = Vector3.right * 10;
                }
            }
        }
    }

    //角色破碎相撞
    public void DecreaseLife(int num, PlayerAnimation.State type = PlayerAnimation.State.Dead)
    {
        // The shield absorbs the crash if active. Otherwise, at 50 or fewer life points or in the
        // tutorial, 50 is taken and the player dies. Above 50 the game goes on through
        // ReturnToRunning(50): 75 points continues, while 50 dies.
        GameAttrDataMgr.Instance.StopCombo();

        // 避免一直出现裂纹，在游戏结束最后出现尸体这种情况，因此把HitDead改成Dead
        if (buffProtect)
        {
            ProtectUsed();
        }
        else if (GameCore.Instance.GetLifePoint() <= 50 || GameCore.Instance.GetTutorialFlag())
        {
            GameCore.Instance.ReduceLifePoint(50);
            KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.CrashDead, 1, null);
            PlayerDead(type);
        }
        else
        {
            GameCore.Instance.ReturnToRunning(50);                    
        }
    }

    //屌丝治疗
    public void Treatment(bool reLife = false)
    {
        // reLife heals 100. Otherwise it heals 25 and arms isHitAmbulance, so the next side hit is
        // free.
        if( reLife )
        {
            GameCore.Instance.Treatment(100);
        }
        else
        {
            isHitAmbulance = true;
            GameCore.Instance.Treatment(25);
        }
    }

    #endregion

    //
    // 动作更新
    #region

    public void UpdateFrame(float deltaTime)
    {
        // Animation keeps updating outside the main game, such as on the idle screen, but movement
        // and buffs only advance in the main game.
        if (playerObj == null )
        {
            return;
        }


        playerAnimation.UpdateFrame(deltaTime);

        if (GameManager.instance == null || !GameManager.instance.IsGameMain())
        {
            return;
        }

        UpdateAction(deltaTime);
        UpdateBuff(deltaTime);
    }

    void UpdateAction( float deltaTime )
    {

        //前半部分为t1区域，前进与左右跑动
        if (GameManager.instance.IsGameMain() && !GameManager.instance.isPause)
        {
            // During death sprint, input, combo and double-click checks are skipped, so the runner
            // keeps moving uncontrolled until SetDeadSprint(false) kills it.
            if (GameCore.Instance.GetLifePoint() > 0 || buffDeathSprint)
            {
                if (!buffDeathSprint)
                {
                    GetInputDirection();
                    CheckCombo();
                    CheckDoubleClick();
                }
                // CheckLane runs before MoveForward so the lateral velocity it sets is used in
                // this frame's Move.
                SpeedUp(deltaTime);
                CheckLane(deltaTime);
                MoveForward(deltaTime);
            }
        }

        if (playerAnimation.basketball != null)
        {
            playerAnimation.basketball.SetActive(isPlayBasketball);
        }

        // Brings Time.timeScale back to 1 after ChangeGameSpeed slowed it. Each frame adds ln 2,
        // about 0.693, times the scaled deltaTime, so recovering from 0.4 takes roughly 0.87 s of
        // scaled time.
        if (Time.timeScale != 1) // 让子超上篮的时候正常一些
        {
            Time.timeScale += Mathf.Log(2) * Time.deltaTime;
            if (Time.timeScale > 1.0f)
            {
                Time.timeScale = 1.0f;
            }

        }
    }



    //检测使用index，以及combostage
    public void CheckCombo()
    {
        // A combo is only checked while the player is on the ground (y at most 0.1).
        Vector3 playerPos = selfTransform.position;
        if (playerPos.y > 0.1f)
        {
            return;
        }
        // The combo type is a bit flag, chosen only when the input would actually do something. A
        // Left press while already in the Left lane, or Up while already jumping, triggers
        // nothing.
        int targetComboType = 0;     //0为不触发
        switch (this.directInput)
        {
            case DirectionInput.Left:
                {
                    if (this.curPlace != Place.Left)
                    {
                        targetComboType = ComboManager.COMBO_LEFT;
                    }
                }
                break;
            case DirectionInput.Right:
                {
                    if (this.curPlace != Place.Right)
                    {
                        targetComboType = ComboManager.COMBO_RIGHT;
                    }
                }
                break;
            case DirectionInput.Up:
                {
                    if (!this.isJump)
                    {
                        targetComboType = ComboManager.COMBO_UP;
                    }
                }
                break;
            case DirectionInput.Down:
                {
                    if (!this.IsRoll())
                    {
                        targetComboType = ComboManager.COMBO_DOWN;
                    }
                }
                break;
        }

        if (targetComboType == 0)
        {
            return;
        }
        //依次检测障碍物
        int length = PatternManager.instance.itemActivedList.Count;

        // Element 0 is the near edge and element 1 the far edge of the window ahead of an
        // obstacle. If they were 2 and 5, an obstacle at z 100 would match the player only for z
        // strictly between 95 and 98.
        float[] checkValue = GameSetting.comboCheckArr;
        float beforeJudgeValue = checkValue[0];
        float afterJudgeValue = checkValue[1];
        
        for (int i = 0; i < length; i++)
        {
            ItemObject tempObject = PatternManager.instance.itemActivedList[i];
            if (tempObject is ItemObstacle)
            {
                ItemObstacle tempObstacle = (ItemObstacle)tempObject;
                //顺序比完，有则开启combo环节否则继续检测
                if (((int)tempObstacle.comboType & targetComboType) == 0)
                {
                    continue;
                }

                Vector3 itemPos = tempObstacle.selfTransform.position;
                if (!InSameLine(itemPos.x)
                    || (playerPos.z <= itemPos.z - afterJudgeValue)
                    || (playerPos.z >= itemPos.z - beforeJudgeValue))
                {
                    continue;
                }

                // Called once for every matching obstacle in this frame; the loop does not stop at
                // the first match.
                GameAttrDataMgr.Instance.ShowCombo();
            }
        }
    }

    /// <summary>
    /// x below -5 is never in a lane. Exactly -1 or 1 falls in no lane here, whereas ConvertToPlace
    /// maps those values to Middle.
    /// </summary>
    public bool InSameLine(float posX)
    {
        if (posX < -5)
            return false;

        if (this.curPlace == Place.Left && posX < -1)
        {
            return true;
        }
        if (this.curPlace == Place.Middle && posX > -1 && posX < 1)
        {
            return true;
        }
        if (this.curPlace == Place.Right && posX > 1)
        {
            return true;
        }
        return false;
    }

    //在玩家与物体碰撞的函数
    void OnTriggerEnter(Collider col)
    {
        // Each tagged trigger is handled by its own branch. Items perform their own pickup through
        // GetItem. Collider tags outside the three are ignored.
        if (isNoCollide || !GameManager.instance.IsGameMain())
        {
            return;
        }
        if (col.tag == "RunnerCollider")
        {
            fxPlayer.Play("GetCoin");
            GameAttrDataMgr.Instance.AddCollideScore(GetCameraScreenPos());
            col.GetComponentInParent<RunnerCollider>().Hit();
        }
        else if (col.tag == "JumpScore")
        {
            GameAttrDataMgr.Instance.AddJumpScore(GetCameraScreenPos());
        }
        else if (col.tag == "Item")
        {
            ItemObject item = col.GetComponent<ItemObject>();
            item.GetItem();
        }
    }

    //原地跳起，且下落速度增加
    void QuickGround()
    {
        // Each frame that Down is the input in mid-air removes another jumpValue of upward
        // velocity, pulling the player down faster.
        moveDir.y -= jumpValue;
    }

    void Roll()
    {
        KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.Roll, 1, GetRunningLane());
        // Chooses the ball-carrying roll while the ball is held.
        playerAnimation.Play(instance.isPlayBasketball ? PlayerAnimation.State.RollWithBall : PlayerAnimation.State.Roll);
    }

    public bool IsRoll()
    {
        if (playerAnimation.IsPlaying(PlayerAnimation.State.Roll) || playerAnimation.IsPlaying(PlayerAnimation.State.RollWithBall) )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// MoveForward zeroes moveDir just before calling this on the ground, so the take-off velocity
    /// is exactly jumpValue, or jumpValue times SUPER_JUMP_MULTI with super jump.
    /// </summary>
    void Jump()
    {
        KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.Jump, 1, GetRunningLane());
        SoundManager.instance.PlaySE("Jump");
        playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.JumpWithBall : PlayerAnimation.State.Jump);
        isJump = true;
        if (buffSuperJump)
        {
            moveDir.y += jumpValue * GameSetting.SUPER_JUMP_MULTI;
        }
        else
        {
            moveDir.y += jumpValue;
        }
        // The shadow stays hidden until MoveForward sees the player grounded or the jump animation
        // nearly finished.
        shadowObj.SetActive(false);
    }

    void JumpSecond()
    {
        SoundManager.instance.PlaySE("Jump");
        playerAnimation.Stop();
        playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.JumpWithBall : PlayerAnimation.State.Jump); 
        // The velocity is assigned rather than added, so the second jump gives the same lift
        // however fast the player is falling.
        moveDir.y = jumpValue;
        shadowObj.SetActive(false);
    }

    //移动道路
    public void CheckLane(float deltaTime)
    {
        // 左右摇摆逻辑
        float value = 0.3f; //时间系数，决定偏向移动的速度

        float lane = 1.0f * 2; //左右横跨的偏移量
        float max = lane * 2 / value; //左右偏移时间
        float current = max / value; //0~2A的偏移时间

        float distance = 50.0f; //检测摄绿射线距离

        if (curPlace == Place.Middle)
        {
            // The player is right of the centre line, so it must move left. Each frame the left
            // velocity shrinks by current*deltaTime, but Vector3.Min keeps x at or below -1, so it
            // never stops short. At 60 fps it falls from -13.3 to the floor of -1 in about 17
            // frames.
            if (selfTransform.position.x > 0.05f) //右边，常数为防抖的距离
            {
                direction -= Vector3.left * current * deltaTime;
                direction = Vector3.Min(direction, Vector3.left);
            }
            else if (selfTransform.position.x < -0.05f)
            {
                direction -= Vector3.right * current * deltaTime;
                direction = Vector3.Max(direction, Vector3.right);
            }
            else
            {
                direction = Vector3.zero;
                checkSideCollision = false;
                // Within 0.05 of the lane centre, the lateral velocity stops and the position is
                // eased onto x 0.
                selfTransform.position = Vector3.Lerp(selfTransform.position, new Vector3(0, selfTransform.position.y, selfTransform.position.z), max * deltaTime);
            }

            // A lane change sets curPlace at once and gives full lateral speed. The transition
            // animation plays only when grounded; in the air, only the fly animation changes.
            if (directInput == DirectionInput.Right)
            {
                if (characterController.isGrounded)
                {
                    playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.RightToMiddleWithBall : PlayerAnimation.State.RightToMiddle);
                }
                else if (buffFly)
                {
                    playerAnimation.Play(PlayerAnimation.State.FlyRight);
                }
                direction = Vector3.right * max;
                SetPlace(Place.Right);
                SoundManager.instance.PlaySE("Step");

            }
            else if (directInput == DirectionInput.Left)
            {
                if (characterController.isGrounded)
                {
                    playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.LeftToMiddleWithBall : PlayerAnimation.State.LeftToMiddle);
                }
                else if (buffFly)
                {
                    playerAnimation.Play(PlayerAnimation.State.FlyLeft);
                }
                direction = Vector3.left * max;
                SetPlace(Place.Left);
                SoundManager.instance.PlaySE("Step");

            }
        }
        else if (curPlace == Place.Left)
        {
            // The Left lane centre is x -2. Until the player reaches it, leftward motion is kept
            // at a speed of at least 1.
            if (selfTransform.position.x > -2.0f)
            {
                direction -= Vector3.left * current * deltaTime;
                direction = Vector3.Min(direction, Vector3.left);
            }
            else
            {
                direction = Vector3.zero;
                checkSideCollision = false;
                selfTransform.position = Vector3.Lerp(selfTransform.position, new Vector3(-2.0f, selfTransform.position.y, selfTransform.position.z), max * deltaTime);
            }

            if (directInput == DirectionInput.Right)
            {
                if (characterController.isGrounded)
                {
                    playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.RightToMiddleWithBall : PlayerAnimation.State.RightToMiddle);
                }
                else if (buffFly)
                {
                    playerAnimation.Play(PlayerAnimation.State.FlyRight);
                }
                direction = Vector3.right * max;
                SetPlace(Place.Middle);
                SoundManager.instance.PlaySE("Step");

            }
        }
        else if (curPlace == Place.Right)
        {
            // The Right lane centre is x 2, mirroring the Left branch.
            if (selfTransform.position.x < 2.0f)
            {
                direction -= Vector3.right * current * deltaTime;
                direction = Vector3.Max(direction, Vector3.right);
            }
            else
            {
                direction = Vector3.zero;
                checkSideCollision = false;
                selfTransform.position = Vector3.Lerp(selfTransform.position, new Vector3(2f, selfTransform.position.y, selfTransform.position.z), max * deltaTime);
            }

            if (directInput == DirectionInput.Left)
            {
                if (characterController.isGrounded)
                {
                    playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.LeftToMiddleWithBall : PlayerAnimation.State.LeftToMiddle);
                }
                else if (buffFly)
                {
                    playerAnimation.Play(PlayerAnimation.State.FlyLeft);
                }
                direction = Vector3.left * max;
                SetPlace(Place.Middle);
                SoundManager.instance.PlaySE("Step");
            }
        }
    }

    /// <summary>
    /// An Up input starts the one-second jump request. Any other direction cancels a pending
    /// request; no input leaves it alone.
    /// </summary>
    public void InputUpSet()
    {
        //处理抬起按键
        if (directInput == DirectionInput.Up)
            inputUpTime = Time.realtimeSinceStartup;
        else if (directInput != DirectionInput.Null)
            InputUpClear();
    }

    public void InputUpClear()
    {
        inputUpTime = 0;
    }

    public bool IsInputUp()
    {
        // A request stays pending for one real second, so a jump pressed shortly before landing
        // still fires on touchdown.
        if (inputUpTime > Time.realtimeSinceStartup - 1)
            return true;
        return false;
    }

    /// <summary>
    /// On foot, this handles the roll, jump, shot, dunk and gravity. In flight it holds height.
    /// Then it adds forward speed and applies a single Move.
    /// </summary>
    void MoveForward(float deltaTime)
    {	
        //在地上
        if (!buffFly)
        {
            InputUpSet();

            if (directInput == DirectionInput.Down)
            {
                Roll();
                SoundManager.instance.PlaySE("Roll");
            }

            // Landing clears the jump flag and all vertical velocity, and shows the shadow again.
            if (IsGround())
            {
                isJump = false;
                shadowObj.SetActive(true);
                moveDir = Vector3.zero;
                // In a shooting area with the ball, Up becomes a dunk or shot instead of a jump.
                // Outside one, no jump starts while a shot or dunk animation is still playing, and
                // the request stays pending.
                if (IsInputUp())
                {
                    if (isPlayBasketball && inShootArea)
                    {
                        InputUpClear();
                        if (inDunkArea)
                            Dunk();
                        else
                            ShootBall();
                    }
                    else if( !( playerAnimation.IsPlaying(PlayerAnimation.State.ShootBall) || playerAnimation.IsPlaying(PlayerAnimation.State.DunkBall)) )
                    {
                        InputUpClear();
                        Jump();
                        if (buffDoubleJump)
                        {
                            jumpSecond = true;
                        }
                    }

                }
            }
            else
            {
                if (directInput == DirectionInput.Down)
                {
                    QuickGround();
                }

                // Any Up in the air spends jumpSecond, whether or not a second jump or shot
                // actually fires.
                if (IsInputUp() && jumpSecond)
                {
                    if (buffDoubleJump)
                    {
                        if (isPlayBasketball && inShootArea)
                        {
                            InputUpClear();
                            if (inDunkArea)
                                Dunk();
                            else
                                ShootBall();
                        }
                        else if (!(playerAnimation.IsPlaying(PlayerAnimation.State.ShootBall) || playerAnimation.IsPlaying(PlayerAnimation.State.DunkBall)))
                        {
                            JumpSecond();
                            InputUpClear();
                        }
                    }
                    jumpSecond = false;
                }

                // Shows the shadow again once the jump animation is 98% done, just before landing.
                if (playerAnimation.IsPlaying(PlayerAnimation.State.Jump) && playerAnimation.animation[playerAnimation.GetName(PlayerAnimation.State.Jump)].normalizedTime > 0.98f)
                {
                    shadowObj.SetActive(true);
                }
            }

            // Gravity applies every frame, even on the ground, which keeps the controller pressed
            // down so isGrounded stays true.
            moveDir.y -= gravity * deltaTime;
            //选中飞行，常状态
        }
        else
        {
            // Flight climbs at flyUpSpeed until the body reaches flyHeight and then holds. This
            // replaces gravity and jumping entirely.
            isJump = false;
            if (selfTransform.position.y < flyHeight)
            {
                moveDir.y = flyUpSpeed;
            }
            else
            {
                moveDir.y = 0;
            }
        }
        // The forward component is rebuilt from speed every frame, so it must be cleared first or
        // it would accumulate.
        moveDir.z = 0;

        float curSpeed = speed;
        if (buffStartSprint || buffDeathSprint || buffFly)
        {
            //!冲刺道具增加速度
            curSpeed = GetSpeedSprint();
        }
        //速度在外层，此处增加速度
        moveDir += selfTransform.TransformDirection(Vector3.forward * curSpeed);
        //速度在角色自身坐标系要除以deltaTime，在世界坐标系不用
        Vector3 step = (moveDir + direction) * deltaTime;
        characterController.Move(step);

        // Only forward displacement earns distance score.
        AddScore(step.z);
    }

    //获取输入方向
    public void GetInputDirection()
    {
        //移动预判处理
        PlayerInput.Direction dPlayerInput = PlayerInput.instance.GetInputAndRelease ();
        // Takes at most one direction per call. Anything other than the four directions becomes
        // Null.
        switch( dPlayerInput )
        {
            case PlayerInput.Direction.Left:
            {
                directInput = DirectionInput.Left;
            } break;
            case PlayerInput.Direction.Right:
            {
                directInput = DirectionInput.Right;
            } break;
            case PlayerInput.Direction.Up:
            {
                directInput = DirectionInput.Up;
            } break;
            case PlayerInput.Direction.Down:
            {
                directInput = DirectionInput.Down;
            } break;
            default:
            {
                directInput = DirectionInput.Null;
            } break;
        }
    }

    //使用双击
    public void CheckDoubleClick()
    {
        // A direction input cancels any half-made double click. Two mouse presses within
        // DOUBLE_CLICK_TIME_INTERVAL, with no direction input in between, trigger the shield item.
        if (directInput != DirectionInput.Null)
        {
            doubleClickTime = 0;
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (Time.time - doubleClickTime < GameSetting.DOUBLE_CLICK_TIME_INTERVAL)
            {
                UseItemProtect();
            }
            else
            {
                doubleClickTime = Time.time;
            }
        }
    }

    public void UseItemProtect()
    {
        // 如果是服饰效果转为成半完成状态
        if (IsInvincible())
        {
            return;
        }

        // The item is only consumed when some are owned and the running menu exists and allows
        // another shield.
        int itemUseStateCount = GameCore.Instance.GetSingleUseItemNum(GameDefine.SingleUseItemType.UseItem_ProtectItem);
        if (itemUseStateCount > 0)
        {
            // 判断当前能否使用护盾
            KRunningMenu tempMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
            // 判断是否还有正在使用中的卡，且当前卡是否可以叠加
            if (tempMenu == null || !tempMenu.CheckAllowUseProtectItem())
                return;

            bool ret = GameCore.Instance.ConsumeSingleUseItem(GameDefine.SingleUseItemType.UseItem_ProtectItem);
            if (!ret)
            {
                Debug.LogError("error use protected item");
            }
            AddBuff(DuraBuff.Type.Protect);
        }
    }

    public void CheckActivedStrengthBuffCount()
    {
        int count = 0;
        // Counts strength buffs that are still running and reports the mission event once two or
        // more are active.
        foreach (var buff in buffDict.Values)
        {
            if ((buff is DuraBuffStrength) && !buff.IsComplete())
            {
                count++;
            }
        }

        if (count >= 2)
        {
            KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.HaveThreeEnchantItemInSameTime,1,null);
        }
    }

    public void AddBuff(DuraBuff.Type type)
    {
        DuraBuff duraBuff = null;

        // Start sprint is created and started only once. Later pickups extend its duration through
        // AddDuration instead of restarting it.
        if (type == DuraBuff.Type.StartSprint)
        {
            if (!buffDict.ContainsKey(type))
            {
                duraBuff = DuraBuff.Create(type);
                buffDict[type] = duraBuff;
                duraBuff.Start();
            }
            else
            {
                duraBuff = buffDict[type];
                ((DuraBuffStartSprint)duraBuff).AddDuration();
            }

            
        }
        else
        {
            if (!buffDict.ContainsKey(type))
            {
                duraBuff = DuraBuff.Create(type);
                buffDict[type] = duraBuff;
            }
            else
            {
                duraBuff = buffDict[type];
                // A Protect or Fly buff that is still running is not restarted; an error is logged
                // instead. Other types restart from Start each time they are added.
                if (type == DuraBuff.Type.Protect || type == DuraBuff.Type.Fly)
                {
                    if (!duraBuff.IsComplete())
                    {
                        Debug.LogError(type + " is not complete");
                        return;
                    }
                }
            }
            duraBuff.Start();
        }
    }

    public bool CanAddBuff()
    {
        // Buffs may be granted only while alive and not in death sprint.
        if (GameCore.Instance.GetLifePoint() > 0 && !buffDeathSprint)
        {
            return true;
        }
        return false;
    }

    public bool IsBuffActive(DuraBuff.Type type) //某状态是活跃的
    {
        // True when a buff of this type exists and has not completed.
        if (buffDict.ContainsKey(type))
        {
            if (!buffDict[type].IsComplete())
            {
                return true;
            }
        }
        return false;
    }
    // 叠加带有护身技能的裙子获得的效果
    public void AddSkinSkillPlus()
    {
        // Only character 5 with skin 2 gets an effect: the SkillCatProtect buff.
        int nowUseId = KPlayerCharMgr.Instance.GetNowSelectCharIDReal();
        int selectSkinId = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_Skin_ID);

        if( nowUseId == 2 && selectSkinId == 2 ) //这里是xp作为懒羊羊的皮肤能加HP技能(这个皮肤不会显示)
        {

        }
        if( nowUseId == 5 && selectSkinId == 2 ) //lp作为懒羊羊的皮肤加护盾技能
        {
            AddBuff(DuraBuff.Type.SkillCatProtect);
        }
    }

    // 想要update里面修改数了
    void UpdateBuff(float deltaTime)
    {
        // Buffs are copied to a list first, because a buff's UpdateFrame may add to buffDict.
        // Changing a Dictionary while enumerating it would throw an InvalidOperationException.
        if (buffDict.Count <= 0)
        { return; }

        //复制一份
        var tempBuffList = new List<DuraBuff>();
        foreach (var buff in buffDict.Values)
        {
            tempBuffList.Add(buff);
        }

        for (int i = 0; i < tempBuffList.Count; i++)
        {
            tempBuffList[i].UpdateFrame(deltaTime);
        }

        tempBuffList.Clear();
        tempBuffList = null;
    }

    //不受道具影响的状态的
    //starter 无敌 
    public bool IsInvincible()
    {
        // Start sprint, death sprint and fly each make the player count as invincible while their
        // buff is running.
        if (buffDict.ContainsKey(DuraBuff.Type.StartSprint))
        {
            if (!buffDict[DuraBuff.Type.StartSprint].IsComplete())
            {
                return true;
            }
        }

        if (buffDict.ContainsKey(DuraBuff.Type.DeadSprint))
        {
            if (!buffDict[DuraBuff.Type.DeadSprint].IsComplete())
            {
                return true;
            }
        }

        if (buffDict.ContainsKey(DuraBuff.Type.Fly))
        {
            if (!buffDict[DuraBuff.Type.Fly].IsComplete())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only attaches or removes the shoe models; buffDoubleJump is left unchanged.
    /// </summary>
    public void SetDoubleJump(bool active)
    {
        if (active)
        {
            Vector3 pos = Vector3.zero;
            Vector3 scale = Vector3.one;
                
            // Models for which IsWhiteMan is true get a small offset and 1.2× scale so the shoes
            // sit on the feet.
            if (GameManager.instance.IsWhiteMan())
            {
           //   鞋子附上时会有偏移
                pos = new Vector3(-0.035f, -0.02f, 0);
                scale *= 1.2f;
            }
            shoesLeft.SetActive(true);
            shoesLeft.transform.parent = playerAnimation.footLeft.transform;
            shoesLeft.transform.localPosition = pos;
            shoesLeft.transform.localScale = scale;
            shoesLeft.transform.localEulerAngles = Vector3.zero;

            shoesRight.SetActive(true);
            shoesRight.transform.parent = playerAnimation.footRight.transform;
            shoesRight.transform.localPosition = pos;
            shoesRight.transform.localScale = scale;
            shoesRight.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            ResetShoes();
        }
    }

    /// <summary>
    /// Same shoe attachment as SetDoubleJump. It also sets the flag that Jump reads to multiply
    /// take-off velocity.
    /// </summary>
    public void SetSuperJump(bool active)
    {
        this.buffSuperJump = active;
        if (active)
        {
            Vector3 pos = Vector3.zero;
            Vector3 scale = Vector3.one;

            if (GameManager.instance.IsWhiteMan())
            {
                //   鞋子附上时会有偏移
                pos = new Vector3(-0.035f, -0.02f, 0);
                scale *= 1.2f;
            }
            shoesLeft.SetActive(true);
            shoesLeft.transform.parent = playerAnimation.footLeft.transform;
            shoesLeft.transform.localPosition = pos;
            shoesLeft.transform.localScale = scale;
            shoesLeft.transform.localEulerAngles = Vector3.zero;

            shoesRight.SetActive(true);
            shoesRight.transform.parent = playerAnimation.footRight.transform;
            shoesRight.transform.localPosition = pos;
            shoesRight.transform.localScale = scale;
            shoesRight.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            ResetShoes();
        }
    }

    /// <summary>
    /// Moves the shoes back under the player root, out of the model hierarchy, so destroying the
    /// model in ReLoadPlayer does not destroy them.
    /// </summary>
    public void ResetShoes()
    {
        shoesLeft.SetActive(false);
        shoesRight.SetActive(false);
        shoesLeft.transform.parent = selfTransform;
        shoesRight.transform.parent = selfTransform;
    }

    /// <summary>
    /// The flag, the Magnet child object and its FX are switched together.
    /// </summary>
    public void SetMagnet(bool active)
    {
        magnetObj.SetActive(active);
        buffMagnet = active;

        if (active)
        {
            fxPlayer.Play("Magnet");
        }
        else
        {
            fxPlayer.Stop("Magnet");
        }
    }

    /// <summary>
    /// Starting flight resets the fly coin count, hides the shadow and attaches the cloak to the
    /// body bone. Stopping it plays the run animation and removes the cloak.
    /// </summary>
    public void SetFly(bool isFly)
    {
        if (isFly)
        {
            ResetGetCoinCountWhenFly();
            Vector3 pos = Vector3.zero;
            Vector3 euler = Vector3.zero;
            Vector3 scale = Vector3.one;

            playerAnimation.Play(PlayerAnimation.State.Fly);
            shadowObj.SetActive(false);

            // Cloak offsets differ by model: one set for IsWhiteMan, one for models where IsBoy is
            // false, and none for the rest.
            if (GameManager.instance.IsWhiteMan())
            {
                pos = new Vector3(-0.0079f, -0.015f, 0.018f);
                euler = new Vector3(12.8f, -4.83f, 1.18f);
            }
            else if (!GameManager.instance.IsBoy())
            {
                pos = new Vector3(-0.002f, -0.0001f, -0.0604f);
                euler =new Vector3(-15.02f, -4.95f, 1.19f);
            }
            
            flyCloak.SetActive(true);
            flyCloak.transform.parent = playerAnimation.boneBody.transform;
            flyCloak.transform.localPosition = pos;
			flyCloak.transform.localEulerAngles = euler;
            flyCloak.transform.localScale = scale;
            SoundManager.instance.PlaySE("Fly");

        }
        else
        {
            playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.RunWithBall : PlayerAnimation.State.Run);
            ResetFlyCloak();
            SoundManager.instance.Stop("Fly");
        }
        // The flag changes last, so the animation and cloak settings above run regardless of the
        // previous flag value.
        buffFly = isFly;
    }

    public void ResetFlyCloak()
    {
        flyCloak.SetActive(false);
    }

    /// <summary>
    /// Only the flag and the Protect FX are set here; ProtectUsed is the path used when a hit
    /// consumes the shield.
    /// </summary>
    public void SetProtect(bool protect)
    {
        if (protect)
        {
            fxPlayer.Play("Protect");
        }
        else
        {
            fxPlayer.Stop("Protect");
        }
        buffProtect = protect;
    }

    // 由Protect自己结束
    public void ProtectUsed()
    {
        // Marks the shield buff used and clears nearby obstacles through PlayerReliveClear, so the
        // player is not hit again right after.
        if (buffDict.ContainsKey(DuraBuff.Type.Protect))
        {
            ((DuraBuffProtect)buffDict[DuraBuff.Type.Protect]).Used();
        }
        PatternManager.instance.PlayerReliveClear();
        buffProtect = false;
    }

    /// <summary>
    /// Turning sprint off clears nearby obstacles. If the player is flying, the fly animation and
    /// the camera's Sprint FX are left as they are.
    /// </summary>
    public void SetStartSprint(bool active)
    {
        if (active)
        {
            playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.RunFastWithBall : PlayerAnimation.State.RunFast);
            buffStartSprint = true;
            CameraFollow.instance.PlayFX("Sprint");
            SoundManager.instance.PlaySE("Sprint");

        }
        else
        {
            if (!buffFly)
            {
                playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.RunWithBall : PlayerAnimation.State.Run);
                CameraFollow.instance.StopFX("Sprint");
            }

            buffStartSprint = false;
            PatternManager.instance.PlayerReliveClear();
        }
    }

    /// <summary>
    /// Clears only the flag and camera FX, with no animation change or obstacle clearing; Reset
    /// uses it before a run starts.
    /// </summary>
    public void ResetStartSprint()
    {
        buffStartSprint = false;
        CameraFollow.instance.StopFX("Sprint");
    }
    
    /// <summary>
    /// Death sprint always ends in death: switching it off calls PlayerDead.
    /// </summary>
    public void SetDeadSprint(bool active)
    {
        if (active)
        {
            playerAnimation.Play(isPlayBasketball ? PlayerAnimation.State.RunFastWithBall : PlayerAnimation.State.RunFast);
            buffDeathSprint = true;
            CameraFollow.instance.PlayFX("Sprint");
            SoundManager.instance.PlaySE("Sprint");
            
        }
        else
        {
            CameraFollow.instance.StopFX("Sprint");
            buffDeathSprint = false;
            
            PlayerDead(PlayerAnimation.State.Dead);
        }
    }

    /// <summary>
    /// The relive-clear object and collision immunity switch together; only turning it on plays the
    /// camera Clear FX.
    /// </summary>
    public void SetReliveClear(bool active)
    {
        if (active)
        {
            CameraFollow.instance.PlayFX("Clear");
        }

        reliveClearObj.SetActive(active);
        isNoCollide = active;
    }
    #endregion

    //计算当前速度的跳跃距离
    public float[] GetCurJumpHeightArr()
    {
        // Samples jump height at each timeGap, the time the player needs at the current speed to
        // cover COIN_POS_Z_JUMP. Height follows h(t) = (2v - g t) t / 2; with v 8 and g 20 the
        // jump takes 0.8 s and t 0.4 gives (16 - 8) × 0.4 / 2 = 1.6. Entry 0 is time 0, and num =
        // floor(totalTime / timeGap) + 1.
        float jumpV = jumpValue;
        float totalTime = 2 * jumpV / gravity;
        float timeGap = GameSetting.COIN_POS_Z_JUMP / speed;
        int num = (int)(totalTime / timeGap) + 1;
        float[] beginHeightArr = new float[num];
        //计算各个时刻初速度的高度
        for (int i = 0; i < num; i++)
        {
            float time = i * timeGap;
            beginHeightArr[i] = (2 * jumpV - gravity * time) * time / 2;
        }
        return beginHeightArr;
    }

    /// <summary>
    /// Maps curPlace onto the lane values used by mission events.
    /// </summary>
    public MissionDefine.RunningLane GetRunningLane()
    {
        if (curPlace == PlayerController.Place.Left)
        {
            return MissionDefine.RunningLane.Left;
        }
        else if (curPlace == PlayerController.Place.Middle)
        {
            return MissionDefine.RunningLane.Medium;
        }
        else
        {
            return MissionDefine.RunningLane.Right;
        }
    }

    public MissionDefine.GetCoinPlace GetCoinPlace()
    {
        if (curPlace == PlayerController.Place.Left)
        {
            return MissionDefine.GetCoinPlace.Left;
        }
        else if (curPlace == PlayerController.Place.Middle)
        {
            return MissionDefine.GetCoinPlace.Medium;
        }
        else
        {
            return MissionDefine.GetCoinPlace.Right;
        }
    }

    /// <summary>
    /// Uses the same ±1 boundaries as InSameLine, but exactly -1 or 1 counts as Middle here.
    /// </summary>
    public static PlayerController.Place ConvertToPlace(float posX)
    {
        if (posX < -1)
        {
            return Place.Left;
        }
        else if (posX > 1)
        {
            return Place.Right;
        }
        else
        {
            return Place.Middle;
        }
    }

    //获取摄像机屏幕坐标
    public Vector3 GetCameraScreenPos()
    {
        // Projects a point one unit above the player's feet, used to place score pop-ups.
        return CameraFollow.instance.camera.WorldToScreenPoint(this.selfTransform.position + new Vector3(0,1.0f,0));
    }

    public int GetCoinCountWhenFly()
    {
        return this.getCoinCountWhenFly;
    }

    public void  ResetGetCoinCountWhenFly()
    {
        this.getCoinCountWhenFly = 0;

    }


    public void SetDoubleCoin(bool isActive)
    {
        this.buffDoubleCoin = isActive;

    }

    /// <summary>
    /// Entering combo stage ends a running fly buff early.
    /// </summary>
    public void SetComboStage(bool active)
    {
        this.comboStage = active;

        //combo阶段，关闭开局飞行状态
        if (active && this.buffDict.ContainsKey(DuraBuff.Type.Fly) && !this.buffDict[DuraBuff.Type.Fly].IsComplete())
        {
            this.buffDict[DuraBuff.Type.Fly].Complete();
        }
        return;
    }


    /// <summary>
    /// 检查是否是白人
    /// </summary>
    /// <returns></returns>
    public bool CheckIsWhiteRole()
    {
        // Checks for player ids 2, 12 and 22.
        if (this.playerId == 2||this.playerId == 12 || this.playerId == 22)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Sets the global Time.timeScale; UpdateAction then brings it back toward 1.
    /// </summary>
    public void ChangeGameSpeed(float speed)
    {
        Time.timeScale = speed;
    }
	
#region 投篮相关

    public GameObject basketball;
	
	/// <summary>
	/// The target point, flight time and arc height for the ball; ShootBall passes them to
	/// Basketball.Shoot, and Dunk moves the player toward the target.
	/// </summary>
	public Vector3 shootTargetPos;
	public float ballFlyTime;
	public float ballFlyHeight;
	public bool isShoot;
	/// <summary>
	/// In a shooting area, Up shoots, or dunks when the player is also in the dunk area.
	/// </summary>
	public bool inDunkArea;					//是否在铁片内
	/// <summary>
	/// True while the ball is carried. StartRun sets it and a shot or dunk clears it. It selects
	/// the WithBall animations and shows the ball model.
	/// </summary>
	public bool isPlayBasketball;		//是否可以投掷篮球
	
	public bool inShootArea;			//当前精旺处于道具内
	
	public int Shootmultiple;
    public ShootStyle shootStyle = ShootStyle.None;

	//带球状态
	
    public void ShootBall()
    {
        SoundManager.instance.PlaySE("Jump");
        playerAnimation.Play(PlayerAnimation.State.ShootBall);
        isJump = true;
        isPlayBasketball = false;
        GameAttrDataMgr.Instance.AddShootScore(GetCameraScreenPos(), this.shootStyle);
        StartCoroutine(WaitForShootJump());
    }
	
	IEnumerator WaitForShootJump()
	{
        // Waits 0.5 s of scaled time, then spawns the ball one unit in front of the right hand and
        // launches it. After 0.1 s more it drops the game to 0.4 speed, which UpdateAction then
        // ramps back to 1.
        yield return new WaitForSeconds(0.5f);
		//生成篮球
		GameObject tempBall = Instantiate(Resources.Load("Item/Basketball")) as GameObject;
		tempBall.transform.position = playerAnimation.handRight.transform.position + new Vector3(0, 0, 1);
		tempBall.GetComponent<Basketball>().Shoot(shootTargetPos, ballFlyTime, ballFlyHeight);
		isShoot = true;
		yield return new WaitForSeconds (0.1f);
		ChangeGameSpeed (0.4f);
	}
	
	/// <summary>
	/// Tweens the whole player to 2.3 below and 0.2 past shootTargetPos over 0.6 s, with
	/// OnDunkComplete as the completion callback. The two MoveBy tweens lift and lower the model by
	/// dunkFixDis over each half of that time.
	/// </summary>
	public void Dunk()
	{
		isJump = true;
		isShoot = true;

        float dunkFixDis = 0;
        
        float dunkTime = 0.6f;
         SoundManager.instance.PlaySE("Jump");

        Debug.Log("Speed = " + speed / speedMoveMax );
        playerAnimation.Play(PlayerAnimation.State.DunkBall);

        Vector3 targetPos = shootTargetPos;
         targetPos.y -= 2.3f;
        targetPos.z += 0.2f;
         iTween.MoveBy(playerObj, iTween.Hash("y", dunkFixDis, "time",dunkTime / 2, "easeType", iTween.EaseType.easeOutQuad));
         iTween.MoveBy(playerObj, iTween.Hash("y", -dunkFixDis, "time", dunkTime / 2, "delay", dunkTime / 2, "easeType", iTween.EaseType.easeInCubic));
         iTween.MoveTo(this.gameObject, iTween.Hash("position",targetPos,"time",dunkTime,"easeType",iTween.EaseType.linear,
             "onComplete","OnDunkComplete"));

        StartCoroutine(WaitforHideDunkBall());
        GameAttrDataMgr.Instance.AddShootScore(GetCameraScreenPos(), this.shootStyle);
	}

    IEnumerator WaitforHideDunkBall()
    {
        // Slows the game 0.2 s into the dunk and shakes the camera 0.6 s later, both counted in
        // scaled time.
        yield return new WaitForSeconds(0.2f);
        ChangeGameSpeed(0.4f);
        yield return new WaitForSeconds(0.6f);
        CameraFollow.instance.ActiveShake();

    }
	
	/// <summary>
	/// Called by the dunk tween at the target. It drops the ball, plays the sound and spawns a ball
	/// and dunk FX at the hoop, each destroyed after 2 s.
	/// </summary>
	public void OnDunkComplete()
	{
        isPlayBasketball = false;
        SoundManager.instance.PlaySE("dunk");
		GameObject tempBall = Instantiate(Resources.Load("Item/Basketball")) as GameObject;
		tempBall.transform.position = shootTargetPos;

        GameObject dunkFx = Instantiate(Resources.Load("FX/FX_Dunk")) as GameObject;
        dunkFx.transform.position = shootTargetPos;
        Destroy(dunkFx, 2);

        Destroy(tempBall, 2);
	}
	
	#endregion
}
