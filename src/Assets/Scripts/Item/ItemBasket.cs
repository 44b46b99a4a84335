/*
 * Basket obstacle that sets the player's shooting state each frame from how far ahead it is and
 * whether it shares the player's lane. At or under disableDis, or in another lane, the state is
 * cleared. Between twoScoreDis and threeScoreDis it marks a shot, and closer in it marks a dunk.
 */
using UnityEngine;

/**
 * 籃球框分為左 中 右三種類型
 * 在籃框前方 3 個 k 出現三分球籃圈
 * 在籃框前方 2 個 k 出現兩分球籃圈
 * 在兩個粗線範圍內玩家自動進入進球狀態
**/
public class ItemBasket : ItemObstacle
{
	public GameObject basket;
	
	float threeScoreDis = 20.0f;
	float twoScoreDis = 15.0f;
	float disableDis = 8.0f;

	
	private bool _isMoved;

	/// <summary>
	/// Each enable sets the zone distances to 15, 7 and 3, so these are the values used while the
	/// basket is active.
	/// </summary>
	void OnEnable()
	{
		Vector3 pos = basket.transform.position;
		threeScoreDis = 15.0f;
		twoScoreDis = 7.0f;
		disableDis = 3.0f;

	}
	
	/// <summary>
	/// When the player is not mid-shot, the basket acts as an ordinary obstacle hit and leaves
	/// basketball mode. isShoot is cleared either way, so it does not carry over to the next
	/// basket.
	/// </summary>
	public override void GetItem()
	{		
		if (!PlayerController.instance.isShoot) {
			base.GetItem();
			PlayerController.instance.isPlayBasketball = false;
			PlayerController.instance.inShootArea = false;
		}
		PlayerController.instance.isShoot = false;
		
	}
	
    // Update is called once per frame
	public override void UpdateFrame(float deltaTime)
    {		
		base.UpdateFrame(deltaTime);
		// the distance between basket and player
		float distance = this.selfTransform.position.z - PlayerController.instance.transform.position.z;
		if(this.selfTransform.position.x < -100) {
			_isMoved = true;
		}

		PlayerController.ShootStyle shootStyle = PlayerController.ShootStyle.None;
			
		// Beyond 50 units the player's shooting state is left untouched.
		if (distance > 50)
			return;
		else if (distance <= disableDis || !InSameLine(PlayerController.instance.curPlace))
		{
			PlayerController.instance.inShootArea = false;
			PlayerController.instance.inDunkArea = false;
			PlayerController.instance.shootStyle = PlayerController.ShootStyle.None;
		}
		else if (distance < threeScoreDis && distance > disableDis)
		{		
			PlayerController.instance.inShootArea = true;
			PlayerController.instance.inDunkArea = false;
			PlayerController.instance.shootTargetPos = basket.transform.position;			
			
			// With distances 15, 7 and 3, a distance of 10 is a shot: flight time 10 / 30 * 1.5 =
			// 0.5 and height 10 / 30 * 5 ≈ 1.67. A distance of 5 is a dunk.
			PlayerController.instance.ballFlyTime = distance / 30.0f * 1.5f;
			PlayerController.instance.ballFlyHeight = distance / 30.0f * 5.0f	;
			
			if (distance < threeScoreDis && distance > twoScoreDis)
			{
				shootStyle = PlayerController.ShootStyle.Shoot;
			}
			else if (distance < twoScoreDis && distance > disableDis)
			{
				PlayerController.instance.inDunkArea = true;
				shootStyle = PlayerController.ShootStyle.Dunk;
			}
			PlayerController.instance.shootStyle = shootStyle;

		}
    }
	
	/// <summary>
	/// Lanes go by world x: left below -1, middle between -1 and 1, right above 1. Anything below
	/// -5 matches no lane.
	/// </summary>
	private bool InSameLine(PlayerController.Place place)
	{
		float posX = this.selfTransform.position.x;
		if(posX < -5) {
			return false;
		}
		if (place == PlayerController.Place.Left && posX < -1)
		{
			return true;
		}
		else if (place == PlayerController.Place.Middle && posX > -1 && posX < 1 )
		{
			return true;
		}
		else if (place == PlayerController.Place.Right && posX > 1)
		{
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Clears isShoot and turns basketball mode back on before the base reset.
	/// </summary>
	public override void Reset()
	{
		PlayerController.instance.isShoot = false;
		_isMoved = false;
		PlayerController.instance.isPlayBasketball = true;
		base.Reset();
	}
}
