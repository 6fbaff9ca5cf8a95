/*
 * Keeps a defense mode's progress (current stage, remaining enemy HP and a last game time) in
 * ObscuredInt and ObscuredDouble wrappers, and exposes properties whose setters notify listeners
 * through DCAction callbacks. Setting StageNum clamps the stage, passes it as the step to each of
 * twelve achievements that is not yet complete, then fires OnStageNumChange. Reset goes through
 * both setters, so achievements and both callbacks run, while ResetNotAchievement writes the
 * fields directly and fires only the stage callback.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class DefenseGameData
{
    public ObscuredInt stageNum;
    /// <summary>
    /// NonSerialized keeps listeners out of the serialized data, so only the values are stored.
    /// </summary>
    [System.NonSerialized]
    public DCAction<int>    OnStageNumChange;

    public ObscuredDouble   enemyRemainHP;
    [System.NonSerialized]
    public DCAction<double> OnEnemyRemainHPChange;

    public ObscuredDouble lastGameTime;

    public int StageNum
    {
        get { return (int)stageNum; }
        set
        {
            // The clamp keeps stages in 0..300, so 350 is stored as 300 and -5 as 0, and
            // achievements and listeners only ever see the clamped value.
            stageNum = (ObscuredInt)Mathf.Clamp(value, 0, 300);

            // Every incomplete achievement gets the same step, the stage number, so reaching stage
            // 12 sets step 12 on each one still open; completed ones are left untouched.
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-01").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-01").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-02").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-02").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-03").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-03").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-04").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-04").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-05").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-05").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-06").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-06").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-07").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-07").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-08").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-08").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-09").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-09").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-10").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-10").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-11").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-11").SetStep((int)stageNum);
            if (!DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-12").isComplete)
                DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-12").SetStep((int)stageNum);

            // Listeners are notified only after the achievement steps are updated.
            OnStageNumChange.doAction((int)stageNum);
        }
    }
    public double EnemyRemainHP
    {
        get { return (double)enemyRemainHP; }
        set
        {
            enemyRemainHP = (ObscuredDouble)value;
            // The callback fires on every assignment, even when the value is unchanged, and no
            // range is enforced, unlike StageNum.
            OnEnemyRemainHPChange.doAction((double)enemyRemainHP);
        }
    }

    public void Reset()
    {
        // Stage is reset before HP, and each assignment goes through its setter, so the
        // achievement updates and both callbacks run.
        StageNum = 0;
        EnemyRemainHP = 0;
    }

    public void ResetNotAchievement()
    {
        // Writing the field bypasses the StageNum setter, so no achievement step is recorded.
        stageNum = 0;
        OnStageNumChange.doAction((int)stageNum);

        // HP becomes the stage-0 enemy HP from appData rather than 0, and OnEnemyRemainHPChange is
        // not fired.
        enemyRemainHP = DataClass.Instance.appData.GetDefenseEnemyHP(0);
    }

}
