/*
 * Runs a rival popup as a four-state machine, driven by UpdateFrame with the player's current
 * score. State 0 waits two seconds, then takes the first rival from RivalMgr, plays the first
 * tween and fills the icon, list name, score and name. State 1 shows the score still needed to
 * pass the rival. Reaching it moves to state 2, which plays the second tween, and then to state 3,
 * which plays the third. At the end the rival is reported defeated and the cycle restarts.
 * InitStart must run first because it caches the tweens and resets the state.
 */
using UnityEngine;


//对手组件
public class KMenuModel_RivalComp : MonoBehaviour {

	public UISprite charIconSpr;
	public UILabel rankListLabel;
	public UILabel scoreLabel;
	public UILabel nameLabel;

	/// <summary>
	/// The TweenPosition components on this object, in GetComponents order: index 0 shows the
	/// popup, and indices 1 and 2 play in states 2 and 3.
	/// </summary>
	TweenPosition[] tweenPositionArr;

	int state;
	float delayTime;

	RivalMgr.RivalData nowRivalData=null;

	public void InitStart()
	{

		if(tweenPositionArr==null)
		{
			tweenPositionArr = GetComponents<TweenPosition>();
		}

		SetState(0);
	}

	public void UpdateFrame(int selfScore)
	{

		delayTime+=Time.deltaTime;
		switch(state)
		{
			case 0:
				// With no rivals listed, the timer resets every two seconds and the check repeats.
				if(delayTime>=2f)
				{
					delayTime=0f;
					if(RivalMgr.Instance.rivalList.Count>0)
					{
						nowRivalData = RivalMgr.Instance.rivalList[0];

						tweenPositionArr[0].Play(true);


						InitComponent();

						SetState(1);
					}
				}
				break;

			case 1:

				// Example: a rival with 5000 against a score of 4200 shows 800. Once the score
				// reaches 5000 the value is clamped to 0 and state 1 ends.
				int remainScore = nowRivalData.highScore - selfScore;
				if(remainScore<=0)
				{
					remainScore=0;

					SetState(2);
				}
				scoreLabel.text= remainScore+"";
				break;

			case 2:
				// SetState zeroed delayTime, so each stage lasts exactly its tween's duration.
				if(delayTime>=tweenPositionArr[1].duration)
				{
					SetState(3);
				}
				break;

			case 3:
				if(delayTime>=tweenPositionArr[2].duration)
				{
					SetState(0);

					// Returning to state 0 rewinds the first tween and the timer, so the next
					// rival can appear two seconds later.
					RivalMgr.Instance.DefeatRival(nowRivalData);
				}
				break;

		}
	}

	/// <summary>
	/// 设置状态
	/// </summary>
	public void SetState(int state)
	{
		this.state = state;
		delayTime = 0;

		switch(state)
		{
			case 0:

				tweenPositionArr[0].ResetToBeginning();

				break;

			case 2:

				tweenPositionArr[1].ResetToBeginning();

				tweenPositionArr[1].Play(true);

				break;

			case 3:

				tweenPositionArr[2].ResetToBeginning();

				tweenPositionArr[2].Play(true);

				break;

		}
	}

	void InitComponent()
	{
		if(nowRivalData==null)
		{
			return;
		}

		charIconSpr.spriteName = GameCore.GetCharIconStringByID(nowRivalData.char_id);

		// A list value of 0 selects the honor-board title; any other value selects the high-score
		// board.
		if(nowRivalData.list==0)
		{
			rankListLabel.text = "荣誉榜";
		}else
		{
			rankListLabel.text = "高分榜";
		}

		scoreLabel.text = nowRivalData.highScore+"";
		nameLabel.text = nowRivalData.name;
	}
}
