/*
 * Holds the app's fixed settings as static properties. These are the package name, release date,
 * store and page links, ad and leaderboard IDs, and the data paths. All of them stay null or zero
 * until Initialize has run. Initialize assigns the constants, then builds the data paths for the
 * current platform. On Android it may move the internal path to the package's files directory.
 */
using System.Text;
using UnityEngine;

public static class AppConfig
{
    public static string _PackageName { get; private set; }

    public static int _ReleasedDate_Year { get; private set; }
    public static int _ReleasedDate_Month { get; private set; }
    public static int _ReleasedDate_Day { get; private set; }

    public static string _Market_URL { get; private set; }
    public static string _FacebookPage_URL { get; private set; }

    public static string _AD_TestDeviceID { get; private set; }
    public static string _AD_BannerID { get; private set; }
    public static string _AD_InterstitialID { get; private set; }
    public static string _AD_Unity { get; private set; }

    public static string _GameCenter_LeaderboardID { get; private set; }

    public static string _DataPath_Internal { get; private set; }
    public static string _DataPath_External { get; private set; }

    /// <summary>
    /// Reused for building paths; it is cleared before each use.
    /// </summary>
    private static StringBuilder _strBuilder = new StringBuilder();


    public static void Initialize()
    {
        _PackageName = "com.Calritia.InfiniteSlice";
        _ReleasedDate_Year = 2015;
        _ReleasedDate_Month = 6;
        _ReleasedDate_Day = 23;
        _Market_URL = "https://play.google.com/store/apps/details?id=com.Calritia.InfiniteSlice";
        _FacebookPage_URL = "https://www.facebook.com/calritia";
        _AD_TestDeviceID = "YOUR_TEST_DEVICE_ID";
        _AD_BannerID = "YOUR_ADMOB_BANNER_ID";
        _AD_InterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
        _AD_Unity = string.Empty;
        _GameCenter_LeaderboardID = "YOUR_LEADERBOARD_ID";

        // The builder is static, so it is emptied first in case Initialize runs more than once.
        _strBuilder.Remove(0, _strBuilder.Length);
        if (Application.platform == RuntimePlatform.Android)
        {
            _strBuilder.AppendFormat("{0}{1}", Application.persistentDataPath, "/");
        }
        else
        {
            _strBuilder.AppendFormat("{0}{1}", Application.dataPath, "/");
        }
        // Both paths start equal: the persistent data path on Android, the application data path
        // elsewhere, each ending in a slash.
        _DataPath_Internal = _strBuilder.ToString();
        _DataPath_External = _strBuilder.ToString();

        if (Application.platform == RuntimePlatform.Android)
        {
            _strBuilder.Remove(0, _strBuilder.Length);
            _strBuilder.Append("/data/data/");
            _strBuilder.Append(_PackageName);
            _strBuilder.Append("/files/");

            // This tests the persistent path already stored in _DataPath_Internal, not the new
            // files path. When that path exists, only the internal path switches to
            // /data/data/<package>/files/.
            if (System.IO.Directory.Exists(_DataPath_Internal))
            {
                _DataPath_Internal = _strBuilder.ToString();
            }
        }
    }
}
