/*
 * Shows a floating "+N" score popup. Show sets the label to the score times the running game's
 * score rate, activates the object and restarts its rotation and scale tweens. Update hides it
 * again after 0.8 seconds.
 */
using UnityEngine;

public class KMenuModel_MiniScore : MonoBehaviour
{
    public UILabel lab_score;
    public TweenRotation tRot;
    public TweenScale tScale;

    Vector3 mScale;
    Quaternion mRot;
    float showtime;

    void Start()
    {
        // Stored so Update can put the rotation and scale back when the popup hides.
        mScale = transform.localScale;
        mRot = transform.localRotation;
    }

    public void Show(int score)
    {
        lab_score.text = "+" + (score * GameAttrDataMgr.Instance.GetRunningGameScoreRate()).ToString();
        gameObject.SetActive(true);
        tRot.enabled = true;
        tScale.enabled = true;
        tRot.ResetToBeginning();
        tScale.ResetToBeginning();
        showtime = 0;
    }

    void Update()
    {
        if(gameObject.activeSelf)
        {
            showtime += Time.deltaTime;
            if (showtime > 0.8f)
            {
                tRot.value = mRot;
                tScale.value = mScale;
                tRot.enabled = false;
                tScale.enabled = false;
                gameObject.SetActive(false);
            }
        }
    }
}
