/*
 * Drives the league play screen. While enabled, it plays a looping fire sound and listens for
 * "ToggleStartViaRaceSelect" messages that enable or disable the find-match button. A match search
 * is forwarded, with the setup data held on this object, to the GameSetupController found among
 * its parents. Back input resets the toggle to 1v1 and pops the screen.
 */
using UnityEngine;

public class LeaguePlayController : MonoBehaviour 
{
	public UIToggle toggler1v1;
	public PlayerSlotData partnerSlot;
	public UIButton finderButton;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( ScreenManager.instance.BackButtonPressed( gameObject ) )
		{
			OnBack();
		}
	}

	void OnEnable()
	{
		AudioService.PlaySound ("UI_torch_ignite", 1f);
		AudioService.PlayLoopWithVolume("Fire_Loop_For_League_Play", 1f, 1.2f);
		Messenger<bool>.AddListener ("ToggleStartViaRaceSelect", ToggleStartMatchButton);

	}

	void OnDisable()
	{
		AudioService.StopLoopWithName("Fire_Loop_For_League_Play");
		Messenger<bool>.RemoveListener ("ToggleStartViaRaceSelect", ToggleStartMatchButton);
	}

	public void OnBack()
	{
		toggler1v1.value = true;
		GameSetupController parent = NGUITools.FindInParents<GameSetupController>(gameObject.transform);
		parent.PopScreen ();
	}

	public void OnToggledGameType()
	{
		// The partner slot is cleared only when the toggle lands on 1v1; switching to 2v2 leaves
		// any chosen partner in place.
		if( toggler1v1.value )
		{
			partnerSlot.ClearSlot();
		}
	}

	public void ToggleStartMatchButton( bool enable )
	{
		finderButton.isEnabled = enable;
	}

	public void OnFindMatch()
	{	
		GameSetupController parent = NGUITools.FindInParents<GameSetupController>(gameObject.transform);
		GameSetupData data = GetComponent<GameSetupDataHolder> ().Data;
		// The race string sent is taken from the first player entry, Players[0], and finderButton
		// is handed on to findGame.
		parent.findGame(data.gameType, GameDataFunctions.GetRaceToString(data.Players[0].race), data.is2v2Random, data.PartnerID, data.isLeagueGame, finderButton );
	}
}
