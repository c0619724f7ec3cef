using System.Globalization;

public static class StringUtil
{
    /// <summary>
    /// The value with exactly that many decimals: 3.14159 with 2 gives "3.14".
    /// </summary>
    public static string SetCipher(float value, int digits)
    {
        return value.ToString("F" + digits, CultureInfo.InvariantCulture);
    }
}
