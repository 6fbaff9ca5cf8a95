/*
 * BackEvent sends eventName to the main state machine, then destroys or just deactivates this
 * object, per backToDestroy.
 */
using UnityEngine;

public class BackToMainEvent : MonoBehaviour {

	public string eventName;
	public bool backToDestroy;
	private void BackEvent(){
		GameControl.Instance.fsm.SendEvent (eventName);

		if (backToDestroy) {
			Destroy (gameObject);
		} else {
			gameObject.SetActive(false);
		}
	}
}
