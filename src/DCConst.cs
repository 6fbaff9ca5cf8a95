using UnityEngine;

public static class DCConst
{
    // One name per 1000 conquests, as BGControl's background stages.
    static readonly string[] conquestNames = { "town", "city", "nation", "planet" };

    public static string GetConquestName(int conquestCount)
    {
        return Localization.Get(conquestNames[Mathf.Min(conquestCount, 3999) / 1000]);
    }

    /// <summary>
    /// The number of the coming conquest within its name: count 0 is "#1", 1000 is "#1" again.
    /// </summary>
    public static int GetConquestNum(int conquestCount)
    {
        return conquestCount % 1000 + 1;
    }

    public static string GetUnit(DCEffectType effectType)
    {
        switch (effectType)
        {
            case DCEffectType.cat:
                return "/s";
            case DCEffectType.catPer:
            case DCEffectType.coinPer:
            case DCEffectType.albaRewardPer:
                return "%";
            default:
                return string.Empty;
        }
    }
}
