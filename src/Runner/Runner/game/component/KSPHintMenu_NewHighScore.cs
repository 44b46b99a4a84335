/*
 * Shows a new high score, places the shared player model beside it and waits for a click to close.
 * Open writes the score text and plays a sound. Update shows the model whenever no quit dialog is
 * visible, and after 2 seconds it reveals the hint and closes on mouse release. Close hides the
 * model again.
 */
using UnityEngine;

public class KSPHintMenu_NewHighScore : KMenuBase {
    public UILabel highScoreLabel;
    public UILabel hintClickLabel;

    [HideInInspector]
    public bool connectOver;

    float delayTime;

    public override void Open(float blackMask, object sysObj) 
    {
        base.Open(blackMask, sysObj);

        highScoreLabel.text = ""+sysObj.ToString();
        delayTime = 0;
        connectOver = false;
        this.hintClickLabel.gameObject.SetActive(false);
        SoundManager.instance.PlaySE("shout", 1.0f);
    }
    public override void Close()
    {
        KPlayerCharMgr.Instance.SetPlayerModelActive(false);
        base.Close();
    }

	// Update is called once per frame
	void Update () {
		
        KMenuBase confirmQuitMenu = KMenuMgr.Instance.GetMenu(GameMenu.HConfirmQuit);
        bool quitMenuHidden = true;
        if (confirmQuitMenu != null && confirmQuitMenu.gameObject.activeSelf)
        {
            quitMenuHidden = false;
        }

		if(quitMenuHidden && !KPlayerCharMgr.Instance.CheckPlayerModelActive())
		{
			KPlayerCharMgr.Instance.SetPlayerModelActive(true);
			float z = this.transform.localPosition.z + -50;
			// The model sits 50 units in front of this menu on z, at scale 380.
			KPlayerCharMgr.Instance.SetCharPos(new Vector3(-16,-240,z));
			KPlayerCharMgr.Instance.SetPlayerModelScale(new Vector3(380,380,380));
		}


		delayTime += Time.deltaTime;

        if (delayTime > 2)
        {
            connectOver = true;
            
        }

        if (connectOver) {
            if (!this.hintClickLabel.gameObject.activeSelf)
                this.hintClickLabel.gameObject.SetActive(true);

            if (Input.GetMouseButtonUp(0))
            {
                this.Close();
				
            }
        }
	}


}
