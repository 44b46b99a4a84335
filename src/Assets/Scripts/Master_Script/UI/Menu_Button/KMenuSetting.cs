/*
 * Settings menu whose Init runs the base initialization and then wires its close button through
 * InitCloseButton.
 */
using UnityEngine;

public class KMenuSetting : KMenuBase
{
	public UISprite soundSwitchSpr;

	public UILabel soundSwitchLabel;

	public UIButton soundSwitchButton;

	public UIButton btn_friend;

	public TweenScale openfx;

	public override void Init()
	{
		base.Init();
		InitCloseButton();
	}
}
