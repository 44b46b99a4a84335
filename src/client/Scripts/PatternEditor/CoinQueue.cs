/*
 * Turns coin layout entries from JSON into coin positions. CoinQueue.Create reads each entry's id
 * and picks a shape class and coin count. Each class offsets its coins from a start point built
 * from the entry's x lane, layer and y depth. CoinQueueArray holds the entries of one layout
 * together with its create_weight and joins their positions in entry order.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using static GameDefine;


public class CoinQueue
{
	public Coin_Define type;
	public int x;
	public int y;
	public int layer;
	public int num;
	
	public CoinQueue(JsonData json, int num)
	{
		int data_id = json["id"].toInt();
		type = (Coin_Define)data_id;
		
		x = json["x"].toInt();
		y = json["y"].toInt();
		layer = json["layer"].toInt();
		
		this.num = num;
	}
	
	/// <summary>
	/// Ids with no case are logged and built as a single coin.
	/// </summary>
	public static CoinQueue Create(JsonData json)
	{
		int data_id = json["id"].toInt();
		Coin_Define type = (Coin_Define)data_id;
		
		CoinQueue data = null;
		
		switch (type)
		{
		case Coin_Define.SINGLE:
			data = new CoinQueue(json, 1);
			break;
		case Coin_Define.STRAIGHT_3:
			data = new CoinQueue(json, 3);
			break;
		case Coin_Define.STRAIGHT_4:
			data = new CoinQueue(json, 4);
			break;
		case Coin_Define.STRAIGHT_5:
			data = new CoinQueue(json, 5);
			break;
		case Coin_Define.STRAIGHT_6:
			data = new CoinQueue(json, 6);
			break;
		// Both jump ids build the same arc; its coin count comes from the jump height array rather
		// than num.
		case Coin_Define.JUMP_8:
		case Coin_Define.JUMP_6:
			data = new CoinQueueJump(json);
			break;
		case Coin_Define.Z_CLOCKWISE_6:
			data = new CoinQueueZ(json, true);
			break;
		case Coin_Define.Z_ANTICLOCKWISE_6:
			data = new CoinQueueZ(json, false);
			break;
		case Coin_Define.LEFT_3:
			data = new CoinQueueLeft(json, 3);
			break;
		case Coin_Define.RIGHT_3:
			data = new CoinQueueRight(json, 3);
			break;
		default:
			Debug.LogError("not defined Coin Type");
			data = new CoinQueue(json, 1);
			break;
		}
	
		return data;
	}

	
	/// <summary>
	/// x of 0 maps to the left lane, 2 to the right, and any other value to 0. Layer 0 sits on the
	/// ground and any other layer at COIN_LAYER_2_POS_Y. z is y.
	/// </summary>
	public Vector3 GetStartPosition()
	{
		float posX = 0;
		if (x == 0)
			posX = GameSetting.POS_LEFT;
		else if (x == 2)
			posX = GameSetting.POS_RIGHT;
			
		return new Vector3(posX, layer == 0 ? 0f : GameSetting.COIN_LAYER_2_POS_Y, y * 1f);
	}

	/// <summary>
	/// Straight line along z. With num 3 and y 10, the coins sit at 10, 10 + COIN_POS_Z and 10 + 2
	/// * COIN_POS_Z.
	/// </summary>
	public virtual List<Vector3> GetCoinPosition()
	{
		Vector3 position = GetStartPosition();
		
		List<Vector3> coinList = new List<Vector3>();
		for (int i = 0; i < num; i++)
			coinList.Add(position + new Vector3(0, 0, i*GameSetting.COIN_POS_Z));
		
		return coinList;
	}
	
	
}


public class CoinQueueJump : CoinQueue
{
	public CoinQueueJump(JsonData json) : base(json, 8)
	{
		
	}
	
	/// <summary>
	/// Places one coin per jump height, spaced COIN_POS_Z_JUMP apart. The start is pulled back by
	/// half the span, so the arc is centred on y with its heights following the player's current
	/// jump curve.
	/// </summary>
	public override List<Vector3> GetCoinPosition()
	{
		float[] jumpHeightArr = PlayerController.instance.GetCurJumpHeightArr();
		float jumpMidTime = GameSetting.COIN_POS_Z_JUMP * (jumpHeightArr.Length - 1) / 2;
		
		Vector3 position = GetStartPosition() -  new Vector3(0f, 0f, jumpMidTime);
		
		List<Vector3> coinList = new List<Vector3>();
		for (int i = 0; i < jumpHeightArr.Length; i++)
			coinList.Add(position + new Vector3(0, jumpHeightArr[i], i*GameSetting.COIN_POS_Z_JUMP));
		
		return coinList;
	}
	
}

public class CoinQueueZ : CoinQueue
{	
	private bool isLeft;
	/// <summary>
	/// X offsets that sweep two units toward negative x and back. The anticlockwise variant mirrors
	/// them to positive x.
	/// </summary>
	private float[] posXArr = new float[] {0, -1, -2, -2, -1, 0};
	
	public CoinQueueZ(JsonData json, bool isLeft) : base(json, 6)
	{
		this.isLeft = isLeft;
	}
	
	public override List<Vector3> GetCoinPosition()
	{
		Vector3 position = GetStartPosition();		
		
		List<Vector3> coinList = new List<Vector3>();
		for (int i = 0; i < num; i++)
		{
			float posX = isLeft ? posXArr[i] : posXArr[i] * -1;
			coinList.Add(position + new Vector3(posX, 0, i*GameSetting.COIN_POS_Z));
		}
		return coinList;
	}
	
}

public class CoinQueueLeft : CoinQueue
{	
	/// <summary>
	/// Diagonal toward negative x; Create passes 3, matching the three offsets.
	/// </summary>
	private float[] posXArr = new float[] {0, -1, -2};
	
	public CoinQueueLeft(JsonData json, int num) : base(json, num)
	{
	}
	
	public override List<Vector3> GetCoinPosition()
	{
		Vector3 position = GetStartPosition();
		
		List<Vector3> coinList = new List<Vector3>();
		for (int i = 0; i < num; i++)
			coinList.Add(position + new Vector3(posXArr[i], 0, i*GameSetting.COIN_POS_Z));
		
		return coinList;
	}
	
}

public class CoinQueueRight : CoinQueue
{	
	/// <summary>
	/// Mirror of CoinQueueLeft toward positive x.
	/// </summary>
	private float[] posXArr = new float[] {0, 1, 2};
	
	public CoinQueueRight(JsonData json, int num) : base(json, num)
	{
	}
	
	public override List<Vector3> GetCoinPosition()
	{
		Vector3 position = GetStartPosition();
		
		List<Vector3> coinList = new List<Vector3>();
		for (int i = 0; i < num; i++)
			coinList.Add(position + new Vector3(posXArr[i], 0, i*GameSetting.COIN_POS_Z));
		
		return coinList;
	}
	
}







//===================================================

public class CoinQueueArray
{
	public Coin_Define type;
	public int create_weight;
	public List<CoinQueue> coinQueueList;
	
	/// <summary>
	/// Each gold_data entry becomes a shape through CoinQueue.Create.
	/// </summary>
	public CoinQueueArray(JsonData json)
	{
		create_weight = json["create_weight"].toInt();
		coinQueueList = new List<CoinQueue>();
		
		int count = json["gold_data"].Count;
		for (int i = 0; i < count; i++)
		{
			CoinQueue data = CoinQueue.Create(json["gold_data"][i]);
			coinQueueList.Add(data);
		}
	}
	
	public List<Vector3> GetCoinPositionList()
	{
		List<Vector3> coinList = new List<Vector3>();
		
		for (int i = 0; i < coinQueueList.Count; i++)
		{
			coinList.AddRange(coinQueueList[i].GetCoinPosition());
		}
		
		return coinList;
	}
}
