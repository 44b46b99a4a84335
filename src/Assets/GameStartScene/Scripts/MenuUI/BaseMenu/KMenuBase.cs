/*
 * Base for menus built on UIPanel, holding the panel, a black backdrop sprite found on first use,
 * and a one-shot close callback. Init caches the panel and hides the object, so it must run before
 * SetPanelDepth or FixSubPanelDepth, which read that cache. Open shows the menu and sets the
 * backdrop alpha. Close notifies KMenuMgr, hides the menu and fires the callback once.
 */
using UnityEngine;


public class KMenuBase : MonoBehaviour {
    UIPanel panel;

    UISprite blackMask;

    GameObject collider;

    /// <summary>
    /// The callback and its argument are stored as a pair; a later SetCloseCallback overwrites
    /// both.
    /// </summary>
    CommCallbackWithSysObj closeMenuCallback = null;
    object callbackSysObj = null;


    public void SetCloseCallback(CommCallbackWithSysObj callback,object sysObj){
        this.closeMenuCallback = callback;
        this.callbackSysObj = sysObj;
    }
    public void RemoveCloseCallback() {
        this.closeMenuCallback = null;
        this.callbackSysObj = null;
    }
    public virtual void Init() {
        panel = GetComponent<UIPanel>();

        ForceClose();
    }
    public void SetBlackMaskAlpha(float alpha) {
        // The lookup repeats only while the sprite is unset, so a menu without that child logs the
        // warning on every call.
        if (blackMask == null) {
            Transform temp = transform.FindChild("Anchor_Center/Offset/BlackMask");
            {
                if (temp != null)
                    blackMask = temp.GetComponent<UISprite>();
                else Debug.LogWarning("Black Mask Get null @ " + this.GetType().ToString());
            }
        }
        if(blackMask!=null)
            blackMask.color = new Color(0f, 0f, 0f, alpha);
           
    }

    public virtual void Open(float blackMask, object sysObj)
    {
        this.gameObject.SetActive(true);
        SetBlackMaskAlpha(blackMask);
    }
    public virtual void Close()
    {
        // Checking activeSelf first means a second Close on an already hidden menu does not notify
        // KMenuMgr again.
        if (this.gameObject.activeSelf)
        {
            KMenuMgr.Instance.NotifyClose(this);
        }
        this.gameObject.SetActive(false);

        if (closeMenuCallback != null)
        {
            // Both fields are cleared before the call, so the callback fires at most once. A
            // callback that calls Close again finds nothing to fire, and one that calls
            // SetCloseCallback keeps its new registration.
            CommCallbackWithSysObj callback = closeMenuCallback;
            object arg = callbackSysObj;
            callbackSysObj = null;
            closeMenuCallback = null;

            callback(arg);
        }

    }
    void ForceClose() {
        this.gameObject.SetActive(false);
    }
    public virtual void SetPanelDepth(int v)
    {
        panel.depth = v;
        FixSubPanelDepth();
        // The menu moves back along z by its depth, so depth 10 gives z = -10.
        this.gameObject.transform.localPosition = new Vector3(0, 0, -v);
    }

    //需要自己抹平子panel之间的depth
    public void FixSubPanelDepth() {
        // GetComponentsInChildren returns the panel on this object first and skips inactive
        // children. With depth 10 and two active child panels, the depths become 10, 11 and 12.
        UIPanel[] subPanel = transform.GetComponentsInChildren<UIPanel>();
        int mainDepth = panel.depth;
        for (int i = 0; i < subPanel.Length; i++)
        {
            int targetDepth = mainDepth + i;
            subPanel[i].depth = targetDepth;
        }
    }

    //初始化关闭按钮
    public void InitCloseButton() {
        Transform closeButtonTran = transform.FindChild("Anchor_Center/Offset/Content/Close");
        if (closeButtonTran == null)
            Debug.LogWarning("Cannot Find Close Button :"+this.GetType().ToString());
        else {
            // Plain assignment replaces any earlier onClick handler on the button rather than
            // adding to it.
            UIEventListener.Get(closeButtonTran.gameObject).onClick = delegate(GameObject go) {
                this.Close();
            };
        }
    }
    public virtual void NotifyComponentUpdate() { }
}
