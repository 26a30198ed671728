using UnityEngine;

/// <summary>
/// The progress loader shown over the screens while the store works.
/// </summary>
public class ProgressLoaderController : MonoBehaviour
{
	public static GameScreen ShowProgressLoader()
	{
		return ScreenManager.instance.AddScreen("UI_ProgressLoader").GetComponent<GameScreen>();
	}
}
