using UnityEngine;

public class LeagueChangeExitButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Opens the game-over screen with this button's enclosing GameScreen as its PreviousScreen.
	/// </summary>
	public void GoToGameOver() {
		// game over screen
		var gameOverScreen = GameOverController.ShowGameOverScreen();
		var gameOverController = gameOverScreen.GetComponent<GameOverController>();
		gameOverController.PreviousScreen = NGUITools.FindInParents<GameScreen>(this.gameObject);
	}
}
