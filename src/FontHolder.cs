/*
 * Picks one of two inspector-assigned fonts by system language, Korean getting its own and every
 * other language English, and serves it statically.
 */
using UnityEngine;

public class FontHolder : MonoBehaviour {

    private static FontHolder _instance;

    public Font _font_English;
    public Font _font_Korean;

    private static Font _currentFont;

    public static void Initialize(SystemLanguage language)
    {
        _instance = FindObjectOfType<FontHolder>();

        if(language == SystemLanguage.Korean)
        {
            _currentFont = _instance._font_Korean;
        }
        else
        {
            _currentFont = _instance._font_English;
        }

    }

    /// <summary>
    /// Returns null until Initialize has run.
    /// </summary>
    public static Font GetFont()
    {
        return _currentFont;
    }

}
