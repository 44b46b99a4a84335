/*
 * Loads the static game tables and builds the shop item objects. LoadGameData parses four JSON
 * files from Resources and fills each shopItemData field from parallel DataDefine arrays; every
 * item gets its shop type, icon, title, detail and price through InitShopItem. Single-use and
 * enchant items find their DataDefine row by their position in singleUseItemRows or
 * enchantItemRows, while the other groups pass a fixed row index. Running-item data objects are
 * created lazily per type and cached, and enchant durations are refreshed from the player's item
 * level on every fetch. The nested ShopItemData subclasses read the player's saved counts through
 * GameAttrDataMgr for bought flags, levels and prices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using static GameDefine;

/**
 *  游戏的静态数据: Resources/Data 下的 json 表, 以及由 DataDefine 的表生成的商店物品
 */
public class GameDataMgr {

    /// <summary>
    /// Created on first use of Instance, with no locking.
    /// </summary>
    private static GameDataMgr _this = null;

    // 每日挑战连续完成第 N 天获得的金币 (第5天为宝箱)
    public static int[] DailyQuestCoinAward = new int[4] { 1000, 2000, 3000, 4000 };

    // DataDefine 表格的行序与枚举序不同, 按名字对应
    private static ShopItemType[] singleUseItemRows = { ShopItemType.UseItem_ProtectItem, ShopItemType.UseItem_RocketStart,
        ShopItemType.UseItem_ScoreBooster, ShopItemType.UseItem_DeathRun, ShopItemType.MysteryBox };
    /// <summary>
    /// An item's index in this array is its row in DataDefine's EnchantItem tables and the first
    /// index into EnchantItem_Duration and EnchantItem_LevelUpCoin, so Magnet is row 1. A type not
    /// listed gives IndexOf -1, and the table lookup then throws.
    /// </summary>
    private static ShopItemType[] enchantItemRows = { ShopItemType.ItemLevel_Fly, ShopItemType.ItemLevel_Magnet,
        ShopItemType.ItemLevel_DoubleJump, ShopItemType.ItemLevel_DoubleScore };

    /// <summary>
    /// These stay null until LoadGameData runs.
    /// </summary>
    public JsonData missionJsonData;
    public JsonData commJsonData;
    public JsonData barrierPatternJsonArray;
    public JsonData barrierPatternGuide;

    public ShopItemData shopItemData_UseItem_ProtectItem, shopItemData_UseItem_RocketStart, shopItemData_UseItem_DeathRun,
        shopItemData_UseItem_ScoreBooster, shopItemData_MysteryBox;
    public ShopItemData shopItemData_Gold_Bag_Little, shopItemData_Gold_Bag_Small, shopItemData_Gold_Bag_Medium, shopItemData_Gold_Bag_Large;
    public ShopItemData shopItemData_Coin_Bag_Little, shopItemData_Coin_Bag_Small, shopItemData_Coin_Bag_Medium, shopItemData_Coin_Bag_Large;
    public ShopItemData shopItemData_MainMenu_AwardPackage, shopItemData_MainMenu_DeluxPackage, shopItemData_MainMenu_MisteryCharacter,
        shopItemData_MainMenu_CharacterPackage, shopItemData_NewbieGift;
    public ShopItemData_Once shopItemData_DoubleCoin, shopItemData_LuckyGift, shopItemData_Relive;
    public ShopItemData_ValuableGift shopItemData_ValuableGift;
    public ShopItemData_ItemLevelUp shopItemData_ItemLevel_Fly, shopItemData_ItemLevel_Magnet, shopItemData_ItemLevel_DoubleJump,
        shopItemData_ItemLevel_DoubleScore;
    public ShopItemData_SkipMission shopItemData_SkipMission_1, shopItemData_SkipMission_2, shopItemData_SkipMission_3;

    /// <summary>
    /// Filled lazily by the two GetRunningItemData methods; entries are never removed.
    /// </summary>
    private Dictionary<SingleUseItemType, RunningItemData> singleUseItemDataDict = new Dictionary<SingleUseItemType, RunningItemData>();
    private Dictionary<RunningEnchantItemType, RunningItemData> enchantItemDataDict = new Dictionary<RunningEnchantItemType, RunningItemData>();

    private GameDataMgr() { }

    public static GameDataMgr Instance {
        get {
            if (_this == null)
                _this = new GameDataMgr();
            return _this;
        }
    }

    /// <summary>
    /// Must run before any field below is read. Calling it again rereads the JSON and builds new
    /// shop objects, while the two running-item caches stay as they are.
    /// </summary>
    public void LoadGameData() {
        missionJsonData = LoadJson("Data/mission_data");
        commJsonData = LoadJson("Data/comm_data");
        barrierPatternJsonArray = LoadJson("Data/barrier_pattern");
        barrierPatternGuide = LoadJson("Data/barrier_pattern_guide");

        // Each row is found by the item's position in singleUseItemRows, not by its enum value.
        shopItemData_UseItem_ProtectItem = SingleUseItem(ShopItemType.UseItem_ProtectItem);
        shopItemData_UseItem_RocketStart = SingleUseItem(ShopItemType.UseItem_RocketStart);
        shopItemData_UseItem_DeathRun = SingleUseItem(ShopItemType.UseItem_DeathRun);
        shopItemData_UseItem_ScoreBooster = SingleUseItem(ShopItemType.UseItem_ScoreBooster);
        shopItemData_MysteryBox = SingleUseItem(ShopItemType.MysteryBox);

        // Fixed rows 0 to 3 of the ChargeExchange tables, with the price taken from the RMB
        // column.
        shopItemData_Gold_Bag_Little = GoldBag(ShopItemType.Gold_Bag_Little, 0);
        shopItemData_Gold_Bag_Small = GoldBag(ShopItemType.Gold_Bag_Small, 1);
        shopItemData_Gold_Bag_Medium = GoldBag(ShopItemType.Gold_Bag_Medium, 2);
        shopItemData_Gold_Bag_Large = GoldBag(ShopItemType.Gold_Bag_Large, 3);
        shopItemData_Coin_Bag_Little = CoinBag(ShopItemType.Coin_Bag_Little, 0);
        shopItemData_Coin_Bag_Small = CoinBag(ShopItemType.Coin_Bag_Small, 1);
        shopItemData_Coin_Bag_Medium = CoinBag(ShopItemType.Coin_Bag_Medium, 2);
        shopItemData_Coin_Bag_Large = CoinBag(ShopItemType.Coin_Bag_Large, 3);

        // The Once types check the saved record, so these offers become unavailable after one
        // purchase; they use rows 0 to 3 of the SingleRMB_Buy tables.
        shopItemData_DoubleCoin = SingleRMBItem(new ShopItemData_Once(), ShopItemType.DoubleCoin_BuyFlag, 0);
        shopItemData_LuckyGift = SingleRMBItem(new ShopItemData_Once(), ShopItemType.LuckyGift_BuyFlag, 1);
        shopItemData_ValuableGift = SingleRMBItem(new ShopItemData_ValuableGift(), ShopItemType.ValuableGift_BuyFlag, 2);
        shopItemData_Relive = SingleRMBItem(new ShopItemData_Once(), ShopItemType.Relive_Skill, 3);

        // Rows 0 to 4 of the MainMenuItem tables, with the price taken from the Money column.
        shopItemData_MainMenu_AwardPackage = MainMenuItem(ShopItemType.RewardPackage_BuyFlag, 0);
        shopItemData_MainMenu_DeluxPackage = MainMenuItem(ShopItemType.DeluxPackage_BuyFlag, 1);
        shopItemData_MainMenu_MisteryCharacter = MainMenuItem(ShopItemType.MisteryCharacter_BuyFlag, 2);
        shopItemData_MainMenu_CharacterPackage = MainMenuItem(ShopItemType.CharacterPackage_BuyFlag, 3);
        shopItemData_NewbieGift = MainMenuItem(ShopItemType.NewbieGift_BuyFlag, 4);

        // Passes a price of 0, because ShopItemData_ItemLevelUp works out its price from the
        // current level.
        shopItemData_ItemLevel_Fly = ItemLevelUp(ShopItemType.ItemLevel_Fly);
        shopItemData_ItemLevel_Magnet = ItemLevelUp(ShopItemType.ItemLevel_Magnet);
        shopItemData_ItemLevel_DoubleJump = ItemLevelUp(ShopItemType.ItemLevel_DoubleJump);
        shopItemData_ItemLevel_DoubleScore = ItemLevelUp(ShopItemType.ItemLevel_DoubleScore);

        // 标题第5个字符之后是编号 (KMenuModel_ShopItem 按编号取图标)
        shopItemData_SkipMission_1 = InitShopItem(new ShopItemData_SkipMission(), ShopItemType.SkipMission, "跳过任务 1", string.Empty, 0);
        // All three share ShopItemType.SkipMission and start with no mission; the price passed is
        // 0 because GetPrice asks GameCore instead.
        shopItemData_SkipMission_2 = InitShopItem(new ShopItemData_SkipMission(), ShopItemType.SkipMission, "跳过任务 2", string.Empty, 0);
        shopItemData_SkipMission_3 = InitShopItem(new ShopItemData_SkipMission(), ShopItemType.SkipMission, "跳过任务 3", string.Empty, 0);
    }

    private JsonData LoadJson(string path) {
        // A missing or non-text asset leaves textAsset null, and reading .text then throws.
        TextAsset textAsset = Resources.Load(path) as TextAsset;
        return JsonMapper.ToObject(textAsset.text);
    }

    /// <summary>
    /// Fills the common fields and returns the same object typed as T, so callers get their
    /// subclass back without a cast. Subclasses that override GetPrice do not use the price stored
    /// here.
    /// </summary>
    private static T InitShopItem<T>(T data, ShopItemType type, string title, string detail, int price) where T : ShopItemData {
        data.shopType = type;
        data.iconName = GameCore.GetIconSprByShopType(type);
        data.title = title;
        data.detail = detail;
        data.SetPrice(price);
        return data;
    }

    private ShopItemData SingleUseItem(ShopItemType type) {
        // For example, DeathRun sits at index 3, so its title, detail and coin price come from
        // index 3 of the SingleUseItem tables.
        int i = Array.IndexOf(singleUseItemRows, type);
        return InitShopItem(new ShopItemData(), type, DataDefine.SingleUseItem_Title[i], DataDefine.SingleUseItem_Detail[i], DataDefine.SingleUseItem_Coin[i]);
    }

    private ShopItemData GoldBag(ShopItemType type, int i) {
        return InitShopItem(new ShopItemData(), type, DataDefine.ChargeExchangeGoldTitle[i], DataDefine.ChargeExchangeGoldString[i], DataDefine.ChargeExchangeGoldRMB[i]);
    }

    private ShopItemData CoinBag(ShopItemType type, int i) {
        return InitShopItem(new ShopItemData(), type, DataDefine.ChargeExchangeCoinTitle[i], DataDefine.ChargeExchangeCoinString[i], DataDefine.ChargeExchangeCoinRMB[i]);
    }

    private T SingleRMBItem<T>(T data, ShopItemType type, int i) where T : ShopItemData {
        return InitShopItem(data, type, DataDefine.SingleRMB_Buy_Title[i], DataDefine.SingleRMB_Buy_Detail[i], DataDefine.SingleRMB_Buy_RMB[i]);
    }

    private ShopItemData MainMenuItem(ShopItemType type, int i) {
        return InitShopItem(new ShopItemData(), type, DataDefine.MainMenuItem_Title[i], DataDefine.MainMenuItem_Detail[i], DataDefine.MainMenuItem_Money[i]);
    }

    private ShopItemData_ItemLevelUp ItemLevelUp(ShopItemType type) {
        int i = Array.IndexOf(enchantItemRows, type);
        return InitShopItem(new ShopItemData_ItemLevelUp(), type, DataDefine.EnchantItem_Title[i], DataDefine.EnchantItem_Detail[i], 0);
    }

    // 同一种道具始终返回同一个实例 (跑酷界面以它为键)
    public RunningItemData GetRunningItemDataFromSingleUseItemType(SingleUseItemType type) {
        RunningItemData data;
        if (!singleUseItemDataDict.TryGetValue(type, out data)) {
            data = new RunningItemData();
            // Built by enum name, so every SingleUseItemType member needs a ShopItemType member
            // with the same name; UseItem_ProtectItem maps to ShopItemType.UseItem_ProtectItem. A
            // missing name makes Enum.Parse throw ArgumentException.
            data.shopItemType = (ShopItemType)Enum.Parse(typeof(ShopItemType), type.ToString());
            singleUseItemDataDict.Add(type, data);
        }
        return data;
    }

    public RunningItemData GetRunningItemDataFromEnchantItemType(RunningEnchantItemType type) {
        RunningItemData data;
        if (!enchantItemDataDict.TryGetValue(type, out data)) {
            data = new RunningItemData();
            data.shopItemType = (ShopItemType)Enum.Parse(typeof(ShopItemType), type.ToString());
            enchantItemDataDict.Add(type, data);
        }
        // The level is reread on every call and written into the cached object, so anyone holding
        // it sees the duration for the current level. Magnet at level 2 takes
        // EnchantItem_Duration[1, 2]; the level must be a valid column.
        int level = GameAttrDataMgr.Instance.GetItemNumByShopItemType(data.shopItemType);
        data.SetDuration(DataDefine.EnchantItem_Duration[Array.IndexOf(enchantItemRows, data.shopItemType), level]);
        return data;
    }

    // 只能购买一次的物品: 同名记录不为0即已购买
    public class ShopItemData_Once : ShopItemData {
        public bool CheckBought() {
            // Any nonzero saved count counts as bought.
            return GameAttrDataMgr.Instance.GetItemNumByShopItemType(shopType) != 0;
        }

        public override bool CheckAvailable() {
            return !CheckBought();
        }
    }

    /// <summary>
    /// Adds nothing, so it behaves as a one-time purchase.
    /// </summary>
    public class ShopItemData_ValuableGift : ShopItemData_Once {
    }

    // 道具升级: 等级即同名记录, 价格与持续时间按等级取 DataDefine 的表
    public class ShopItemData_ItemLevelUp : ShopItemData {
        /// <summary>
        /// Uses the same row lookup as enchantItemRows in the outer class.
        /// </summary>
        int Row() {
            return Array.IndexOf(enchantItemRows, shopType);
        }

        public int GetNowLevel() {
            return GameAttrDataMgr.Instance.GetItemNumByShopItemType(shopType);
        }

        public bool CheckAtMaxLevel() {
            // An item is at max level once its level reaches the column count of the price table.
            // With 5 columns, level 5 is max, and levels 0 to 4 still have a price for the next
            // level.
            return GetNowLevel() >= DataDefine.EnchantItem_LevelUpCoin.GetLength(1);
        }

        public override int GetPrice() {
            // Indexes by the current level, so at max level this would read past the table;
            // GetPriceString checks CheckAtMaxLevel before calling the base.
            return DataDefine.EnchantItem_LevelUpCoin[Row(), GetNowLevel()];
        }

        public override string GetPriceString() {
            return CheckAtMaxLevel() ? "满级" : base.GetPriceString();
        }

        public override string GetDetail() {
            // Shows the next level's duration, clamped to the last column: with 6 columns, level 5
            // gives min(6, 5) = 5. Every $ in the detail is replaced by that number.
            int level = Mathf.Min(GetNowLevel() + 1, DataDefine.EnchantItem_Duration.GetLength(1) - 1);
            return detail.Replace("$", string.Empty + DataDefine.EnchantItem_Duration[Row(), level]);
        }
    }

    // 跳过当前任务之一
    public class ShopItemData_SkipMission : ShopItemData {
        public KMissionMgr.MissionData mission;

        public void InitMission() {
            // Clears the slot, so CheckAvailable returns false.
            mission = null;
            detail = string.Empty;
        }

        public void InitMission(KMissionMgr.MissionData mission) {
            this.mission = mission;
            // The mission must not be null here; the detail becomes its description.
            detail = mission.GetMissionDescription();
        }

        public override int GetPrice() {
            return GameCore.Instance.GetBuySkipMissionPrice();
        }

        public override bool CheckAvailable() {
            // Can be bought only while a mission is set and not yet finished.
            return mission != null && !mission.IsFinished();
        }
    }
}
