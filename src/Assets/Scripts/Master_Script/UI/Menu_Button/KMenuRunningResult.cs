/*
 * Result screen after a run. Open copies the run totals into static targets, zeroes the counters
 * and selects the weekly ranking tab. It then starts the result flow either directly or after the
 * register menu and hint menus close, which may run through RealEnterResult. Once started, Update
 * counts each label up toward its target over 1.5 s. The shared player model is hidden while other
 * menus are on top and is re-shown with a fixed position and scale afterwards. The buttons leave
 * for the main menu, the Shop or a new run, and the home path may also open one reward menu chosen
 * by a PlayerPrefs rotation.
 */
using UnityEngine;

public class KMenuRunningResult : KMenuBase
{
	public UILabel getScoreLabel;

	public UILabel getCoinLabel;

	public UILabel getShotLabel;

	public UILabel getDunkLabel;

	public UILabel getBasketScoreLabel;

	public UIButton homeButton;

	public UIButton bootsButton;

	public UIButton playerButton;

	public UIButton doubleCoinButton;

	public UILabel doubleCoinGetLabel;

	public UIButton itemLevelUpButton;

	public Transform currencyModelTrans;

	private KMenuModel_CurrencyBar currencyBar;

	public GameObject totalRankButton;

	public GameObject weekRankButton;

	public UISprite totalRankSpr;

	public UISprite weekRankSpr;

	public GameObject selectedTotalRankComps;

	public GameObject selectedweekRankComps;

	/// <summary>
	/// Position and scale applied to the shared player model every time this screen shows it again.
	/// </summary>
	private Vector3 charModelPos = new Vector3(-120f, 82f, -238f);

	private Vector3 charModelScale = new Vector3(240f, 240f, 240f);

	/// <summary>
	/// Seconds the score counter takes to reach its target; the other counters get their rates from
	/// the same duration.
	/// </summary>
	private float GROW_MAX_TIME = 1.5f;

	/// <summary>
	/// PlayerPrefs key for the rotation in openQuickBuyMenu: 0 and 1 pick which reward menu is
	/// tried first, and 2 stops the attempts.
	/// </summary>
	private readonly string kShowMenuKey = "Last_opened_menu_by_runningresult_back";

	/// <summary>
	/// 0 means idle, 1 means counting up in UpdateNumberGrow, and 2 means done; only
	/// StartGrowNumber sets it to 1.
	/// </summary>
	private int growState;

	private float growScoreTempValue;

	private float growCoinTempValue;

	/// <summary>
	/// The targets are static and are written by Open from the run results just before
	/// ResetNumberGrow reads them.
	/// </summary>
	public static int growScoreMax = 0;

	private float growScoreInterval;

	private float growCoinInterval;

	public static int growCoinMax = 0;

	private float growShotTempValue;

	private float growDunkTempValue;

	private float growBasketScoreTempValue;

	private float growShotInterval;

	private float growDunkInterval;

	private float growBasketScoreInterval;

	public static int growShotMax = 0;

	public static int growDunkMax = 0;

	public static int growBasketScoreMax = 0;

	public void ResetNumberGrow()
	{
		// The per-second rate is target / 1.5 using float division; for example, a score of 3000
		// grows at 2000 per second and lands after 1.5 s.
		growScoreInterval = growScoreMax / GROW_MAX_TIME;
		growCoinInterval = growCoinMax / GROW_MAX_TIME;
		growShotInterval = growShotMax / GROW_MAX_TIME;
		growDunkInterval = growDunkMax / GROW_MAX_TIME;
		growBasketScoreInterval = growBasketScoreMax / GROW_MAX_TIME;
		growScoreTempValue = 0f;
		growCoinTempValue = 0f;
		growShotTempValue = 0f;
		growDunkTempValue = 0f;
		growBasketScoreTempValue = 0f;
		// The labels read 0 until growing starts.
		getScoreLabel.text = string.Empty + (int)growScoreTempValue;
		getCoinLabel.text = string.Empty + (int)growCoinTempValue;
		getShotLabel.text = string.Empty + (int)growShotTempValue;
		getDunkLabel.text = string.Empty + (int)growDunkTempValue;
		getBasketScoreLabel.text = string.Empty + (int)growBasketScoreTempValue;
	}

	private void StartGrowNumber()
	{
		growState = 1;
	}

	/// <summary>
	/// Called every frame from Update and does nothing unless growState is 1.
	/// </summary>
	private void UpdateNumberGrow()
	{
		if (growState == 1)
		{
			growScoreTempValue += Time.deltaTime * growScoreInterval;
			growCoinTempValue += Time.deltaTime * growCoinInterval;
			growShotTempValue += Time.deltaTime * growShotInterval;
			growDunkTempValue += Time.deltaTime * growDunkInterval;
			growBasketScoreTempValue += Time.deltaTime * growBasketScoreInterval;
			// The score counter ends the animation: once it reaches its target, every counter
			// snaps to its own target and the state becomes 2. A score target of 0 therefore ends
			// it on the first frame.
			if (growScoreTempValue >= growScoreMax)
			{
				growScoreTempValue = growScoreMax;
				growCoinTempValue = growCoinMax;
				growShotTempValue = growShotMax;
				growDunkTempValue = growDunkMax;
				growBasketScoreTempValue = growBasketScoreMax;
				growState = 2;
			}
			// Coin is only capped from above, while the other three are clamped to 0 through their
			// target, so no label passes the real result.
			if (growCoinTempValue >= growCoinMax)
			{
				growCoinTempValue = growCoinMax;
			}
			growShotTempValue = Mathf.Clamp(growShotTempValue, 0f, growShotMax);
			growDunkTempValue = Mathf.Clamp(growDunkTempValue, 0f, growDunkMax);
			growBasketScoreTempValue = Mathf.Clamp(growBasketScoreTempValue, 0f, growBasketScoreMax);
			getScoreLabel.text = string.Empty + (int)growScoreTempValue;
			getCoinLabel.text = string.Empty + (int)growCoinTempValue;
			getShotLabel.text = string.Empty + (int)growShotTempValue;
			getDunkLabel.text = string.Empty + (int)growDunkTempValue;
			getBasketScoreLabel.text = string.Empty + (int)growBasketScoreTempValue;
		}
	}

	private void Update()
	{
		UpdateNumberGrow();
	}

	/// <summary>
	/// Asks the weekly high-score menu to fetch its data; when KMenuMgr returns no such menu, only
	/// an error is logged.
	/// </summary>
	public void GetHighScoreNetData()
	{
		KWeekHighScoreMenu kWeekHighScoreMenu = (KWeekHighScoreMenu)KMenuMgr.Instance.GetMenu(GameMenu.WeekHighScoreResult);
		if (kWeekHighScoreMenu != null)
		{
			kWeekHighScoreMenu.ConnectGetData();
		}
		else
		{
			Debug.LogError("menu is null");
		}
	}

	public override void Init()
	{
		base.Init();
		string path = "Prefab/MenuModel/MenuModel-CurrencyBar";
		GameObject currencyBarObj = CommTools.CreatePrefabFromResources(path);
		CommTools.SetToChild(currencyBarObj.transform, currencyModelTrans);
		CommTools.ResetTransformZ(currencyBarObj.transform, -50f);
		currencyBar = currencyBarObj.GetComponent<KMenuModel_CurrencyBar>();
		// Home closes this screen, enters the main menu and then may open one reward menu through
		// openQuickBuyMenu.
		UIEventListener.Get(homeButton.gameObject).onClick = delegate
		{
			Close();
			GameCore.Instance.EnterMainMenu();
			openQuickBuyMenu();
		};
		// Boots and item upgrade both open the Shop with the pressed button as sysObj and hide the
		// model. When the Shop closes, the game enters the main menu instead of coming back here.
		UIEventListener.Get(bootsButton.gameObject).onClick = delegate
		{
			Close();
			KMenuBase kMenuBase = KMenuMgr.Instance.OpenMenu(GameMenu.Shop, true, 0.5f, bootsButton.gameObject);
			KPlayerCharMgr.Instance.SetPlayerModelActive(false);
			CommCallbackWithSysObj callFunc = delegate
			{
				GameCore.Instance.EnterMainMenu();
			};
			kMenuBase.SetCloseCallback(callFunc, null);
		};
		UIEventListener.Get(itemLevelUpButton.gameObject).onClick = delegate
		{
			Close();
			KMenuBase kMenuBase = KMenuMgr.Instance.OpenMenu(GameMenu.Shop, true, 0.5f, itemLevelUpButton.gameObject);
			KPlayerCharMgr.Instance.SetPlayerModelActive(false);
			CommCallbackWithSysObj callFunc = delegate
			{
				GameCore.Instance.EnterMainMenu();
			};
			kMenuBase.SetCloseCallback(callFunc, null);
		};
		// Play again closes the result and starts a new endless run directly.
		UIEventListener.Get(playerButton.gameObject).onClick = delegate
		{
			Close();
			GameCore.Instance.StartEndlessRunning();
		};
		// These button and label groups are set to z -550, much further than the -50 used for the
		// currency bar.
		CommTools.ResetTransformZ(homeButton.transform.parent, -550f);
		CommTools.ResetTransformZ(weekRankButton.transform.parent, -550f);
		CommTools.ResetTransformZ(doubleCoinGetLabel.transform.parent, -550f);
		UIEventListener.Get(totalRankButton.gameObject).onClick = delegate
		{
			OpenTotalRank(null);
		};
		UIEventListener.Get(weekRankButton.gameObject).onClick = delegate
		{
			OpenWeekRank(null);
		};
		homeButton.normalSprite = "btn_lv";
	}

	public void OpenTotalRank(object sysObj)
	{
		selectedTotalRankComps.gameObject.SetActive(true);
		selectedweekRankComps.gameObject.SetActive(false);
		KMenuMgr.Instance.CloseMenu(GameMenu.WeekHighScoreResult);
		// Opened with no black mask and made an inner menu of this screen; a null return skips
		// that step.
		KHighScoreMenu kHighScoreMenu = (KHighScoreMenu)KMenuMgr.Instance.OpenMenu(GameMenu.HighScoreResult, true, 0f, sysObj);
		if (kHighScoreMenu != null)
		{
			kHighScoreMenu.AsInnerMenu();
		}
		// The selected tab gets (58,189,238) and the other gets (0,97,133); OpenWeekRank does the
		// mirror image.
		totalRankSpr.color = CommTools.ConvertColor(58, 189, 238);
		weekRankSpr.color = CommTools.ConvertColor(0, 97, 133);
	}

	public void OpenWeekRank(object sysObj)
	{
		selectedTotalRankComps.gameObject.SetActive(false);
		selectedweekRankComps.gameObject.SetActive(true);
		KMenuMgr.Instance.CloseMenu(GameMenu.HighScoreResult);
		KWeekHighScoreMenu kWeekHighScoreMenu = (KWeekHighScoreMenu)KMenuMgr.Instance.OpenMenu(GameMenu.WeekHighScoreResult, true, 0f, sysObj);
		if (kWeekHighScoreMenu != null)
		{
			kWeekHighScoreMenu.AsInnerMenu();
		}
		weekRankSpr.color = CommTools.ConvertColor(58, 189, 238);
		totalRankSpr.color = CommTools.ConvertColor(0, 97, 133);
	}

	public override void Open(float blackMask, object sysObj)
	{
		// The model is shown first; the run totals go into the static targets and the counters are
		// zeroed before base.Open.
		KPlayerCharMgr.Instance.SetPlayerModelActive(true);
		currencyBar.InitByData();
		growCoinMax = GameAttrDataMgr.Instance.GetRunningGetCoin();
		growScoreMax = GameAttrDataMgr.Instance.GetRunningGetScore();
		growShotMax = GameAttrDataMgr.Instance.GetRunningShots();
		growDunkMax = GameAttrDataMgr.Instance.GetRunningDunks();
		growBasketScoreMax = GameAttrDataMgr.Instance.GetRunningBasketScore();
		ResetNumberGrow();
		base.Open(blackMask, sysObj);
		// The weekly ranking is the selected tab on every open; sysObj is a boxed 0.
		OpenWeekRank(0);
		UpdateDoubleCoinComponent();
		// Unregistered player means no network user info and a RegisterName record still equal to
		// "0". The register menu opens first. When it closes, any hint menus are shown, and
		// RealEnterResult runs at once if there are none or after they all close.
		if (!KNetMgr.Instance.HaveNetUserInfo() && GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.RegisterName).Equals("0"))
		{
			KPlayerCharMgr.Instance.SetPlayerModelActive(false);
			KMenuBase kMenuBase = KMenuMgr.Instance.OpenMenu(GameMenu.RegisterMenu, true, 0.5f);
			CommCallbackWithSysObj callFunc = delegate(object tmpObj)
			{
				bool hintShown = SPHintMenuMgr.Instance.Show();
				if (!hintShown)
				{
					RealEnterResult();
				}
				else
				{
					CommCallback allMenuClosedCallback = delegate
					{
						RealEnterResult();
					};
					SPHintMenuMgr.Instance.SetAllMenuClosedCallback(allMenuClosedCallback);
				}
			};
			kMenuBase.SetCloseCallback(callFunc, null);
		}
		else
		{
			// If hint menus appear, the model is hidden and the start is deferred until they all
			// close. Otherwise counting, sound, the activity check and the match update start now,
			// and the double-coin offer may open.
			bool hintShown = SPHintMenuMgr.Instance.Show();
			if (hintShown)
			{
				KPlayerCharMgr.Instance.SetPlayerModelActive(false);
				CommCallback allMenuClosedCallback = delegate
				{
					RealEnterResult();
				};
				SPHintMenuMgr.Instance.SetAllMenuClosedCallback(allMenuClosedCallback);
			}
			else
			{
				StartGrowNumber();
				SoundManager.instance.PlaySE("balance");
				ShowActivity();
				UpdateMatchNum();
				openDoubleCoinMenu();
			}
		}
		// Applied on every path, including those where the model is hidden at this point.
		KPlayerCharMgr.Instance.SetCharPos(charModelPos);
		KPlayerCharMgr.Instance.SetPlayerModelScale(charModelScale);
	}

	/// <summary>
	/// Deferred start after the register or hint menus: it shows and repositions the model again,
	/// then runs the same steps as the direct path except openDoubleCoinMenu.
	/// </summary>
	private void RealEnterResult()
	{
		KPlayerCharMgr.Instance.SetPlayerModelActive(true);
		KPlayerCharMgr.Instance.SetCharPos(charModelPos);
		KPlayerCharMgr.Instance.SetPlayerModelScale(charModelScale);
		StartGrowNumber();
		SoundManager.instance.PlaySE("balance");
		ShowActivity();
		UpdateMatchNum();
	}

	private void ShowActivity()
	{
		// The weekend activity menu opens only when isFinish() is true and GetCharListID() is
		// below 6. The model is hidden while it is up and restored with its position and scale
		// when it closes.
		if (HWeekEndActivity.isFinish() && HWeekEndActivity.GetCharListID() < 6)
		{
			KMenuMgr.Instance.OpenMenu(GameMenu.HWeekEndActivity, true, 0.5f);
			KPlayerCharMgr.Instance.SetPlayerModelActive(false);
			KMenuBase menu = KMenuMgr.Instance.GetMenu(GameMenu.HWeekEndActivity);
			CommCallbackWithSysObj callFunc = delegate
			{
				KPlayerCharMgr.Instance.SetPlayerModelActive(true);
				KPlayerCharMgr.Instance.SetCharPos(charModelPos);
				KPlayerCharMgr.Instance.SetPlayerModelScale(charModelScale);
			};
			menu.SetCloseCallback(callFunc, null);
		}
	}

	private void UpdateMatchNum()
	{
		// The match number is sent only when MissionPart is above 14, that is 15 and up.
		if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart) > 14)
		{
			KNetMgr.Instance.UpDateLevelMatchNum();
		}
	}

	public override void Close()
	{
		// Both ranking sub-menus opened by the tabs close with this screen, and the model is
		// hidden.
		base.Close();
		KMenuMgr.Instance.CloseMenu(GameMenu.HighScoreResult);
		KMenuMgr.Instance.CloseMenu(GameMenu.WeekHighScoreResult);
		KPlayerCharMgr.Instance.SetPlayerModelActive(false);
	}

	public void UpdateDoubleCoinComponent()
	{
		// When the double-coin flag is set, the extra amount shown equals this run's coins; for
		// example, 250 coins shows 250 extra.
		if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DoubleCoin_BuyFlag) != 0)
		{
			doubleCoinGetLabel.gameObject.SetActive(true);
			doubleCoinGetLabel.text = "额外获得:" + GameAttrDataMgr.Instance.GetRunningGetCoin();
		}
		else
		{
			doubleCoinGetLabel.gameObject.SetActive(false);
		}
	}

	private void openDoubleCoinMenu()
	{
		// The quick-buy double-coin offer opens only when the flag is 0, and the model stays
		// hidden until that menu closes.
		if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DoubleCoin_BuyFlag) == 0)
		{
			KPlayerCharMgr.Instance.SetPlayerModelActive(false);
			CommCallbackWithSysObj callFunc = delegate
			{
				KPlayerCharMgr.Instance.SetPlayerModelActive(true);
				KPlayerCharMgr.Instance.SetCharPos(charModelPos);
				KPlayerCharMgr.Instance.SetPlayerModelScale(charModelScale);
			};
			KMenuBase kMenuBase = KMenuDefine.OpenQuickBuyDoubleCoinMenu();
			kMenuBase.SetCloseCallback(callFunc, null);
		}
	}

	private void openQuickBuyMenu()
	{
		// With value 0 the newbie award is tried first; if either menu opens, the value becomes 1
		// and the package menu is tried first next time, after which it returns to 0. Because of
		// ||, the second menu is tried only when the first returns null. If neither opens, the
		// value becomes 2 and neither branch runs again.
		int lastOpenedMenu = PlayerPrefs.GetInt(kShowMenuKey, 0);
		if (lastOpenedMenu == 0)
		{
			if (KMenuDefine.OpenNewbieAwardMenu() != null || KMenuDefine.OpenJiangliPackageMenu() != null)
			{
				PlayerPrefs.SetInt(kShowMenuKey, 1);
			}
			else
			{
				PlayerPrefs.SetInt(kShowMenuKey, 2);
			}
		}
		else if (lastOpenedMenu == 1)
		{
			if (KMenuDefine.OpenJiangliPackageMenu() != null || KMenuDefine.OpenNewbieAwardMenu() != null)
			{
				PlayerPrefs.SetInt(kShowMenuKey, 0);
			}
			else
			{
				PlayerPrefs.SetInt(kShowMenuKey, 2);
			}
		}
		// Nothing is written in state 2, so there is nothing to save.
		if (lastOpenedMenu != 2)
		{
			PlayerPrefs.Save();
		}
	}
}
