/*
 * Pays out a completed defense mission and then resets it for reuse. It skips missing, hidden or
 * incomplete entries. It grants the reward, plays the sound and leaf effect, counts the completion
 * for ranking, then either resets the steps and hides the entry or calls CompleteReset, depending
 * on battle state and the last completion day.
 */
using UnityEngine;

public class MissionDefenseSlot : MissionSlot {
    public int fullCount;
    public override void ButtonAct_GetReward() {
        // A reward is paid only for an entry that exists, is visible and is complete, so repeated
        // presses cannot pay twice.
        if (aEntity == null) { return; }
        if (aEntity.isHidden || !aEntity.isComplete) { return; }

        DCUtility.soundPopAtOrigin ("fanfare");
        // The reward comes from the entity's GetOriginal() data.
        DataClass.Instance.userData.AddCost (aEntity.GetOriginal().reward);
        UIMsg.Instance.PopOkMsg (Localization.Get("rewarded"), transform as RectTransform);

        PoolManagerUtility.Spawn (string.Empty, PrefabProvider.Instance.GetPrefabObject("getLeaf"), uiAnchorTrans).localScale = Vector3.one;
        DataClass.Instance.userData.missionCompleteCount++;

        if (RankUI.Instance != null) {
            // Rank slot 2 shows the total count of completed missions.
            RankUI.Instance.DisplayRank (2, (int)DataClass.Instance.userData.missionCompleteCount);
        }

        //타이머 완료 초기화
        if (!DefenseBattleControl.Instance.IsBattle) {
            // Outside a battle, CompleteReset is used only when there is a recorded completion day
            // and CheckDayPassEach accepts it. Otherwise the steps are reset and the entry is
            // hidden.
            if (aEntity.lastCompleteDay == 0 || !DataClass.Instance.CheckDayPassEach (aEntity.lastCompleteDay)) {
                aEntity.ResetStep ();
                aEntity.HideAchievement ();
            }
            else {
                aEntity.CompleteReset ();
            }
            DataClass.Instance.userData.defenseGameData.StageNum = DataClass.Instance.userData.defenseGameData.StageNum;
        }
        else {
            // During a battle the entry is always reset and hidden.
            aEntity.ResetStep ();
            aEntity.HideAchievement ();
        }

        UpdateUI();
    }
}
