/*
 * Keeps one background object under parentObj, spawning pooled prefabs loaded from Resources
 * according to the player's conquest count and tinting them for fever mode. Awake keeps the first
 * instance and destroys any other copy, or destroys itself when StartFlag.isStart is false, then
 * builds the normal background. Each stage method despawns the current bgObj before spawning the
 * next, so bgObj holds at most one background. StageChange picks the normal or battle variant, and
 * StageDefenseGame loads a fixed prefab. Fever entry and exit set the static flag, start or quit
 * feverBG, and recolour the background after a 0.1 second wait.
 */
using UnityEngine;

public class BGControl : MonoBehaviour {
	public static BGControl Instance;

	public Transform parentObj;
	public GameObject bgBaseObj;
	public GameObject tempBG;
	public GameObject feverBG;
	Transform bgObj;
	float fadeValue;
	int fadeType;

	void Awake() {
		if(Instance != null || !StartFlag.isStart) {
			Destroy(gameObject);
		} else {
			Instance = this;
			if(tempBG != null)
				Destroy(tempBG);
			StageChange(false);

		}
		// The flag is static, so it is reset on every Awake, including in a copy that is about to
		// be destroyed.
		isFeverMode = false;
	}

	void Start() {
		NormalStage();
		feverBG.SetActive(false);
	}

	void NormalStage2() {
		if(bgObj != null) {
			PoolManagerUtility.Despawn(string.Empty,bgObj);
			bgObj = null;
		}
		bgBaseObj.SetActive(true);
	}

	void NormalStage() {
		if(bgObj != null) {
			PoolManagerUtility.Despawn(string.Empty,bgObj);
			bgObj = null;
		}
			
		UserData ud = DataClass.Instance.userData;
		// The count is capped at 3999, so stage runs 0 to 3. idx is 1 to 5 within each block of
		// 1000; for example, 2450 gives stage 2 and idx 1+450/200 = 3.
		int stage = Mathf.Min(ud.ConquestCount,3999)/1000;
		int idx = 1+(ud.ConquestCount%1000)/200;
		// Only the first tier of the first stage uses the base background.
		if(stage == 0 && idx == 1) {
			bgObj = PoolManagerUtility.Spawn(string.Empty,Resources.Load("bg/bg-base") as GameObject,Vector3.zero,Quaternion.identity,parentObj);
		} else {
			string targetBG;
			// The normal view lags the battle view by one tier. For 2450 it loads
			// "bg/bg-nation-2", and for 1100 (stage 1, idx 1) it falls back to the previous
			// stage's fifth tier, "bg/bg-town-5".
			if(idx == 1) {
				targetBG = "bg/"+StageName(stage-1)+"5";
			} else {
				targetBG = "bg/"+StageName(stage)+(idx-1);
			}
			GameObject nextPrefab = Resources.Load(targetBG) as GameObject;
			bgObj = PoolManagerUtility.Spawn(string.Empty,nextPrefab,Vector3.zero,Quaternion.identity,parentObj);
		}
		bgObj.localPosition = new Vector3(0,0.5f,0);
	}

	void BattleStage() {
		if(bgObj != null) {
			PoolManagerUtility.Despawn(string.Empty,bgObj);
			bgObj = null;
		}
		UserData ud = DataClass.Instance.userData;
		int stage = Mathf.Min(ud.ConquestCount,3999)/1000;
		int idx = 1+(ud.ConquestCount%1000)/200;

		// Battle uses idx directly, so 2450 loads "bg/bg-nation-3".
		string targetBG = "bg/"+StageName(stage)+idx;
		GameObject nextPrefab = Resources.Load(targetBG) as GameObject;
		bgObj = PoolManagerUtility.Spawn(string.Empty,nextPrefab,Vector3.zero,Quaternion.identity,parentObj);
		bgObj.localPosition = new Vector3(0,0.5f,0);
	}

	public void StageDefenseGame() {
		if(bgObj != null) {
			PoolManagerUtility.Despawn(string.Empty,bgObj);
			bgObj = null;
		}
		GameObject nextPrefab = Resources.Load("bg/bg-defense") as GameObject;
			bgObj = PoolManagerUtility.Spawn(string.Empty,nextPrefab,Vector3.zero,Quaternion.identity,parentObj);
		bgObj.localPosition = new Vector3(0,0.5f,0);
	}

	public static bool isFeverMode = false;
	public void EnterFeverMode() {
		// The tint is applied after a 0.1 second wait, while the fever flag and feverBG change at
		// once.
		DCAnimation.AddWaitAnim(gameObject,0.1f,SetDimBG);
		isFeverMode = true;
		GameObjectProvider.Instance.StartupObject(feverBG,null);
	}

	public void ExitFeverMode() {
		DCAnimation.AddWaitAnim(gameObject,0.1f,SetLightBG);
		isFeverMode = false;
		GameObjectProvider.Instance.QuitObject(feverBG);
	}

	void HideBG() {
		if(bgObj != null) {
			bgObj.gameObject.SetActive(false);
		}
	}

	void ShowBG() {
		if(bgObj != null) {
			bgObj.gameObject.SetActive(true);
		}
	}

	void SetDimBG() {
		if(bgObj != null) {
			SetBGColor(bgObj, new Color(0.15f,0.31f,0.62f,1f));
		}
	}

	void SetLightBG() {
		if(bgObj != null) {
			SetBGColor(bgObj, Color.white);
		}
	}

	/// <summary>
	/// Walks the whole transform tree. Nodes without a SpriteRenderer are not tinted, but their
	/// children are still visited.
	/// </summary>
	void SetBGColor(Transform parent,Color col) {
		SpriteRenderer t = parent.GetComponent<SpriteRenderer>();
		if(t != null) {
			t.color = col;
		}

		for(int i=0;i<parent.childCount;i++) {
			SetBGColor(parent.GetChild(i),col);
		}
	}

	public void StageChange(bool isBattle) {
		if(isBattle) BattleStage();
		else NormalStage();
	}

	string StageName(int num) {
		switch(num) {
		case 0:
			return "bg-town-";
		case 1:
			return "bg-city-";
		case 2:
			return "bg-nation-";
		// Any value of 3 or more maps to the planet set.
		default:
			return "bg-planet-";
		}
	}
}
