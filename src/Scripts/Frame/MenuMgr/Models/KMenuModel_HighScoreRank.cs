/*
 * Fills one row of the all-time high-score leaderboard from a JSON entry holding rank, name,
 * highscore, uid and an optional char_id. Init stores the entry and UpdateComponent reads it, so
 * UpdateComponent can be called again with another row index to restyle the same data. The current
 * player's row gets a dark background and white text. Other rows alternate between two
 * transparencies of the same blue by index parity.
 */
using LitJson;
using UnityEngine;


public class KMenuModel_HighScoreRank : MonoBehaviour
{
    public UISprite bgSpr;
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public UISprite iconSpr;
    [HideInInspector]
    public JsonData jsonData;
    public void Init(JsonData jObj,int index)
    {
        this.jsonData = jObj;
        UpdateComponent(index);
    }
    public void UpdateComponent(int index)
    {
        int rank = jsonData["rank"].toInt();
        string name = GameCore.FormatPlayerName( jsonData["name"].GetString());
        int highScore = jsonData["highscore"].toInt();
        // Character 3 is the fallback when char_id is absent; the error is logged but the row
        // still renders.
        int charId = 3;
        if(jsonData.Contains("char_id"))
        {
            charId = jsonData["char_id"].toInt();
        }else
        {
            Debug.LogError("error find char id in json data");
        }

        int uid = jsonData["uid"].toInt();

        ///如果是自己，则突出显示
        if(uid == KNetMgr.Instance.GetUID())
        {
            bgSpr.color = CommTools.ConvertColor(6, 15, 46, 0.85f);
            nameLabel.color = new Color(1, 1, 1);

        }else
        {
            // Even indices get alpha 0.4 and odd indices 0.2, so rows 0, 2 and 4 look darker than
            // rows 1 and 3.
            if(index%2 ==0)
            {            
                bgSpr.color = CommTools.ConvertColor(6, 114, 188, 0.4f);
            }else
            {
                bgSpr.color = CommTools.ConvertColor(6, 114, 188, 0.2f);
            }

            nameLabel.color = CommTools.ConvertColor(6, 15, 46, 0.85f);
        }

        nameLabel.text = name;
        rankLabel.text = "" + rank;
        scoreLabel.text = "" + highScore;
        // The rank and score labels copy the name color, so the whole row follows the highlight
        // choice made above.
        rankLabel.color = nameLabel.color;
        scoreLabel.color = nameLabel.color;
        iconSpr.spriteName = GameCore.GetCharIconStringByID(charId);
    }
}
