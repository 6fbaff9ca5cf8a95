/*
 * Keeps the on-screen cannons in step with the user's saved cannon list and fires the living ones
 * in timed volleys. Two static lists hold the normal cannons and a separate set of defense
 * cannons; DefenseBattleControl.Instance.IsBattle decides which set fires and which is counted as
 * live. Enabling subscribes to the level-up, add and end-of-conquest-battle events and starts the
 * fire timer, and disabling undoes both. Each saved entry packs grade and level as
 * grade*100+level, which is split again with /100 and %100.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class CannonManager : MonoBehaviour
{
    public CrowdCountingManager cManager;

    public GameObject[] parentObj;
    public Transform cannonAnchor;

    /// <summary>
    /// Static and created in OnEnable only when null, so the lists and their cannons outlive a
    /// disable and re-enable of this component.
    /// </summary>
    public static List<CannonInfo> cannonList; //	캐논 리스트
    public static List<CannonInfo> defenseCannonList;

    //time variables
    public float cannonFireInterval;

    private float nextFireTime;
    private bool isFireAvailable;
    public Action fireRecieve;

    public static BoxCollider2D spawnArea;

    public static CannonManager Instance;
    /// <summary>
    /// The first instance to wake keeps Instance; later ones leave it unchanged but still run their
    /// own Update and event handlers.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
            return;
        Instance = this;
    }

    // Use this for initialization
    void OnEnable()
    {
        if (DataClass.Instance != null)
        {
            DataClass.Instance.userData.OnCannonLevleUP.OnAction += CannonLevelUP;
            DataClass.Instance.userData.OnCannonAdd.OnAction += CannonAdd;
        }
        if (BattleControl.Instance != null)
            BattleControl.Instance.OnEndConquestBattle.OnAction += DisplayCannon;
        cannonList = cannonList ?? new List<CannonInfo>();
        defenseCannonList = defenseCannonList ?? new List<CannonInfo>();

        // Static copy of the crowd area collider, refreshed on every enable.
        spawnArea = cManager.crowdAreaCollider;

        CannonFireStart();
    }

    void OnDisable()
    {
        if (DataClass.Instance != null)
        {
            DataClass.Instance.userData.OnCannonLevleUP.OnAction -= CannonLevelUP;
            DataClass.Instance.userData.OnCannonAdd.OnAction -= CannonAdd;
        }
        if (BattleControl.Instance != null)
            BattleControl.Instance.OnEndConquestBattle.OnAction -= DisplayCannon;
        CannonFireStop();
    }

    void Update()
    {
        if (!isFireAvailable)
            return;

        if (Time.time > nextFireTime)
        {
            // The next time is set before the volley starts, so a volley that lasts longer than
            // cannonFireInterval overlaps the next one.
            nextFireTime = Time.time + cannonFireInterval;

            StartCoroutine(CannonFire());
        }
    }

    IEnumerator CannonFire()
    {
        int liveCannonNum = GetLiveCannonNum();
        
        // Number of rounds grows with the base-3 log of the live count and is at least 1. For
        // example, 10 live cannons give log3(10) ≈ 2.1, so 2 rounds. For 0 live cannons the log is
        // negative infinity and for 1 it is 0, so both clamp to 1.
        int fireTime = (int)Mathf.Max(1f, Mathf.Log(liveCannonNum, 3f));
        List<CannonInfo> randList = new List<CannonInfo>();
        if (DefenseBattleControl.Instance.IsBattle == true)
        {
            for (int i = 0; i < defenseCannonList.Count; i++)
            {
                if (defenseCannonList[i].GetHP() > 0)
                    randList.Add(defenseCannonList[i]);
            }
        }
        else
        {
            for (int i = 0; i < cannonList.Count; i++)
            {
                if (cannonList[i].GetHP() > 0)
                    randList.Add(cannonList[i]);
            }
        }
        // Shots per round, rounded up so every live cannon fits. With 10 live over 2 rounds this
        // is ceil(5.0) = 5. With 0 live it is 0 and no shot is fired.
        int fireNumPerShot = Mathf.CeilToInt(liveCannonNum / (float)fireTime);

        for (int i = 0; i < fireTime; i++)
        {
            for (int j = 0; j < fireNumPerShot; j++)
            {
                if (randList.Count == 0)
                    break;

                // Picks at random without replacement, because the chosen cannon is removed below;
                // each live cannon fires at most once per volley.
                CannonInfo cInfo = randList[UnityEngine.Random.Range(0, randList.Count)];

                cInfo.CannonFire();
                randList.Remove(cInfo);
                // Spreads one round's shots over about 0.15 s. With 5 shots per round they come
                // 0.03 s apart.
                yield return new WaitForSeconds(0.15f / fireNumPerShot);
            }
            yield return new WaitForSeconds(0.3f);
            if (randList.Count == 0)
                break;
        }

    }


    public void CannonFireStop()
    {
        StopAllCoroutines();
        isFireAvailable = false;
    }

    public void CannonFireStart()
    {
        isFireAvailable = true;
        // The first volley comes after half an interval instead of a full one.
        nextFireTime = Time.time + cannonFireInterval / 2;

    }

    private void CreateCannon(int grade, int lev, bool buildAnim = false)
    {
        // Spawns a pooled cannon at the crowd centre, registers it, summons 10 cats around it and
        // refreshes the counting force before Init runs.
        Vector3 cenPos = cManager.GetPosByDensity(0.0f, 0.0f);
        CannonInfo ci = PoolManagerUtility.Spawn(string.Empty, PrefabProvider.Instance.GetPrefabObject("cannon"), cenPos, Quaternion.identity, cannonAnchor).GetComponent<CannonInfo>();
        ci.transform.localScale = Vector3.one;
        cannonList.Add(ci);
        CatCrowdManager.Instance.SummonCat(10, cenPos, new Vector3(2, 1, 0), 2f, 5f);
        cManager.UpdateCountingForce();
        ci.Init(grade, lev, buildAnim);
    }

    public void DisplayCannon()
    {
        if (cannonList == null)
            cannonList = new List<CannonInfo>();
        
        UserData ud = DataClass.Instance.userData;

        //remove on Battle defense cannon list (it not used anymore)
        for (int i = 0; i < defenseCannonList.Count; i++)
        {
            PoolManagerUtility.Despawn(string.Empty, defenseCannonList[i].transform, false);
        }
        defenseCannonList.Clear();

        //remove
        int remainder = cannonList.Count - ud.cannonList.Count;
        if (remainder > 0)
        {
            for (int i = 0; i < remainder; i++)
            {
                PoolManagerUtility.Despawn(string.Empty, cannonList[0].transform, false);
                cannonList.RemoveAt(0);
            }
        }

        //add
        int tempNum = cannonList.Count;
        for (int i = 0; i < ud.cannonList.Count; i++)
        {
            if (i < tempNum)
                cannonList[i].Init(ud.cannonList[i] / 100, ud.cannonList[i] % 100);
            else
                CreateCannon(ud.cannonList[i] / 100, ud.cannonList[i] % 100);
        }
    }

    void CannonAdd(bool buildAnim)
    {
        UserData ud = DataClass.Instance.userData;
        // Only indices past the current list length get a new cannon. Existing cannons are not
        // re-initialised, so this relies on the saved list growing at its end.
        for (int i = 0; i < ud.cannonList.Count; i++)
        {
            if (cannonList.Count <= i)
                CreateCannon(ud.cannonList[i] / 100, ud.cannonList[i] % 100, buildAnim);

        }

    }



    void CannonLevelUP()
    {
        UserData ud = DataClass.Instance.userData;
        // Pairs each shown cannon with the saved entry at the same index, so the saved list must
        // be at least as long as cannonList.
        for (int i = 0; i < cannonList.Count; i++)
        {
            cannonList[i].LevelUP(ud.cannonList[i] / 100, ud.cannonList[i] % 100);
        }
    }

    public double GetAverageAttack()
    {
        double sum = 0;
        for (int i = 0; i < cannonList.Count; i++)
        {
            sum += cannonList[i].GetATK();
        }
        // The mean is rounded up: attacks of 10 and 11 give 10.5, which becomes 11. An empty list
        // gives 0 instead of dividing by zero.
        sum = cannonList.Count == 0 ? 0 : System.Math.Ceiling(sum / cannonList.Count);
        return sum;
    }

    public double GetTotalAttack(bool isEnemy = true)
    {
        double sum = 0;
        for (int i = 0; i < cannonList.Count; i++)
        {
            sum += cannonList[i].GetATK();
        }

		// Adds only enemy cannons whose State equals 2.
		if (isEnemy == true) {
			for (int i = 0; i < BattleControl.Instance.enemyCannonList.Count; i++) {
				if (BattleControl.Instance.enemyCannonList [i].State == 2)
					sum += BattleControl.Instance.enemyCannonList [i].GetATK ();
			}
		}

        return sum;
    }

    public int GetLiveCannonNum()
    {
        int live = 0;
        // Uses the same IsBattle choice and HP > 0 test as CannonFire, so this count matches the
        // size of that method's random pool.
        if (DefenseBattleControl.Instance.IsBattle == true)
        {
            for (int i = 0; i < defenseCannonList.Count; i++)
            {
                if (defenseCannonList[i].GetHP() > 0)
                    live++;
            }
        }
        else
        {
            for (int i = 0; i < cannonList.Count; i++)
            {
                if (cannonList[i].GetHP() > 0)
                    live++;
            } 
        }
        return live;
    }

    #region COMBINE_UNITY

    /// <summary>
    /// Spawned the same way as CreateCannon but goes into defenseCannonList, always at grade 0 and
    /// level 0.
    /// </summary>
    private void CreateDefenseCannon()
    {
        Vector3 cenPos = cManager.GetPosByDensity(0.0f, 0.0f);
        CannonInfo ci = PoolManagerUtility.Spawn(string.Empty, PrefabProvider.Instance.GetPrefabObject("cannon"), cenPos, Quaternion.identity, cannonAnchor).GetComponent<CannonInfo>();
        ci.transform.localScale = Vector3.one;
        defenseCannonList.Add(ci);
        CatCrowdManager.Instance.SummonCat(10, cenPos, new Vector3(2, 1, 0), 2f, 5f);
        cManager.UpdateCountingForce();
        ci.Init(0, 0);
    }

	// using in battle
    public void DisplayDefenseCannon()
    {
        if (defenseCannonList == null)
            defenseCannonList = new List<CannonInfo>();

		// Both sets are cleared before BoostState.GetMaxCannonNum() defense cannons are created.
		// The normal cannons are gone until DisplayCannon rebuilds them from the saved data.
		for (int i = 0; i < cannonList.Count; i++)
        {
            PoolManagerUtility.Despawn(string.Empty, cannonList[i].transform, false);
        }
		cannonList.Clear ();

        for (int i = 0; i < defenseCannonList.Count; i++)
        {
            PoolManagerUtility.Despawn(string.Empty, defenseCannonList[i].transform, false);
        }
        defenseCannonList.Clear();

        int num = BoostState.GetMaxCannonNum();
        for (int i = 0; i < num; i++)
        {
            CreateDefenseCannon();
        }
    }

    public void DestroyDefenseCannon()
    {
        for (int i = 0; i < defenseCannonList.Count; i++)
        {
            // Plays the break effect before the cannon goes back to the pool.
            defenseCannonList[i].BreakFx();
            PoolManagerUtility.Despawn(string.Empty, defenseCannonList[i].transform, false);
        }
        defenseCannonList.Clear();
    }

    #endregion
}
