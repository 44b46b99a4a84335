/*
 * Gathers the game's shared definitions: UI colors, Chinese display strings for items and loading
 * hints, enums for areas, shop, award, barrier and coin kinds, small data holders for shop and
 * running items, and the table of purchasable products. Several enums and label arrays line up by
 * position, so an enum's integer value doubles as an index or an offset into another type. Most
 * enum values are implicit, which makes member order part of the data: inserting a member shifts
 * every later value.
 */
using UnityEngine;


public class GameDefine
{
	/// <summary>
	/// Each component is divided by 255.0f to reach Unity's 0–1 float range; 47 / 255.0f is about
	/// 0.184, while integer 47 / 255 would be 0. An alpha of 255/255 gives 1, fully opaque.
	/// </summary>
	public static Color SelectedColor = new Color(47 / 255.0f, 120 / 255.0f, 47 / 255.0f, 255 / 255.0f);
	public static Color UnSelectedColor = new Color(79 / 255.0f, 93 / 255.0f, 96 / 255.0f, 255 / 255.0f);

	//道具相关
	public static string[] singleUseItemTypeString = {	"保护罩",//UseItem_ProtectItem,
														"火箭冲刺",//UseItem_RocketStart,
														"死亡冲刺",//UseItem_DeathRun,
														"得分增倍"//UseItem_ScoreBooster							
													 };

	/// <summary>
	/// Four labels in RunningEnchantItemType order, so ItemLevel_Magnet, which is 2, selects the
	/// third entry. The single-use label array above follows SingleUseItemType in the same way.
	/// </summary>
	public static string[] runningEnchantItemString = {
														"超级斗篷",//ItemLevel_Fly = 0,
														"二段跳",//ItemLevel_DoubleJump = 1,
														"磁铁",//ItemLevel_Magnet = 2,
														"得分增倍",//ItemLevel_DoubleScore = 3
													};

	/// <summary>
	/// Six labels in AwardItemType order: the two currencies sit at 0 and 1, and each of the four
	/// single-use items sits at its SingleUseItemType value plus 2.
	/// </summary>
	public static string[] AwardItemTypeString = {		"金币",
													    "钻石",
														"保护罩",//UseItem_ProtectItem,
														"火箭冲刺",//UseItem_RocketStart,
														"死亡冲刺",//UseItem_DeathRun,
														"得分增倍"//UseItem_ScoreBooster
												 };

	//Loading 提示 文本
	public static string[] LoadingHintStringArr =
		{
			"保护罩可以避免一次伤害！",
			"火箭冲刺可以无敌状态冲刺一段时间！",
			"得分增倍可以获得更高的分数！",
			"二段跳技能可以跳跃更高的高度，登上车顶看的更远！",
			"得分增倍可以获得更高的分数！",
			"穿上超级斗篷像超人一样在空中飞翔，还可以吃到好多金币！",
			"拥有磁铁周围的金币都是我的！",
			"升级技能可以获得更持久的技能效果！",
			"收集中国馆钻石可以获得丰厚奖励！",
			"上马信件里面有各种宝物，省钱省力！",
			"升级任务完成的越多，获得的分数也会越多！",
			"不同的服饰会有特殊效果，赶快拥有超级角色，跑起来更爽！",
			"完成成就能获得大量的钻石，一般人我不告诉的！"

		};


	//area related define
	public enum Area_Define
	{
		/// <summary>
		/// Implicit values run from 0 to 16. The Start, End and Continue members are plain
		/// sequential values, not bit flags, so they cannot be combined.
		/// </summary>
		Area_NanJingDongLu,
		Area_XuJiaHui,
		Area_WaiTan,
		Area_LuJiaZui,
		Area_SuiDao_Start,
		Area_SuiDaoUnder_Start,
		Area_GaoJiaQiao_Start,
		Area_SuiDao_End,
		Area_SuiDaoUnder_End,
		Area_GaoJiaQiao_End,
		Area_SuiDao_Continue1,
		Area_SuiDao_Continue2,
		Area_SuiDao_Continue3,
		Area_SuiDaoUnder_Continue1,
		Area_SuiDaoUnder_Continue2,
		Area_SuiDaoUnder_Continue3,
		Area_GaoJiaQiao_0
	};


	
	public const int RUNNING_START_ITEM_SCORE_BOOSTER_SCORE_RATE = 5;

	/// <summary>
	/// The first four values (0–3) equal SingleUseItemType, and the next four (4–7) equal
	/// RunningEnchantItemType plus 4, so ItemLevel_Magnet is 6 here and 2 there. The bag, flag and
	/// package members follow, from Coin_Bag_Little at 10 up to CharacterPackage_BuyFlag at 26.
	/// </summary>
	public enum ShopItemType
	{
		//Used as detail of a ShopItem
		UseItem_ProtectItem = 0,
		UseItem_RocketStart,
		UseItem_DeathRun,
		UseItem_ScoreBooster,
		ItemLevel_Fly,
		ItemLevel_DoubleJump,
		ItemLevel_Magnet,
		ItemLevel_DoubleScore,
		MysteryBox,
		SkipMission,
		//Used as item
		Coin_Bag_Little,
		Coin_Bag_Small,
		Coin_Bag_Medium,
		Coin_Bag_Large,
		Gold_Bag_Little,
		Gold_Bag_Small,
		Gold_Bag_Medium,
		Gold_Bag_Large,
		DoubleCoin_BuyFlag,
		NewbieGift_BuyFlag,
		LuckyGift_BuyFlag,
		ValuableGift_BuyFlag,
		Relive_Skill,
        RewardPackage_BuyFlag,
        DeluxPackage_BuyFlag,
        MisteryCharacter_BuyFlag,
        CharacterPackage_BuyFlag,
	};

	public enum SingleUseItemType
	{ 
		UseItem_ProtectItem = 0,
		UseItem_RocketStart,
		UseItem_DeathRun,
		UseItem_ScoreBooster,
	}

	public enum RunningEnchantItemType
	{ 
		ItemLevel_Fly = 0,
		ItemLevel_DoubleJump,
		ItemLevel_Magnet,
		ItemLevel_DoubleScore,
	}

	public enum AwardChestType
	{
		NormalBox = 0,
		GoldBox,
		AchievementBox
	}

	/// <summary>
	/// Pairs a chest kind with an untyped sysObj payload; readers must cast sysObj to whatever type
	/// the producer stored, and it is null until assigned.
	/// </summary>
	public class AwardChestData
	{
		public AwardChestType type;
		public object sysObj;
	}

	public enum AwardItemType
	{
		Coin = 0,
		Gold,
		UseItem_ProtectItem,
		UseItem_RocketStart,
		UseItem_DeathRun,
		UseItem_ScoreBooster,
	}

	public class AwardItemData
	{
		public AwardItemType type;
		public int num;
	}
	
	/// <summary>
	/// Display data for one shop entry, plus a price reachable only through SetPrice and GetPrice.
	/// The virtual getters let a subclass compute price, text, detail and availability instead of
	/// using the stored fields.
	/// </summary>
	public class ShopItemData
	{
		public string iconName;
		public string title;
		public string detail;

		public ShopItemType shopType;

		private int price;

		public void SetPrice(int price)
		{
			this.price = price;
		}

		public virtual int GetPrice()
		{
			return price; 
		}

		/// <summary>
		/// Builds the text from GetPrice rather than the field, so a subclass that overrides
		/// GetPrice changes this string too. Concatenating with string.Empty turns 1200 into
		/// "1200", with no separators.
		/// </summary>
		public virtual string GetPriceString()
		{ 
			return string.Empty + GetPrice(); 
		}

		public virtual string GetDetail()
		{ 
			return this.detail; 
		}

		public virtual bool CheckAvailable()
		{
			return true;
		}
	}
	/// <summary>
	/// Pairs a ShopItemType with a duration that GetDuration returns; a subclass can override
	/// GetDuration to compute the value instead.
	/// </summary>
	public class RunningItemData
	{
		public ShopItemType shopItemType;

		/// <summary>
		/// Starts at 10.0f, so an item whose SetDuration is never called still reports 10.
		/// </summary>
		private float duration = 10.0f;

		public void SetDuration(float duration)
		{
			this.duration = duration;
		}

		public virtual float GetDuration()
		{
			return this.duration;
		}
	}
	public const int LIFE_MAX = 100;
	public const int LIFE_RECOVER_SECOND = 100;
	public const int LIFE_SILDER_REDUCE = 25;
	public const int LIFE_FRONT_REDUCE = 50;
	public const int LIFE_TREATVALUE = 25;
	public const int BASKETBALL_BASE_SCORE = 150;

	/// <summary>
	/// Values fall into bands. Base kinds run from NONE at 1 to BRICK_4_3 at 68, numbered variants
	/// from SMALL_CAR_0 at 100 to RUNNING_LONG_TRAIN_2 at 175, pickups from COIN at 200 to
	/// ITEM_BASKETBALL at 263, and combo markers start at 500. Because NONE is 1,
	/// default(Barrier_Define) is 0, which matches no member. NUM evaluates to 502, not to a count
	/// of members.
	/// </summary>
	public enum Barrier_Define
	{
		NONE = 1,
		SMALL_CAR,
		BUS,
		FENCE_JUMP_ROLL,
		FENCE_ONLY_ROLL,
		FENCE_ONLY_JUMP,
		FENCE_RANDOM,
		UP_2_LAYER_CAR,
		RUNNING_BUS,
		RUNNING_CAR,
		RUNNING_BUS_FAST,
		RUNNING_CAR_FAST,
		TREE_0,
		TREE_1,
		TREE_2,
		PARTERRE_0,
		PARTERRE_1,
		PARTERRE_2,
		PARTERRE_3,
		BARRIER_0,
		BARRIER_1,
		BARRIER_2,
		BLOCKED_0,
		BLOCKED_1,
		BIG_TRUCK,
		BIG_BUS,
		MID_BUS,
		LOCOMOTIVE,
		TRAIN,
		CABOOSE,
		RUNNING_BIG_TRUCK,
		RUNNING_BIG_BUS,
		RUNNING_MID_BUS,
		RUNNING_LOCOMOTIVE,
		RUNNING_TRAIN,
		RUNNING_CABOOSE,
		RUNNING_BIG_TRUCK_FAST,
		RUNNING_BIG_BUS_FAST,
		RUNNING_MID_BUS_FAST,
		RUNNING_LOCOMOTIVE_FAST,
		RUNNING_TRAIN_FAST,
		RUNNING_CABOOSE_FAST,
		NORMAL_CAR,
		RACING_CAR,
		RUNNING_NORMAL_CAR,
		RUNNING_RACING_CAR,
		RUNNING_NORMAL_CAR_FAST,
		RUNNING_RACING_CAR_FAST,
		SHORT_TRAIN,
		MID_TRAIN,
		LONG_TRAIN,
		RUNNING_SHORT_TRAIN,
		RUNNING_MID_TRAIN,
		RUNNING_LONG_TRAIN,
		RUNNING_SHORT_TRAIN_FAST,
		RUNNING_MID_TRAIN_FAST,
		RUNNING_LONG_TRAIN_FAST,
		ITEM_BASKET,
		AMBULANCE,
		BRICK_2_1,
		BRICK_2_2,
		BRICK_2_3,
		BRICK_3_1,
		BRICK_3_2,
		BRICK_3_3,
		BRICK_4_1,
		BRICK_4_2,
		BRICK_4_3,
		SMALL_CAR_0 = 100,
		SMALL_CAR_1,
		RUNNING_CAR_0,
		RUNNING_CAR_1,
		BUS_0,
		BUS_1,
		BUS_2,
		RUNNING_BUS_0,
		RUNNING_BUS_1,
		RUNNING_BUS_2,
		BIG_TRUCK_0,
		BIG_TRUCK_1,
		BIG_TRUCK_2,
		BIG_BUS_0,
		BIG_BUS_1,
		BIG_BUS_2,
		MID_BUS_0,
		MID_BUS_1,
		MID_BUS_2,
		LOCOMOTIVE_0,
		LOCOMOTIVE_1,
		LOCOMOTIVE_2,
		TRAIN_0,
		TRAIN_1,
		TRAIN_2,
		CABOOSE_0,
		CABOOSE_1,
		CABOOSE_2,
		RUNNING_BIG_TRUCK_0,
		RUNNING_BIG_TRUCK_1,
		RUNNING_BIG_TRUCK_2,
		RUNNING_BIG_BUS_0,
		RUNNING_BIG_BUS_1,
		RUNNING_BIG_BUS_2,
		RUNNING_MID_BUS_0,
		RUNNING_MID_BUS_1,
		RUNNING_MID_BUS_2,
		RUNNING_LOCOMOTIVE_0,
		RUNNING_LOCOMOTIVE_1,
		RUNNING_LOCOMOTIVE_2,
		RUNNING_TRAIN_0,
		RUNNING_TRAIN_1,
		RUNNING_TRAIN_2,
		RUNNING_CABOOSE_0,
		RUNNING_CABOOSE_1,
		RUNNING_CABOOSE_2,
		NORMAL_CAR_0,
		NORMAL_CAR_1,
		NORMAL_CAR_2,
		RACING_CAR_0,
		RACING_CAR_1,
		RACING_CAR_2,
		RUNNING_NORMAL_CAR_0,
		RUNNING_NORMAL_CAR_1,
		RUNNING_NORMAL_CAR_2,
		RUNNING_RACING_CAR_0,
		RUNNING_RACING_CAR_1,
		RUNNING_RACING_CAR_2,
		SHORT_TRAIN_0,
		SHORT_TRAIN_1,
		SHORT_TRAIN_2,
		MID_TRAIN_0,
		MID_TRAIN_1,
		MID_TRAIN_2,
		LONG_TRAIN_0,
		LONG_TRAIN_1,
		LONG_TRAIN_2,
		RUNNING_SHORT_TRAIN_0,
		RUNNING_SHORT_TRAIN_1,
		RUNNING_SHORT_TRAIN_2,
		RUNNING_MID_TRAIN_0,
		RUNNING_MID_TRAIN_1,
		RUNNING_MID_TRAIN_2,
		RUNNING_LONG_TRAIN_0,
		RUNNING_LONG_TRAIN_1,
		RUNNING_LONG_TRAIN_2,
		COIN = 200,
		ITEM_DOUBLE_JUMP,
		ITEM_DOUBLE_SCORE,
		ITEM_MAGNET,
		ITEM_FLY,
		ITEM_GIFT,
		ITEM_GOLD,
		ITEM_MAIL,
		ITEM_SPEIAL_MAIL,
		ITEM_WEEK_COLLECT,
		/// <summary>
		/// The letters are contiguous: A at 210 through Z at 235, then A_1 at 236 through Z_1 at
		/// 261. Subtracting ITEM_WORD_A, or ITEM_WORD_A_1 for the second set, gives a 0–25 letter
		/// offset; ITEM_WORD_C gives 2.
		/// </summary>
		ITEM_WORD_A,
		ITEM_WORD_B,
		ITEM_WORD_C,
		ITEM_WORD_D,
		ITEM_WORD_E,
		ITEM_WORD_F,
		ITEM_WORD_G,
		ITEM_WORD_H,
		ITEM_WORD_I,
		ITEM_WORD_J,
		ITEM_WORD_K,
		ITEM_WORD_L,
		ITEM_WORD_M,
		ITEM_WORD_N,
		ITEM_WORD_O,
		ITEM_WORD_P,
		ITEM_WORD_Q,
		ITEM_WORD_R,
		ITEM_WORD_S,
		ITEM_WORD_T,
		ITEM_WORD_U,
		ITEM_WORD_V,
		ITEM_WORD_W,
		ITEM_WORD_X,
		ITEM_WORD_Y,
		ITEM_WORD_Z,
		ITEM_WORD_A_1,
		ITEM_WORD_B_1,
		ITEM_WORD_C_1,
		ITEM_WORD_D_1,
		ITEM_WORD_E_1,
		ITEM_WORD_F_1,
		ITEM_WORD_G_1,
		ITEM_WORD_H_1,
		ITEM_WORD_I_1,
		ITEM_WORD_J_1,
		ITEM_WORD_K_1,
		ITEM_WORD_L_1,
		ITEM_WORD_M_1,
		ITEM_WORD_N_1,
		ITEM_WORD_O_1,
		ITEM_WORD_P_1,
		ITEM_WORD_Q_1,
		ITEM_WORD_R_1,
		ITEM_WORD_S_1,
		ITEM_WORD_T_1,
		ITEM_WORD_U_1,
		ITEM_WORD_V_1,
		ITEM_WORD_W_1,
		ITEM_WORD_X_1,
		ITEM_WORD_Y_1,
		ITEM_WORD_Z_1,
		ITEM_WORD_CHAR,
		ITEM_BASKETBALL,
		COMBO_START = 500,
		COMBO_END,
		NUM,
	};

	public enum Coin_Define
	{
		/// <summary>
		/// Values start at 1, so 0 is not a member here either; SINGLE through RIGHT_3 run from 1
		/// to 11.
		/// </summary>
		SINGLE = 1,
		STRAIGHT_3,
		Z_CLOCKWISE_6,
		Z_ANTICLOCKWISE_6,
		JUMP_8,
		STRAIGHT_4,
		STRAIGHT_5,
		STRAIGHT_6,
		JUMP_6,
		LEFT_3,
		RIGHT_3,
	};

    /// <summary>
    /// The fields are private and written only by the constructor, and the properties only read
    /// them. A default instance has ShopItem 0 (UseItem_ProtectItem), price 0, id 0, a null name
    /// and amount 0.
    /// </summary>
    public struct PurcahsableItem
    {
        ShopItemType shopItem;
        double price;
        int id;
        string name;
        int amount;
        public PurcahsableItem(ShopItemType t, double price, int pid, string name, int amount)
        {
            this.shopItem = t;
            this.price = price;
            this.id = pid;
            this.name = name;
            this.amount = amount;
        }
        public ShopItemType ShopItem
        {
            get { return shopItem; }
        }
        public double Price
        {
            get { return price; }
        }
        public int Id
        {
            get { return id; }
        }
        public string Name
        {
            get { return name; }
        }
        public int Amount
        {
            get { return amount ; }
        }
    }
    /// <summary>
    /// Seventeen products whose Id equals their array index (0–16), so kProductsForPurchase[id]
    /// returns the product with that Id. Each Name matches its ShopItemType member name. Amount is
    /// 4, 10, 30 or 50 for the gold bags, 10000 to 300000 for the coin bags, and 1 for every flag
    /// and Relive_Skill entry. Prices are doubles: Coin_Bag_Small is 8.00 for 28000, or 3500 per
    /// unit of price.
    /// </summary>
    public static PurcahsableItem[] kProductsForPurchase =
    {
	new PurcahsableItem(ShopItemType.Gold_Bag_Little, 4.00, 0,
    "Gold_Bag_Little",4),
	new PurcahsableItem(ShopItemType.Gold_Bag_Small, 8.00, 1,
    "Gold_Bag_Small",10),
    new PurcahsableItem(ShopItemType.Gold_Bag_Medium, 20.00, 2,
    "Gold_Bag_Medium",30),
	new PurcahsableItem(ShopItemType.Gold_Bag_Large, 25.00, 3,
    "Gold_Bag_Large",50),

	new PurcahsableItem(ShopItemType.Coin_Bag_Little, 4.00, 4,
    "Coin_Bag_Little",10000),
	new PurcahsableItem(ShopItemType.Coin_Bag_Small, 8.00, 5,
    "Coin_Bag_Small",28000),
    new PurcahsableItem(ShopItemType.Coin_Bag_Medium, 15.00, 6,
    "Coin_Bag_Medium",80000),
	new PurcahsableItem(ShopItemType.Coin_Bag_Large, 25.00, 7,
    "Coin_Bag_Large",300000),
    new PurcahsableItem(ShopItemType.DoubleCoin_BuyFlag, 12.00, 8,
    "DoubleCoin_BuyFlag",1),
	new PurcahsableItem(ShopItemType.NewbieGift_BuyFlag, 6.00, 9,
    "NewbieGift_BuyFlag",1),
	new PurcahsableItem(ShopItemType.Relive_Skill, 20.00, 10,
    "Relive_Skill",1),
	new PurcahsableItem(ShopItemType.LuckyGift_BuyFlag, 2.00, 11,
    "LuckyGift_BuyFlag",1),
	new PurcahsableItem(ShopItemType.ValuableGift_BuyFlag, 0.10, 12,
    "ValuableGift_BuyFlag",1),
    new PurcahsableItem(ShopItemType.RewardPackage_BuyFlag, 20.00, 13,
    "RewardPackage_BuyFlag",1),
	new PurcahsableItem(ShopItemType.DeluxPackage_BuyFlag, 15.00, 14,
    "DeluxPackage_BuyFlag",1),
	new PurcahsableItem(ShopItemType.MisteryCharacter_BuyFlag, 10.00,15,
    "MisteryCharacter_BuyFlag",1),
	new PurcahsableItem(ShopItemType.CharacterPackage_BuyFlag, 15.00, 16,
    "CharacterPackage_BuyFlag",1),
    };	

}
