using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rank boards: board 0 shows the total development level, board 2 the missions completed.
/// </summary>
public class RankUI : MonoBehaviour
{
    public static RankUI Instance;

    public Text[] boards;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows value on board rankType. The flag is the callers' (MissionSlot passes false); this
    /// plain view has no effect for it to switch.
    /// </summary>
    public void DisplayRank(int rankType, int value, bool flag = true)
    {
        boards[rankType].text = value.ToString("N0");
    }
}
