/// <summary>
/// Boost values read across the game, recomputed from the owned developments and treasures.
/// </summary>
public static class BoostState
{
    // Above 1 the player's first attack is forced (see DataClass.GetPlayersFirstAttackChance).
    public static float firstAttackForce = 1;
    // Whether the player attacks first in the current conquest battle.
    public static bool isPreAtt;
    // Multiplier on quest ("alba") rewards.
    public static double albaR = 1;
    // Quest cost discount in percent.
    public static double questCostDown;

    /// <summary>
    /// Cannons built for a defense battle: one per cannon the player owns.
    /// </summary>
    public static int GetMaxCannonNum()
    {
        return DataClass.Instance.userData.cannonList.Count;
    }

    /// <summary>
    /// Recomputes the boost of that effect type. Quest rewards (albaRewardPer) compound each owned
    /// development's and treasure's percent, as CoinGenerator does for coinPer; the cat and coin
    /// effects are recomputed by CatGenerator and CoinGenerator on their own events.
    /// </summary>
    public static void MakeState(DCEffectType effectType)
    {
        if (effectType != DCEffectType.albaRewardPer)
            return;

        UserData ud = DataClass.Instance.userData;
        double rate = 1;
        if (DevData.list != null)
        {
            foreach (DevData dd in DevData.list)
            {
                if (dd.effectType == DCEffectType.albaRewardPer && ud.devLevel.ContainsKey(dd.id) && (int)ud.devLevel[dd.id] > 0)
                    rate *= dd.GetLevelToAmount(ud.devLevel[dd.id]) / 100 + 1;
            }
        }
        if (TreasureData.list != null)
        {
            foreach (TreasureData td in TreasureData.list)
            {
                if (td.effectType == DCEffectType.albaRewardPer && ud.treasureLevel.ContainsKey(td.id) && (int)ud.treasureLevel[td.id] > 0)
                    rate *= td.GetLevelToAmount(ud.treasureLevel[td.id]) / 100 + 1;
            }
        }
        albaR = rate;
    }
}
