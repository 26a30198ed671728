using UnityEngine;

/// <summary>
/// The screen shown when an online turn is handed on; it holds the match it sends.
/// </summary>
public class SendTurnController : MonoBehaviour
{
	private GameState _gameState;

	public void Initialize(GameState gs)
	{
		_gameState = gs;
	}
}
