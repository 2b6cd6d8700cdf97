/// <summary>
/// Holds per-platform credentials and identifiers for the PlayHaven, Chartboost and Vungle ad
/// services, plus a main menu placement name. PlayHavenPlugin reads only the Android PlayHaven
/// pair, through GetToken and GetSecret.
/// </summary>
public static class Constants
{
    public const string PLAYHAVEN_TOKEN_IOS = ""; //Token_iOS
    public const string PLAYHAVEN_SECRETKEY_IOS = ""; //Secret_iOS

    public const string PLAYHAVEN_TOKEN_ANDROID = "YOUR_PLAYHAVEN_TOKEN"; //Token_Android
    public const string PLAYHAVEN_SECRETKEY_ANDROID = "YOUR_PLAYHAVEN_SECRET"; //Secret_Android

    public const string PLAYHAVEN_REQUEST_MAIN_MENU = "main_menu";

    public const string CHARTBOOST_ID_IOS = ""; //ID_ios
    public const string CHARTBOOST_SIGNATURE_IOS = ""; //signature_Ios

    public const string CHARTBOOST_ID_ANDROID = "YOUR_CHARTBOOST_APP_ID";
    public const string CHARTBOOST_SIGNATURE_ANDROID = "YOUR_CHARTBOOST_APP_SIGNATURE";

    public const string VUNGLE_ID_IOS = "";
    public const string VUNGLE_ID_ANDROID = "YOUR_VUNGLE_APP_ID";
}
