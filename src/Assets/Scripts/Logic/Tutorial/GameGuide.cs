/*
 * Manages tutorial overlays on the UI: named hint arrows with tweens, a message label picked from
 * a fixed list, and description panels for the damage, heal and dunk lessons with a finger and an
 * indicator. It can also show the life bar without its pause button. Awake registers the singleton
 * and builds the arrow lookup, so the other methods rely on it having run first. Each panel field
 * is null-checked, so a scene may omit any of them, but the label, arrows and life bar pieces are
 * used without checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameGuide : MonoBehaviour {

	private static GameGuide _inst;

	public static GameGuide instance;
	public UILabel infoLabel;
	public GameObject[] arrowArr;
	/// <summary>
	/// Built in Initialize from arrowArr, keyed by GameObject name; a repeated name keeps the later
	/// arrow.
	/// </summary>
	private Dictionary<string, GameObject> arrowDict;

	public GameObject DunkContent;
	public GameObject DamageContent;
	public GameObject HealContent;
	public GameObject Finger;
	public GameObject Indicator;
	public GameObject RunningLifeBar;
	public GameObject RunningPauseBtn;
	public GameObject RunningWeekItem;

	public const int kDamageCarPos = 70;
	public const int kMedicalCarPos = 84;
	private bool lifeBarShow = false;

	private string[] infoArr = new string[] {
		"试试新动作" ,
		"双击屏幕或点击保护罩按钮使用保护罩" ,
		"向在投篮区域内向上滑动屏幕投篮",
		"开始比赛",
	};

	void Awake()
	{
		instance = this;
		Initialize();
	}

	#region 对外接口
	public void Initialize()
	{
		// Hides the label and all description panels before the arrows are indexed.
		ResetInfoLabel();
		arrowDict = new Dictionary<string, GameObject>();
		for (int i = 0; i < arrowArr.Length; i++)
		{
			arrowDict[arrowArr[i].name] = arrowArr[i];
		}
	}

	public void ShowArrow(string name)
	{
		// Unknown names are ignored.
		if (arrowDict.ContainsKey(name))
		{
			GameObject arrow = arrowDict[name];
			arrow.SetActive(true);
			// Plays each UITweener on the arrow forward; Reset rewinds them.
			StartTween(arrow);
		}
	}

	public void HideArrow(string name)
	{
		if (arrowDict.ContainsKey(name))
		{
			GameObject arrow = arrowDict[name];
			arrow.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the arrows and the damage and heal panels; the dunk panel, finger and indicator are
	/// left as they are.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < arrowArr.Length; i++)
		{
			arrowArr[i].SetActive(false);
			ResetTween(arrowArr[i]);
		}

		if(DamageContent != null) {
			DamageContent.SetActive(false);
		}

		if (HealContent != null) {
			HealContent.SetActive(false);
		}
	}

	public void StartTween(GameObject gObj)
	{
		UITweener[] arr = gObj.GetComponents<UITweener>();
		if (arr != null && arr.Length > 0)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i].PlayForward();
			}
		}
	}

	public void ResetTween(GameObject gObj)
	{
		UITweener[] arr = gObj.GetComponents<UITweener>();
		if (arr != null && arr.Length > 0)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i].ResetToBeginning();
			}
		}
	}

	public void SetLabel(int id)
	{
		infoLabel.gameObject.SetActive(true);
        // Ids past the end fall back to the last message: e.g. id 9 with four entries shows index
        // 3.
        id = Math.Min(id, infoArr.Length -1);
		infoLabel.text = infoArr[id];
		// Expects a UITweener on the label; rewinding it first makes the animation replay on every
		// call.
		UITweener tween = infoLabel.GetComponent<UITweener>();
		tween.ResetToBeginning();
		tween.PlayForward();

	}

	public void ResetInfoLabel()
	{
		infoLabel.gameObject.SetActive(false);
        HideAllDescription();
	}

    /// <summary>
    /// 破坏道具引导框是否打开
    /// </summary>
    /// <value><c>true</c> if damage dialog showing; otherwise, <c>false</c>.</value>
    public bool DamageDialogShowing {
        get {
            return DamageContent != null && DamageContent.activeSelf;
        }
    }

    /// <summary>
    /// 显示破坏道具引导框
    /// </summary>
    public void ShowDamageDescription() {
        // The damage and heal lessons hide the finger and show the indicator; the dunk lesson
        // shows both.
        if (DamageContent != null && !DamageContent.activeSelf) {
            DamageContent.SetActive(true);
        }

        // 显示下一个教程
        if (Finger != null && Finger.activeSelf) {
            Finger.SetActive(false);
        }

        if (Indicator != null && !Indicator.activeSelf) {
            Indicator.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏破坏道具引导框
    /// </summary>
    public void HideDamageDescription() {
        if (DamageContent != null && DamageContent.activeSelf) {
            DamageContent.SetActive(false);
        }
    }

    /// <summary>
    /// 治疗道具引导框是否打开
    /// </summary>
    /// <value><c>true</c> if heal dialog showing; otherwise, <c>false</c>.</value>
    public bool HealDialogShowing {
        get {
            return HealContent != null && HealContent.activeSelf;
        }
    }

    public void ShowHealDescription() {
        if (HealContent != null && !HealContent.activeSelf) {
            HealContent.SetActive(true);
        }

        // 显示下一个教程
        if (Finger != null && Finger.activeSelf) {
            Finger.SetActive(false);
        }

        if (Indicator != null && !Indicator.activeSelf) {
            Indicator.SetActive(true);
        }
    }

    public void HideHealDescription() {
        if (HealContent != null && HealContent.activeSelf) {
            HealContent.SetActive(false);
        }
    }

    /// <summary>
    /// 扣篮教程引导框是否打开
    /// </summary>
    /// <value><c>true</c> if dunk dialog showing; otherwise, <c>false</c>.</value>
    public bool DunkDialogShowing {
        get {
            return DunkContent != null && DunkContent.activeSelf;
        }
    }

    public void ShowDunkDescription() {
        if (DunkContent != null && !DunkContent.activeSelf) {
            DunkContent.SetActive(true);
        }

        // 显示下一个教程
        if (Finger != null && !Finger.activeSelf) {
            Finger.SetActive(true);
        }

        if (Indicator != null && !Indicator.activeSelf) {
            Indicator.SetActive(true);
        }
    }

	public void HideAllDescription() {
		if (DamageContent != null && DamageContent.activeSelf) {
			DamageContent.SetActive(false);
		}
		
		if (HealContent != null && HealContent.activeSelf) {
			HealContent.SetActive(false);
		}
		
		if (DunkContent != null && DunkContent.activeSelf) {
			DunkContent.SetActive(false);
		}
		
		if (Finger != null && Finger.activeSelf) {
			Finger.SetActive(false);
		}
		
		if (Indicator != null && Indicator.activeSelf) {
			Indicator.SetActive(false);
		}
	}

	#endregion

	public void ShowLifeBarForTutorial(){
		if (lifeBarShow) {
			return;
		}

		// Activates the bar's container, the pause button's parent, while hiding the pause button
		// and week item inside it; the lifeBarShow flag makes repeat calls no-ops, and the hide
		// method reverses exactly these steps.
		RunningPauseBtn.transform.parent.gameObject.SetActive(true);
		RunningPauseBtn.SetActive(false);
		RunningWeekItem.SetActive (false);
		lifeBarShow = true;
	}

	public void HideLifeBarForTutorial(){
		if (!lifeBarShow) {
			return;
		}
		RunningPauseBtn.SetActive(true);
		RunningWeekItem.SetActive(true);
		RunningPauseBtn.transform.parent.gameObject.SetActive(false);
		lifeBarShow = false;
	}
}
