/*
 * Base for the pooled track objects (coins, letter pickups, obstacles). It holds the active flag,
 * a cached transform, grid-to-world placement and the behind-the-player tests used to recycle
 * objects. Subclasses override SetActive, GetItem, UpdateFrame and Reset, and their Reset
 * overrides clear their own state before calling this Reset, which deactivates the object and
 * hands it to PatternManager. Static helpers turn a generic barrier kind into one numbered
 * variant. The train helpers share PatternManager.trainId, so GetRandomCaboose has to run before
 * GetRandomTrain or GetRandomLocomotive for the cars to match.
 */
using UnityEngine;

//获取对象
public class ItemObject : MonoBehaviour {

	/// <summary>
	/// Hidden from the inspector; set through SetActive, which subclasses extend.
	/// </summary>
	[HideInInspector]
	public bool isActive = false;

	Transform _ts;
	/// <summary>
	/// Caches the transform on first access so per-frame code avoids repeated component lookups.
	/// </summary>
	public Transform selfTransform
	{
		get
		{
			if( _ts == null )
			{
				_ts = transform;
			}
			return _ts;
		}
	}

	#region Item工具方法

	/// <summary>
	/// Grid overload: ConvertToRealPos turns column x and row y into a local position before the
	/// common placement runs.
	/// </summary>
	public void SetPosition( Transform parent , int x , int y , bool active = true)
	{
		SetPosition( parent , ConvertToRealPos (x, y) , active );
	}

	/// <summary>
	/// Reparents the object, then clears local rotation and scale so a pooled object carries
	/// nothing over from its last use, and only then sets the active flag.
	/// </summary>
	public virtual void SetPosition( Transform parent , Vector3 pos , bool active = true)
	{
		selfTransform.parent = parent;
		selfTransform.localPosition = pos;
		selfTransform.localEulerAngles = Vector3.zero;
		selfTransform.localScale = Vector3.one;
		SetActive (active);
	}

	/// <summary>
	/// Adds 0 to 2 to the first variant to pick one of three buses. Both the running and the fast
	/// running kinds map to the running variants, and any other kind yields NONE. This relies on
	/// each variant group being consecutive in Barrier_Define.
	/// </summary>
	public static GameDefine.Barrier_Define GetRandomBus ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.BUS )
		{
			return GameDefine.Barrier_Define.BUS_0 + SKUtils.random.Next (3);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_BUS || type == GameDefine.Barrier_Define.RUNNING_BUS_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_BUS_0 + SKUtils.random.Next (3);
		}

		return GameDefine.Barrier_Define.NONE;
	}

	/// <summary>
	/// Same pattern with two variants, so only offsets 0 or 1 come out.
	/// </summary>
	public static GameDefine.Barrier_Define GetRandomCar( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.SMALL_CAR )
		{
			return GameDefine.Barrier_Define.SMALL_CAR_0 + SKUtils.random.Next (2);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_CAR || type == GameDefine.Barrier_Define.RUNNING_CAR_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_CAR_0 + SKUtils.random.Next (2);
		}

		return GameDefine.Barrier_Define.NONE;
	}


	public static GameDefine.Barrier_Define GetRandomTruck ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.BIG_TRUCK )
		{
			return GameDefine.Barrier_Define.BIG_TRUCK_0 + SKUtils.random.Next (3);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_BIG_TRUCK || type == GameDefine.Barrier_Define.RUNNING_BIG_TRUCK_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_BIG_TRUCK_0 + SKUtils.random.Next (3);
		}

		return GameDefine.Barrier_Define.NONE;
	}

	public static GameDefine.Barrier_Define GetRandomBigBus ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.BIG_BUS )
		{
			return GameDefine.Barrier_Define.BIG_BUS_0 + SKUtils.random.Next (3);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_BIG_BUS || type == GameDefine.Barrier_Define.RUNNING_BIG_BUS_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_BIG_BUS_0 + SKUtils.random.Next (3);
		}

		return GameDefine.Barrier_Define.NONE;
	}

	public static GameDefine.Barrier_Define GetRandomMidBus ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.MID_BUS )
		{
			return GameDefine.Barrier_Define.MID_BUS_0 + SKUtils.random.Next (3);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_MID_BUS || type == GameDefine.Barrier_Define.RUNNING_MID_BUS_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_MID_BUS_0 + SKUtils.random.Next (3);
		}

		return GameDefine.Barrier_Define.NONE;
	}

	public static GameDefine.Barrier_Define GetRandomTrain( GameDefine.Barrier_Define type  )
	{
		if ( type == GameDefine.Barrier_Define.TRAIN )
		{
			// Uses the index stored by GetRandomCaboose instead of a new random draw, so the cars
			// match the caboose.
			return GameDefine.Barrier_Define.TRAIN_0 + PatternManager.instance.trainId;
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_TRAIN || type == GameDefine.Barrier_Define.RUNNING_TRAIN_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_TRAIN_0 + PatternManager.instance.trainId;
		}

		return GameDefine.Barrier_Define.NONE;
	}

	public static GameDefine.Barrier_Define GetRandomLocomotive ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.LOCOMOTIVE )
		{
			return GameDefine.Barrier_Define.LOCOMOTIVE_0 + PatternManager.instance.trainId;
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_LOCOMOTIVE || type == GameDefine.Barrier_Define.RUNNING_LOCOMOTIVE_FAST  )
		{
			return GameDefine.Barrier_Define.RUNNING_LOCOMOTIVE_0 + PatternManager.instance.trainId;
		}

		return GameDefine.Barrier_Define.NONE;
	}

	/// <summary>
	/// Draws the caboose variant and records its index in PatternManager.trainId, read from the
	/// last character of the enum name. RUNNING_CABOOSE_2 gives trainId 2, and a later
	/// GetRandomTrain(TRAIN) then returns the value two past TRAIN_0.
	/// </summary>
	public static GameDefine.Barrier_Define GetRandomCaboose ( GameDefine.Barrier_Define type )
	{
		GameDefine.Barrier_Define caboose = GameDefine.Barrier_Define.NONE;

		if ( type == GameDefine.Barrier_Define.CABOOSE )
		{
			caboose = GameDefine.Barrier_Define.CABOOSE_0 + SKUtils.random.Next ( 3 );
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_CABOOSE || type == GameDefine.Barrier_Define.RUNNING_CABOOSE_FAST )
		{
			caboose = GameDefine.Barrier_Define.RUNNING_CABOOSE_0 + SKUtils.random.Next ( 3 );
		}

		PatternManager.instance.trainId =  int.Parse( caboose.ToString().Substring( caboose.ToString().Length-1 ) );


		return caboose;
	}

	public static GameDefine.Barrier_Define GetRandomNormalCar ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.NORMAL_CAR )
		{
			return GameDefine.Barrier_Define.NORMAL_CAR_0 + SKUtils.random.Next (3);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_NORMAL_CAR || type == GameDefine.Barrier_Define.RUNNING_NORMAL_CAR_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_NORMAL_CAR_0 + SKUtils.random.Next (3);
		}

		return GameDefine.Barrier_Define.NONE;
	}

	public static GameDefine.Barrier_Define GetRandomRacingCar ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.RACING_CAR )
		{
			return GameDefine.Barrier_Define.RACING_CAR_0 + SKUtils.random.Next (3);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_RACING_CAR || type == GameDefine.Barrier_Define.RUNNING_RACING_CAR_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_RACING_CAR_0 + SKUtils.random.Next (3);
		}

		return GameDefine.Barrier_Define.NONE;
	}

	public static GameDefine.Barrier_Define GetRandomShortTrain ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.SHORT_TRAIN )
		{
			return GameDefine.Barrier_Define.SHORT_TRAIN_0 + SKUtils.random.Next (3);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_SHORT_TRAIN || type == GameDefine.Barrier_Define.RUNNING_SHORT_TRAIN_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_SHORT_TRAIN_0 + SKUtils.random.Next (3);
		}

		return GameDefine.Barrier_Define.NONE;
	}

	public static GameDefine.Barrier_Define GetRandomMidTrain ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.MID_TRAIN )
		{
			return GameDefine.Barrier_Define.MID_TRAIN_0 + SKUtils.random.Next (3);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_MID_TRAIN || type == GameDefine.Barrier_Define.RUNNING_MID_TRAIN_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_MID_TRAIN_0 + SKUtils.random.Next (3);
		}

		return GameDefine.Barrier_Define.NONE;
	}

	public static GameDefine.Barrier_Define GetRandomLongTrain ( GameDefine.Barrier_Define type )
	{
		if ( type == GameDefine.Barrier_Define.LONG_TRAIN )
		{
			return GameDefine.Barrier_Define.LONG_TRAIN_0 + SKUtils.random.Next (3);
		}
		else if ( type == GameDefine.Barrier_Define.RUNNING_LONG_TRAIN || type == GameDefine.Barrier_Define.RUNNING_LONG_TRAIN_FAST )
		{
			return GameDefine.Barrier_Define.RUNNING_LONG_TRAIN_0 + SKUtils.random.Next (3);
		}

		return GameDefine.Barrier_Define.NONE;
	}

	/// <summary>
	/// Column 0 maps to POS_LEFT, column 2 to POS_RIGHT, and any other column, including 1, to x 0.
	/// Row y becomes z in whole units, and height is always 0. Example: (2, 15) gives (POS_RIGHT,
	/// 0, 15).
	/// </summary>
	public static Vector3 ConvertToRealPos( int x , int y )
	{
		float posX = 0;
		if ( x == 0 ) posX = GameSetting.POS_LEFT;
		else if ( x == 2 ) posX = GameSetting.POS_RIGHT;
		float posY = 0;
		return new Vector3 ( posX , posY , y * 1f );
	}

	public bool IsActive()
	{
		return isActive;
	}

	public virtual void SetActive( bool isActive)
	{
		this.isActive = isActive;
	}

	public virtual void GetItem()
	{

	}

	/// <summary>
	/// Deactivates first, then returns the object to PatternManager; subclasses clear their own
	/// fields before calling this so the pool receives a clean object.
	/// </summary>
	public virtual void Reset()
	{
		SetActive (false);
		PatternManager.instance.HandleItemObject ( this );
	}

	public virtual void UpdateFrame( float deltaTime)
	{

	}

	/// <summary>
	/// Reports an active object once it is behind the player by more than a margin. The margin is 8
	/// units by default, 16 for names containing SHORT, 18 for MID_TRAIN and 26 for LONG_TRAIN,
	/// with 13 more added during the tutorial. Example: a LONG_TRAIN in the tutorial uses -39, so
	/// with the player at z 100 it is reported once its z is below 61. An inactive object always
	/// gives false.
	/// </summary>
	public bool CheckToReset()
	{
		float offsetZ = -8;


		// The GameObject name is tested in this order, so the first matching substring decides the
		// margin.
		if ( gameObject.name.Contains( "SHORT" ) )
		{
			offsetZ = -16;
		}
		else if ( gameObject.name.Contains( "MID_TRAIN" ) )
		{
			offsetZ = -18;
		}
		else if ( gameObject.name.Contains( "LONG_TRAIN" ) )
		{
			offsetZ = -26;
		}


		if ( GameCore.Instance.GetTutorialFlag() )
		{
			offsetZ -= 13;
		}

		if ( isActive )
		{
			if ( selfTransform.position.z < PlayerController.instance.GetPosZ() + offsetZ)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Overridable test used with RELIVE_CLEAR_DISTANCE: true for an active object whose z is below
	/// the player's z plus that distance.
	/// </summary>
	public virtual bool CheckReliveClear()
	{
		if ( isActive )
		{
			if ( selfTransform.position.z < PlayerController.instance.GetPosZ() + GameSetting.RELIVE_CLEAR_DISTANCE )
			{
				return true;
			}
		}

		return false;
	}
	#endregion
}
