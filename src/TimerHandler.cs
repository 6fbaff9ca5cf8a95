/*
 * Counts down a repeating cycle on its own GameObject. Each frame adds deltaTime; when currentTime
 * reaches completeTime, the cycle restarts and completeRecieve gets the count before any
 * decrement. A timer that is not infinite loses one repeat per cycle and kills itself at zero,
 * which calls killRecieve and destroys the object. After each step, the remaining fraction of the
 * cycle goes to progressRecieve. Create builds the object with one repeat.
 */
using UnityEngine;

public class TimerHandler : MonoBehaviour {
	public string code;
	public System.Action<string, int, float> progressRecieve;
	public System.Action<string, int> completeRecieve;
	public System.Action<string> killRecieve;
	public int remainRepeatTime;

	[HideInNormalInspector]
	public float completeTime;
	[HideInNormalInspector]
	public float currentTime;

	private bool infinite;
	
	void Awake() {
	}

	void Update() {
		if (remainRepeatTime > 0 ) {
			currentTime += Time.deltaTime;
			if (completeTime <= currentTime) {
				currentTime = 0f;
				if (completeRecieve != null) {
					completeRecieve( code, remainRepeatTime );
				}
				// An infinite timer never decrements here, so only SubCount or KillThis ends it.
				if (infinite == false) {
					remainRepeatTime--;
					if (remainRepeatTime <= 0) {
						KillThis();
						return;
					}
				}
			}
			if (progressRecieve != null) {
				progressRecieve( code, remainRepeatTime, (completeTime - currentTime) / completeTime);
			}
		}
	}
	
	public float GetLeftTime() {
		return Mathf.Max(0f, (completeTime - currentTime));
	}
	
	public void SetLeftTime( float completeTime, float leftTime ) {
		this.completeTime = completeTime;
		// With completeTime 60 and leftTime 20, currentTime becomes 40; a leftTime above 60 clamps
		// it to 0.
		currentTime = Mathf.Clamp(completeTime - leftTime, 0f, completeTime);
	}
	
	public void AddLeftTime( float time ) {
		// At or above 43200, the cycle length stays fixed and the elapsed time is pushed back
		// instead.
		if (completeTime >= 43200f) {
			currentTime -= time;
		}
		else {
			completeTime += time;
		}
	}

	public void KillThis() {
		if (killRecieve != null) {
			killRecieve( code );
		}
		Destroy(gameObject);
	}

	public void AddCount() {
		remainRepeatTime++;
	}
	
	public void SubCount() {
		remainRepeatTime--;
		if (remainRepeatTime <= 0) {
			// A final progress value of 1 is sent before removal.
			if (progressRecieve != null) {
				progressRecieve(code, 0, 1f);
			}
			KillThis();
		}
	}

	public static TimerHandler Create(string _code, float _completeTime, System.Action<string, int, float> _progressRecieve, System.Action<string, int> _completeRecieve, System.Action<string> _killRecieve, bool _infinite = false ) {
		GameObject obj = new GameObject("ProductHandler_" + _code);
		TimerHandler handler = obj.AddComponent<TimerHandler>();
		handler.code = _code;
		if (_progressRecieve != null) {
			handler.progressRecieve = _progressRecieve;
		}
		if (_completeRecieve != null) {
			handler.completeRecieve = _completeRecieve;
		}
		if (_killRecieve != null) {
			handler.killRecieve = _killRecieve;
		}
		
		// A new component starts at 0 repeats, so this sets exactly one.
		handler.remainRepeatTime = handler.remainRepeatTime + 1;
		handler.currentTime = 0f;
		handler.completeTime = _completeTime;
		handler.infinite = _infinite;
		
		return handler;
	}
}
