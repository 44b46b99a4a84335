/*
 * Keeps one instance of each menu prefab under a shared root panel, creating each on first use,
 * and decides each menu's depth when it opens. OpenMenu loads a prefab from Resources the first
 * time, stores it under its "Menu-" name, and reuses it after that. A non-overlay open closes
 * every stored menu and resets the depth counter. An overlay open raises the counter so the new
 * menu sits one layer higher, and NotifyClose lowers it again using the stored overlay flag. Init
 * must run before any menu opens, because new menus are parented under the root it builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 管理Menu预制。Menu打开时候会自动创建，且只创建一次。关闭只使用SetActive方法来进行
/// 
/// </summary>
public class KMenuMgr {
    /// <summary>
    /// Depth of the root panel and of the bottom menu layer.
    /// </summary>
    public const int UI_MENU_DEPTH_START = 100;

    /// <summary>
    /// Depth step between stacked layers: layer n gets UI_MENU_DEPTH_START + n * UI_LAYER_INTERVAL,
    /// so the second overlay gets 100 + 2 * 500 = 1100.
    /// </summary>
    public const int UI_LAYER_INTERVAL = 500;

    private static KMenuMgr _this;
    GameObject uiRootObj;
    GameObject menuRoot;


    /// <summary>
    /// Keyed by the "Menu-&lt;enum&gt;" name, which is also the prefab file name under
    /// Prefab/Menu/.
    /// </summary>
    Dictionary<String, KMenuBase> menuMap = new Dictionary<string, KMenuBase>();
    /// <summary>
    /// Overlay flag from the most recent accepted open of each menu; NotifyClose reads it.
    /// </summary>
    Dictionary<KMenuBase, bool> overlayMap = new Dictionary<KMenuBase, bool>();


    /// <summary>
    /// Set only by the enum overload of OpenMenu, and only when the open succeeds.
    /// </summary>
    GameMenu topMenu;
    public GameMenu TopMenu
    {
        get { return topMenu; }
    }

    //Menu显示的Depth值计数
    int panelDepthCount = 0;

    private KMenuMgr() { }
    /// <summary>
    /// Created on first access, with no locking.
    /// </summary>
    public static KMenuMgr Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new KMenuMgr();
            }
            return _this;
        }
    }


    /// <summary>
    /// Builds the root object on the UI layer with its own UIPanel at the base depth and resets the
    /// depth counter. Calling it again makes a new root, and menus already created stay under the
    /// old one.
    /// </summary>
    public void Init(GameObject root) {
        uiRootObj = root;
        GameObject tempObj = new GameObject();
        tempObj.name = "Menu Hierarchy Root";
        tempObj.layer = LayerMask.NameToLayer("UI");
        tempObj.AddComponent<UIPanel>();
        UIPanel panel = tempObj.GetComponent<UIPanel>();
        panelDepthCount = 0;
        panel.depth = UI_MENU_DEPTH_START;
        menuRoot = tempObj;
        CommTools.SetToChild(menuRoot.transform, uiRootObj.transform);

    }

    string ConvertMenuEnumToString(GameMenu menuEnum) {
        // For example, GameMenu.Shop becomes "Menu-Shop".
        return "Menu-" + menuEnum.ToString();
    }

    public void CloseMenu(GameMenu menuEnum) {
        string menuName = ConvertMenuEnumToString(menuEnum);
        CloseMenu(menuName);
    }
    /// <summary>
    /// Names that are not stored are ignored.
    /// </summary>
    public void CloseMenu(string menuName) {
        if (menuMap.ContainsKey(menuName)) {
            menuMap[menuName].Close();
        }
    }

    public KMenuBase GetMenu(GameMenu menuEnum){
        string menuName = ConvertMenuEnumToString(menuEnum);
        return GetMenu(menuName);
    }

    /// <summary>
    /// 通过菜单内部名字来获取
    /// </summary>
    /// <param name="menuName"></param>
    /// <returns></returns>
    public KMenuBase GetMenu(string menuName){
        if (menuMap.ContainsKey(menuName)) {
            return menuMap[menuName];
        } else return null;
    }


    /// <summary>
    /// topMenu follows only menus opened by enum; opens by string leave it unchanged.
    /// </summary>
    public KMenuBase OpenMenu(GameMenu menuEnum, bool overlay = false, float blackMaskAlpha = 0.5f,object sysObj = null) {
        string menuName = ConvertMenuEnumToString(menuEnum);
        KMenuBase retMenu= OpenMenu(menuName, overlay, blackMaskAlpha,sysObj);
        if (retMenu != null) {
            topMenu = menuEnum;
        }
        return retMenu;
    }



    /// <summary>
    /// 打开一个Menu
    /// </summary>
    /// <param name="menuName"></param>
    /// <param name="overlay">是否开启子层</param>
    public KMenuBase OpenMenu(string menuName, bool overlay = false, float blackMaskAlpha = 0.5f, object sysObj = null) {
        KMenuBase temp = null;
        Debug.Log("Open menu :"+menuName);
        // A stored menu that is hidden takes the new overlay flag. A visible one keeps its flag,
        // because this open is rejected below.
        if (menuMap.ContainsKey(menuName)) {
            temp = menuMap[menuName];
            if (!temp.gameObject.activeSelf) overlayMap[temp] = overlay;

        } else {
            // First open: the prefab must carry a KMenuBase. It is parented under the root,
            // initialized once, and stored together with its overlay flag.
            UnityEngine.Object obj = Resources.Load("Prefab/Menu/" + menuName);
            if (obj != null) {
                temp = (GameObject.Instantiate(obj) as GameObject).GetComponent<KMenuBase>();
                if (temp == null) {
                    Debug.LogError(" Cannot find KMenubase Component! Check Prefab");
                    return null;
                }
                CommTools.SetToChild(temp.transform, menuRoot.transform);
                temp.Init();
                menuMap.Add(menuName, temp);
                overlayMap.Add(temp, overlay);
            }
        }
        if (temp == null) {
            Debug.LogError(" Not Find menu :" + menuName);
        } else {
            // Opening a menu that is already visible returns null and leaves depth and topMenu
            // unchanged.
            if (temp.gameObject.activeSelf) {
                Debug.LogWarning("Retry open menu :" + temp.GetType().ToString());
                return null;
            }
            if (overlay) {
                panelDepthCount += 1;
            }
            else {
                // A full-screen open closes every stored menu. It iterates over a copied key list
                // so the dictionary is not enumerated while Close runs. Errors are logged and the
                // open carries on.
                try {
                    List<String> menuNames = new List<string>(menuMap.Keys);
                    for (int i = 0; i < menuMap.Count; i++)
                    {
                        menuMap[menuNames[i]].Close();
                    }
                } catch (Exception e) {
                    Debug.LogError("Out of sync??");
                    Debug.LogError(e.ToString());
                }
                // Reset after closing so the new menu lands on the base layer.
                panelDepthCount = 0;
            }
            // Only overlays get the dark backing mask; full-screen menus always get alpha 0.
            if (!overlay) {
                blackMaskAlpha = 0;
            }
            
            temp.gameObject.SetActive(true);
            // Example: the first overlay above a full-screen menu has counter 1, so its depth is
            // 100 + 500 = 600.
            temp.SetPanelDepth(UI_MENU_DEPTH_START + panelDepthCount * UI_LAYER_INTERVAL);

            temp.Open(blackMaskAlpha, sysObj);

        }

        return temp;
    }

    /// <summary>
    /// Called when a menu closes. Only menus last opened as overlays step the counter back down.
    /// </summary>
    public void NotifyClose(KMenuBase menuObj) {
        if (overlayMap.ContainsKey(menuObj) && overlayMap[menuObj])
            panelDepthCount -= 1;
    }

    //删除一个UI
    public void Remove(GameMenu menuType) {
        // The entry leaves menuMap, but its overlay flag stays in overlayMap.
        KMenuBase remove_menu = GetMenu(menuType);
        menuMap.Remove(ConvertMenuEnumToString(menuType));
        GameObject.Destroy(remove_menu.gameObject);
    }


}
