/*
 * Shows a hint popup whose text, button label and confirm action come from the HintData passed to
 * Open. Clicking confirm runs the callback, if there is one, and then closes the popup. The
 * isGotoOtherMenu flag tells Close whether it was reached through that callback path. Only when no
 * callback ran does Close turn the player model back on, and only if the ChangeCharacter menu is
 * active.
 */
using UnityEngine;

public class KHintMenu : KMenuBase {
	
	public class HintData {
		public string hintText;
		public CommCallback confirmCallback;
		public string buttonText;
	}
	
	public UILabel detailLabel;
	public UIButton confirmButton;
	public UILabel buttonTextLabel;
	CommCallback confirmButtonCallback;
	
	bool isGotoOtherMenu = false;
	public TweenScale openfx;
	
	
	public override void Init() {
		base.Init();
		InitCloseButton();
	}
	
	public override void Open(float blackMask, object sysObj) {
		base.Open(blackMask, sysObj);
		
		openfx.enabled=true;
		openfx.ResetToBeginning();
		// sysObj must be a HintData, because its fields are read below without a null check.
		HintData hintData= sysObj as HintData;
		
		confirmButtonCallback    = hintData.confirmCallback;
		detailLabel.text         = hintData.hintText;
		buttonTextLabel.text     = hintData.buttonText;
		
		//Open的时候可调换 改变文字
		UIEventListener.Get(confirmButton.gameObject).onClick = (GameObject go) => {
			if (confirmButtonCallback != null) {
				// This is set before the callback and cleared after Close, so Close skips turning
				// the player model back on while the callback hands off to another menu.
				isGotoOtherMenu = true;
				confirmButtonCallback();
				Close();
				isGotoOtherMenu = false;
			} else {
				Close();
			}
		};
	}
	public override void Close() {
		base.Close();
		if(isGotoOtherMenu==false)
		{
			
			
			KMenuBase cMenu = KMenuMgr.Instance.GetMenu(GameMenu.ChangeCharacter);
			if(cMenu!=null&&cMenu.gameObject.activeSelf)
			KPlayerCharMgr.Instance.SetPlayerModelActive(true);
		}
	}
	
}
