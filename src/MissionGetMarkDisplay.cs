/*
 * Shows a "get" mark when at least one local achievement matching filterTag is complete and not
 * hidden, and the user's TipCount is at least 10. While enabled, it listens to the achievement
 * manager's complete, hide and UI-update events and recounts on each one. OnDisable removes the
 * same three handlers that OnEnable adds, under the same startup condition.
 */
using UnityEngine;

public class MissionGetMarkDisplay : MonoBehaviour
{
    public GameObject getMarkObj;
    /// <summary>
    /// A value of -1 counts every local achievement; any other value counts only achievements whose
    /// localAchieveTag equals it.
    /// </summary>
    public int filterTag;

    void OnEnable()
    {
        if(StartFlag.isStart == false || DCAchievementManager.Instance == null)
        {
            getMarkObj.SetActive(false);
            return;
        }

        DCAchievementManager.Instance.OnAchieveComplete.OnAction += UpdateUIByName;
        DCAchievementManager.Instance.OnAchieveHide.OnAction += UpdateUIByName;
        DCAchievementManager.Instance.OnAchieveUIUpdate.OnAction += UpdateUI;

        UpdateUI();
    }
    
    void OnDisable()
    {
        if(StartFlag.isStart == false || DCAchievementManager.Instance == null)
            return ;
            
        DCAchievementManager.Instance.OnAchieveComplete.OnAction -= UpdateUIByName;
        DCAchievementManager.Instance.OnAchieveHide.OnAction -= UpdateUIByName;
        DCAchievementManager.Instance.OnAchieveUIUpdate.OnAction -= UpdateUI;
    }
    
    /// <summary>
    /// Lets the events that carry a string share UpdateUI; the name itself is ignored.
    /// </summary>
    void UpdateUIByName(string name)
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        if(DCAchievementManager.Instance == null || DCAchievementManager.Instance.isStart == false)
        {
            getMarkObj.SetActive(false);
            return ;
        }

        int checkNum = 0;
        for(int i = 0; i < DCAchievementOriginalData.list.Count; i ++)
        {
            if(DCAchievementOriginalData.list[i].isLocalAchieve)
            {
                // Every name in the local list must resolve to an entity, because the result is
                // used without a null check.
                DCAchievementEntity entity = 
                    DCAchievementManager.Instance.GetAchieveEntityByName(
                    DCAchievementOriginalData.list[i].achieveName);

                if(entity.isComplete && !entity.isHidden)
                {
                    // 퀘스트 버튼인 경우 tag -1임
                    if (filterTag == -1 || filterTag == entity.GetOriginal().localAchieveTag)
                    {
                        checkNum ++;
                    }
                }
            }
        }

        // The mark stays hidden while TipCount is below 10, even if completed rewards are waiting.
        getMarkObj.SetActive(checkNum > 0 && !(DataClass.Instance.userData.TipCount < 10));
    }    
}
