/// <summary>
/// Enums for analytics hit types, gender, purchase states and photo-post results, plus two
/// event-handler delegate types.
/// </summary>
public enum GoogleAnalyticsHitType
{
	PAGEVIEW,
	APPVIEW,
	EVENT,
	TRANSACTION,
	ITEM,
	SOCIAL,
	EXCEPTION,
	TIMING
}

public enum GoogleGender
{
	Unknown,
	Male,
	Female
}

public enum GooglePurchaseState
{
	PURCHASED,
	CANCELED,
	REFUNDED
}

public enum IAPPurchaseState
{
	Completed,
	Failed,
	Cancelled,
	Deferred,
	Refunded
}

public enum InstagramPostResult
{
	RESULT_OK,
	NO_APPLICATION_INSTALLED,
	USER_CANCELLED,
	SYSTEM_VERSION_ERROR,
	INTERNAL_EXCEPTION
}

namespace UnionAssets.FLE
{
	/// <summary>
	/// Handlers of this type get a CEvent; the other takes no arguments.
	/// </summary>
	public delegate void DataEventHandlerFunction(CEvent e);
	public delegate void EventHandlerFunction();
}
