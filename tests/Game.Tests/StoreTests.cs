using System.IO;
using System.Linq;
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

	static UIPopUpController Popup()
	{
		Engine.RunFrames(2);
		return ScreenManager.instance.AllScreens.Select(s => s.GetComponent<UIPopUpController>()).LastOrDefault(c => c != null);
	}

	[Fact]
	public void BuyingAnswersUnpaidAndOnceBoughtTheButtonDisablesAndTheMapPackUnlocks()
	{
		DLCBuyButton buy = StoreButton("MapPack1");
		Assert.True(DLCService.IAPEnabled);
		Press(buy);
		Assert.Equal("Purchase Failed", Popup().titleLabel.text);
		Assert.False(Preferences.IsItemUnlocked(mapPack));
		Assert.True(buy.GetComponent<UIButton>().isEnabled);

		Unibiller.RecordPurchaseForTest(mapPack);

		Assert.False(buy.GetComponent<UIButton>().isEnabled);
		Assert.False(buy.priceLabel.gameObject.activeSelf);
		Assert.True(Preferences.IsItemUnlocked(mapPack));
		Assert.False((bool)MapUtility.GetMapListForGameType("1v1")[1]["isLocked"]);
	}

	[Fact]
	public void RestoringOnAnotherDeviceUnlocksWhatWasBought()
	{
		StoreButton("MapPack1");
		Unibiller.RecordPurchaseForTest(mapPack);

		Relaunch();
		Application.persistentDataPath = Path.Combine(DataDir, "second-phone");
		DLCBuyButton buy = StoreButton("MapPack1");
		Assert.False(Preferences.IsItemUnlocked(mapPack));
		Press(Object.FindObjectOfType<MainMenuViewController>(), "Unlocks/Restore");

		Assert.Equal("Purchases Restored!", Popup().titleLabel.text);
		Assert.True(Preferences.IsItemUnlocked(mapPack));
		Assert.False(buy.GetComponent<UIButton>().isEnabled);
	}
}
