using UnityEngine;

/// <summary>
/// The player's settings; OnSettingChange is raised with the key of a setting that changed (the
/// settings screen raises it).
/// </summary>
public class SettingData : MonoBehaviour
{
    public static SettingData Instance;

    public DCAction<string> OnSettingChange;

    void Awake()
    {
        Instance = this;
    }
}
