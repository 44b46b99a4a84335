/*
 * Base for timed buffs. Create builds the subclass for a Type, Start resets the clock, and
 * UpdateFrame advances it and calls Complete at the end. GetProgress reports the fraction elapsed.
 * DuraBuffStrength also asks the player to recount strength buffs each time it starts.
 */
using UnityEngine;

public class DuraBuff {

	//具有持续时间的BUFF
	public enum Type
	{
		DoubleJump ,
		DoubleScore,
		Magnet,
		Fly,
		Protect,
		StartSprint,
		DeadSprint,
		ScoreMultiple,
		ReliveClear,
		SkillWhiteManFly,
		SkillCatProtect,
		DoubleCoin,
		SuperJump,
	}

	public Type type;

	public float curTime;
	public float duration;

	protected bool isComplete = false;

	public static DuraBuff Create( Type type )
	{
		DuraBuff buff = null;

		switch ( type )
		{
		case Type.DoubleJump :
			buff = new DuraBuffDoubleJump ();
			break;
		case Type.DoubleScore :
			buff = new DuraBuffDoubleScore ();
			break;
		case Type.Magnet :
			buff = new DuraBuffMagnet ();
			break;
		case Type.Fly :
			buff = new DuraBuffFly ();
			break;
		case Type.Protect :
			buff = new DuraBuffProtect ();
			break;
		case Type.StartSprint :
			buff = new DuraBuffStartSprint ();
			break;
		case Type.DeadSprint :
			buff = new DuraBuffDeadSprint ();
			break;
		case Type.ReliveClear:
			buff = new DuraBuffReliveClear();
			break;
		case Type.SkillWhiteManFly:
			buff = new DuraSkillWhiteManFly();
			break;
		case Type.SkillCatProtect:
			buff = new DuraSkillCatProtect();
			break;
		case Type.DoubleCoin:
			buff = new DuraBuffDoubleCoin();
			break;

		case Type.SuperJump:
			buff = new DuraBuffSuperJump();
			break;

		// Types with no case, such as ScoreMultiple, land here, and Create returns null.
		default:
			Debug.LogError ( "Err buff");
			break;

		}

		return buff;
	}

	public virtual void Start()
	{
		curTime = 0;
		isComplete = false;
	}

	public virtual void Complete()
	{
		isComplete = true;
		// Snapping curTime to duration makes progress exactly 1, whether the buff ran out or was
		// ended early. With duration 10, a curTime of 9.98 plus a 0.05 frame is set to 10, not
		// 10.03.
		curTime = duration;
	}

	public bool IsComplete()
	{
		return isComplete;
	}

	public virtual void UpdateFrame( float deltaTime)
	{
		if (!IsComplete ())
		{
			curTime += deltaTime;
			if( curTime >= duration )
			{
				Complete ();
			}
		}
	}

	public float GetProgress()
	{
		return curTime / duration;
	}

}

public class DuraBuffStrength : DuraBuff
{
	public override void Start ()
	{
		base.Start ();
		PlayerController.instance.CheckActivedStrengthBuffCount ();
	}
}
