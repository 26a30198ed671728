/*
 * Helpers for clearing board overlays and ending a game. ClearOverlays destroys range views,
 * shrinks each drag overlay to zero and invalidates it once its tween completes. ShowWinner ends
 * the game, then opens the send-turn screen for online games or deletes the local save and shows a
 * game-over whiteout, waiting out the base explosion when the base died.
 */
using UnityEngine;

public static class Actions
{

	public static void ClearOverlays()
	{
		GameObject[] allRangeViews = GameObject.FindGameObjectsWithTag("RangeView");
		for(int i=0; i<allRangeViews.Length; ++i)
			GameObject.Destroy(allRangeViews[i]);

		GameObject[] allDragOverlays = GameObject.FindGameObjectsWithTag("DragOverlay");

		foreach(GameObject drag in  allDragOverlays)
		{
			// Scale is reset to 1 so every tween shrinks from full size to 0 over 0.3 seconds.
			drag.transform.localScale = Vector3.one;
			Go.to( drag.transform, 0.3f,
			      new GoTweenConfig()
			      .scale(0)
			      .setEaseType(GoEaseType.BackIn).onComplete( (AbstractGoTween) =>{
				drag.GetComponent<DragOverlayComponent>().Invalidate();
			})
			      );
		}

		TopMenuController.ClearTopMenuUnitTip();
	}

	public static void ShowWinner(GameState gs, Player winner)
	{
		// The game is ended before the replay check, so replays record the end but skip awards and
		// screens.
		gs.endGame(winner.owner);
		if(gs.isInReplay())
			return;

		if(gs.isOnline() )
		{
			if(winner.team == gs.getPlayer(GameCenterService.GetLocalPlayerGCID()).team)
			{
				AwardService.instance.UnlockAward(AwardService.AWARD_WIN);
			}


			GameObject newScreen = null;
			if(gs.endedViaBaseDeath())
			{
				// pass through duration of delay for the base explosion effect before showing Game Over Screen
				newScreen = ScreenManager.instance.AddScreen("UI_SendTurn",GameConstants.baseExplosionDuration);
			}
			else
			{
				newScreen = ScreenManager.instance.AddScreen("UI_SendTurn");
			}

			SendTurnController sendTurnController = newScreen.GetComponent<SendTurnController>();
			sendTurnController.Initialize(gs);

			if( TopMenuController.instance != null)
			{
				GameObject gameoverObject = TopMenuController.instance.gameObject;
				gameoverObject.layer = LayerMask.NameToLayer("uiignore");
			}
			
		}
		else
		{
			GameStateUtil.RemoveLocalGameFromDisk(gs);

			if(gs.endedViaBaseDeath())
			{
				GameOverController.ShowGameOverScreenWithWhiteOut(GameConstants.baseExplosionDuration);
			}
			else
			{
				// Without a base death there is no explosion to wait for, so a fixed 1 replaces
				// its duration.
				GameOverController.ShowGameOverScreenWithWhiteOut(1);
			}

		}

	}
}
