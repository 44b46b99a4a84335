/*
 * Runs a character and skin selection screen: a centered scrolling list of seven characters, three
 * skin tabs, a live 3D preview model, and one button that either selects an owned character and
 * skin or buys it. Open seeds the preview state from its argument or from the stored selection,
 * then centers the list on that character, and the centering callback re-previews whenever a
 * different character lands in the middle. PreviewCharacter is the single path that swaps the
 * model and refreshes the labels, and it relies on nowSelectChar and nowSelectSkinID being written
 * before the button is refreshed. Purchases go through GameCore and KPlayerCharMgr, after which
 * the button and the ownership icons are redrawn.
 */
using System;
using UnityEngine;

public class KChangeCharMenu : KMenuBase
{
    public UISprite currencySpr;
    public UILabel nameLabel;
    public UISprite buttonFrameSpr;
    public UISprite buttonFrameBGSpr;

    public Transform currencyBarTransform;
    public BoxCollider boxCollider;
    public UIButton closeButtn;
    public Transform frameParent;
    public UICenterOnChild centerOfChildParent;
    public UIButton selectOrBuyButton;
    public UILabel selectOrBuyLabel;
    public UISprite selectOrBuySpr;

    public GameObject skinButton_0;
    public GameObject skinButton_1;
    public GameObject skinButton_2;

    public UILabel skinLabel_Condition;
    public UILabel skinLabel_Ability;
    public UILabel skinLabel_SpecialAbility;

    public GameObject char_0_GameObject;
    public GameObject char_1_GameObject;
    public GameObject char_2_GameObject;
    public GameObject char_3_GameObject;
    public GameObject char_4_GameObject;
    public GameObject char_5_GameObject;
    public GameObject char_6_GameObject;
    public UISprite char_0_HaveIcon;
    public UISprite char_1_HaveIcon;
    public UISprite char_2_HaveIcon;
    public UISprite char_3_HaveIcon;
    public UISprite char_4_HaveIcon;
    public UISprite char_5_HaveIcon;
    public UISprite char_6_HaveIcon;

    public GameObject buffobj;
    public GameObject disobj;
    public UILabel lab_time;
    public UILabel lab_name;
    public UILabel lab_buff;
    public UILabel lab_discounttime;
    public UISprite sp_buff;

    public GameObject skin0dis;
    public GameObject skin1dis;
    public GameObject skin2dis;
    public UISprite skin1_sp;


    /// <summary>
    /// Discount menu whose close callback this menu registers in Open; kept so Close can unregister
    /// it.
    /// </summary>
    private KMenuBase discountMenu = null;
    /// <summary>
    /// Character shown in the preview, which is not necessarily the committed choice; only
    /// SelectOrBuyButtonCallback commits it through SetNowSelectChar. Index 0 to 6, matching
    /// GetCharGameObjectArr.
    /// </summary>
    private int nowSelectChar = 0;
    /// <summary>
    /// Skin tab shown in the preview (0, 1 or 2). InitNowButtonByPreviewChar reads this field
    /// rather than a parameter, so it must be set before that call.
    /// </summary>
    private int nowSelectSkinID = 0;
    /// <summary>
    /// Local position for the preview model; Open overwrites z each time so the model sits 50 units
    /// in front of this menu's own depth.
    /// </summary>
    private Vector3 charSetPos = new Vector3(-123, -42);
    private Vector3 charScale = new Vector3(320f, 320f, 320f);

    /// <summary>
    /// Wires the close button, the list-centering callback, the buy or select button, and all three
    /// skin tabs, which share one handler that tells them apart by GameObject name.
    /// </summary>
    public override void Init()
    {
        base.Init();

        InitCloseButton();

        centerOfChildParent.onCenter = this.CallbackOnCenter;
        centerOfChildParent.Recenter();
        UIEventListener.Get(selectOrBuyButton.gameObject).onClick = SelectOrBuyButtonCallback;

        UIEventListener.Get(skinButton_0.gameObject).onClick = SkinSelectedCallback;
        UIEventListener.Get(skinButton_1.gameObject).onClick = SkinSelectedCallback;
        UIEventListener.Get(skinButton_2.gameObject).onClick = SkinSelectedCallback;
    }

    /// <summary>
    /// Expects sysObj to be null or an int array of at least three entries: character id, skin id
    /// and an open state, where a state of 1 prevents the random discount popup.
    /// </summary>
    public override void Open(float blackMask, object sysObj)
    {
        //选人界面打开的时候显示角色
        KPlayerCharMgr.Instance.SetPlayerModelActive(true);
        // Sets z before any preview, because PreviewCharacter copies charSetPos onto the model.
        charSetPos.z = this.transform.localPosition.z - 50;

        base.Open(blackMask, sysObj);

        //reset
        nowSelectChar = -1;
        nowSelectSkinID = -1;

        AsNormalMenu();

        int ownCharID = KPlayerCharMgr.Instance.GetNowSelectCharIDReal();
        nowSelectChar = -1;
        nowSelectSkinID = -1;
        int presetSkinID = -1;

        int openState = 0;

        if (sysObj != null)
        {
            int[] arr = (int[])sysObj;
            int c_id = arr[0];
            // Out-of-range ids fall back to character 3 and skin 0; the log prints the value after
            // the fallback.
            if (c_id < 0 || c_id > 6)
            {
                c_id = 3;
                Debug.LogError("error default id:" + c_id);
            }
            ownCharID = c_id;
            int skinID = arr[1];
            if (skinID < 0 || skinID > 6)
            {
                skinID = 0;
                Debug.LogError("error default SKIN id:" + skinID);
            }
            openState = arr[2];
            nowSelectSkinID = skinID;
            presetSkinID = skinID;
        }
        else
        {
            // With no argument, the previewed skin is the one stored for the player's current
            // character.
            nowSelectSkinID = KPlayerCharMgr.Instance.GetSkinIDByCharID(ownCharID);
        }

        nowSelectChar = ownCharID;
       
        //初始化显示角色模型
        PreviewCharacter(ownCharID, nowSelectSkinID);


        // Centering can fire CallbackOnCenter for whichever entry is nearest, which may preview
        // that entry with its stored skin before CenterOn moves back to the wanted character.
        centerOfChildParent.Recenter();
        centerOfChildParent.CenterOn(GetNowSelectCharTransform(ownCharID));

        UpdateCharStateIcon();

        // Applied again after centering, because the centering callback previews with the
        // character's stored skin and would otherwise replace the skin passed in sysObj.
        if (presetSkinID != -1)
        {
            PreviewCharacter(nowSelectChar, presetSkinID);
        }


        KMenuBase quickBuyMenu = KMenuDefine.OpenQuickBuyMisteryCharMenu();
        if (quickBuyMenu == null)
        {
            // Integer Random.Range excludes the upper bound, so the roll is 0, 1 or 2 and the
            // popup check passes one time in three.
            int discountRoll = UnityEngine.Random.Range(0, 3);

            if (HDiscount.ishave() == false && discountRoll == 0 && openState != 1)
            {
                KMenuMgr.Instance.OpenMenu(GameMenu.HDiscount, true, 0.5f, false);
                // The model is hidden while the popup is up, so it is not drawn over it; the close
                // callback below shows it again.
                KPlayerCharMgr.Instance.SetPlayerModelActive(false);
            }

            // Looked up even when not opened just now, so an already open discount menu also gets
            // the restore callback.
            discountMenu = KMenuMgr.Instance.GetMenu(GameMenu.HDiscount);
            if (discountMenu != null)
            {
                // Restores visibility, position and scale on close, since other menus may have
                // hidden or moved the shared player model.
                CommCallbackWithSysObj closeCallback = (tmpGo) =>
                {
                    KPlayerCharMgr.Instance.SetPlayerModelActive(true);
                    //修改角色相对位置
                    KPlayerCharMgr.Instance.SetCharPos(charSetPos);
                    //更改角色大小
                    KPlayerCharMgr.Instance.SetPlayerModelScale(charScale);
                };

                discountMenu.SetCloseCallback(closeCallback, null);
            }
        }

    }


    /// <summary>
    /// Commits the selection through GameCore before the base close, then hides the shared model
    /// and detaches the discount close callback so that closing the discount menu later does not
    /// show the model again.
    /// </summary>
    public override void Close()
    {
        GameCore.Instance.ConfirmSelectChar();
        base.Close();

        KPlayerCharMgr.Instance.SetPlayerModelActive(false);

        if (discountMenu != null)
        {
            discountMenu.RemoveCloseCallback();
        }
    }

    /// <summary>
    /// Hides the frame, close button and currency bar and turns off the blocking collider, for when
    /// this menu is embedded in another screen.
    /// </summary>
    public void AsInnerMenu()
    {
        frameParent.gameObject.SetActive(false);
        closeButtn.gameObject.SetActive(false);
        currencyBarTransform.gameObject.SetActive(false);
        boxCollider.enabled = false;
    }

    /// <summary>
    /// Reverses AsInnerMenu; Open always calls this, so the embedded look must be re-applied after
    /// each Open.
    /// </summary>
    public void AsNormalMenu()
    {
        frameParent.gameObject.SetActive(true);
        closeButtn.gameObject.SetActive(true);
        currencyBarTransform.gameObject.SetActive(true);
        boxCollider.enabled = true;
    }

    /// <summary>
    /// Refreshes each list entry's thumbnail to its stored skin and the ownership icon, bright for
    /// the committed character and dimmed for other owned ones, hidden when not owned.
    /// </summary>
    private void UpdateCharStateIcon()
    {
        UISprite[] charStateIconArr = new UISprite[]{
            char_0_HaveIcon, 
            char_1_HaveIcon, 
            char_2_HaveIcon,
            char_3_HaveIcon, 
            char_4_HaveIcon, 
            char_5_HaveIcon, 
            char_6_HaveIcon,
        };

        // Uses the committed character, not the previewed one, to choose which owned icon is shown
        // at full brightness.
        int selectCharIDReal = KPlayerCharMgr.Instance.GetNowSelectCharIDReal();

        var charGOArr = GetCharGameObjectArr();
        var flagArr = KPlayerCharMgr.Instance.GetCharAvailableFlag();
        for (int i = 0; i < charGOArr.Length; i++)
        {
            string charSpriteName = "" + i;
            int skinID = KPlayerCharMgr.Instance.GetSkinIDByCharID(i);
            // Thumbnail sprite name is character index, underscore, stored skin: character 2 with
            // skin 1 gives "2_1".
            charSpriteName = charSpriteName + "_" + skinID;
            charGOArr[i].transform.FindChild("Overlay").GetComponent<UISprite>().spriteName = charSpriteName;

            // flagArr is indexed with the same i as the seven GameObjects, so it is expected to
            // hold at least seven entries.
            if (flagArr[i])
            {
                charStateIconArr[i].gameObject.SetActive(true);

                if (i == selectCharIDReal)
                {
                    charStateIconArr[i].color = new Color(1f, 1f, 1f);
                }
                else
                {
                    charStateIconArr[i].color = new Color(0.2f, 0.2f, 0.2f);
                }

            }
            else
            {
                charStateIconArr[i].gameObject.SetActive(false);
            }
        }



        #region 折扣，限时计时器的显示
        // When HDiscount.ishave() is true, the skin 0 and skin 2 badges are hidden, and the skin 1
        // badge stays only if some character still has its new flag.
        if (HDiscount.ishave())
        {
            skin0dis.SetActive(false);
            skin2dis.SetActive(false);
            var flagsNew = KPlayerCharMgr.Instance.GetCharShowNewFlag();
            bool hasNewFlag = false;
            for (int i = 0; i < flagsNew.Length; i++)
            {
                if (flagsNew[i] == true)
                    hasNewFlag = true;
            }
            if (!hasNewFlag)
                skin1dis.SetActive(false);
        }
        #endregion
    }

    /// <summary>
    /// Central preview path used by Open, the skin tabs and the centering callback. Order matters:
    /// the state fields are written before InitNowButtonByPreviewChar, which reads nowSelectSkinID.
    /// </summary>
    private void PreviewCharacter(int id, int skinID)
    {
        SelectedSkinUpdateButtonColor(skinID);

        nowSelectChar = id;
        nowSelectSkinID = skinID;

        InitNowButtonByPreviewChar(id);

        // Model index packs skin into the tens digit: character 4 with skin 2 gives 24, character
        // 3 with skin 0 gives 3.
        int realCharIndex = nowSelectChar + nowSelectSkinID * 10;
        //更换角色模型
        KPlayerCharMgr.Instance.ChangePlayerModel(realCharIndex);
        //修改角色相对位置
        KPlayerCharMgr.Instance.SetCharPos(charSetPos);
        //更改角色大小
        KPlayerCharMgr.Instance.SetPlayerModelScale(charScale);


        nameLabel.text = KPlayerCharMgr.Instance.GetName(nowSelectChar, skinID);

        UpdateBuffObj(id);

        #region 是否显示New图标
        // Viewing skin 1 of a character flagged as new clears that flag. The stored record goes
        // through KDataUtil.sEncodingIntData with this character's index and false and is saved
        // back, so the badge stays hidden on later opens.
        if (skinID == 1)
        {
            var flagsNew = KPlayerCharMgr.Instance.GetCharShowNewFlag();
            if (flagsNew[id])
            {
                skin1dis.SetActive(false);
                int values = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Show_Flag_Data);
                values = KDataUtil.sEncodingIntData(values, id, false);
                GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Show_Flag_Data, values);
            }
        }
        #endregion
    }


    /// <summary>
    /// Shows the highlight sprite on only the tab matching skinID; any other value leaves all three
    /// tabs unhighlighted.
    /// </summary>
    private void SelectedSkinUpdateButtonColor(int skinID)
    {
        skinButton_0.GetComponent<UISprite>().enabled = false;
        skinButton_1.GetComponent<UISprite>().enabled = false;
        skinButton_2.GetComponent<UISprite>().enabled = false;

        switch (skinID)
        {
            case 0:
                skinButton_0.GetComponent<UISprite>().enabled = true;
                break;
            case 1:
                skinButton_1.GetComponent<UISprite>().enabled = true;
                break;
            case 2:
                skinButton_2.GetComponent<UISprite>().enabled = true;
                break;
        }
    }

    /// <summary>
    /// Sets the action button's text, colours, frame sprite and price icon for the previewed
    /// character and nowSelectSkinID, then shows the skin description labels for that tab.
    /// </summary>
    private void InitNowButtonByPreviewChar(int id)
    {
        int nowSelectCharIDReal = KPlayerCharMgr.Instance.GetNowSelectCharIDReal();
        int nowSelectCharSkinIDReal = KPlayerCharMgr.Instance.GetNowSelectCharSkinIDReal();

        // Ownership is checked twice: the skin flag for this tab and the base character flag. A
        // skin only counts as usable when both are true.
        var currentCharHave = KPlayerCharMgr.Instance.GetCharAvailableFlagWithSkinID(nowSelectSkinID);
        bool isHave = currentCharHave[id];
        bool isBaseHave = KPlayerCharMgr.Instance.GetCharAvailableFlag()[id];

        #region 15点活动冲突处理相关
        int priceY = 0;
        bool isDiscountChar;
        // When the previewed character and skin match the HDiscount offer, the price and icon move
        // up by 10 to leave room for the discount marker shown below.
        if (HDiscount.GetCharid() == id && HDiscount.GetSkinid() == nowSelectSkinID)
        {
            isDiscountChar = true;
            priceY = 10;
        }
        else
        {
            isDiscountChar = false;
            priceY = 0;
        }
        #endregion
        disobj.SetActive(false);

        if (isHave && isBaseHave)
        {
            selectOrBuySpr.gameObject.SetActive(false);
            selectOrBuyLabel.transform.localPosition = Vector3.zero;

            // Owned, and also matching the committed character and skin: the button shows "已选"
            // (selected) in blue with frame 01_03; otherwise "使用" (use) in orange with frame
            // 01_01.
            if (nowSelectCharIDReal == id && nowSelectCharSkinIDReal == nowSelectSkinID)
            {
                selectOrBuyLabel.text = "已选";
                selectOrBuyLabel.gradientTop = CommTools.ConvertColor(58, 189, 238, 1);
                selectOrBuyLabel.gradientBottom = CommTools.ConvertColor(0, 115, 184, 1);

                buttonFrameBGSpr.color = CommTools.ConvertColor(206, 247, 255, 1);
                buttonFrameSpr.spriteName = "01_03";
                buttonFrameSpr.GetComponent<UIButton>().normalSprite = "01_03";
            }
            else
            {
                selectOrBuyLabel.text = "使用";
                selectOrBuyLabel.gradientTop = CommTools.ConvertColor(246, 180, 0, 1);
                selectOrBuyLabel.gradientBottom = CommTools.ConvertColor(234, 80, 14, 1);

                buttonFrameBGSpr.color = CommTools.ConvertColor(255, 255, 255, 1);
                buttonFrameSpr.spriteName = "01_01";
                buttonFrameSpr.GetComponent<UIButton>().normalSprite = "01_01";
            }
        }
        else
        {
            // Not owned: the button always uses the orange purchase style, and the text depends on
            // the skin tab.
            selectOrBuyLabel.gradientTop = CommTools.ConvertColor(246, 180, 0, 1);
            selectOrBuyLabel.gradientBottom = CommTools.ConvertColor(234, 80, 14, 1);

            buttonFrameBGSpr.color = CommTools.ConvertColor(255, 255, 255, 1);
            buttonFrameSpr.spriteName = "01_01";
            buttonFrameSpr.GetComponent<UIButton>().normalSprite = "01_01";


            selectOrBuySpr.gameObject.SetActive(true);

            switch (nowSelectSkinID)
            {
                case 0:


                    selectOrBuyLabel.transform.localPosition = new Vector3(24f, priceY);
                    currencySpr.gameObject.SetActive(true);

                    int priceGold = KPlayerCharMgr.Instance.GetCharPriceGold(id);
                    int priceCoin = KPlayerCharMgr.Instance.GetCharPriceCoin(id);
                    // A gold price above zero takes priority; otherwise the coin price is shown.
                    // SelectOrBuyButtonCallback makes the same choice when charging.
                    bool isPriceWithGold = (priceGold > 0);
                    int realPriceCoin = priceCoin;
                    if (isPriceWithGold)
                    {
                        realPriceCoin = priceGold;
                        currencySpr.spriteName = "icon_money06";
                    }
                    else
                    {
                        realPriceCoin = priceCoin;
                        currencySpr.spriteName = "icon_money01";
                    }

                    selectOrBuyLabel.text = "" + realPriceCoin;

                    // All operands are int, so the divisions truncate before conversion to float:
                    // "1500" with font size 30 gives 4*30=120, 120/2/2=30, plus 2, so the icon
                    // sits at x=-32, left of the centered text.
                    float currencyOffset = (selectOrBuyLabel.text.Length * selectOrBuyLabel.fontSize) / 2 / 2 + 2;
                    currencySpr.transform.localPosition = new Vector3(-currencyOffset, priceY);

                    if (isDiscountChar)
                    {
                        disobj.SetActive(true);
                    }
                    else
                    {
                        disobj.SetActive(false);
                    }

                    break;
                case 1:

                    // Skin 1 needs the base character, and also its unlock condition, before a
                    // coin price is shown; otherwise the button shows text only and the currency
                    // icon is hidden.
                    if (isBaseHave)
                    {
                        if (KPlayerCharMgr.Instance.CheckSkin1Unlock(id))
                        {
                            selectOrBuyLabel.transform.localPosition = new Vector3(24f, priceY);
                            currencySpr.gameObject.SetActive(true);

                            currencySpr.spriteName = "icon_money01";

                            selectOrBuyLabel.text = "" + KPlayerCharMgr.Instance.GetSkin1CoinPrice(id);

                            float skinCurrencyOffset = (selectOrBuyLabel.text.Length * selectOrBuyLabel.fontSize) / 2 / 2 + 2;
                            currencySpr.transform.localPosition = new Vector3(-skinCurrencyOffset, priceY);
                            if (isDiscountChar)
                            {
                                disobj.SetActive(true);
                            }
                            else
                            {
                                disobj.SetActive(false);
                            }
                        }
                        else
                        {
                            currencySpr.gameObject.SetActive(false);

                            // "需达成条件" means the condition must be met first.
                            selectOrBuyLabel.text = "需达成条件";

                            selectOrBuyLabel.transform.localPosition = Vector3.zero;
                        }
                    }
                    else
                    {
                        currencySpr.gameObject.SetActive(false);

                        // "需拥有基本角色" means the base character must be owned first.
                        selectOrBuyLabel.text = "需拥有基本角色";

                        selectOrBuyLabel.transform.localPosition = Vector3.zero;
                    }

                    break;
                case 2:

                    // Skin 2 is priced in gold and needs only the base character.
                    if (isBaseHave)
                    {
                        selectOrBuyLabel.transform.localPosition = new Vector3(24f, priceY);
                        currencySpr.gameObject.SetActive(true);

                        currencySpr.spriteName = "icon_money06";

                        selectOrBuyLabel.text = "" + KPlayerCharMgr.Instance.GetSkin2Gold(id);

                        float skinCurrencyOffset = (selectOrBuyLabel.text.Length * selectOrBuyLabel.fontSize) / 2 / 2 + 2;
                        currencySpr.transform.localPosition = new Vector3(-skinCurrencyOffset, priceY);
                        if (isDiscountChar)
                        {
                            disobj.SetActive(true);
                        }
                        else
                        {
                            disobj.SetActive(false);
                        }
                    }
                    else
                    {
                        currencySpr.gameObject.SetActive(false);

                        selectOrBuyLabel.text = "需拥有基本角色";

                        selectOrBuyLabel.transform.localPosition = Vector3.zero;
                    }

                    break;
            }
        }


        // Skin 0 hides all three description labels. Skin 1 shows condition and ability, skin 2
        // shows ability and special ability, and the special label's parent is shifted by -50 on y
        // for skin 1 and back to 0 for skin 2.
        switch (nowSelectSkinID)
        {
            case 0:
                skinLabel_Ability.gameObject.SetActive(false);
                skinLabel_Condition.gameObject.SetActive(false);
                skinLabel_SpecialAbility.gameObject.SetActive(false);



                break;
            case 1:

                skinLabel_Ability.gameObject.SetActive(true);
                skinLabel_Condition.gameObject.SetActive(true);
                skinLabel_SpecialAbility.gameObject.SetActive(false);

                UpdateCharSkinAbilityLabel(id, nowSelectSkinID, isBaseHave);

                skinLabel_SpecialAbility.transform.parent.localPosition = new Vector3(0f, -50, 0);
                break;
            case 2:

                skinLabel_Condition.gameObject.SetActive(false);
                skinLabel_Ability.gameObject.SetActive(true);
                skinLabel_SpecialAbility.gameObject.SetActive(true);

                UpdateCharSkinAbilityLabel(id, nowSelectSkinID, isBaseHave);


                skinLabel_SpecialAbility.transform.parent.localPosition = new Vector3(0f, 0, 0);
                break;
        }
    }

    /// <summary>
    /// Fills all three description labels; visibility is decided by the caller, so texts are set
    /// even for labels it keeps hidden. ownBaseChar is not read here.
    /// </summary>
    private void UpdateCharSkinAbilityLabel(int charID, int charSkinID, bool ownBaseChar)
    {
        skinLabel_Condition.text = KPlayerCharMgr.Instance.GetSkinCondition(charID, charSkinID);


        int balanceCoinPlusRate = KPlayerCharMgr.Instance.GetSkinAbility_BalanceCoinPlusRate(charID, charSkinID);
        int balanceScorePlusRate = KPlayerCharMgr.Instance.GetSkinAbility_BalanceScorePlusRate(charID, charSkinID);

        // Builds two lines of settlement bonuses: rates 10 and 5 give "结算金币增加10%" and "结算分数增加5%",
        // meaning coin and score gained at settlement increase by those percentages.
        string desc = "结算金币增加" + balanceCoinPlusRate + "%";
        desc += "\n";
        desc += "结算分数增加" + balanceScorePlusRate + "%";
        skinLabel_Ability.text = "技能:\n" + desc;

        skinLabel_SpecialAbility.text = "特殊能力:\n" + KPlayerCharMgr.Instance.GetSkinSpecialSkillDesc(charID, charSkinID);
    }

    /// <summary>
    /// Skin id comes from the tab's GameObject name after its first five characters, so a tab named
    /// like "Skin_2" yields 2; a name that is shorter or not numeric there makes int.Parse throw.
    /// The character stays the same and only the skin changes.
    /// </summary>
    void SkinSelectedCallback(GameObject go)
    {
        int skinID = int.Parse(go.name.Substring(5));

        PreviewCharacter(nowSelectChar, skinID);
    }

    /// <summary>
    /// Uses the same two ownership checks as InitNowButtonByPreviewChar. If both pass it commits
    /// the previewed pair; otherwise it tries to buy according to the skin tab. The ownership icons
    /// are refreshed in every case.
    /// </summary>
    private void SelectOrBuyButtonCallback(GameObject go)
    {
        var currentCharHave = KPlayerCharMgr.Instance.GetCharAvailableFlagWithSkinID(nowSelectSkinID);
        bool isHave = currentCharHave[nowSelectChar];
        bool isBaseHave = KPlayerCharMgr.Instance.GetCharAvailableFlag()[nowSelectChar];

        if (isHave && isBaseHave)
        {
            // Commits the choice, then forces a save so it persists, then redraws the button,
            // which now shows the selected state.
            KPlayerCharMgr.Instance.SetNowSelectChar(nowSelectChar, nowSelectSkinID);

            GameAttrDataMgr.Instance.LazyForceSaveData();

            //刷新当前按钮的状态文本等数据
            InitNowButtonByPreviewChar(nowSelectChar);

        }
        else
        {
            switch (nowSelectSkinID)
            {
                case 0:

                    int priceGold = KPlayerCharMgr.Instance.GetCharPriceGold(nowSelectChar);
                    int priceCoin = KPlayerCharMgr.Instance.GetCharPriceCoin(nowSelectChar);
                    // The currency is picked exactly as in the price display, so the amount
                    // charged matches the number shown.
                    bool isPriceWithGold = (priceGold > 0);

                    int realPriceCoin = priceCoin;
                    GameAttrDataMgr.RecordType valueType = GameAttrDataMgr.RecordType.OwnCoin;
                    if (isPriceWithGold)
                    {
                        realPriceCoin = priceGold;
                        valueType = GameAttrDataMgr.RecordType.OwnGold;
                    }
                    else
                    {
                        realPriceCoin = priceCoin;
                        valueType = GameAttrDataMgr.RecordType.OwnCoin;
                    }

                    int ownCoin = GameAttrDataMgr.Instance.GetRecordAttrInt(valueType);
                    // Funds are checked against the record matching the chosen currency before any
                    // spending, so nothing is deducted when the balance is short.
                    if (ownCoin >= realPriceCoin)
                    {
                        if (isPriceWithGold)
                        {
                            GameCore.Instance.SpendGold(realPriceCoin, false);
                        }
                        else
                        {
                            GameCore.Instance.SpendCoin(realPriceCoin, false);
                        }

                        //角色任务
                        KMissionMgr.Instance.NotifyMissionEvent(
                            MissionDefine.MissionEventDefine.A_GotNewCharacter,
                            1);
                        //直接购买解锁游戏中人物
                        GameCore.Instance.purchaseCharacterSkin(nowSelectChar, GameAttrDataMgr.RecordType.Char_Available_Flag_Data);
                        //刷新按钮文本等
                        InitNowButtonByPreviewChar(nowSelectChar);
                        //产生金币消耗
                        KMenuModel_CurrencyBar.UpdateAllCurrencyBar();


                        {
                            // Counts owned characters after the purchase to grant milestone skin
                            // unlocks: 5 or more unlocks skin 1 of character 6, and 7 or more also
                            // unlocks skin 1 of character 0. Buying the fifth gives count 5, so
                            // only character 6 unlocks.
                            bool[] currentCharHaveArr = KPlayerCharMgr.Instance.GetCharAvailableFlag();

                            int count = 0;
                            for (int i = 0; i < currentCharHaveArr.Length; i++)
                            {
                                if (currentCharHaveArr[i])
                                {
                                    ++count;
                                }
                            }

                            if (count >= 5)
                            {
                                KPlayerCharMgr.Instance.UnlockSkin1(6);
                            }
                            if (count >= 7)
                            {
                                KPlayerCharMgr.Instance.UnlockSkin1(0);
                            }


                        }



                    }
                    else
                    {
                        // The model is hidden before the currency shop opens so it is not drawn
                        // over that menu; isPriceWithGold tells the shop which currency was short.
                        KPlayerCharMgr.Instance.SetPlayerModelActive(false);
                        GameCore.Instance.OpenNeedBuyCoinMenu(isPriceWithGold);
                    }

                    break;
                case 1:

                    // When the base character is missing or the unlock condition is not met, the
                    // press does nothing; the button text already explains the requirement.
                    if (isBaseHave && KPlayerCharMgr.Instance.CheckSkin1Unlock(nowSelectChar))
                    {
                        GameAttrDataMgr.RecordType coinValueType = GameAttrDataMgr.RecordType.OwnCoin;

                        int skinPrice = KPlayerCharMgr.Instance.GetSkin1CoinPrice(nowSelectChar);
                        int ownSkinCurrency = GameAttrDataMgr.Instance.GetRecordAttrInt(coinValueType);

                        if (ownSkinCurrency >= skinPrice)
                        {
                            GameCore.Instance.SpendCoin(skinPrice, false);

                            GameCore.Instance.purchaseCharacterSkin(nowSelectChar, GameAttrDataMgr.RecordType.Char_Skin_1_Flag_Data);

                            InitNowButtonByPreviewChar(nowSelectChar);
                            KMenuModel_CurrencyBar.UpdateAllCurrencyBar();
                        }
                        else
                        {
                            KPlayerCharMgr.Instance.SetPlayerModelActive(false);
                            GameCore.Instance.OpenNeedBuyCoinMenu(false);
                        }
                    }

                    break;
                case 2:


                    // Skin 2 charges gold and records ownership in Char_Skin_2_Flag_Data; without
                    // the base character the press does nothing.
                    if (isBaseHave)
                    {
                        GameAttrDataMgr.RecordType coinValueType = GameAttrDataMgr.RecordType.OwnGold;
                        int skinPrice = KPlayerCharMgr.Instance.GetSkin2Gold(nowSelectChar);
                        int ownSkinCurrency = GameAttrDataMgr.Instance.GetRecordAttrInt(coinValueType);

                        if (ownSkinCurrency >= skinPrice)
                        {
                            GameCore.Instance.SpendGold(skinPrice, false);

                            GameCore.Instance.purchaseCharacterSkin(nowSelectChar, GameAttrDataMgr.RecordType.Char_Skin_2_Flag_Data);

                            InitNowButtonByPreviewChar(nowSelectChar);
                            KMenuModel_CurrencyBar.UpdateAllCurrencyBar();
                        }
                        else
                        {
                            KPlayerCharMgr.Instance.SetPlayerModelActive(false);
                            GameCore.Instance.OpenNeedBuyCoinMenu(true);
                        }
                    }

                    break;
            }
        }

        UpdateCharStateIcon();
    }

    /// <summary>
    /// Indexes the seven-entry array directly, so charRealID must be 0 to 6; Open's range check
    /// keeps its own call inside that range.
    /// </summary>
    public Transform GetNowSelectCharTransform(int charRealID)
    {
        var charArr = GetCharGameObjectArr();

        return charArr[charRealID].transform;
    }

    /// <summary>
    /// Builds a new array on each call; position in the array is the character id used across this
    /// menu, flag arrays included.
    /// </summary>
    public GameObject[] GetCharGameObjectArr()
    {
        return new GameObject[] { char_0_GameObject 
            , char_1_GameObject
            , char_2_GameObject
            , char_3_GameObject
            , char_4_GameObject
            , char_5_GameObject
            , char_6_GameObject 
        };
    }

    /// <summary>
    /// Called by UICenterOnChild whenever an entry settles in the middle. Every entry's "Overlay"
    /// child and "Dis" badge are restyled, and the centered entry's name, after its first five
    /// characters, gives the character id to preview.
    /// </summary>
    private void CallbackOnCenter(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        var charArr = GetCharGameObjectArr();
        for (int i = 0; i < charArr.Length; i++)
        {
            UISprite sp = charArr[i].transform.Find("Overlay").GetComponent<UISprite>();
            GameObject charDisObj = charArr[i].transform.Find("Dis").gameObject;
            UISprite charDisSprite = charDisObj.transform.Find("Dis_sp").GetComponent<UISprite>();
            // Every entry's badge is hidden first, and each entry then turns it on only if one of
            // its conditions holds, so badges from the previous centering do not linger.
            charDisObj.SetActive(false);


            if (go == charArr[i])
            {
                // The centered entry shows its sprite at full atlas size; the others are shrunk to
                // 80% below.
                sp.MakePixelPerfect();

                skin0dis.SetActive(false);
                skin1dis.SetActive(false);
                skin2dis.SetActive(false);

                #region 是否显示New图标
                var flagsNew = KPlayerCharMgr.Instance.GetCharShowNewFlag();
                for (int j = 0; j < flagsNew.Length; j++)
                {
                    if (flagsNew[j] == true && j == i)
                    {
                        // The new marker goes on the skin 1 tab; a skin 1 discount further down
                        // replaces the sprite, since it is written later.
                        skin1dis.SetActive(true);
                        skin1_sp.spriteName = "new";
                        skin1_sp.MakePixelPerfect();
                    }
                }
                #endregion

                #region 折扣，限时计时器的显示
                // Discount badges go on the tab of the offered skin, only when HDiscount.ishave()
                // is false and the offer is for this character.
                if (!HDiscount.ishave() && HDiscount.GetCharid() == i)
                {
                    switch (HDiscount.GetSkinid())
                    {
                        case 0:
                            skin0dis.SetActive(true);
                            break;
                        case 1:
                            skin1dis.SetActive(true);
                            skin1_sp.spriteName = "icon_xr04";
                            skin1_sp.MakePixelPerfect();
                            break;
                        case 2:
                            skin2dis.SetActive(true);
                            break;
                    }
                }
                #endregion
            }
            else
            {
                // Off-center entries are set to 80% of their atlas size: a 200x300 sprite becomes
                // 160x240, with each value truncated to int.
                sp.width = (int)(sp.GetAtlasSprite().width * 0.8f);
                sp.height = (int)(sp.GetAtlasSprite().height * 0.8f);

                #region 是否显示New图标
                var flagsNew = KPlayerCharMgr.Instance.GetCharShowNewFlag();
                bool showNew = false;
                for (int j = 0; j < flagsNew.Length; j++)
                {
                    if (flagsNew[j] == true && j == i)
                    {
                        showNew = true;
                    }
                }
                if (showNew)
                {
                    charDisObj.SetActive(true);
                    charDisSprite.spriteName = "new";
                    charDisSprite.MakePixelPerfect();
                }
                #endregion

                #region 折扣，限时计时器的显示
                // Writes on the same badge run in a fixed order: new, then discount, then the
                // Wednesday and Thursday limited character. The last matching condition decides
                // the sprite shown.
                if (!HDiscount.ishave() && HDiscount.GetCharid() == i)
                {
                    charDisObj.SetActive(true);
                    charDisSprite.spriteName = "icon_xr04";
                    charDisSprite.MakePixelPerfect();
                }
                #endregion

                #region 限时角色显示
                if (HDailyActivity.GetDayOfWeek() == DayOfWeek.Wednesday || HDailyActivity.GetDayOfWeek() == DayOfWeek.Thursday)
                {
                    if (HDailyActivity.GetCharID() == i)
                    {
                        charDisObj.SetActive(true);
                        charDisSprite.spriteName = "icon_xr03";
                        charDisSprite.MakePixelPerfect();
                    }
                }
                #endregion
            }
        }



        int realSelectID = int.Parse(go.name.Substring(5));

        // Re-previews only when the character changes, so re-centering the same entry keeps the
        // skin picked on the tabs. A new character starts on its stored skin.
        if (realSelectID != nowSelectChar)
        {
            nowSelectSkinID = KPlayerCharMgr.Instance.GetNowSelectCharSkinID(realSelectID);
            PreviewCharacter(realSelectID, nowSelectSkinID);
        }




    }
    /// <summary>
    /// Runs every frame, copying the same remaining-time string into both the activity and the
    /// discount labels.
    /// </summary>
    void Update()
    {
        lab_time.text = HDailyActivity.GetRemainTime();
        lab_discounttime.text = HDailyActivity.GetRemainTime();
    }

    #region 周三周四活动
    /// <summary>
    /// Shows the daily buff panel only for the activity character on Wednesday or Thursday; on
    /// other days or for other characters the panel is hidden and the buff text left empty.
    /// </summary>
    void UpdateBuffObj(int charid)
    {
        #region 三四活动

        buffobj.SetActive(false);
        // The panel name always uses skin 0, whichever skin is being previewed.
        lab_name.text = KPlayerCharMgr.Instance.GetName(charid, 0);
        string buff = string.Empty;
        // Wednesday gives "保护罩时间翻倍" (shield duration doubled) and Thursday gives "+5倍得分奖励" (+5x
        // score reward). Both days are checked on one value, so at most one branch writes the text
        // and icon.
        if (HDailyActivity.GetDayOfWeek() == DayOfWeek.Wednesday && HDailyActivity.GetCharID() == charid)
        {
            buff += "保护罩时间翻倍";
            buffobj.SetActive(true);
            sp_buff.spriteName = "icon_beixin";
        }
        if (HDailyActivity.GetDayOfWeek() == DayOfWeek.Thursday && HDailyActivity.GetCharID() == charid)
        {
            buff += "+5倍得分奖励";
            buffobj.SetActive(true);
            sp_buff.spriteName = "icon_ping";
        }
        lab_buff.text = buff;
        #endregion
    }
    #endregion
}
