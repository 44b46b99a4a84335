/*
 * Fills one row of the friend high-score list. It uses either a friend's JSON record or, through
 * the index-only Init, the local player's server data with a dark background and white text. The
 * row's index plus one becomes its rank. The delete button opens an overlay confirm menu carrying
 * the row's JSON.
 */
using UnityEngine;

public class KMenuModel_FriendScoreRank : MonoBehaviour
{

    public UISprite charIcon;

    public UISprite bg;
    public UILabel lab_score;
    public UILabel lab_rank;
    public UILabel lab_name;
    public UIButton delfri;
    public TweenPosition twp;
    Vector3 twpto;
    Vector3 twpfrom;
    LitJson.JsonData data;
    /// <summary>
    /// Tells the two Init paths apart: true only after Init(int).
    /// </summary>
    [HideInInspector]
    public bool isme = false;

    /// <summary>
    /// Friend rows alternate the first two colours; the player's own row uses the third.
    /// </summary>
    Color bgcolor1 = CommTools.ConvertColor(178, 203, 221,0.8f);
    Color bgcolor2 = CommTools.ConvertColor(212, 227, 238,0.8f);
    Color bgcolor3 = CommTools.ConvertColor(4, 37, 55, 1f);

    Color labcolor1 = CommTools.ConvertColor(4, 37, 55, 1f);
    Color labcolor2 = CommTools.ConvertColor(255,255,255, 1f);

    void Start()
    {
        UIEventListener.Get(delfri.gameObject).onClick = delegate(GameObject go)
        {
            // The data field is read when the button is clicked, so the click uses the record from
            // the latest Init.
            KMenuMgr.Instance.OpenMenu(GameMenu.HConfirmDel, true, 0.5f, data);
        };
    }
    public void Init(LitJson.JsonData data, int index)
    {
        isme = false;
        this.data = data;

        //设置颜色
        if (index % 2 == 0)
        {
            bg.color = bgcolor1;
        }
        else bg.color = bgcolor2;
      
        //数据
        lab_score.text = data["highscore"].toInt().ToString();

        // The zero-based index is shown as the rank, so index 0 shows "1".
        lab_rank.text = (index + 1).ToString();
        lab_name.text = data["name"].GetString();
        SetTxtColor(labcolor1);

        //设置头像
        charIcon.spriteName = GameCore.GetCharIconStringByID(data["char_id"].toInt());


     
    }

    public void Init(int index)
    {
        isme = true;
        bg.color = bgcolor3;

        lab_score.text = KNetMgr.Instance.GetServerHighScore().ToString();

        lab_rank.text = (index + 1).ToString();
        lab_name.text = KNetMgr.Instance.serverName;
        SetTxtColor(labcolor2);

        // The icon follows the character currently selected.
        charIcon.spriteName = GameCore.GetCharIconStringByID(KPlayerCharMgr.Instance.GetNowSelectCharIDReal());

        
    }
    public void SetTxtColor(Color color)
    {
        lab_score.color = color;
        lab_rank.color = color;
        lab_name.color = color;
        
    }

}
