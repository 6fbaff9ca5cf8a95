/*
 * Fills in the battle result panel and then shows it. Total damage and the per-kill coin and leaf
 * rewards are written on every call. The outcome picks the win or loss tab, and on a win the
 * reward list for the current conquest count is split into the coin, cat and leaf labels. The
 * panel is activated only after all labels are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleResultManager : MonoBehaviour
{
    public DCTabSelect winSelect;
    public Text totalDmgText;
    public Text killCoinText;
    public Text killLeafText;
    public Text winCoinText;
    public Text winLeafText;
    public Text winCatText;

    public void Init(bool isWin, double dmg, int killNum)
    {
        UserData userData = DataClass.Instance.userData;
        totalDmgText.text = dmg.SizedString(6, 40, 32);
        killCoinText.text = BattleControl.Instance.cannonCrackRewardCoin.SizedString(3);
        killLeafText.text = BattleControl.Instance.cannonCrackRewardLeaf.SizedString(3);
        if(isWin)
        {
            winSelect.TabSelect(0);
            // Each reward entry overwrites the label for its type, so if a type appears twice only
            // the last amount is shown. A type that is absent leaves its label with whatever text
            // it already held.
            var reward = DataClass.Instance.appData.GetWinReward(userData.ConquestCount);
            for(int i = 0;  i < reward.Count; i ++)
            {
                switch(reward[i].type)
                {
                    case DCCostType.coin:
                        winCoinText.text = reward[i].Amount.SizedString(3);
                        break;
                    case DCCostType.cat:
                        winCatText.text = reward[i].Amount.SizedString(3);
                        break;
                    case DCCostType.leaf:        
                        winLeafText.text = reward[i].Amount.SizedString(3);
                        break;
                }
            }
        }
        else
        {
            winSelect.TabSelect(1);
        }

        this.gameObject.SetActive(true);

    }
}
