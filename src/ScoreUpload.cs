/*
 * Reports four scores to the platform's leaderboards: the total development level, the conquest
 * count, today's conquest score and the completed missions, each under the board id held in its
 * public field. Each score goes out as a separate Social.ReportScore call.
 */
using UnityEngine;

/// <summary>
/// Sends the four scores shown by ScoreUploadUI to their leaderboards.
/// </summary>
public class ScoreUpload : MonoBehaviour
{
    public static ScoreUpload Instance;

    public string devBoardId = "devTotalLevel";
    public string conquestBoardId = "conquestCount";
    public string todayConquestBoardId = "todayConquestScore";
    public string missionBoardId = "missionComplete";

    void Awake()
    {
        Instance = this;
    }

    public void UploadScore()
    {
        UserData userData = DataClass.Instance.userData;
        Report(DataClass.Instance.GetDevTotalLevel(), devBoardId);
        Report(userData.GetRealConquestCount(), conquestBoardId);
        Report(userData.todayConquestScore, todayConquestBoardId);
        Report((int)userData.missionCompleteCount, missionBoardId);
    }

    void Report(long score, string boardId)
    {
        // The callback only gets success or failure: a failed upload logs a warning and is not
        // retried, and the other boards are still sent.
        Social.ReportScore(score, boardId, success => {
            if (!success)
                Debug.LogWarning("score upload failed: " + boardId);
        });
    }
}
