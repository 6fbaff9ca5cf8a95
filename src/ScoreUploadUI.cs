/*
 * A score panel. On each enable it lets DataClass check whether the day has passed, then shows the
 * development, conquest, today's conquest and mission scores. Its buttons forward to the score
 * upload, the leaderboard, or a selection callback set by InitScoreUploadDlg.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUploadUI : MonoBehaviour
{
    public Text devScoreText;
    public Text conquestScoreText;
    public Text todayConquestScoreText;
    public Text missionScoreText;
    public GameObject todayButtonObj;
    
    System.Action<int> selectAction;
    
    void OnEnable()
    {
        todayButtonObj.SetActive(true);

        // Called before the labels are read, so today's score is read after the day check.
        DataClass.Instance.CheckPDTDayPass();

        UpdateUI();

    }

    void UpdateUI()
    {
        UserData userData = DataClass.Instance.userData;
        // "N0" formats with group separators and no decimals, for example 12345 as 12,345 in an
        // English culture.
        devScoreText.text = DataClass.Instance.GetDevTotalLevel().ToString("N0");
        conquestScoreText.text = userData.GetRealConquestCount().ToString("N0");
        todayConquestScoreText.text = userData.todayConquestScore.ToString("N0");
        missionScoreText.text = userData.missionCompleteCount.ToString("N0");
    }

    public void InitScoreUploadDlg(System.Action<int> dlgAction)
    {
        selectAction = dlgAction;
    }

    public void ButtonAct_UploadScore()
    {
        ScoreUpload.Instance.UploadScore();
    }

    public void ButtonAct_Leaderboard()
    {
        SocialManager.Instance.ShowLeaderboard();
    }
    
    public void ButtonActSelect(int num)
    {
        // If InitScoreUploadDlg was never called, the selection is dropped.
        if(selectAction != null)
            selectAction(num);
    }
}
