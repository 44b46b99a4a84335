/*
 * Drives a runner that acts on its own. It loads a character prefab with a shadow and places it in
 * one of three lanes. Each frame, through UpdateFrame, it moves forward with a CharacterController
 * and jumps or rolls when an obstacle lies ahead in its lane. After SetHit it plays a knocked-away
 * flight instead. A SetPosition overload must run before StartRun so the lane, speed and
 * acceleration are set, and the shared velocity vector feeds both running and the hit flight.
 */
using UnityEngine;

public class RunnerController
{
    /// <summary>
    /// Lane the runner occupies; NONE matches no lane in InSameLine, so a runner placed there never
    /// reacts to obstacles.
    /// </summary>
    public enum Place
    {
        NONE,
        LEFT,
        MIDDLE,
        RIGHT,
    }

    public bool isActive;
    public GameObject playerObj;
    public GameObject shadowObj;
    public Transform transform;
    public Transform animTransform;
    public PlayerAnimation playerAnimation;

    private int playerId = -1;
    private CharacterController charController;
    /// <summary>
    /// Downward acceleration in units per second squared, used both while running and during the
    /// hit flight.
    /// </summary>
    private float gravity = 20;
    private Vector3 velocity;
    private float speed;
    private float speedAdd;
    private bool checkObstacle;
    private bool showShadow = true;
    /// <summary>
    /// Set only by the SetPosition overloads; InSameLine compares obstacle x against it.
    /// </summary>
    private Place curPlace;
    private bool isHit;
    /// <summary>
    /// Seconds since SetHit; the flight ends once this reaches 5.
    /// </summary>
    private float destroyTime;

    public RunnerController()
    {
        // Two draws combine into a prefab number: e.g. draws 3 and 2 give 3 + 2 * 10 = 23, loading
        // Character/Player_23.
        int id = SKUtils.random.Next(GameSetting.PLAYER_CHAR_COUNT) + SKUtils.random.Next(3) * 10;
        LoadPlayer(id);
    }

    public RunnerController(int id)
    {
        LoadPlayer(id);
    }

    public void SetPosition(Vector3 pos, Transform parent = null, float speed = 10)
    {
        transform.parent = parent;
        transform.position = pos;
        // Lane is derived from x: e.g. x = -2 gives LEFT, x = 0.5 gives MIDDLE and x = 1.5 gives
        // RIGHT.
        curPlace = Place.MIDDLE;
        if (pos.x < -1)
        {
            curPlace = Place.LEFT;
        }
        if (pos.x > 1)
        {
            curPlace = Place.RIGHT;
        }
        this.speed = speed;
        this.speedAdd = 0;
        // PlayIdle also makes the runner visible, so placing it doubles as showing it.
        PlayIdle();
    }

    public void SetPosition(Place place, float posZ, Transform parent = null, float speed = 8, float speedAdd = 0)
    {
        curPlace = place;
        // NONE and MIDDLE both leave x at 0; lanes sit at x = -2, 0 and 2, inside the bands
        // InSameLine tests.
        Vector3 pos = new Vector3(0, 0, posZ);
        pos.z = posZ;
        if (place == Place.LEFT)
        {
            pos.x = -2;
        }
        else if (place == Place.RIGHT)
        {
            pos.x = 2;
        }
        transform.parent = parent;
        transform.position = pos;
        this.speed = speed;
        this.speedAdd = speedAdd;
        PlayIdle();
    }

    /// <summary>
    /// 初始化跑步速度
    /// </summary>
    public void InitRunSpeed()
    {
        // Also zeroes vertical speed, discarding any leftover fall speed.
        velocity = new Vector3(0, 0, speed);
    }

    /// <summary>
    /// 设置是否检查障碍物
    /// </summary>
    /// <param name="check"></param>
    public void SetCheckObstacle(bool check)
    {
        checkObstacle = check;
    }

    /// <summary>
    /// 设置角度
    /// </summary>
    /// <param name="angle"></param>
    public void SetAngle(Vector3 angle)
    {
        transform.eulerAngles = angle;
        // The animation child is turned to -180 degrees in world space regardless of the angle
        // passed in.
        animTransform.eulerAngles = new Vector3(0, -180, 0);
    }

    /// <summary>
    /// 设置是否允许控制
    /// </summary>
    /// <param name="active"></param>
    public void SetActive(bool active)
    {
        isActive = active;
        playerObj.SetActive(active);
        ShowShadow(active);
    }

    /// <summary>
    /// 是否允许控制
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        return isActive;
    }

    /// <summary>
    /// 显示阴影
    /// </summary>
    /// <param name="show"></param>
    public void ShowShadow(bool show)
    {
        // The cached flag skips SetActive when the state is unchanged.
        if (showShadow != show)
        {
            shadowObj.SetActive(show);
            showShadow = show;
        }
    }

    /// <summary>
    /// 加载Player
    /// </summary>
    /// <param name="id"></param>
    public void LoadPlayer(int id)
    {
        // A character object is created the first time, replaced only when the id changes, and
        // reused as is for the same id; each new instance gets its own CharacterController and
        // trigger collider.
        if (playerObj == null)
        {
            playerObj = (GameObject)GameObject.Instantiate(Resources.Load("Character/Player_" + id));
            AddCharacterController();
        }
        else if (playerId != id)
        {
            GameObject.Destroy(playerObj);
            playerObj = (GameObject)GameObject.Instantiate(Resources.Load("Character/Player_" + id));
            AddCharacterController();
        }

        // The component lookups below run on every call, so they always point at the current body.
        playerId = id;
        playerAnimation = playerObj.GetComponent<PlayerAnimation>();
        playerAnimation.Initialize();
        transform = playerObj.transform;
        animTransform = playerAnimation.animation.transform;

        // The shadow is made once and moved onto the current body; GameObject.Destroy takes effect
        // at the end of the frame, so reparenting here keeps the shadow from going down with a
        // replaced body.
        if (shadowObj == null)
        {
            shadowObj = (GameObject)GameObject.Instantiate(Resources.Load("Character/Shadow"));
        }

        shadowObj.transform.parent = transform;
        // This sets the world position, not the local one, to the origin.
        shadowObj.transform.position = Vector3.zero;
    }

    public void AddCharacterController()
    {
        if (playerObj != null)
        {
            // Capsule 1 unit tall with radius 0.24, centered 0.5 up so its bottom sits at the
            // object's origin; stepOffset 0 keeps it from stepping onto ledges.
            charController = playerObj.AddComponent<CharacterController>();
            charController.slopeLimit = 70;
            charController.stepOffset = 0;
            charController.center = new Vector3(0, 0.5f, 0);
            charController.radius = 0.24f;
            charController.height = 1f;

            // A separate trigger box, wider than the capsule at 0.75, sits on a child tagged
            // RunnerCollider in the Item layer; its RunnerCollider component gets this controller
            // so trigger hits can call back here.
            GameObject colliderObj = new GameObject("Collider");
            colliderObj.tag = "RunnerCollider";
            colliderObj.layer = LayerMask.NameToLayer("Item");
            colliderObj.transform.parent = playerObj.transform;
            colliderObj.transform.localPosition = Vector3.zero;
            BoxCollider boxCollider = colliderObj.AddComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            boxCollider.center = new Vector3(0, 0.5f, 0);
            boxCollider.size = new Vector3(0.75f, 1f, 0.75f);
            colliderObj.AddComponent<RunnerCollider>().Init(this);
        }
    }

    public void PlayIdle()
    {
        SetActive(true);
        playerAnimation.Play(PlayerAnimation.State.Idle);
    }

    public void PlaySelectIdle()
    {
        SetActive(true);
        // Adds 0 or 1 to the Wait1 enum value, picking Wait1 or the state after it.
        playerAnimation.Play(PlayerAnimation.State.Wait1 + SKUtils.random.Next(2));
    }

    public void StartRun()
    {
        // Order: velocity reset, turn animation, then face forward at angle zero.
        InitRunSpeed();
        playerAnimation.Play(PlayerAnimation.State.Turn);
        SetAngle(Vector3.zero);
    }

    public void PlayRun()
    {
        playerAnimation.Play(PlayerAnimation.State.Run);
    }

    public void Play(PlayerAnimation.State state)
    {
        playerAnimation.Play(state);
    }

    /// <summary>
    /// 向前移动
    /// </summary>
    /// <param name="deltaTime"></param>
    public void MoveForward(float deltaTime)
    {
        // Movement happens only while the runner is between 5 behind and 60 ahead of the player,
        // both ends exclusive. Beyond 60 ahead it waits frozen until the player closes in, and
        // more than 5 behind it stops and hides.
        float playerZ = PlayerController.instance.GetPosZ();
        float posZ = transform.position.z;
        if (posZ > playerZ - 5 && posZ < playerZ + 60)
        {
            // Forward speed grows linearly: speed 8 with speedAdd 0.5 reaches 9 after 2 seconds;
            // gravity lowers vertical speed each frame and CharacterController.Move resolves
            // ground contact.
            velocity.z += speedAdd * deltaTime;
            velocity.y -= gravity * deltaTime;
            charController.Move(velocity * deltaTime);
        }
        else if (posZ < playerZ - 5)
        {
            Stop();
        }
    }

    /// <summary>
    /// 动作检查
    /// </summary>
    public void ActionUpdate()
    {
        // Scans every active item each frame; obstacles of positive height that are in the
        // runner's lane and ahead of it trigger a roll or a jump, depending on type and distance.
        if (checkObstacle)
        {
            // 第一版跳跃障碍物处理
            int count = PatternManager.instance.itemActivedList.Count;
            float playerZ = transform.position.z;
            float posY = transform.position.y;
            for (int index = 0; index < count; ++index)
            {
                ItemObject item = PatternManager.instance.itemActivedList[index];
                if (item is ItemObstacle)
                {
                    ItemObstacle obstacle = (ItemObstacle)item;
                    float itemZ = obstacle.selfTransform.position.z;
                    float itemX = obstacle.selfTransform.position.x;
                    float itemHeight = obstacle.height;
                    float itemLength = obstacle.length;
                    // Reaction distance comes from the name, first match wins: LONG_TRAIN 30,
                    // MID_TRAIN 20, SHORT_TRAIN 17, BIG 8, otherwise 5.
                    int distance = 5;
                    if (obstacle.gameObject.name.Contains("LONG_TRAIN"))
                    {
                        distance = 30;
                    }
                    else if (obstacle.gameObject.name.Contains("MID_TRAIN"))
                    {
                        distance = 20;
                    }
                    else if (obstacle.gameObject.name.Contains("SHORT_TRAIN"))
                    {
                        distance = 17;
                    }
                    else if (obstacle.gameObject.name.Contains("BIG"))
                    {
                        distance = 8;
                    }
                    // Three height bands use the same rules: near ground level, below -0.1 where
                    // action needs y below -9.9, and 9.9 up to 10.1. The runner must be inside its
                    // band, so it does not react while airborne.
                    if (itemHeight > 0)
                    {
                        if (posY > -0.1 && posY < 9.9)
                        {
                            if (InSameLine(itemX) && posY < 0.1f && playerZ < itemZ)
                            {
                                if (item is ItemObstacleRoll)
                                {
                                    // Rolling obstacles are handled only within 2 units ahead.
                                    if (playerZ + 2 > itemZ)
                                    {
                                        Roll();
                                    }
                                }
                                else if (item is ItemBasket)
                                {
                                    // 篮球框没有自身的障碍物
                                }
                                else
                                {
                                    // E.g. with the runner at z 100 and a MID_TRAIN at z 115, 100
                                    // + 20 > 115, so it jumps: speed 11 for height 2 or more, 8
                                    // otherwise. The loop does not stop, so a later match in the
                                    // same frame overwrites the jump speed.
                                    if (playerZ + distance > itemZ)
                                    {
                                        if (itemHeight >= 2)
                                        {
                                            Jump(11);
                                        }
                                        else
                                        {
                                            Jump(8);
                                        }
                                    }
                                }
                            }
                        }
                        else if (posY < -0.1)
                        {
                            if (InSameLine(itemX) && posY < -9.9f && playerZ < itemZ)
                            {
                                if (item is ItemObstacleRoll)
                                {
                                    if (playerZ + 2 > itemZ)
                                    {
                                        Roll();
                                    }
                                }
                                else if (item is ItemBasket)
                                {
                                    // 篮球框没有自身的障碍物
                                }
                                else
                                {
                                    if (playerZ + distance > itemZ)
                                    {
                                        if (itemHeight >= 2)
                                        {
                                            Jump(11);
                                        }
                                        else
                                        {
                                            Jump(8);
                                        }
                                    }
                                }
                            }
                        }
                        else if (posY >= 9.9) {
                            if (InSameLine(itemX) && posY < 10.1f && playerZ < itemZ)
                            {
                                if (item is ItemObstacleRoll)
                                {
                                    if (playerZ + 2 > itemZ)
                                    {
                                        Roll();
                                    }
                                }
                                else if (item is ItemBasket)
                                {
                                    // 篮球框没有自身的障碍物
                                }
                                else
                                {
                                    if (playerZ + distance > itemZ)
                                    {
                                        if (itemHeight >= 2)
                                        {
                                            Jump(11);
                                        }
                                        else
                                        {
                                            Jump(8);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void Jump(float vY = 11)
    {
        velocity.y = vY;
        playerAnimation.Play(PlayerAnimation.State.Jump);
        ShowShadow(false);
    }

    public void Roll()
    {
        playerAnimation.Play(PlayerAnimation.State.Roll);
    }

    /// <summary>
    /// Obstacles left of x = -5 never match. The bands are open, so x exactly -1 or 1 matches no
    /// lane, while e.g. x = -1.5 matches only LEFT.
    /// </summary>
    public bool InSameLine(float posX)
    {
        if (posX < -5) return false;
        if (curPlace == Place.LEFT && posX < -1) return true;
        if (curPlace == Place.MIDDLE && posX > -1 && posX < 1) return true;
        if (curPlace == Place.RIGHT && posX > 1) return true;
        return false;
    }

    public void UpdateFrame(float deltaTime)
    {
        // Nothing advances while inactive or outside the GameMain and GameOver states.
        if (isActive)
        {
            playerAnimation.UpdateFrame(deltaTime);
            if (GameManager.instance.state == GameManager.State.GameMain || GameManager.instance.state == GameManager.State.GameOver)
            {
                // During a hit the runner flies for 5 seconds under gravity via
                // Transform.Translate, which moves in local space and bypasses CharacterController
                // collisions, while the model spins at 1000 degrees per second.
                if (isHit)
                {
                    destroyTime += deltaTime;
                    if (destroyTime < 5)
                    {
                        velocity += Vector3.down * gravity * deltaTime;
                        transform.Translate(velocity * deltaTime);
                        animTransform.Rotate(Vector3.back * 1000 * deltaTime);
                    }
                    else
                    {
                        isHit = false;
                        // Parked at z = -100; on later frames MoveForward finds it more than 5
                        // behind any player past z = -95 and calls Stop.
                        transform.position = new Vector3(0, 0, -100);
                    }

                }
                else
                {
                    // 检查动作：滑动、跳跃、喷射
                    ActionUpdate();
                    // The shadow comes back on landing or once the jump animation is over 95%
                    // through.
                    if (charController.isGrounded)
                    {
                        ShowShadow(true);
                    }
                    // 第一版
                    if (playerAnimation.IsPlaying(PlayerAnimation.State.Jump) && playerAnimation.animation[playerAnimation.GetName(PlayerAnimation.State.Jump)].normalizedTime > 0.95f)
                    {
                        ShowShadow(true);
                    }
                    // Runs after ActionUpdate, so a jump speed set this frame is used by this
                    // frame's move.
                    MoveForward(deltaTime);
                }

            }
        }
    }

    public void Stop()
    {
        SetCheckObstacle(false);
        SetActive(false);
    }

    public void Reset()
    {
        // Clears the hit flight and shows the idle pose; position is left as is.
        isHit = false;
        PlayIdle();
    }

    public void SetPause(bool pause)
    {
        playerAnimation.SetPause(pause);
    }

    public void SetHit()
    {
        CameraFollow.instance.ActiveShake();
        SoundManager.instance.PlaySE("UseProtect", 1);
        isHit = true;
        destroyTime = 0;
        // Launch of 15 up and 40 forward, with 10 sideways on a randomly chosen side; Translate
        // applies these along the runner's local axes.
        velocity = new Vector3(10, 15, 40);
        velocity.x = (SKUtils.random.Next(2) == 0) ? velocity.x : -velocity.x;
        ShowShadow(false);
    }
}
