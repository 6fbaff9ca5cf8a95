using UnityEngine;

/// <summary>
/// The field camera: a drag slides it sideways within minX..maxX, and a shake jolts it up and down
/// for shakeTime seconds. It counts as on while its camera is enabled and active.
/// </summary>
public class MainCamControl : MonoBehaviour {
	public static MainCamControl Instance;

	public Camera cam;
	public float minX = -10f;
	public float maxX = 10f;
	public float shakeTime = 0.3f;
	public float shakePower = 0.2f;

	float baseY;
	float shakeEndTime;

	public bool CameraInOn {
		get { return cam != null && cam.enabled && cam.gameObject.activeInHierarchy; }
	}

	void Awake() {
		Instance = this;
		if(cam == null)
			cam = GetComponent<Camera>();
		if(cam == null)
			cam = Camera.main;
		if(cam != null)
			baseY = cam.transform.position.y;
	}

	/// <summary>
	/// Slides the camera by a world-space distance; 0 (the drag's release) leaves it where it is.
	/// </summary>
	public void MoveCam(float deltaX) {
		if(cam == null || deltaX == 0)
			return;
		Vector3 pos = cam.transform.position;
		cam.transform.position = new Vector3(Mathf.Clamp(pos.x + deltaX, minX, maxX), pos.y, pos.z);
	}

	public void ShakeCam() {
		shakeEndTime = Time.time + shakeTime;
	}

	void LateUpdate() {
		if(cam == null || shakeEndTime == 0)
			return;
		Vector3 pos = cam.transform.position;
		float offset = 0;
		if(Time.time < shakeEndTime)
			offset = UnityEngine.Random.Range(-shakePower, shakePower);
		else
			shakeEndTime = 0;
		cam.transform.position = new Vector3(pos.x, baseY + offset, pos.z);
	}
}
