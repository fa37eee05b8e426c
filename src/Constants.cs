/*
 * Gathers game-wide settings: store and bundle identifiers, version numbers, physics layer values,
 * tag names, movement compensation factors, a currency code and a pause-state string.
 * VersionString joins the version numbers into one display string.
 */
using UnityEngine;

/// <summary>
/// This class is used as a catch all for constants and static-only properties.
/// </summary>
public static class Constants
{

    #region Configure Constants

    public const string FLURRY_KEY_IOS     = "";
    public const string FLURRY_KEY_ANDROID = "";
    public const string FLURRY_KEY_WP8     = "";

     
    public const string IOS_BUNDLE_ID  = "com.zalnolixmobile.romansfrommars";
    public const string IOS_STORE_ID = "YOUR_IOS_STORE_ID";
    
    public const string ANDROID_ID  = "com.zalnolixmobile.romans_goo";
    public const string AMAZON_ID   = "com.zalnolixmobile.romans_amazon";
    public const string WIN8_APP_ID = "YOUR_WIN8_APP_ID";
    public const int VERSION_MAJOR = 1;
    public const int VERSION_MINOR = 0;
    public const int VERSION_REVISION = 78;
    public const int DATA_VERSION = 0;
    #endregion

    #region Layer Constants
    /// <summary>
    /// Each value is a single bit (256, 512, 2048), so they can be combined with bitwise OR into
    /// one mask.
    /// </summary>
    public static int physicsLayerClickableArea = 256;
    public static int physicsLayerEnemies = 512;
    public static int physicsLayerBounds  = 2048;
    #endregion

    #region Tag Constants
    public static string tagClickableWall  = "tagClickableWall";
    public static string tagClickableField = "tagClickableField";
    #endregion

    #region Gameplay Constants
	
    public static float zDepthCompensation = 2.2f;
    public static float zMoveCompensation = 0.5f;
    public static float xzMoveCompensation = 0.75f;
    #endregion

    //Pay money type
    public static string CURRENCY_SYMBOLS = "USD";

    //Pause state
    public static string gamePauseState = "pause";

    /// <summary>
    /// Joins major, minor and revision with dots, so the current values give "1.0.78".
    /// </summary>
    public static string VersionString()
    {
        return VERSION_MAJOR + "." + VERSION_MINOR + "." + VERSION_REVISION;
    }

} // End of class Constants
