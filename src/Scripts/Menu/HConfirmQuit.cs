/// <summary>
/// Confirmation dialog for quitting: yes closes it and then calls GameCore.Instance.ExitWithUI, and
/// no only closes it. While it is open, the 3D content of other active menus is hidden: the player
/// model when the character-change, running-result or new-high-score menu is active, and the
/// award-chest menu's chest and model. Open records in chestHidden and modelHidden which chest-menu
/// objects it actually hid, and Close restores only those, so objects that were already inactive
/// stay inactive. Close turns the player model back on when any of those three menus is still
/// active.
/// </summary>
public class HConfirmQuit : KMenuBase
{
    public UnityEngine.GameObject btn_yes;
    public UnityEngine.GameObject btn_no;
    public TweenScale openfx;
    bool chestHidden, modelHidden;


    public override void Init()
    {
        base.Init();

        UIEventListener.Get(btn_yes).onClick = delegate(UnityEngine.GameObject go)
        {
            Close();
            GameCore.Instance.ExitWithUI();
        };
        UIEventListener.Get(btn_no).onClick = delegate(UnityEngine.GameObject go)
        {
            Close();
        };
    }

    public override void Open(float blackMask, object sysObj)
    {
        base.Open(blackMask, sysObj);

        openfx.enabled = true;
        openfx.ResetToBeginning();

        KMenuBase cm = KMenuMgr.Instance.GetMenu(GameMenu.ChangeCharacter);
        if (cm != null && cm.gameObject.activeSelf)
        {
            KPlayerCharMgr.Instance.SetPlayerModelActive(false);
        }

        cm = KMenuMgr.Instance.GetMenu(GameMenu.RunningResult);
        if (cm != null && cm.gameObject.activeSelf)
        {
            KPlayerCharMgr.Instance.SetPlayerModelActive(false);
        }

        cm = KMenuMgr.Instance.GetMenu(GameMenu.SPHintMenu_NewHighScore);
        if (cm != null && cm.gameObject.activeSelf)
        {
            KPlayerCharMgr.Instance.SetPlayerModelActive(false);
        }

        cm= KMenuMgr.Instance.GetMenu(GameMenu.SPHintMenu_AwardChest);
        if (cm != null && cm.gameObject.activeSelf)
        {
            KSPHintMenu_AwardChest ac= (KSPHintMenu_AwardChest)cm;
            chestHidden = ac.nowChest != null && ac.nowChest.activeSelf;
            if (chestHidden)
            {
                ac.nowChest.gameObject.SetActive(false);
            }
            modelHidden = ac.nowModel != null && ac.nowModel.activeSelf;
            if (modelHidden)
            {
                ac.nowModel.gameObject.SetActive(false);
            }
        }
    }

    public override void Close()
    {
        base.Close();
        KMenuBase cm = KMenuMgr.Instance.GetMenu(GameMenu.ChangeCharacter);
        if (cm != null && cm.gameObject.activeSelf)
        {
            KPlayerCharMgr.Instance.SetPlayerModelActive(true);
        }

        cm = KMenuMgr.Instance.GetMenu(GameMenu.RunningResult);
        if (cm != null && cm.gameObject.activeSelf)
        {
            KPlayerCharMgr.Instance.SetPlayerModelActive(true);
        }

        cm = KMenuMgr.Instance.GetMenu(GameMenu.SPHintMenu_NewHighScore);
        if (cm != null && cm.gameObject.activeSelf)
        {
            KPlayerCharMgr.Instance.SetPlayerModelActive(true);
        }

        cm = KMenuMgr.Instance.GetMenu(GameMenu.SPHintMenu_AwardChest);
        if (cm != null && cm.gameObject.activeSelf)
        {
            KSPHintMenu_AwardChest ac = (KSPHintMenu_AwardChest)cm;
            if (ac.nowChest != null && chestHidden)
            {
                ac.nowChest.gameObject.SetActive(true);
            }
            if (ac.nowModel != null && modelHidden)
            {
                ac.nowModel.gameObject.SetActive(true);
            }
        }
    }
}
