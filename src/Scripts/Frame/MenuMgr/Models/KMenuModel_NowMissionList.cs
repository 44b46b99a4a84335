/*
 * Shows up to three current missions in the fixed slots mission_0 to mission_2, reading
 * KMissionMgr's current mission list. With an empty list, all three slots are hidden. Otherwise
 * each mission fills the slot with the same index. A finished mission shows a check mark and
 * lighter text, and each slot shows the mission's description with its time left.
 */
using UnityEngine;

using System.Collections.Generic;

//显示现在的任务
public class KMenuModel_NowMissionList : MonoBehaviour
{
    //对应任务
    public GameObject mission_0;
    public GameObject mission_1;
    public GameObject mission_2;

    /// <summary>
    /// color_1 is the dark text color for unfinished missions; color_2 is the color for finished
    /// ones.
    /// </summary>
    Color color_1 = new Color(0 / 255f, 75 / 255f, 127 / 255f);
    Color color_2 = new Color(0.56f, 141 / 255f, 159 / 255f);

    public void InitByData()
    {
        List<KMissionMgr.MissionData> list = KMissionMgr.Instance.nowMissionList;
        if(list.Count <= 0)
        {
            mission_0.SetActive(false);
            mission_1.SetActive(false);
            mission_2.SetActive(false);
        }else
        {
            Transform[] arr = new Transform[]{mission_0.transform,mission_1.transform,mission_2.transform};

            for(int i=0;i<list.Count;i++)
            {
                KMissionMgr.MissionData md = list[i];
                Transform parent = arr[i];
                parent.gameObject.SetActive(true);
                // Each slot must contain children named CheckSpr and Label_Description; they are
                // looked up by name on every call.
                UISprite checkSpr = parent.FindChild("CheckSpr").GetComponent<UISprite>();
                UILabel desLabel = parent.FindChild("Label_Description").GetComponent<UILabel>();
                if(md.IsFinished() == true)
                {

                    checkSpr.gameObject.SetActive(true);
                    desLabel.color = color_2;
                }else
                {
                    checkSpr.gameObject.SetActive(false);
                    desLabel.color = color_1;
                }

                desLabel.text = md.GetMissionDescriptionWithLeftTime();
            }
        }

    }
}
