using UnityEngine;
using TinyJSON;

/// <summary>
/// The screen shown while an online turn is handed on: it sends the room's state and, on the
/// server's reply, goes back to the games list, or after the last turn on to the game-over
/// screens with the server's game-over data. A failed send is shown and the match stays open.
/// </summary>
public class SendTurnController : MonoBehaviour
{
	private GameState _gameState;

	public void Initialize(GameState gs)
	{
		_gameState = gs;
		string state = GameStateUtil.SerializeGameStateToJSON(gs, true);
		OutwittersOnlineService.instance.sendTurn(gs.getOnlineRoomKey(), state, (bool success, SYVEVOWebResponse response) =>
		{
			GetComponent<GameScreen>().ExitScreen();
			if (!success)
			{
				GameUtil.ShowServerError("Error Sending Turn", response.Response);
				return;
			}
			TurnListCacheService.instance.forceRefresh();
			if (_gameState.getOutcome() == GameOutcome.GO_None)
			{
				GameUtil.GoToMainMenuFromInGame();
				return;
			}
			_gameState.setEndGameStats(GameStateUtil.ReadEndGameStats(response.Response.ToJSONValue()["gameOverData"]));
			GameOverController.ShowGameOverScreenWithWhiteOut(_gameState.endedViaBaseDeath() ? GameConstants.baseExplosionDuration : 1);
		});
	}
}
