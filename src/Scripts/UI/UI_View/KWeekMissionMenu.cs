/*
 * A menu that, when opened, hides its table, initializes three week models, flags the table for
 * repositioning, and shows the table again 0.3 seconds later.
 */
using UnityEngine;

public class KWeekMissionMenu : KMenuBase
{
	public UITable table;
	public KMenuModel_WeekMission week1;
	public KMenuModel_WeekMission week2;
	public KMenuModel_WeekMission week3;
	public TweenScale openfx;

	public override void Init()
	{
		base.Init();
		InitCloseButton();
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		table.gameObject.SetActive(false);
		// Invoke finds the method by its name string, so renaming ShowWeekMission leaves the table
		// hidden.
		Invoke("ShowWeekMission", 0.3f);
		week1.Init();
		week2.Init();
		week3.Init();
		table.repositionNow = true;
	}

	private void ShowWeekMission()
	{
		table.gameObject.SetActive(true);
	}
}
