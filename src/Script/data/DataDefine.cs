/*
 * Holds game-wide tuning data as public static fields: starting grants, per-character unlock and
 * skin prices, skin bonus rates, shop packs, and upgradeable item costs and durations. Most tables
 * are parallel arrays that share one index. The character tables run 0 to 6 in the column order
 * shown in their comments, and each shop group pairs a title, a text and a price at the same slot.
 * None of the fields is readonly, so any code can change them at runtime, and adding an entry
 * means growing every array of its group together.
 */
using UnityEngine;

/**
 *	把自己程序中特有需要的数据类型
 *  在这个类统一修改
 */
public class DataDefine {

    // 第一个登陆的金币钻石数
    public static int Newbie_Gift_Coin_Num = 3000;
    public static int Newbie_Gift_ProtectItem_Num = 10;
    public static int Newbie_Gift_Gold_Num = 2;

    // 解锁每个人基础的价格
    public static int[] BaseCharPrice_Coin = new int[7] {
                                              // A4妹       火力麦克  大块头 小丁丁  小浪浪  喵喵  伊娃
        100000,    300000,  0,    0,      20000,  0,   0
    };

    // 解锁每个角色基础的价格
    public static int[] BaseCharPrice_Gold = new int[7] {
                                            // A4妹    火力麦克  大块头  小丁丁    小浪浪  喵喵   伊娃
        0, 0, 30, 0, 0, 20, 15
                                        };

            
    // 列出每个角色的三种人皮的名字
    public static string[,] CharName = 
                                        {
    { "A4妹",         "体育学霸", "霸气小娘"},
    { "火焰麦克",           "动感麦克",           "杰克迅麦克"},
    { "大块头",           "大力士",          "金刚"},
    { "小玎同学",            "小玎酷酷",   "玎玎偶像" },
    { "小啦啦",           "萌啦啦",           "啦啦队长"} ,
    { "喵喵",           "喵喵朱莉",           "赛琳娜·猫女"},
    { "小伊娃",            "火力伊娃",   "大黄蜂"}
    };

    /**
      *   皮肤2的钻石价格
      */
    public static int[] CharSkin2Price_Gold = new int[7] { 50, 35, 90, 15, 30, 75, 50 };

    /// <summary>
    /// Read alongside CharSkin2Price_Gold at the same character index: skin 1 is priced in coins
    /// and skin 2 in gold, so character 2 costs 30000 coins for skin 1 and 90 gold for skin 2.
    /// </summary>
    public static int[] CharSkin1Price_Coin = new int[7] { 100000, 50000, 30000, 0, 10000, 70000, 20000 };


    /**
      *  皮肤显示三角感叹号什么条件是解锁  string 显示
      * 
      */
    public static string[] CharSkin1_UnlockCondition = new string[7] {
        // A4妹     火力麦克  大块头  小丁丁   小浪浪  喵喵   伊娃
        "所有人物解锁", "获得3次金牌", "单次奔跑得分超过20W", "任务达到10级开启", "累计登录7天获得", "拥有3个成就金杯", "拥有5个角色"
        };
   
    /**
     *   皮肤技能的加成...
     *  金币百分比加成
     *  积分百分比加成
     */
    // 角色      {0A4,    1麦克 ,2大块, 3 小丁丁, 4 小浪浪, 5 喵喵, 6伊娃}
    public static int[] CharSkin1_Coin_PlusRate = new int[7] { 30, 25, 18, 5, 15, 24, 20 };
    /// <summary>
    /// Whole-number percentages per character index, so character 2 gets 18 with skin 1 and 35 with
    /// skin 2.
    /// </summary>
    public static int[] CharSkin2_Coin_PlusRate = new int[7] { 22, 17, 35, 10, 20, 30, 25 };

    /// <summary>
    /// Score bonus percentages use the same character index as the coin rates, so character 5 gets
    /// 30 with skin 1 and 35 with skin 2.
    /// </summary>
    public static int[] CharSkin1_Score_PlusRate = new int[7] { 30, 20, 18, 5, 15, 30, 15 };
    public static int[] CharSkin2_Score_PlusRate = new int[7] { 25, 25, 32, 10, 18, 35, 20 };


    /**
     *   第2种皮肤的额外特殊能力，
     *   
     */
    public static string[] CharSkin2_SpecialAbilityDesc = new string[5] {
        "免费复活一次",
        "默认初始冲刺",
        "默认初始积分+5",
        "每隔一段时间获得保护罩",
        "获得道具持续时间加长"
    };


    /**
     *   人民币兑换钻石数
     *  每个单元  一样数 一样串
     */
    public static int[] ChargeExchangeGold = new int[4] { 4, 10, 30, 50 };
    /// <summary>
    /// The price at each slot matches the gold amount at the same slot, so slot 2 sells 30 gold for
    /// 20.
    /// </summary>
    public static int[] ChargeExchangeGoldRMB = new int[4] { 4, 8, 20, 25 };
    /// <summary>
    /// These strings repeat the amounts from ChargeExchangeGold as text, so changing an amount
    /// means editing the matching string by hand.
    /// </summary>
    public static string[] ChargeExchangeGoldString = new string[4] { "4个钻石", "10个钻石", "30个钻石", "50个钻石" };
    public static string[] ChargeExchangeGoldTitle = new string[4] { "小钻石包", "钻石包", "大钻石包", "超大钻石包" };

    // 兑换金币数

    public static int[] ChargeExchangeCoin = new int[4] { 10000, 28000, 80000, 300000 };
    /// <summary>
    /// The price at each slot matches the coin amount in ChargeExchangeCoin at the same slot, so
    /// slot 3 sells 300000 coins for 25.
    /// </summary>
    public static int[] ChargeExchangeCoinRMB = new int[4] { 4, 8, 15, 25 };
    
    //自定义的显示文字
    public static string[] ChargeExchangeCoinString = new string[4] { "10000金币", "28000金币", "80000金币", "300000金币" };
    /// <summary>
    /// Titles follow the same four-slot order as the coin amounts, prices and strings above.
    /// </summary>
    public static string[] ChargeExchangeCoinTitle = new string[4] { "小金钱包", "金钱包", "大金钱包", "超大金钱包" };



    /**
     *  充值页面，单个背包商品名，详细描述
     */ 
    public static string[] SingleRMB_Buy_Title = new string[4]{
        "永久双倍金币" ,
        "幸运小礼包",
        "超值体验礼包",
        "重生特权"
    };

    /// <summary>
    /// Each detail text belongs to the title at the same index in SingleRMB_Buy_Title.
    /// </summary>
    public static string[] SingleRMB_Buy_Detail = new string[4]{
        "获得金币翻倍,永久有效!" ,
        "可免费抽取10次上马信件，赢取100000金币" ,
        "获得钻石2个，保护罩2个" ,
        "购买每局首次复活免费，永久有效"
    };

    /// <summary>
    /// Prices follow the same index, so the first entry, the permanent double-coin purchase, costs
    /// 12.
    /// </summary>
    public static int[] SingleRMB_Buy_RMB = new int[4] {
        12, 2, 1, 20
    };


    /**
     *   单个道具的名字，描述，价格
     */
    public static string[] SingleUseItem_Title = new string[5]{
        "保护罩" ,
        "火箭冲刺",
        "得分增倍" ,
        "死亡冲刺",
        "上马信件"
    };

    public static string[] SingleUseItem_Detail = new string[5]{
        "让你在30秒内处于无敌状态，游戏中点击图标使用",
        "游戏开始直接冲刺1000米" ,
        "在一局中得分倍数+5" ,
        "死亡后冲刺一段距离" ,
        "打开上马信件赢取10万金币大奖"
    };

    /// <summary>
    /// Coin costs match SingleUseItem_Title by index, so the shield costs 3000 and the last item
    /// 1000.
    /// </summary>
    public static int[] SingleUseItem_Coin = new int[5] {
        3000, 2000, 3000, 2000, 1000
    };

    
    /**
     *   首页商城的名字，描述，价格
     */
    public static string[] MainMenuItem_Title = new string[5]{
        "奖励礼包", "至尊豪华礼包", "神秘角色礼包", "角色大礼包","新手礼包"
    };
    public static string[] MainMenuItem_Detail = new string[5]{
        "获得保护罩+6，火箭冲刺+6，死亡冲刺+6，\n金币+10000，钻石+8",
        "获得钻石20个，\n金币30000个",
        "解锁小啦啦和啦啦队长角色",
        "解锁7大角色",
        "获得10000金币，\n钻石6个，\n保护罩10个"
    };
    /// <summary>
    /// Prices follow the order of MainMenuItem_Title, so the last pack costs 6.
    /// </summary>
    public static int[] MainMenuItem_Money = new int[5] {
        20, 15, 10, 25, 6
    };


    // 道具，显示的  名称，文字描述
    public static string[] EnchantItem_Title = new string[4] { 
        "超级斗篷", "磁铁", "二段跳", "双倍得分"
    };
    /// <summary>
    /// Each row matches EnchantItem_Title by index, and that same index selects the row in the
    /// level-cost and duration tables below. Each text holds a $ mark where a number goes. The cost
    /// table has six entries per item, while the duration table has seven, labelled 0 to 6.
    /// </summary>
    public static string[] EnchantItem_Detail = new string[4] { 
        "每次使用超级斗篷的持续时间延长到$秒", 
        "每次使用磁铁的持续时间延长到$秒",
        "每次使用二段跳的持续时间延长到$秒", 
        "每次使用双倍得分的持续时间延长到$秒"
    };

    // 道具各个等级对应花费
    public static int[,] EnchantItem_LevelUpCoin = new int[4, 6] {
        {  500, 1500, 3000, 10000, 30000, 100000}, // 超级斗篷
        {  500, 1500, 3000, 10000, 30000, 100000}, // 磁铁
        {  500, 1500, 3000, 10000, 30000, 100000}, // 二段跳
        {  500, 1500, 3000, 10000, 30000, 100000}, // 双倍得分
    };

    // 道具在对应等级的持续时间
    public static float[,] EnchantItem_Duration = new float[4, 7] {
                                                     // 0 1   2   3    4     5   6
        { 7, 8, 9, 10.5f, 12.5f, 15, 18},               //  超级斗篷
        { 10, 11, 11.8f, 13.4f,15.8f, 19, 23},                    //  磁铁
        { 10, 11, 11.8f, 13.4f, 15.8f, 19, 23},                      //          二段跳
        { 10, 11, 11.8f, 13.4f, 15.8f, 19, 23}                       //          双倍得分
    };


}
