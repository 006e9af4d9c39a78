using UnityEngine;

// The slots of the board; ball.checkPos reads whether the slots above a ball are filled.
[System.Serializable]
public class GameLogic : MonoBehaviour {
	public bool[] positions = new bool[22];
}
