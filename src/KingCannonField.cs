/*
 * Shows, animates and fires the special cannons whose keys appear in the user's cannonKingList
 * with a positive value. Slot i of kingCannon belongs to the key "canonKing00" + (i + 1), so the
 * array order must match those keys. The static Instance is set in Awake so battle code can reach
 * this field. BattleFire and CannonTaming read each cannon's level to scale damage or pick a
 * taming index, then hand the shot to that slot's CannonInfo.
 */
using UnityEngine;

public class KingCannonField :MonoBehaviour
{
    public GameObject[] kingCannon;
    /// <summary>
    /// Set by every Awake, so if a second field exists it replaces the first.
    /// </summary>
    public static KingCannonField Instance;
    /// <summary>
    /// Pooled effect spawned by StartCannonKingFx and returned by EndCannonKingFx; it is set only
    /// when the third cannon is owned.
    /// </summary>
    private Transform cannonKing3Fx;
    
    
    void Awake()
    {
        KingCannonField.Instance = this;
    }
    
    void OnEnable()
    {
        // UpdateUI reads user data, so it is skipped until the game has started and DataClass
        // exists.
        if(StartFlag.isStart == false || DataClass.Instance == null)
            return;

        UpdateUI();
    }


    public void Refresh()
    {
        UpdateUI();
    }

    /// <summary>
    /// Unlike UpdateUI, this restarts every owned cannon on the idle animation, whether or not it
    /// was already active.
    /// </summary>
    public void CannonAnimReset()
    {
        UserData userData = DataClass.Instance.userData;
        if(userData.cannonKingList == null)
        {
            for(int i = 0; i < kingCannon.Length; i++)
            {
                kingCannon[i].SetActive(false);
            }
            return;
        }

        for(int i = 0; i < kingCannon.Length; i++)
        {
            // For i = 0 the key is "canonKing001"; the fixed "00" prefix means a tenth slot would
            // produce "canonKing0010".
            string cannonKingKey = "canonKing00" + (i + 1);
            if(this.IsActive(cannonKingKey))
            {
                kingCannon[i].SetActive(true);
                Animator anim = kingCannon[i].GetComponent<Animator>();
                anim.Play("cannon-idle");
            }
            else
            {
                kingCannon[i].SetActive(false);
            }
        }
    }

    void UpdateUI()
    {
        UserData userData = DataClass.Instance.userData;
        if(userData.cannonKingList == null)
        {
            for(int i = 0; i < kingCannon.Length; i++)
            {
                kingCannon[i].SetActive(false);
            }
            return;
        }

        for(int i = 0; i < kingCannon.Length; i++)
        {
            string cannonKingKey = "canonKing00" + (i + 1);
            // Only changes of state are applied. A newly owned cannon is activated and plays the
            // start animation, and a cannon no longer owned is hidden. Cannons already in the
            // right state are left alone, so their current animation is not restarted.
            if(kingCannon[i].activeSelf == false && this.IsActive(cannonKingKey))
            {
                kingCannon[i].SetActive(true);
                Animator anim = kingCannon[i].GetComponent<Animator>();
                anim.Play("cannon-start");
            }
            else if(kingCannon[i].activeSelf == true && this.IsActive(cannonKingKey) == false)
            {
                kingCannon[i].SetActive(false);
            }
        }
    }

    public void BattleFire(Vector3 target1, Vector3 target2)
    {
        if(this.IsActive("canonKing001"))
        {
            CannonInfo cannonInfo = kingCannon[0].GetComponent<CannonInfo>();
            CannonKingData cannonKingData = CannonKingData.dict["canonKing001"];
            double totalAttack = CannonManager.Instance.GetTotalAttack(true);
            UserData userData = DataClass.Instance.userData;
            int level = userData.GetCannonKingLev(cannonKingData.id);
            // Damage is the total cannon attack times the level amount read as a percentage,
            // rounded up: 1234 attack with an amount of 15 gives ceil(185.1) = 186.
            totalAttack = System.Math.Ceiling(totalAttack * cannonKingData.GetLevelToAmount(level) / 100);
            cannonInfo.CannonKingBattleFire(totalAttack, target1, cannonKingData.cannonBallPrefab, 0);
        }
        if(this.IsActive("canonKing002"))
        {
            CannonInfo cannonInfo = kingCannon[1].GetComponent<CannonInfo>();
            CannonKingData cannonKingData = CannonKingData.dict["canonKing002"];
            UserData userData = DataClass.Instance.userData;
            int level = userData.GetCannonKingLev(cannonKingData.id);
            // The second cannon deals no damage; its level amount is offset by 1000 to form the
            // taming index, so an amount of 3 yields 1003.
            int tamingIndex = 1000 + (int)cannonKingData.GetLevelToAmount(level);
            cannonInfo.CannonKingBattleFire(0, target2, cannonKingData.cannonBallPrefab, tamingIndex);
        }
    }

    public void CannonTaming(Vector3 target)
    {
        // No IsActive check is made here, so the fifth slot and the "canonKing005" entry must
        // exist when this is called.
        CannonInfo cannonInfo = kingCannon[4].GetComponent<CannonInfo>();
        CannonKingData cannonKingData = CannonKingData.dict["canonKing005"];
        UserData userData = DataClass.Instance.userData;
        int level = userData.GetCannonKingLev(cannonKingData.id);
        // The fifth cannon passes the fixed index 2000 and stores its level amount in the static
        // CannonInfo.tamingIndex instead.
        int tamingIndex = 2000;
        CannonInfo.tamingIndex = (int)cannonKingData.GetLevelToAmount(level);
        cannonInfo.CannonKingBattleFire(0, target, cannonKingData.cannonBallPrefab, tamingIndex);
    }

    public void HideAllCannonKing()
    {
        if(kingCannon == null)
            return;
        for(int i = 0; i < kingCannon.Length; i++)
        {
            // The third slot is never hidden by this method.
            if(i != 2)
                kingCannon[i].SetActive(false);
        }
    }

    public bool IsActive(string key)
    {
        UserData userData = DataClass.Instance.userData;
        if(userData.cannonKingList == null)
            return false;

        // A key that is present with a value of zero or less counts as not owned.
        if(userData.cannonKingList.ContainsKey(key) && (int)userData.cannonKingList[key] > 0)
        {
            return true;
        }
        return false;
    }

    public void StartCannonKingFx()
    {
        if(IsActive("canonKing003"))
        {    
            cannonKing3Fx = PoolManagerUtility.Spawn("fx", PrefabProvider.Instance.GetPrefabObject("ptc-atkBuff-big"), kingCannon[2].transform.position, Quaternion.identity, null);
        }
    }

    public void EndCannonKingFx()
    {
        PoolManagerUtility.Despawn("fx", cannonKing3Fx, false);
    }
}
