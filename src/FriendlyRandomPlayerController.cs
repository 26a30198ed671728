/*
 * Runs a match-finding screen: a back press resets the 1v1 toggle and pops the screen through the
 * parent GameSetupController, and OnFindMatch passes the held setup data and the find button to
 * findGame.
 */
using UnityEngine;

public class FriendlyRandomPlayerController : MonoBehaviour {
	public UIToggle toggler1v1;
	public PlayerSlotData partnerSlot;
	
	public UIButton finderButton;
	
	void Start () 
	{
	}
	void Update () 
	{
		if(ScreenManager.instance.BackButtonPressed(gameObject))
		{
			OnBackTap();
		}
	}
	public void OnBackTap()
	{
		toggler1v1.value = true;
		GameSetupController setup = NGUITools.FindInParents<GameSetupController>(this.gameObject.transform);
		setup.PopScreen();
	}
	public void OnToggledGameType()
	{
		// Switching to 1v1 empties the partner slot, while switching away leaves it as it is.
		if(toggler1v1.value)
		{
			partnerSlot.ClearSlot();
		}
	}
	
	void OnEnable()
	{
		// The listener exists only while the object is enabled, because OnDisable removes it.
		Messenger<bool>.AddListener("ToggleStartViaRaceSelect", ToggleStartMatchButton);	
	}
	void OnDisable()
	{
		Messenger<bool>.RemoveListener("ToggleStartViaRaceSelect", ToggleStartMatchButton);	
	}
	
	
	void ToggleStartMatchButton(bool enable)
	{
		finderButton.isEnabled = enable;
	}
	
	public void OnFindMatch() 
	{
		GameSetupController setup = NGUITools.FindInParents<GameSetupController>(this.gameObject.transform);
		GameSetupData data = GetComponent<GameSetupDataHolder>().Data;
		// Only the first player's race is sent, as a string.
		setup.findGame(data.gameType, GameDataFunctions.GetRaceToString(data.Players[0].race),
			data.is2v2Random, data.PartnerID, data.isLeagueGame, finderButton);
	}
}
