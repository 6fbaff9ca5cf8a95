/*
 * Turns a single pointer into either a click on a 2D collider or a horizontal camera drag; the
 * pointer is the mouse in the editor and the first touch elsewhere. A press on a collider
 * remembers it, and the release counts as a click only if the same collider is still under the
 * pointer, which sends it a "Clicked" message. A press on empty space starts a drag that sends
 * each world-space x change to MainCamControl.MoveCam, then 0 on release. Presses over UI are
 * ignored, and nothing runs while the camera is not on.
 */
using UnityEngine;

public class FieldClickHandler : MonoBehaviour {
	bool touchStartFlag = false;
	/// <summary>
	/// True while a drag that began on empty space is in progress.
	/// </summary>
	bool tourchEmptyAreaFlag = false;
	GameObject clickObj;
	Vector2 oldDragPos = Vector2.zero;
	void Selected() {
		if(clickObj != null)
			clickObj.SendMessage("Clicked", SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable() {
		// Drops any pending click begun before the object was disabled.
		touchStartFlag = false;
	}

	void Update() {
		// Returns only when a camera controller exists and reports it is off; without a
		// controller, input is still handled.
		if(MainCamControl.Instance != null && !MainCamControl.Instance.CameraInOn) return;

		if(Application.isEditor) {
			if(Input.GetMouseButtonDown(0)) {
				if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
					return;
				
				Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Collider2D thisCollider = Physics2D.OverlapPoint(mousePos);
				if(thisCollider) {
					clickObj = thisCollider.gameObject;
					touchStartFlag = true;
				} else {
					oldDragPos = mousePos;
					tourchEmptyAreaFlag = true;
				}
			} else if(Input.GetMouseButton(0) && tourchEmptyAreaFlag) {
				Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				if(MainCamControl.Instance != null)
					MainCamControl.Instance.MoveCam(oldDragPos.x-mousePos.x);
				oldDragPos = mousePos;
			} else if(Input.GetMouseButtonUp(0)) {
				if(MainCamControl.Instance != null && tourchEmptyAreaFlag)
					MainCamControl.Instance.MoveCam(0);
				tourchEmptyAreaFlag = false;

				if(touchStartFlag) {
					touchStartFlag = false;
					// A release over UI produces no click.
					if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
						return;
					
					Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					Collider2D thisCollider = Physics2D.OverlapPoint(mousePos);
					if(thisCollider && thisCollider.gameObject == clickObj) {
						Selected();
					}
					clickObj = null;
				}
			}
		} else {
			if(Input.touchCount > 0) {
				UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;
				if(Input.touches[0].phase == TouchPhase.Began) {
					if(eventSystem.IsPointerOverGameObject(0))
						return;
					
					Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
					Collider2D thisCollider = Physics2D.OverlapPoint(mousePos);
					if(thisCollider) {
						clickObj = thisCollider.gameObject;
						touchStartFlag = true;
					} else {
						oldDragPos = mousePos;
						tourchEmptyAreaFlag = true;
					}
				} else if(Input.touches[0].phase == TouchPhase.Moved && tourchEmptyAreaFlag) {
					Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
					if(MainCamControl.Instance != null)
						MainCamControl.Instance.MoveCam(oldDragPos.x-mousePos.x);
					oldDragPos = mousePos;
				} else if(Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) {
					if(MainCamControl.Instance != null && tourchEmptyAreaFlag)
						MainCamControl.Instance.MoveCam(0);
					tourchEmptyAreaFlag = false;

					if(touchStartFlag) {
						touchStartFlag = false;
						if(eventSystem.IsPointerOverGameObject(0))
							return;
						
						Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
						Collider2D thisCollider = Physics2D.OverlapPoint(mousePos);
						// The phase is checked again so that a cancelled touch never counts as a
						// click.
						if(thisCollider && thisCollider.gameObject == clickObj && Input.touches[0].phase == TouchPhase.Ended) {
							Selected();
						}
						clickObj = null;
					}
				}
			}
		}
	}
}
