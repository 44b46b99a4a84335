/*
 * Fills one row of the weekly leaderboard from a JSON entry with name, highscore, char_id,
 * trophy_id and uid. Unlike the all-time row, char_id is read without a presence check. The
 * background color for other players comes from the caller. The current player's row uses a dark
 * background and white text, and the score label always follows the name color.
 */
using LitJson;
using UnityEngine;



public class KMenuModel_WeekHighScoreRank : MonoBehaviour
{
    public UISprite charIconSpr;
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public UISprite bgSpr;
    public UISprite trophySpr;
    [HideInInspector]
    public JsonData jsonData;





    public void Init(JsonData jObj,Color bgColor)
    {
        this.jsonData = jObj;
        UpdateComponent(bgColor);
    }
    public void UpdateComponent(Color bgColor)
    {

        string name = GameCore.FormatPlayerName(jsonData["name"].GetString());
        int highScore = jsonData["highscore"].toInt();

       
        int charId = jsonData["char_id"].toInt();
        int trophyId = jsonData["trophy_id"].toInt();

        int uid = jsonData["uid"].toInt();


        ///如果是自己，则突出显示
        if (uid == KNetMgr.Instance.GetUID()) {
            bgSpr.color = CommTools.ConvertColor(6, 15, 46, 0.85f);
            nameLabel.color = new Color(1, 1, 1);
        } else {

            // The caller, KMenuModel_WeekRankGroup, passes its group hue with an alpha that
            // alternates by row parity.
            bgSpr.color = bgColor;
            nameLabel.color = CommTools.ConvertColor(6, 15, 46, 0.85f);
        }
        scoreLabel.color = nameLabel.color;

        switch (trophyId)
        {
            case 1:
                trophySpr.gameObject.SetActive(false);
                break;
            case 2:
                trophySpr.gameObject.SetActive(false);
                break;
            case 3:
                trophySpr.gameObject.SetActive(false);
                break;
            default:
                trophySpr.gameObject.SetActive(false);
                break;
        }

        nameLabel.text = name;
        scoreLabel.text = "" + highScore;
        charIconSpr.spriteName = GameCore.GetCharIconStringByID(charId);

    }
}
