using UnityEngine;

// The first scene's script: it starts the game.
public class GameStartScene : MonoBehaviour
{
	void Start()
	{
		GameCore.GameStartUp();
	}
}
