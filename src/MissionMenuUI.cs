/*
 * Holds two sets of mission slots, normal and defense, and switches which one the shared scroll
 * view shows, starting on tab 0 (normal). While enabled after startup, it listens for achievement
 * completion and refreshes only the slots whose achieveId matches. Refresh redraws every slot in
 * both sets. The static Instance is kept by the first object to wake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionMenuUI : MonoBehaviour {
    public static MissionMenuUI Instance;

    public MissionSlot[] missionSlot;
    public MissionSlot[] defenseMissionSlot;
    public ScrollRect scrollrect;
    public RectTransform normalTabAnchor;
    public RectTransform defenseTabAnchor;

    public DCTabGroupSelect pageTab;

    int currentTab;

    void Start () {
        currentTab = 0;
        pageTab.TabSelect (0);
        scrollrect.content = normalTabAnchor;
    }

    void OnEnable() {
        // Subscribes only once startup has finished and the achievement manager exists. OnDisable
        // checks the same way before unsubscribing.
        if (!StartFlag.isStart || DCAchievementManager.Instance==null) {
            return;
        }
        DCAchievementManager.Instance.OnAchieveComplete.OnAction += RefreshUI;
    }

    void OnDisable() {
        if (!StartFlag.isStart || DCAchievementManager.Instance==null) {
            return;
        }
        DCAchievementManager.Instance.OnAchieveComplete.OnAction -= RefreshUI;
    }

    void Awake() {
        // A second instance leaves Instance pointing at the first.
        if (Instance!=null) {
            return;
        }

        Instance = this;
    }

    public void Refresh() {
        for (int i = 0; i < missionSlot.Length; i++) {
            missionSlot [i].Refresh ();
        }
        for (int i = 0; i < defenseMissionSlot.Length; i++) {
            defenseMissionSlot [i].Refresh ();
        }
    }

    public void RefreshUI(string missionID) {
        for (int i = 0; i < missionSlot.Length; i++) {
            // Both arrays are searched, and every slot with a matching id is refreshed.
            if (missionSlot [i].achieveId == missionID) {
                missionSlot [i].Refresh ();
            }

        }
        for (int i = 0; i < defenseMissionSlot.Length; i++) {
            if (defenseMissionSlot [i].achieveId == missionID) {
                defenseMissionSlot [i].Refresh ();
            }

        }
    }

    public void ButtonAct_TabSelect(int num) {
        currentTab = num;
        pageTab.TabSelect (currentTab);

        // Tab 0 shows the normal list and tab 1 the defense list. Any other number changes the tab
        // selection but leaves the scroll content as it was.
        switch (num) {
            case 0:
                scrollrect.content = normalTabAnchor;
                break;
            case 1:
                scrollrect.content = defenseTabAnchor;
                    break;
        }
    }
}
