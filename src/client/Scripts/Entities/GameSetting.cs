/*
 * Holds the shared tuning constants for obstacle placement, coins, player movement, buffs, physics
 * and the tutorial guide, read elsewhere as GameSetting.NAME. Pattern uses the bus and train
 * lengths and RUNNING_BUS_DISTANCE, and PatternData uses randomItemPosY. It derives from
 * MonoBehaviour but declares only const and static members. The static arrays are mutable and
 * shared by every reader.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour 
{
    // 障碍物各项参数设置
    public const float POS_LEFT = -2;
    public const float POS_LEFT_MID = -1;
    public const float POS_MID = 0;
    public const float POS_RIGHT_MID = 1;
    public const float POS_RIGHT = 2;
    public const int ITEM_CAR_COUNT = 2;
    public const int ITEM_BUS_COUNT = 3;
    /// <summary>
    /// Spacing along y between consecutive buses in one row: bus j goes at y + 5 * j, so a row of 3
    /// starting at y 10 sits at 10, 15 and 20.
    /// </summary>
    public const int ITEM_BUS_LENGTH = 5;
    /// <summary>
    /// Same spacing rule as the bus length, applied to each car of a train row.
    /// </summary>
    public const int ITEM_TRAIN_LENGTH = 5;
    public const int ITEM_AUTO_COUNT = 3;
    public const float RUNNING_BUS_SPEED = 10;
    public const float RUNNING_BUS_SPEED_FAST = 20;
    /// <summary>
    /// Passed with true to SetSpeedDistance for every fast running bus and fast running train car.
    /// </summary>
    public const float RUNNING_BUS_DISTANCE = 60;
    public const float POS_Z = 1;
    public const float COIN_POS_Z = 2;
    public const float COIN_POS_Z_JUMP = 1.5f;
    public const float COIN_LAYER_2_POS_Y = 2.5f;
    public const float COIN_JUMP_HIGH = 1.3f;
    public const float COIN_ROTATE_SPEED = 150;
    /// <summary>
    /// Pickup heights indexed by the position digit parsed in PatternData.GetRandomItemPos, so only
    /// indices 0 to 3 are valid.
    /// </summary>
    public static float[] randomItemPosY = new float[]{0, 1.8f, 2.5f, 4.3f};
    public static int patternPriorityMax = 8;
    public static int[] randomAreaChange = new int[] {400,600};
    public static int[] randomTunnelChange = new int[] { 200, 300 };

    // 角色各项参数设置
    public const float PLAYER_MOVE_SIDE_TIME = 500;
    public const float PLAYER_MOVE_SIDE_SPEED = 10;
    public const float PLAYER_SPEED_START = 10;
    public const float PLAYER_SPEED = 18.15f;
    public const int PLAYER_START_LIFE = 1;
    public const float DOUBLE_CLICK_TIME_INTERVAL = 0.3f; //随意确定的数字，是动作衔接刚好看起来自然
    public const float SUPER_JUMP_MULTI = 1.3f;
    public const float BUFF_PROTECT_TIME = 30.0f;
    public const float BUFF_DOUBLE_COIN_TIME = 15.0f;
    public const float CHAR_WHITE_SKILL_TIME = 60.0f;
    public const float CHAR_CAT_SKILL_TIME = 60.0f;
    public const float PLAYER_RUN_CHANGE_TIME = 2.5f;
    public const int PLAYER_IDLE_CHANGE_TIME = 10;

    //character physics
    public const float PLAYER_GRAVITY = 20;
    public const float PLAYER_BLOCK_HORIZONTAL = 0.4f;
    public const float PLAYER_BLOCK_VERTICAL = 0.3f;
    public const int PLAYER_CHAR_COUNT = 7;

    //rankpage
    public const int RELIVE_CLEAR_DISTANCE = 60;

    //guide
    public const int guideShowPos = 13;
    public const int guideLastInfo = 240;
    /// <summary>
    /// guidePos and guidePosSavedPlace have the same length (10), so they can be indexed together.
    /// </summary>
    public static int[] guidePos = {0, 17, 34, 55, 94, 109, 123, 148, 175, 180};
    public static int[] guidePosSavedPlace = { 0, 0, 0, 0, 0, -2, 0, 2, 0, 0 };
    public static string[] guideArrow = { "ArrowUp", "ArrowUp", "ArrowDown", "ArrowDown", "ArrowRight", "ArrowRight", "ArrowRight", "ArrowLeft", "ArrowUp"};

    public static float[] comboCheckArr = {0.5f, 5};
}
