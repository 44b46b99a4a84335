/// <summary>
/// Static openers for offer menus, each calling KMenuMgr.OpenMenu with a 0.5 backdrop alpha and its
/// shop item, and returning the opened menu or null. Most open only while a saved record flag is 0.
/// The character package also needs an unowned character among indices 0 to 6, and the mystery
/// character needs index 4 to be missing from either ownership list. The deluxe package instead
/// checks the owned count of its item type.
/// </summary>
public class KMenuDefine{

    public static KMenuBase OpenQuickBuyCharacterPackage() {
        bool[] haveCharFlag = KPlayerCharMgr.Instance.GetCharAvailableFlag();
        // The scan runs from 6 down to 0 and stops at the first unowned slot; if all seven are
        // owned, it ends at -1. The flag array must therefore have at least seven entries.
        int unHaveIndex = 6;
        for (; unHaveIndex >= 0; unHaveIndex--) {
            if (haveCharFlag[unHaveIndex] == false) {
                break;
            }
        }
        if (unHaveIndex < 0) {
            return null;
        } else {
            GameDefine.ShopItemData sd = GameDataMgr.Instance.shopItemData_MainMenu_CharacterPackage;
            // The index found is used only as found or not found. Even with a character missing, a
            // nonzero buy flag still returns null.
            if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.CharacterPackage_BuyFlag) == 0)
                return KMenuMgr.Instance.OpenMenu(GameMenu.QuickBuyAllCharacters,true,0.5f,sd);
            else return null;
        }
    }

    public static KMenuBase OpenQuickBuyMisteryCharMenu() {
        // Character 4 is checked both in the list for skin ID 2 and in the default list. The menu
        // opens if either one lacks it.
        bool osHave = KPlayerCharMgr.Instance.GetCharAvailableFlagWithSkinID(2)[4];
        bool gameHave = KPlayerCharMgr.Instance.GetCharAvailableFlag()[4];
        if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MisteryCharacter_BuyFlag) == 0) {
            if (!osHave || !gameHave) {
                GameDefine.ShopItemData sd = GameDataMgr.Instance.shopItemData_MainMenu_MisteryCharacter;
                return KMenuMgr.Instance.OpenMenu(GameMenu.QuickBuyCharacter, true,0.5f,sd);
            }
        }
        return null;
    }

    public static KMenuBase OpenQuickBuyDoubleCoinMenu()
    {
        if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DoubleCoin_BuyFlag) == 0) {
            GameDefine.ShopItemData sd = GameDataMgr.Instance.shopItemData_DoubleCoin;
            return KMenuMgr.Instance.OpenMenu(GameMenu.QuickBuyDoubleCoin, true, 0.5f, sd);
        }
        else return null;
    }

    public static KMenuBase OpenQuickBuyDeluxPackageMenu() {
        GameDefine.ShopItemData sd = GameDataMgr.Instance.shopItemData_MainMenu_DeluxPackage;
        // This offer uses the number of owned items of the package's shop type rather than a
        // record flag, so it reappears whenever that count is 0.
        if (GameAttrDataMgr.Instance.GetItemNumByShopItemType(sd.shopType) == 0)
            return KMenuMgr.Instance.OpenMenu(GameMenu.QuickBuyDeluxPackage, true,0.5f,sd);
        else return null;
    }
	
    public static KMenuBase OpenQuickBuyRelieveSkill(){
        if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Relive_Skill) == 0) {
            // Unlike the others, this call passes the shop item inline and keys on the
            // Relive_Skill record rather than a buy flag.
            return KMenuMgr.Instance.OpenMenu(GameMenu.QuickBuyRelieveSkill,true,0.5f,GameDataMgr.Instance.shopItemData_Relive);
        } else return null;
    }

    public static KMenuBase OpenJiangliPackageMenu() {
        if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.RewardPackage_BuyFlag) == 0) {
            return KMenuMgr.Instance.OpenMenu(GameMenu.QuickBuyGift,true,0.5f,GameDataMgr.Instance.shopItemData_MainMenu_AwardPackage);
        } else return null;
    }

    public static KMenuBase OpenNewbieAwardMenu() {
        // As with the other flag checks, any nonzero record value suppresses the menu and returns
        // null.
        if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.NewbieGift_BuyFlag) == 0) {
            GameDefine.ShopItemData sd = GameDataMgr.Instance.shopItemData_NewbieGift;
            return KMenuMgr.Instance.OpenMenu(GameMenu.QuickBuyNewbie,true,0.5f,sd);
        } else return null;
    }
}
