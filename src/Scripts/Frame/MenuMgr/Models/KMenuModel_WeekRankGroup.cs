/*
 * Builds one medal group (gold, silver, bronze or other) of the weekly leaderboard. Init sets the
 * group's title, medal sprite and header color, and optionally shows the previous tier's score. It
 * then instantiates a weekly rank row for each JSON entry, tints it with an alternating shade of
 * the group color, parents it under the table and repositions the table. Rows are tracked in
 * rankList so Clear can destroy them before the group is refilled. Init does not clear on its own,
 * so calling it twice appends a second set of rows.
 */
using UnityEngine;

using System.Collections.Generic;

public class KMenuModel_WeekRankGroup : MonoBehaviour {

	
	public UISprite bgSpr;
	public UILabel titleLabel;
	public UILabel upLayerLowScore;
	public UITable table;

    public UISprite medal;
    
    //所有的排名信息
	[HideInInspector]
	public List<KMenuModel_WeekHighScoreRank> rankList=new List<KMenuModel_WeekHighScoreRank>();

	public enum WeekRankGroup
	{
		Gold,//金牌
		Silver,//银牌
		Bronze,//铜牌
		Other//其他
	};
	public void Clear()
	{
		for(int i=0;i<rankList.Count;i++)
		{
            // Destroy is deferred to the end of the frame, so each row is first moved three levels
            // up, out of the table. This requires the group to have at least three ancestors.
            rankList[i].transform.parent = transform.parent.parent.parent;
			MonoBehaviour.Destroy(rankList[i].gameObject);
		}
		rankList.Clear();
	}
	//rankGroupEnum 是排名组的信息 是属于 金组，银组，铜组，其他组
	public void Init(LitJson.JsonData jsonData,WeekRankGroup weekGroup,int upLayerHighLowScore)
	{
		Color bgColor = Color.blue;//默认蓝色，下面会按组覆盖
		
		switch(weekGroup)
		{
		case WeekRankGroup.Gold:
			bgColor = CommTools.ConvertColor(230,0,46,1);
            titleLabel.text = "金牌";
			
            medal.spriteName = "jiangpai_03";
			break;

		case WeekRankGroup.Silver:
			bgColor = CommTools.ConvertColor(237,80,11,1);
            titleLabel.text = "银牌";
			
            medal.spriteName = "jiangpai_04";
			break;

		case WeekRankGroup.Bronze:
			bgColor = CommTools.ConvertColor(0,147,80,1);
            titleLabel.text = "铜牌";
			
            medal.spriteName = "jiangpai_02";
			break;

		case WeekRankGroup.Other:
			bgColor = CommTools.ConvertColor(6,114,188,1);
            titleLabel.text = "其他";
			
            // The Other group shows no medal because its sprite name is empty.
            medal.spriteName = "";
			break;
		}
		
		bgSpr.color = bgColor;

		// A positive score shows the extra label, for example with the text "最高分:12000". Zero or a
		// negative value hides it.
		if(upLayerHighLowScore>0)
		{
			upLayerLowScore.gameObject.SetActive(true);
            upLayerLowScore.text = "最高分:" + upLayerHighLowScore;
		}else
		{
			upLayerLowScore.gameObject.SetActive(false);
		}

		string prefabPath = "Prefab/MenuModel/MenuModel_WeekHighScoreRank";
		// The row prefab is loaded once and instantiated for every entry.
		Object prefabObj =  Resources.Load(prefabPath);
		
		
		for(int i=0;i<jsonData.Count;i++)
		{
			
			GameObject obj = Object.Instantiate(prefabObj) as GameObject;

			KMenuModel_WeekHighScoreRank rankModel = obj.GetComponent<KMenuModel_WeekHighScoreRank>();

			rankList.Add(rankModel);

            // Within each group, even rows (0, 2 and so on) get alpha 0.2 and odd rows 0.4 of the
            // group hue, the reverse of the all-time rank rows. Gold row 0, for example, is (230,
            // 0, 46, 0.2).
            Color tempBgColor = Color.blue;
           
            switch(weekGroup)
            {
                case WeekRankGroup.Gold:
                    tempBgColor = CommTools.ConvertColor(230, 0, 46, 0.4f);
            	if(i%2==0)
            	{
                             tempBgColor = CommTools.ConvertColor(230,0,46,0.2f);
            	}
				break;

			case WeekRankGroup.Silver:
                   tempBgColor = CommTools.ConvertColor(237, 80, 11, 0.4f);
            	if(i%2==0)
            	{
                             tempBgColor = CommTools.ConvertColor(237,80,11,0.2f);
            	}
				break;

			case WeekRankGroup.Bronze:
                   tempBgColor = CommTools.ConvertColor(0, 147, 80, 0.4f);
            	if(i%2==0)
            	{
                             tempBgColor = CommTools.ConvertColor(0,147,80,0.2f);
            	}
				break;

			case WeekRankGroup.Other:
                   tempBgColor = CommTools.ConvertColor(6, 114, 188, 0.4f);
            	if(i%2==0)
            	{
                             tempBgColor = CommTools.ConvertColor(6, 114, 188, 0.2f);
            	}
				break;
            }

			// The row's own UpdateComponent overrides this tint if the entry is the current
			// player.
			rankModel.Init(jsonData[i],tempBgColor);
           
			CommTools.SetToChild(obj.transform,table.transform);

			// The row is initialised before it is parented, and its Z is reset to -10 after
			// parenting.
			CommTools.ResetTransformZ(obj.transform,-10);
		}
		
		// Repositioning once, after all rows are added, lays out the table in a single pass.
		table.Reposition();
	}
} 
