/*
 * Buy button for one DLC item. It shows the store's localized price, disables itself once the item
 * is unlocked, and runs purchase and restore flows behind a progress loader. Listeners added in
 * Awake live until OnDestroy, so any refresh or purchase message rechecks the state.
 */
using UnityEngine;

public class DLCBuyButton : MonoBehaviour
{
    public UILabel priceLabel;
    public string dlcToBuy = string.Empty;

    private UIButton _button;

    // Use this for initialization
    void Awake()
    {
        _button = this.GetComponent<UIButton>();
        Messenger.AddListener("RefreshIAPDLCButton",RefreshStatus);
        Messenger<string>.AddListener("MadeDLCPurchase",RefreshStatusOfIAP);
    }

    void OnDestroy () {
        Messenger.RemoveListener("RefreshIAPDLCButton",RefreshStatus);
        Messenger<string>.RemoveListener("MadeDLCPurchase",RefreshStatusOfIAP);
    }

    void RefreshStatusOfIAP(string itemID) {
        SetupButton();
    }

    void RefreshStatus () {
        SetupButton();
    }

    void Start()
    {
        SetupButton();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetupButton()
    {
        if (string.IsNullOrEmpty(dlcToBuy))
        {
            return;
        }

        if (Preferences.IsItemUnlocked(dlcToBuy))
        {
            // The label is hidden first, so the "Thanks!" text is stored but not visible.
            priceLabel.gameObject.SetActive(false);
            _button.isEnabled = false;
            priceLabel.text = "Thanks!";
        }
        else
        {
            _button.isEnabled = true;
            priceLabel.gameObject.SetActive(true);
            PurchasableItem dlcItem = Unibiller.GetPurchasableItemById(dlcToBuy);

            // If the store has no item with this id, the label keeps its previous text.
            if (dlcItem != null)
            {
                priceLabel.text = dlcItem.localizedPriceString;
            }
        }
    }

    public void Buy()
    {

        // When IAP is disabled, tapping does nothing and no loader is shown.
        if (DLCService.IAPEnabled)
        {
            GameScreen popup = ProgressLoaderController.ShowProgressLoader();
            DLCService.instance.BuyItem(dlcToBuy, (IAPPurchaseState state, PurchasableItem item) =>
            {
                // The loader is closed and the button state is refreshed for every result; only
                // Completed grants slots.
                popup.ExitScreen();
                if (state == IAPPurchaseState.Completed)
                {
                    GameUtil.ShowAlert("Thank you!", string.Format("{0} Purchased!", item.localizedTitle));
                    AddSlots(item.Id);
                }
                else if (state == IAPPurchaseState.Deferred)
                {
                    GameUtil.ShowAlert("Purchase Deferred", string.Format("Awaiting Approval of purchase of {0}.", item.localizedTitle));
                }
                else if (state == IAPPurchaseState.Cancelled)
                {
                    GameUtil.ShowAlert("Purchase Cancelled", string.Empty);
                }
                else if (state == IAPPurchaseState.Failed)
                {
                    GameUtil.ShowAlert("Purchase Failed", "Sorry! Check your login and try again.");
                }
                this.SetupButton();
            });
        }
    }

    void AddSlots(string iap)
    {
        // The game-slots item and every other item both call addGameSlots, with opposite flag
        // values.
        if (iap == GameConstants.kIAPGameSlots)
        {
            this.AddSlots(true);
        }
        else
        {
            this.AddSlots(false);
        }
    }

    void AddSlots(bool isGameSlot)
    {
        // The flag passed on is the inverse of isGameSlot.
        if (isGameSlot)
        {
            OutwittersOnlineService.instance.addGameSlots(false, null);
        }
        else
        {
            OutwittersOnlineService.instance.addGameSlots(true, null);
        }
    }


    void RestoreGameSlots()
    {
        // Game slots take precedence; if neither kind is unlocked, nothing is added.
        if (Preferences.IsGameSlotsUnlocked())
        {
            AddSlots(true);
        }
        else if (Preferences.IsAnyNonSlotItemUnlocked())
        {
            AddSlots(false);
        }
    }

    public void RestorePurchases()
    {

        GameScreen popup = ProgressLoaderController.ShowProgressLoader();
        DLCService.instance.RestoreTransactions((bool success) =>
        {
            popup.ExitScreen();
            if (success)
            {
                GameUtil.ShowAlert("Purchases Restored!", string.Empty);
                RestoreGameSlots();
            }
            else
            {
                GameUtil.ShowAlert("Restore Failed!", "Check login and try again. If the problem persists, please contact us!");
            }
        });
    }




}
