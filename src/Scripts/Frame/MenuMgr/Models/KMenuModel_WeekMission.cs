/*
 * Lays out one stage card of the weekly mission panel, chosen by the inspector-set weekIndex.
 * weekIndex must be 0 to 2, because it indexes three collect-count records. Init reads this week's
 * JSON entry for the stage to build the award text and the progress count. It then styles the card
 * one of three ways by comparing the stage with the passed-week record, capped at 2. The current
 * stage is enlarged with a progress bar and the award icon. Earlier stages are compact, keep the
 * icon hidden and use a background sprite that shows whether the target was met. Later stages show
 * a placeholder text instead of the award.
 */
using UnityEngine;


//周任务UI组件
public class KMenuModel_WeekMission : MonoBehaviour
{
    public int weekIndex;
    public UISprite compBgSprite;
    public UISprite barIconSprite;
	public UISprite nowSelectSpr;
	public UILabel titleLabel;
	public UILabel awardItemLabel;
	public UISprite awardItemSpr;
	public UISprite awardItemBGSpr;
	public UILabel progressLabel;
	public UISprite barBGSpr;
	public UISprite barFillSpr;

	
	
	public void Init()
	{
		// The title is 1-based: weekIndex 0 displays stage 1.
		titleLabel.text="第 "+(weekIndex+1)+"阶段";

		int passWeekIndex = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_PassWeek);
		// Capping means a record of 3 or more still highlights the last stage, index 2, instead of
		// matching no card.
		if(passWeekIndex>=3)
		{
			passWeekIndex = 2;
		}

		LitJson.JsonData jsonData = WeekMissionMgr.Instance.GetThisWeekJsonData()[weekIndex];
		// item_name must exactly match a GameDefine.AwardItemType member name, or Enum.Parse
		// throws. The enum's numeric value then indexes AwardItemTypeString, so that array must
		// follow the enum's order.
		GameDefine.AwardItemType awardType =
			(GameDefine.AwardItemType)System.Enum.Parse(typeof(GameDefine.AwardItemType),jsonData["item_name"].GetString());
		int index = (int)awardType;
        string awardItemString = "获得" + GameDefine.AwardItemTypeString[index]
			+ jsonData["award_item_num"].toInt() + "个";
		awardItemLabel.text=awardItemString;

        GameAttrDataMgr.RecordType[] weekCollectItemNumArr = 
		{
			GameAttrDataMgr.RecordType.WeekMission_Week_1_CollectItemNum,
			GameAttrDataMgr.RecordType.WeekMission_Week_2_CollectItemNum,
			GameAttrDataMgr.RecordType.WeekMission_Week_3_CollectItemNum
		};

		// weekIndex selects the matching week's collect-count record, so values outside 0 to 2
		// throw.
		int nowItemNum = GameAttrDataMgr.Instance.GetRecordAttrInt(weekCollectItemNumArr[weekIndex]);
		int maxItemNum = jsonData["week_item_num"].toInt();


		progressLabel.text=nowItemNum+"/"+maxItemNum;
		string awardIcon = GameCore.GetIconNameByAwardType(awardType);

		if(passWeekIndex == weekIndex)
		{
			titleLabel.color = CommTools.ConvertColor(186,59,1,1f);
			awardItemLabel.color = CommTools.ConvertColor(212,131,11,1f);
			progressLabel.color = CommTools.ConvertColor(255,101,101,1f);
            
			nowSelectSpr.gameObject.SetActive(true);
            nowSelectSpr.height = 170;
            nowSelectSpr.width = 388;

			barBGSpr.gameObject.SetActive(true);
			barFillSpr.gameObject.SetActive(true);

			// Float division. Example: 3 of 10 items gives progress 0.3 and a fill width of
			// (int)(160 * 0.3) = 48 pixels.
			float progress = (float)nowItemNum/(float)maxItemNum;
			int totalFillWidth = 160;

			// At zero items the fill sprite is hidden instead of being drawn with zero width.
			if(nowItemNum==0)
			{
				barFillSpr.gameObject.SetActive(false);
			}else
			{
				barFillSpr.gameObject.SetActive(true);
			}

			barFillSpr.width = (int)((float)totalFillWidth * progress);

			awardItemSpr.gameObject.SetActive(true);
			awardItemSpr.spriteName = awardIcon;
			
			// The lock is released so MakePixelPerfect can apply the sprite's native size. It is
			// then set to height-based before the 94-pixel size is assigned.
			awardItemSpr.keepAspectRatio=UIWidget.AspectRatioSource.Free;
            awardItemSpr.MakePixelPerfect();// 设置成为原本的大小
            awardItemSpr.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            awardItemSpr.height = 94;
            awardItemSpr.width = 94;
            awardItemSpr.transform.localPosition = new Vector3(-142.2f, 47.4f);
            compBgSprite.height = 198;
            compBgSprite.width = 416;
            progressLabel.transform.localPosition = new Vector3(0.2f, 5f);
			barIconSprite.transform.localPosition = new Vector3(137, 88);
            barIconSprite.width = 142;
            barIconSprite.height = 168;
            barIconSprite.spriteName = "icon_huaquan01";
            awardItemBGSpr.spriteName = "yuan_01";
            awardItemBGSpr.transform.localPosition = new Vector3(-144.2f, 47.4f);

			
		}else
		{
			titleLabel.color = CommTools.ConvertColor(255,255,255,1f);
			awardItemLabel.color = CommTools.ConvertColor(171,201,234,1f);
			progressLabel.color = CommTools.ConvertColor(255,255,255,1f);
			nowSelectSpr.gameObject.SetActive(false);
			barBGSpr.gameObject.SetActive(false);
			barFillSpr.gameObject.SetActive(false);
            // Only the height shrinks here; the width keeps whatever value the card last had.
            compBgSprite.height = 176;
		

			// Past stages prepare the icon but keep it hidden. The background becomes yuan_03 if
			// the collect target was missed and yuan_04 if it was reached.
			if(passWeekIndex > weekIndex)
			{
				awardItemSpr.gameObject.SetActive(false);
                awardItemSpr.spriteName = awardIcon;
			
				awardItemSpr.keepAspectRatio=UIWidget.AspectRatioSource.Free;
                awardItemSpr.MakePixelPerfect();// 设置成为原本的大小
                awardItemSpr.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                awardItemSpr.height = 94;
                awardItemSpr.width = 94;
                awardItemSpr.transform.localPosition = new Vector3(139.1f, 47.4f);
                awardItemBGSpr.transform.localPosition = new Vector3(137.1f, 47.4f);
                if (nowItemNum < maxItemNum) awardItemBGSpr.spriteName = "yuan_03";
                else awardItemBGSpr.spriteName = "yuan_04";
			}else
			{
				// Future stages replace the award text with a placeholder and show the yuan_02
				// background.
				awardItemLabel.text="敬请期待";
				
				awardItemSpr.gameObject.SetActive(false);
				awardItemBGSpr.spriteName = "yuan_02";
			}
            progressLabel.transform.localPosition = new Vector3(0.2f, 5f);
			


            // Non-current cards use the smaller icon_huaquan02 badge at the card's left, instead
            // of the large right-side badge.
            barIconSprite.transform.localPosition = new Vector3(-135, 50);
            barIconSprite.width = 87;
            barIconSprite.height = 103;
            barIconSprite.spriteName = "icon_huaquan02";

		}

	}





}
