/*
 * Drives the pre-battle intro panel. On enable it writes the conquest name and number, both
 * first-attack chances, an enemy face chosen by conquest tier, the enemy grade and a boss mark,
 * and it hides both first-attack result markers. TextDisplay reveals the marker for whichever side
 * attacks first and, one second later, plays the end animation. Disabling the panel after startup
 * sends NEXT to the game state machine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BattleStartManager : MonoBehaviour
{
    public Text conquestName;
    public Text[] preAttText;
    public GameObject[] preAttObj;
    public Animator coinAnim;
    public Image battleFaceImage;
    public GameObject bossMarkObj;
    public Text enemyGradeText;
    public DCTab firstAttackTypeTab;
    
    void OnEnable()
    {
        int conquestCount = DataClass.Instance.userData.ConquestCount;
        conquestName.text = DCConst.GetConquestName(conquestCount) + " #" + DCConst.GetConquestNum(conquestCount);
        preAttObj[0].SetActive(false);
        preAttObj[1].SetActive(false);
        preAttText[0].text = DataClass.Instance.GetPlayersFirstAttackChance().ToString();
        preAttText[1].text = DataClass.Instance.GetEnemysFirstAttackChance().ToString();

        // The sprite index is ConquestCount / 1000 + 1 clamped to 1..4, so counts 0–999 use
        // battle-face1, 2500 uses battle-face3, and anything from 3000 up stays at battle-face4.
        battleFaceImage.sprite = SpriteProvider.Instance.GetSprite("battle-face" + Mathf.Clamp(DataClass.Instance.userData.ConquestCount / 1000 + 1, 1, 4));
        enemyGradeText.text = string.Format("{0} <color=yellow>{1}</color>", Localization.Get("enemyGrade"), DataClass.Instance.appData.GetEnemyGrade(false) + 1);
        battleFaceImage.SetNativeSize();
        // The boss mark shows when the next conquest is a multiple of ten: a ConquestCount of 9 or
        // 19 shows it, and 10 does not.
        bossMarkObj.SetActive((conquestCount + 1) % 10 == 0);

        // Tab 1 is selected only when firstAttackForce is greater than 1.
        this.firstAttackTypeTab.TabSelect((BoostState.firstAttackForce > 1)? 1: 0);

    }
    
    void OnDisable()
    {
        // Until startup has been flagged, disabling the panel does not advance the state machine.
        if(StartFlag.isStart == false)
            return;
        GameControl.Instance.fsm.SendEvent("NEXT");
    }

    public void CoinChance()
    {
        if(BoostState.isPreAtt)
        {
            coinAnim.Play("pop-player");
        }
        else
        {
            coinAnim.Play("pop-enemy");
        }
    }

    public void TextDisplay()
    {
        if(BoostState.isPreAtt)
        {
            preAttObj[0].SetActive(true);
        }
        else
        {
            preAttObj[1].SetActive(true);
        }
        StartCoroutine(WaitForSeconds(1.0f));
    }

    IEnumerator WaitForSeconds(float time)
    {
        // The coroutine reuses Unity's WaitForSeconds name, so the full namespace is needed here.
        yield return new UnityEngine.WaitForSeconds(time);
        this.GetComponent<Animator>().Play("battleStart-end");
    }

    public void CloseObject()
    {
        this.gameObject.SetActive(false);
    }
}
