/*
 * Fades a sprite from transparent to opaque white, then opens the game over screen with this
 * object's GameScreen set as its previous screen.
 */
using UnityEngine;

public class WhiteOutController : GameOverTransitionScreenBase
{
    public UISprite sprite;

    // Use this for initialization
    void Start()
    {
        sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        // The one-second fade waits baseExplosionDelay, inherited from the base class, before it
        // starts.
        Go.to(sprite, 1.0f, new GoTweenConfig()
            .setDelay(baseExplosionDelay)
            .colorProp("color", Color.white)
            .onComplete((tween) =>
            {
                GameObject gameOverScreen = GameOverController.ShowGameOverScreen();
                GameOverController controller = gameOverScreen.GetComponent<GameOverController>();
                controller.PreviousScreen = gameObject.GetComponent<GameScreen>();
            }));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
