using UnityEngine;

public enum ColorElement
{
    RED,
    GREEN,
    BLUE
}

/// <summary>
/// Colours shared by every screen. ColorSet adds the game's own.
/// </summary>
public class ColorSet_Common
{
    public static Color _Color_TextBlack;
    public static Color _Color_TextWhite;
    public static Color _Color_TextOrange;
    public static Color _Color_TextGray;
    public static Color _Color_TextStrongGreen;

    protected static void Initialize_CommonColor()
    {
        _Color_TextBlack = new Color(0.1f, 0.1f, 0.1f, 1f);
        _Color_TextWhite = new Color(0.95f, 0.95f, 0.95f, 1f);
        _Color_TextOrange = GetColor_From_HCL(30f, 0.8f, 0.65f);
        _Color_TextGray = new Color(0.5f, 0.5f, 0.5f, 1f);
        _Color_TextStrongGreen = GetColor_From_HCL(130f, 0.8f, 0.55f);
    }

    /// <summary>
    /// Hue in degrees, chroma and luma from 0 to 1; luma weighs red 0.3, green 0.59 and blue 0.11.
    /// Channels that fall outside 0..1 are clamped.
    /// </summary>
    public static Color GetColor_From_HCL(float hue, float chroma, float luma)
    {
        float h = ((hue % 360f) + 360f) % 360f / 60f;
        float x = chroma * (1f - Mathf.Abs(h % 2f - 1f));

        float r = 0f, g = 0f, b = 0f;
        if (h < 1f) { r = chroma; g = x; }
        else if (h < 2f) { r = x; g = chroma; }
        else if (h < 3f) { g = chroma; b = x; }
        else if (h < 4f) { g = x; b = chroma; }
        else if (h < 5f) { r = x; b = chroma; }
        else { r = chroma; b = x; }

        float m = luma - (0.3f * r + 0.59f * g + 0.11f * b);

        return new Color(Mathf.Clamp01(r + m), Mathf.Clamp01(g + m), Mathf.Clamp01(b + m), 1f);
    }

    /// <summary>
    /// The three figure colours share chroma and luma and sit 120 degrees of hue apart.
    /// </summary>
    public static Color GetFigureColor(ColorElement element)
    {
        if (element == ColorElement.RED)
        {
            return GetColor_From_HCL(0f, 0.6f, 0.6f);
        }
        else if (element == ColorElement.GREEN)
        {
            return GetColor_From_HCL(120f, 0.6f, 0.6f);
        }

        return GetColor_From_HCL(240f, 0.6f, 0.6f);
    }
}
