using System;
using UnityEngine;

/// <summary>
/// Holds the save data and the game tables, and the day checks on the PDT clock (UTC-7).
/// Times are Unix seconds.
/// </summary>
public class DataClass : MonoBehaviour
{
    public static DataClass Instance;

    public UserData userData;
    public AppData appData;
    public float defenseStageStartTime;

    /// <summary>
    /// DateTime.Now less this is the PDT clock.
    /// </summary>
    public TimeSpan timeDiffToPDT
    {
        get { return TimeZoneInfo.Local.GetUtcOffset(DateTime.Now) + TimeSpan.FromHours(7); }
    }

    void Awake()
    {
        Instance = this;
        userData = new UserData();
        appData = new AppData();
    }

    static DateTime PDTDay(double unixTime)
    {
        return DateTimeOffset.FromUnixTimeSeconds((long)unixTime).UtcDateTime.AddHours(-7).Date;
    }

    static double Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// True once the PDT day has changed since lastTime.
    /// </summary>
    public bool CheckDayPassEach(double lastTime)
    {
        return PDTDay(Now()) > PDTDay(lastTime);
    }

    /// <summary>
    /// Today's conquest score goes back to 0 when the PDT day has changed since the last check.
    /// </summary>
    public void CheckPDTDayPass()
    {
        if (CheckDayPassEach(userData.pdtCheckTime))
            userData.todayConquestScore = 0;
        userData.pdtCheckTime = Now();
    }

    public int GetDevTotalLevel()
    {
        int total = 0;
        foreach (var item in userData.devLevel)
        {
            total += item.Value;
        }
        return total;
    }

    public void UpdateDefenseLastGameTime()
    {
        userData.defenseGameData.lastGameTime = Now();
    }

    /// <summary>
    /// Percent chance that the player attacks first: 50, scaled by BoostState.firstAttackForce.
    /// </summary>
    public int GetPlayersFirstAttackChance()
    {
        return Mathf.Clamp(Mathf.RoundToInt(50 * BoostState.firstAttackForce), 0, 100);
    }

    public int GetEnemysFirstAttackChance()
    {
        return 100 - GetPlayersFirstAttackChance();
    }
}
