using UnityEngine;

public class KMenuMissionFinish : KMenuBase
{
	public const float SHOW_MAX_TIME = 3f;

	public UILabel detailLabel;

	private float showTime;

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		SetBlackMaskAlpha(0f);
		string text = (string)sysObj;
		detailLabel.text = text + "\n完成";
		showTime = 0f;
	}

	private void Update()
	{
		showTime += Time.deltaTime;
		if (showTime >= 3f)
		{
			Close();
		}
	}
}
