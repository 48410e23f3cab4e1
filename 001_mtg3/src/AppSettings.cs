/// <summary>
/// Holds fixed app settings as constants: a UI element path prefix, store and app identifiers, a
/// store-type flag, event-count thresholds for the rating and ad dialogs, build flags and
/// notification identifiers.
/// </summary>
public static class AppSettings
{
    #region Constants

    public const string kCusomUIElementPath = "UIElements/";

    // Google play
    public const string kGoogleStoreKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    public const string kStoreSubscriptionId = "YOUR_STORE_SUBSCRIPTION_ID";

    public const string kAndriodAppId = "YOUR_ANDROID_APP_ID";
    public const string kIOSAppId = "YOUR_IOS_APP_ID";

    public const bool kIsAmazon = false;

    // Rate Dialog
    public const int kRatingDialogKeyEventCount = 11;
    
    // Ad Dialog
    public const int kAdDialogKeyEventCount = 1;
    public const int kAdFreeGamePlayCount = 4;

    /// <summary>
    /// Both build flags are const, so any branch that tests them is fixed at compile time.
    /// </summary>
    public const bool kIsDevBuild = false;

    public const bool kIsTestBuild = true;

    #endregion
    
    #region Notifications

    public const string kOneSignalAppId = "";

    // Android
    public const string kGoogleProjectNumber = "";

    #endregion Android

}
