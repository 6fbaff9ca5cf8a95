/*
 * Runs one enemy that starts at a random point in the start spawn area and moves left; if it
 * passes the centre of the end area it despawns and sends GAMEOVER. Each CollisionBall hit lowers
 * the shared remaining enemy HP in the user's defense game data, adds to a combo total and shows
 * more smoke as HP falls. The combo is shown as one popup once 0.1 s pass with no new hit. At zero
 * HP it shows any pending combo, despawns with an explosion effect and sends CLEAR.
 */
using UnityEngine;


public class MechaMouseInfo : MonoBehaviour {
	public GameObject expoFxPrefab;
	public BoxCollider2D targetArea;
	public GameObject[] smokeObj;
	
	private Transform myTF;
	private Animator anim;
	public float moveSpeed;
	private Vector3 endPosition;
	private double damageStack;
	private bool isCriDamage;
	private float lastDamageTime;
	private double fullHP = 0f;
	
	[HideInNormalInspector]
	public bool isAlive;
	
	void Awake()
	{
		myTF = GetComponent<Transform>();
		anim = GetComponent<Animator>();
	}
	
	// Use this for initialization
	void OnEnable () {
		myTF.position = DCUtility.getRandomPosFromCollider(DefenseBattleControl.Instance.startSpawnArea, 1.0f);
		endPosition = DCUtility.getCenterPosFromCollider(DefenseBattleControl.Instance.endSpawnArea);
		
		anim.Play("start");
		// Maximum HP for the current stage; DisplaySmoke uses it as the divisor of the
		// remaining-HP ratio.
		fullHP = DataClass.Instance.appData.GetDefenseEnemyHP((int)DataClass.Instance.userData.defenseGameData.stageNum);
		// Passing 1 hides every smoke object, since each threshold is below 1.
		DisplaySmoke(1.0f);
		
		isAlive = true;
	}
	
	// Update is called once per frame
	void Update () { 
		// show combo damage
		if(damageStack > 0 && lastDamageTime > 0 && Time.time > lastDamageTime + 0.1f && DataClass.Instance.userData.defenseGameData.EnemyRemainHP > 0)
		{
			FieldMsg.Instance.PopTextAt(myTF.position + Vector3.up * 2, "-" + damageStack.SizedString(), (isCriDamage)? Color.red: Color.yellow);
			damageStack = 0;
			isCriDamage = false;
		}
		
		// Translate uses local space by default, so rotating the object changes its direction.
		myTF.Translate(Vector3.left * moveSpeed * Time.deltaTime);
		
		// gameover
		if(myTF.position.x < endPosition.x)
		{
			// destroy oneself
			DestroyObj();
			
			GameControl.Instance.fsm.SendEvent("GAMEOVER");
		}
	}
	
	public void DestroyObj()
	{
		isAlive = false;
		
		PoolManagerUtility.Spawn("fx", expoFxPrefab, myTF.position, Quaternion.identity);
		PoolManagerUtility.Despawn("", this.transform, false);
	}
	
	public void CollisionBall(double pow, bool cri)
	{
		AppData appData = DataClass.Instance.appData; 
		DefenseGameData df = DataClass.Instance.userData.defenseGameData;
		
		// Each hit restarts the 0.1 s window that Update waits for before showing the combo.
		lastDamageTime = Time.time;
		damageStack += pow;
		// One critical hit colours the whole combo red.
		isCriDamage = isCriDamage || cri;
		
		anim.Play("damage");
		
		// Clamps HP at zero instead of letting it go negative.
		if (df.EnemyRemainHP < pow) {
			df.EnemyRemainHP = 0f;
		}
		else {
			df.EnemyRemainHP -= pow;
		}
		
		DisplaySmoke((float) (df.EnemyRemainHP / fullHP) );
		
		if(df.EnemyRemainHP <= 0) {
			// display combo damage
			if(damageStack > 0)
			{
				FieldMsg.Instance.PopTextAt(myTF.position + Vector3.up * 2, "-" + damageStack.SizedString(), (isCriDamage)? Color.red: Color.yellow);
				damageStack = 0;
				isCriDamage = false;
			}
			
			DestroyObj();
			GameControl.Instance.fsm.SendEvent("CLEAR");
		}	
	}
	
	private void DisplaySmoke(float percent)
	{
		// With 3 smoke objects, cnt is 4 and the thresholds are 0.25, 0.5 and 0.75; at 60% HP only
		// the third object is active.
		float cnt = smokeObj.Length + 1;
		
		for(int i = 0; i < smokeObj.Length; i++)
		{
			smokeObj[i].SetActive( ((i + 1) / cnt) > percent);
		}
	}
}
