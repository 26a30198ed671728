/*
 * Friendly game setup screen. Going back, or switching to 1v1, clears every player slot. Going
 * back also resets the toggle to 1v1 and pops the screen through the parent GameSetupController.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendlyCreateGameController : MonoBehaviour {

	public UIToggle toggler1v1;

	public List<PlayerSlotData> slots;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The hardware back button takes the same path as the on-screen one.
		if (ScreenManager.instance.BackButtonPressed(this.gameObject)) {
			OnBackTap();
		}
	}

	public void OnBackTap () {
		toggler1v1.value = true;
		GameSetupController controller = NGUITools.FindInParents<GameSetupController>(this.gameObject.transform);
		controller.PopScreen();
		ClearAllSlots();
	}

	public void OnToggledGameType () {
		// Switching to team play keeps the slots; only 1v1 clears them.
		if (toggler1v1.value) {
			ClearAllSlots();
		}
	}

	void ClearAllSlots () {
		foreach (PlayerSlotData slot in slots) {
			slot.ClearSlot();
		}
	}
}
