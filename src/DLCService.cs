/*
 * Wraps the Unibiller store events behind one lazily created instance: init subscribes to them and
 * turns IAPEnabled on, and cleanUp unsubscribes and turns it off. BuyItem and RestoreTransactions
 * each keep one pending callback, which is answered once and then cleared when the store reports
 * back.
 */
using UnityEngine;
using System;

/// <summary>
/// The store's purchases, as the billing library reports them. A completed purchase is announced
/// with "MadeDLCPurchase" and a restore with "RefreshIAPDLCButton", so the store's buttons follow.
/// </summary>
public class DLCService : IService {
	private static DLCService _instance;
	private static bool _iapEnabled;
	private string _name;
	/// <summary>
	/// Only one purchase callback is held, so a second BuyItem before the store answers replaces
	/// the first, and only the later caller is answered.
	/// </summary>
	private Action<IAPPurchaseState, PurchasableItem> _purchaseCallback;
	private Action<bool> _restoreCallback;

	public DLCService() {}

	public static DLCService instance {
		get {
			if(_instance == null) { _instance = new DLCService(); }
			return _instance;
		}
	}

	/// <summary>
	/// Whether purchases can be made: once the store is listened to.
	/// </summary>
	public static bool IAPEnabled {
		get { return _iapEnabled; }
	}

	public void init() {
		Unibiller.onPurchaseComplete += onPurchaseComplete;
		Unibiller.onPurchaseFailed += onPurchaseFailed;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		_iapEnabled = true;
	}

	public void onRemove() {
	}

	public void cleanUp() {
		Unibiller.onPurchaseComplete -= onPurchaseComplete;
		Unibiller.onPurchaseFailed -= onPurchaseFailed;
		Unibiller.onTransactionsRestored -= onTransactionsRestored;
		_iapEnabled = false;
	}

	public void onResumeFromBackground() {
	}

	public string Name {
		get { return _name; }
		set { _name = value; }
	}

	/// <summary>
	/// An item counts as bought once the store reports a purchase count above zero.
	/// </summary>
	public bool IsItemPurchased(string productId) {
		return Unibiller.GetPurchaseCount(productId) > 0;
	}

	public void BuyItem(string productId, Action<IAPPurchaseState, PurchasableItem> callback) {
		_purchaseCallback = callback;
		Unibiller.initiatePurchase(productId);
	}

	public void RestoreTransactions(Action<bool> callback) {
		_restoreCallback = callback;
		Unibiller.restoreTransactions();
	}

	void onPurchaseComplete(PurchasableItem item) {
		answerPurchase(IAPPurchaseState.Completed, item);
		// The broadcast goes out after the caller's callback has run.
		Messenger<string>.Invoke("MadeDLCPurchase", item.Id);
	}

	void onPurchaseFailed(PurchasableItem item) {
		answerPurchase(IAPPurchaseState.Failed, item);
	}

	/// <summary>
	/// The field is cleared before the callback runs, so the callback fires at most once, and a
	/// callback that starts a new purchase keeps its new callback.
	/// </summary>
	void answerPurchase(IAPPurchaseState state, PurchasableItem item) {
		Action<IAPPurchaseState, PurchasableItem> callback = _purchaseCallback;
		_purchaseCallback = null;
		if (callback != null) {
			callback(state, item);
		}
	}

	/// <summary>
	/// The restore callback is cleared before it runs, as with purchases. The refresh is broadcast
	/// whether the restore succeeded or failed.
	/// </summary>
	void onTransactionsRestored(bool success) {
		Action<bool> callback = _restoreCallback;
		_restoreCallback = null;
		if (callback != null) {
			callback(success);
		}
		Messenger.Invoke("RefreshIAPDLCButton");
	}
}
