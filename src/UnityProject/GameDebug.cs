/*
 * Holds static debug switches, all false by default; InitDo applies each one set in code, writing
 * currency or sound records through GameAttrDataMgr or marking the tutorial done in GameCore.
 */
using UnityEngine;

public class GameDebug
{
	public static bool RICH = false;
	public static bool SKIP_TUTORIAL = false;
    public static bool NO_SOUND = false;
    public static bool SHOW_FPS = false;

	public static void InitDo()
	{
		if (RICH)
		{
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold, 50000);
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin, 5000000);
		}
		if (SKIP_TUTORIAL)
		{
			GameCore.Instance.SetTutorialDone();
		}
        if (NO_SOUND)
        {
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.SoundSwitch, 1);
        }
	}

}
