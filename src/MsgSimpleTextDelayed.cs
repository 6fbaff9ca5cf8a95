/*
 * Waits destroyTime seconds, then passes msg and sound to ToasterMessage and kills its own object.
 * Init stores the values and starts the clock, and OnEnable restarts it, so re-enabling resets the
 * wait.
 */
using UnityEngine;

public class MsgSimpleTextDelayed : MonoBehaviour {

    public float destroyTime;
    public string msg;
    public string sound;

    private float startTime;
    private bool isCompleted;
    private bool isRealTime;

    public void Quit()
    {
        GameObjectProvider.Instance.KillObject(gameObject);
    }

    public void Init(float _destroyTime, string _msg, string _sound, bool _isRealTime = false)
    {
        destroyTime = _destroyTime;
        msg    = _msg;
        sound  = _sound;
        isRealTime = _isRealTime;
        isCompleted = false;

        // Real time keeps counting while Time.timeScale is zero; game time does not.
        if (isRealTime)
            startTime = Time.realtimeSinceStartup;
        else
            startTime = Time.time;
    }

    void OnEnable()
    {
        isCompleted = false;
        if (isRealTime)
            startTime = Time.realtimeSinceStartup;
        else
            startTime = Time.time;
    }

    void Update()
    {
        if (isCompleted)
            return;

        if ((isRealTime && Time.realtimeSinceStartup - startTime > destroyTime) ||
            (!isRealTime && Time.time - startTime > destroyTime))
        {
            // Stops a second send if Update runs again before the object is gone.
            isCompleted = true;
            ToasterMessage.Instance.SetSimpleMessage(msg, sound);
            Quit();
        }
    }
}
