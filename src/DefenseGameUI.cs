/*
 * Shows the defense game's enemy HP as text and as a horizontal gauge, and shows or hides a
 * background object. OnEnable subscribes to the stage-number and remaining-HP change events and to
 * the SoloMain UI area event, then applies the current values once. OnDisable removes the same
 * handlers. UpdateUI divides by the fullHp that UpdateStageNum stores, so the stage must be
 * applied first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefenseGameUI : MonoBehaviour
{
	public Text hpText;
	public Transform gauge;
	public GameObject bgObj;

	private double fullHp;

	private void OnEnable()
	{
		if(DataClass.Instance == null)
		{
			return;
		}

		DataClass.Instance.userData.defenseGameData.OnStageNumChange.OnAction += UpdateStageNum;
		DataClass.Instance.userData.defenseGameData.OnEnemyRemainHPChange.OnAction += UpdateUI;
		// Stage goes before HP so that fullHp is set before UpdateUI divides by it.
		UpdateStageNum(DataClass.Instance.userData.defenseGameData.StageNum);
		UpdateUI(DataClass.Instance.userData.defenseGameData.EnemyRemainHP);
		SoloUIManager.dict["SoloMain"].OnUIIsInArea.OnAction += UIIsOverScreen;
		// The background starts shown only when SoloMain has a current UI object that is active.
		UIIsOverScreen(SoloUIManager.dict["SoloMain"].currentUI != null && SoloUIManager.dict["SoloMain"].currentUI.activeSelf == true);
	}

	private void OnDisable()
	{
		if(DataClass.Instance == null)
		{
			return;
		}

		DataClass.Instance.userData.defenseGameData.OnStageNumChange.OnAction -= UpdateStageNum;
		DataClass.Instance.userData.defenseGameData.OnEnemyRemainHPChange.OnAction -= UpdateUI;
		SoloUIManager.dict["SoloMain"].OnUIIsInArea.OnAction -= UIIsOverScreen;
	}

	private void UIIsOverScreen(bool overScreen)
	{
		bgObj.SetActive(overScreen);
	}

	private void UpdateStageNum(int stageNum)
	{
		fullHp = DataClass.Instance.appData.GetDefenseEnemyHP(stageNum);
	}

	private void UpdateUI(double hp)
	{
		// An HP of 0 shows stage 0's full HP when the stage number is 0. Otherwise the stored
		// EnemyRemainHP is read again.
		if(hp == 0)
		{
			if(DataClass.Instance.userData.defenseGameData.StageNum == 0)
			{
				hp = DataClass.Instance.appData.GetDefenseEnemyHP(0);
			}
			else
			{
				hp = DataClass.Instance.userData.defenseGameData.EnemyRemainHP;
			}
		}

		hpText.text = string.Format("{0}/{1}", hp.SizedString(5), fullHp.SizedString(5));
		// The gauge's x scale is the remaining fraction, so 250 HP of 1000 gives 0.25.
		gauge.localScale = new Vector3((float)(hp/fullHp), 1, 1);
	}
}
