using UnityEngine;

/// <summary>
/// The platform's sign-in service: opens its leaderboard.
/// </summary>
public class SocialManager : MonoBehaviour
{
    public static SocialManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
