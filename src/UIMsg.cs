/*
 * Pops pooled OK or No message slots under the object tagged UIAnchor and keeps at most one of
 * them on screen. Each Pop call despawns the previous slot if it is still active. It then spawns
 * the new slot at the given position, or at a point taken from a RectTransform, resets its scale,
 * writes the text through UIMsgSlot and remembers it. The component disables its own GameObject as
 * soon as it is enabled; the Pop methods do not depend on that object being active.
 */
using UnityEngine;

public class UIMsg : MonoBehaviour
{
    public static UIMsg Instance;



    public GameObject okMsgPrefab;
    public GameObject noMsgPrefab;
    Transform lastInstance;
    Transform uiAnchor;

    void Awake()
    {
        // The first instance wins; later copies leave Instance untouched but still run OnEnable.
        if(UIMsg.Instance != null)
            return;

        this.lastInstance = null;
        UIMsg.Instance = this;
    }

    void OnEnable()
    {
        // An object tagged UIAnchor must exist when this runs, or the lookup fails.
        this.uiAnchor = GameObject.FindGameObjectWithTag("UIAnchor").transform;
        // Hides itself right after caching the anchor; each later enable repeats the lookup.
        this.gameObject.SetActive(false);
    }

    public void PopOkMsg(string msg, Vector3 pos)
    {
        // Only an active previous slot is despawned; a slot that is already inactive is skipped.
        if(this.lastInstance != null && this.lastInstance.gameObject.activeSelf)
        {
            PoolManagerUtility.Despawn("", this.lastInstance, false);
        }
        
        Transform newInstance = PoolManagerUtility.Spawn("", this.okMsgPrefab, pos, Quaternion.identity, this.uiAnchor);

        newInstance.localScale = Vector3.one;
        newInstance.GetComponent<UIMsgSlot>().Init(msg);
        this.lastInstance = newInstance;
    }

    public void PopNoMsg(string msg, Vector3 pos)
    {
        if(this.lastInstance != null && this.lastInstance.gameObject.activeSelf)
        {
            PoolManagerUtility.Despawn("", this.lastInstance, false);
        }
        
        Transform newInstance = PoolManagerUtility.Spawn("", this.noMsgPrefab, pos, Quaternion.identity, this.uiAnchor);
        
        newInstance.localScale = Vector3.one;
        newInstance.GetComponent<UIMsgSlot>().Init(msg);
        this.lastInstance = newInstance;
    }


    public void PopOkMsg(string msg, RectTransform rect)
    {
        if(this.lastInstance != null && this.lastInstance.gameObject.activeSelf)
        {
            PoolManagerUtility.Despawn("", this.lastInstance, false);
        }
        
        // x is the rect's left edge in world space: position 500, width 200, pivot 0.5 and scale 1
        // give 400. y and z keep the rect's own position.
        Vector3 pos = new Vector3(rect.position.x - rect.sizeDelta.x * rect.pivot.x * rect.lossyScale.x, rect.position.y, rect.position.z);
        Transform newInstance = PoolManagerUtility.Spawn("", this.okMsgPrefab, pos, Quaternion.identity, this.uiAnchor);

        newInstance.localScale = Vector3.one;
        newInstance.GetComponent<UIMsgSlot>().Init(msg);
        this.lastInstance = newInstance;
    }

    public void PopNoMsg(string msg, RectTransform rect)
    {
        if(this.lastInstance != null && this.lastInstance.gameObject.activeSelf)
        {
            PoolManagerUtility.Despawn("", this.lastInstance, false);
        }

        Vector3 pos = new Vector3(rect.position.x - rect.sizeDelta.x * rect.pivot.x * rect.lossyScale.x, rect.position.y, rect.position.z);
        Transform newInstance = PoolManagerUtility.Spawn("", this.noMsgPrefab, pos, Quaternion.identity, this.uiAnchor);
        
        newInstance.localScale = Vector3.one;
        newInstance.GetComponent<UIMsgSlot>().Init(msg);
        this.lastInstance = newInstance;
    }
}
