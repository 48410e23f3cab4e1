/// <summary>
/// Every call is a no-op, so event names and values go nowhere.
/// </summary>
public class GCAnalytics {

	public static void logDesignEvent(string eventName) {

	}

	// Adding just a value to the event.
	public static void logDesignEvent(string eventName, float value) {
	}

	public static void logBusinessEvent(string eventName, string currencyCode, int amount) {
	}
}
