/*
 * Hides the button at start when Game Center is not signed in; tapping it opens the awards view.
 */
using UnityEngine;

public class AchievementsButton : MonoBehaviour 
{
	void Start()
	{
		if(GameCenterService.instance.isSignedIn() == false)
		{
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
	
	}

	public void ViewAwards()
	{
		AwardService.instance.ViewAwards();	
	}
}
