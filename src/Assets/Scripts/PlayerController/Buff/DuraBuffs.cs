/*
 * Timed buffs on the player built on DuraBuff. Each Start sets duration before base.Start and
 * turns a PlayerController state on, and each Complete calls base.Complete and turns that state
 * off. DuraBuffEnchant, reached through DuraBuffStrength, serves the pickup items: a subclass sets
 * enchantType in its constructor and overrides SetActive, while the shared code reads the
 * level-based duration, reports the pickup to missions and hands GetProgress to GameCore for the
 * item bar. The other buffs derive straight from DuraBuff with fixed or table durations.
 */
using UnityEngine;

//吃到的强化道具：持续时间按道具等级，界面显示道具条
public class DuraBuffEnchant : DuraBuffStrength
{
	/// <summary>
	/// Set by each subclass constructor before Start runs; it picks the level table row and the
	/// mission event data.
	/// </summary>
	protected GameDefine.RunningEnchantItemType enchantType;

	public override void Start ()
	{
		// Read through GameDataMgr, which rereads the item's current level on each call, so an
		// upgrade takes effect on the next pickup.
		duration = GameDataMgr.Instance.GetRunningItemDataFromEnchantItemType ( enchantType ).GetDuration ();
		base.Start ();
		SetActive ( true );
		KMissionMgr.Instance.NotifyMissionEvent ( MissionDefine.MissionEventDefine.EatEnchantItem , 1 , enchantType );
		GameCore.Instance.GameNotifyGetEnchantItem ( enchantType , GetProgress );
	}

	public override void Complete ()
	{
		base.Complete ();
		// Switched off after base.Complete, matching Start's order of base first and then
		// SetActive(true).
		SetActive ( false );
	}

	/// <summary>
	/// Empty by default, so a subclass overrides only what it switches.
	/// </summary>
	protected virtual void SetActive ( bool active )
	{
	}
}

public class DuraBuffFly : DuraBuffEnchant
{
	public DuraBuffFly () { enchantType = GameDefine.RunningEnchantItemType.ItemLevel_Fly; }

	protected override void SetActive ( bool active )
	{
		PlayerController.instance.SetFly ( active );
		if ( !active )
		{
			// When flight ends, the coins counted during the flight are passed to ShowDouble.
			GameAttrDataMgr.Instance.ShowDouble ( PlayerController.instance.GetCoinCountWhenFly () );
		}
	}
}

public class DuraBuffSuperJump : DuraBuffEnchant
{
	public DuraBuffSuperJump () { enchantType = GameDefine.RunningEnchantItemType.ItemLevel_DoubleJump; }

	protected override void SetActive ( bool active )
	{
		PlayerController.instance.SetSuperJump ( active );
	}
}

public class DuraBuffDoubleJump : DuraBuffEnchant
{
	public DuraBuffDoubleJump () { enchantType = GameDefine.RunningEnchantItemType.ItemLevel_DoubleJump; }

	protected override void SetActive ( bool active )
	{
		PlayerController.instance.SetDoubleJump ( active );
		// Kept beside SetDoubleJump as a separate flag on the player.
		PlayerController.instance.buffDoubleJump = active;
	}
}

public class DuraBuffMagnet : DuraBuffEnchant
{
	public DuraBuffMagnet () { enchantType = GameDefine.RunningEnchantItemType.ItemLevel_Magnet; }

	protected override void SetActive ( bool active )
	{
		PlayerController.instance.SetMagnet ( active );
	}
}

//双倍得分：道具条打开时得分倍率翻倍
public class DuraBuffDoubleScore : DuraBuffEnchant
{
	public DuraBuffDoubleScore () { enchantType = GameDefine.RunningEnchantItemType.ItemLevel_DoubleScore; }

	protected override void SetActive ( bool active )
	{
		// Only this player flag changes; nothing else is called.
		PlayerController.instance.buffDoubleScore = active;
	}
}

//护盾：挡一次撞击，用掉或到时结束
public class DuraBuffProtect : DuraBuff
{
	public override void Start ()
	{
		// Uses a fixed time from GameSetting, not an item level.
		duration = GameSetting.BUFF_PROTECT_TIME;
		base.Start ();
		PlayerController.instance.SetProtect ( true );
		GameCore.Instance.GameNotifyUseSingleUseItem ( GameDefine.SingleUseItemType.UseItem_ProtectItem , GetProgress );
		((KRunningMenu)KMenuMgr.Instance.GetMenu ( GameMenu.Running )).NotifyUsedProtectItem ();
	}

	public void Used ()
	{
		// A hit that uses the shield ends it early through the same Complete path as a timeout.
		Complete ();
	}

	public override void Complete ()
	{
		base.Complete ();
		PlayerController.instance.SetProtect ( false );
	}
}

//开局火箭冲刺，可叠加时间
public class DuraBuffStartSprint : DuraBuff
{
	public override void Start ()
	{
		duration = GameDataMgr.Instance.GetRunningItemDataFromSingleUseItemType ( GameDefine.SingleUseItemType.UseItem_RocketStart ).GetDuration ();
		base.Start ();
		PlayerController.instance.SetStartSprint ( true );
		GameCore.Instance.GameNotifyUseSingleUseItem ( GameDefine.SingleUseItemType.UseItem_RocketStart , GetProgress );
	}

	public void AddDuration ()
	{
		// Adds one more full item duration to the total, e.g. a 5-second duration becomes 10 after
		// one call.
		duration += GameDataMgr.Instance.GetRunningItemDataFromSingleUseItemType ( GameDefine.SingleUseItemType.UseItem_RocketStart ).GetDuration ();
	}

	public override void Complete ()
	{
		base.Complete ();
		PlayerController.instance.SetStartSprint ( false );
	}
}

//死后冲刺，结束时角色死亡
public class DuraBuffDeadSprint : DuraBuff
{
	public override void Start ()
	{
		duration = GameDataMgr.Instance.GetRunningItemDataFromSingleUseItemType ( GameDefine.SingleUseItemType.UseItem_DeathRun ).GetDuration ();
		base.Start ();
		PlayerController.instance.SetDeadSprint ( true );
		GameCore.Instance.GameNotifyUseSingleUseItem ( GameDefine.SingleUseItemType.UseItem_DeathRun , GetProgress );
	}

	public override void Complete ()
	{
		base.Complete ();
		// Only the sprint state is switched off here.
		PlayerController.instance.SetDeadSprint ( false );
	}
}

//清除前方障碍物
public class DuraBuffReliveClear : DuraBuff
{
	public override void Start ()
	{
		// Fixed at one second.
		duration = 1.0f;
		base.Start ();
		PlayerController.instance.SetReliveClear ( true );
	}

	public override void Complete ()
	{
		base.Complete ();
		PlayerController.instance.SetReliveClear ( false );
	}
}

public class DuraBuffDoubleCoin : DuraBuff
{
	public override void Start ()
	{
		// Uses a fixed GameSetting time and hands no progress callback to any bar.
		duration = GameSetting.BUFF_DOUBLE_COIN_TIME;
		base.Start ();
		PlayerController.instance.SetDoubleCoin ( true );
	}

	public override void Complete ()
	{
		base.Complete ();
		PlayerController.instance.SetDoubleCoin ( false );
	}
}

//服饰技能：界面显示技能图标和剩余时间
public class DuraSkillWhiteManFly : DuraBuff
{
	public override void Start ()
	{
		duration = GameSetting.CHAR_WHITE_SKILL_TIME;
		base.Start ();
		// Takes skill slot 1 in the running menu; Complete clears slot 1 by passing null.
		PlayerController.instance.SetFly ( true );
		((KRunningMenu)KMenuMgr.Instance.GetMenu ( GameMenu.Running )).SetSpecialSkillCallback ( GetProgress , 1 );
	}

	public override void Complete ()
	{
		base.Complete ();
		PlayerController.instance.SetFly ( false );
		((KRunningMenu)KMenuMgr.Instance.GetMenu ( GameMenu.Running )).SetSpecialSkillCallback ( null , 1 );
	}
}

public class DuraSkillCatProtect : DuraBuff
{
	public override void Start ()
	{
		duration = GameSetting.CHAR_CAT_SKILL_TIME;
		base.Start ();
		// Works like the flying skill, but with the shield and skill slot 0.
		PlayerController.instance.SetProtect ( true );
		((KRunningMenu)KMenuMgr.Instance.GetMenu ( GameMenu.Running )).SetSpecialSkillCallback ( GetProgress , 0 );
	}

	public override void Complete ()
	{
		base.Complete ();
		PlayerController.instance.SetProtect ( false );
		((KRunningMenu)KMenuMgr.Instance.GetMenu ( GameMenu.Running )).SetSpecialSkillCallback ( null , 0 );
	}
}
