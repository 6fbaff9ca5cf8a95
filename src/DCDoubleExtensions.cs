using System;
using System.Globalization;

public static class DCDoubleExtensions
{
    static readonly string[] units = { "", "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae", "af", "ag", "ah" };

    /// <summary>
    /// Shortens a number to at most maxDigit whole digits by steps of 1000 with a unit, e.g.
    /// 1234567 with maxDigit 4 gives "1234.57K". Sizes above 0 wrap the number and the unit in
    /// rich-text size tags.
    /// </summary>
    public static string SizedString(this double value, int maxDigit = 4, int numSize = 0, int unitSize = 0)
    {
        int unit = 0;
        double limit = Math.Pow(10, maxDigit);
        while (Math.Abs(value) >= limit && unit < units.Length - 1)
        {
            value /= 1000;
            unit++;
        }

        string num = value.ToString(unit == 0 ? "0.###" : "0.##", CultureInfo.InvariantCulture);
        string unitText = units[unit];
        if (numSize > 0)
            num = string.Format("<size={0}>{1}</size>", numSize, num);
        if (unitSize > 0 && unitText.Length > 0)
            unitText = string.Format("<size={0}>{1}</size>", unitSize, unitText);
        return num + unitText;
    }
}
