/*
 * Button action that forwards the configured eventName to the main state machine.
 */
using UnityEngine;

public class ButtonToMainEvent : DCButtonToAction {

	public string eventName;

	public override void ButtonAct(){
		GameControl.Instance.fsm.SendEvent (eventName);
	}
}
