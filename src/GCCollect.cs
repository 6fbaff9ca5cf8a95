/*
 * Forces a garbage collection and unloads unused assets on a fixed period, choosing the period by
 * whether MainCamControl reports its camera on. Timing uses realtimeSinceStartup, so timeScale
 * changes do not affect it.
 */
using UnityEngine;
using System;

public class GCCollect : MonoBehaviour
{
    public float intervalCamOnMode;
    public float intervalCamOffMode;
    private float lastGCTime;

	// Use this for initialization
	void OnEnable()
    {
        // Each enable restarts the timer, so the first collection waits a full interval.
        lastGCTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Nothing happens until a MainCamControl instance exists.
        if (MainCamControl.Instance == null)
            return;

        // The interval is chosen each frame from the current camera state, e.g. last collection at
        // 10 s and intervalCamOnMode 5 collects after 15 s.
        if (MainCamControl.Instance.CameraInOn && Time.realtimeSinceStartup > lastGCTime + intervalCamOnMode
        ||  !MainCamControl.Instance.CameraInOn && Time.realtimeSinceStartup > lastGCTime + intervalCamOffMode)
        {
            lastGCTime = Time.realtimeSinceStartup;
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }
	}
}
