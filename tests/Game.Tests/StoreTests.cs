/*
 * Buys and restores the first map pack from the Unlocks tab over a test billing service that
 * answers unpaid, so purchases are recorded directly with RecordPurchaseForTest. StoreButton loads
 * the menu, switches to Unlocks and returns the named buy button. Close clears the recorded
 * purchases before the base teardown.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The store tab: buying and restoring over the billing stand-in, which answers unpaid.</summary>
public class StoreTests : Served
{
	static readonly string mapPack = GameConstants.kIAPMapPack1;

	protected override void Close()
	{
		Unibiller.ClearPurchasesForTest();
		base.Close();
	}

	static DLCBuyButton StoreButton(string name)
	{
		FirstScene.Load();
		Engine.RunFrames(5);
		ChooseTab("Unlocks");
		return Object.FindObjectOfType<MainMenuViewController>().transform.Find("Unlocks/" + name).GetComponent<DLCBuyButton>();
	}

	[Fact]
	public void BuyingAnswersUnpaidAndOnceBoughtTheButtonDisablesAndTheMapPackUnlocks()
	{
		DLCBuyButton buy = StoreButton("MapPack1");
		Assert.True(DLCService.IAPEnabled);
		Press(buy);
		// A buy attempt ends in a Purchase Failed pop-up, and the pack stays locked with its
		// button enabled.
		Until(() => Screen<UIPopUpController>() != null && Screen<UIPopUpController>().titleLabel.text == "Purchase Failed");
		Assert.False(Preferences.IsItemUnlocked(mapPack));
		Assert.True(buy.GetComponent<UIButton>().isEnabled);

		Unibiller.RecordPurchaseForTest(mapPack);

		// Recording the purchase disables the button and unlocks the pack, with no frames run in
		// between.
		Assert.False(buy.GetComponent<UIButton>().isEnabled);
		Assert.False(buy.priceLabel.gameObject.activeSelf);
		Assert.True(Preferences.IsItemUnlocked(mapPack));
		// Entry 1 of the 1v1 map list must no longer be locked.
		Assert.False((bool)MapUtility.GetMapListForGameType("1v1")[1]["isLocked"]);
	}

	[Fact]
	public void RestoringOnAnotherDeviceUnlocksWhatWasBought()
	{
		StoreButton("MapPack1");
		Unibiller.RecordPurchaseForTest(mapPack);

		Relaunch();
		// A new data directory acts as a second device, where Restore must bring the pack back.
		Application.persistentDataPath = Path.Combine(DataDir, "second-phone");
		DLCBuyButton buy = StoreButton("MapPack1");
		Assert.False(Preferences.IsItemUnlocked(mapPack));
		Press(Object.FindObjectOfType<MainMenuViewController>(), "Unlocks/Restore");

		Until(() => Screen<UIPopUpController>() != null && Screen<UIPopUpController>().titleLabel.text == "Purchases Restored!");
		Assert.True(Preferences.IsItemUnlocked(mapPack));
		Assert.False(buy.GetComponent<UIButton>().isEnabled);
	}
}
