using UnityEngine;

/// <summary>
/// The store's purchases, as the billing library reports them.
/// </summary>
public class DLCService : IService {
	private static DLCService _instance;
	private string _name;

	public DLCService() {}

	public static DLCService instance {
		get {
			if(_instance == null) { _instance = new DLCService(); }
			return _instance;
		}
	}

	public void init() {
	}

	public void onRemove() {
	}

	public void cleanUp() {
	}

	public void onResumeFromBackground() {
	}

	public string Name {
		get { return _name; }
		set { _name = value; }
	}

	public bool IsItemPurchased(string productId) {
		return Unibiller.GetPurchaseCount(productId) > 0;
	}
}
