/// <summary>
/// Texts shared by every screen, in English and Korean. TextSet adds the game's own.
/// </summary>
public class TextSet_Common
{
    public static string _Close;
    public static string _Loading;
    public static string _HowToPlay_Title;
    public static string _Catalogue_Title;
    public static string _Catalogue_Popular;
    public static string _Catalogue_Recent;
    public static string _NewCatalogue;
    public static string _Catalogue_SlotState_NotInstalled;

    /// <summary>
    /// Sets every field; whichever of the two methods runs last decides the language, and until one
    /// runs every field is null.
    /// </summary>
    protected static void Initialize_CommonText_English()
    {
        _Close = "Close";
        _Loading = "Loading...";
        _HowToPlay_Title = "How to play";
        _Catalogue_Title = "More games";
        _Catalogue_Popular = "Popular";
        _Catalogue_Recent = "Recent";
        _NewCatalogue = "NEW";
        _Catalogue_SlotState_NotInstalled = "Not installed";
    }

    /// <summary>
    /// Sets the same eight fields as the English method, so switching language leaves no field from
    /// the other set behind.
    /// </summary>
    protected static void Initialize_Text_CommonText_Korean()
    {
        _Close = "닫기";
        _Loading = "불러오는 중...";
        _HowToPlay_Title = "게임 방법";
        _Catalogue_Title = "다른 게임";
        _Catalogue_Popular = "인기순";
        _Catalogue_Recent = "최신순";
        // Kept in English here as well, so the badge reads the same in both languages.
        _NewCatalogue = "NEW";
        _Catalogue_SlotState_NotInstalled = "미설치";
    }
}
