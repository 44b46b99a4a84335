/*
 * Mission-completed toast: Open prints the sysObj string plus a suffix over a transparent mask,
 * and Update closes it three seconds later.
 */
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
		detailLabel.text = (string)sysObj + "\n完成";
		showTime = 0f;
	}

	private void Update()
	{
		showTime += Time.deltaTime;
		if (showTime >= SHOW_MAX_TIME)
		{
			Close();
		}
	}
}
