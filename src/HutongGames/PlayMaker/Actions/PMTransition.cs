/*
 * PlayMaker state action that quits and restarts a named transition object through
 * GameObjectProvider, then waits for transtionTime. When the wait ends it quits or disables every
 * active object except those in quitExceptObj, or, with dontClear, quits only the transition
 * object, and then finishes the state.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GameObject")]
    public class PMTransition : FsmStateAction
    {
        public string transitionObj;

        public float transtionTime;

        public string[] quitExceptObj;

        public bool dontClear;

        public bool forcedDisable;

        public bool realTime;

        private float startTime;

        private float timer;

        public override void Reset()
        {
            transitionObj = "transition";
            transtionTime = 0.15f;
            quitExceptObj = new string[] { };
        }

        public override void OnEnter()
        {
            GameObjectProvider.Instance.QuitObject(transitionObj);
            GameObjectProvider.Instance.StartupObject(transitionObj, null);
            // The real-time start lets the realTime branch measure elapsed time apart from the
            // time scale.
            startTime = FsmTime.RealtimeSinceStartup;
            timer = 0;
        }

        public override void OnUpdate()
        {
            if (realTime)
            {
                timer = FsmTime.RealtimeSinceStartup - startTime;
            }
            else
            {
                // Scaled time: with Time.timeScale at zero, timer never grows and the state never
                // finishes.
                timer += Time.deltaTime;
            }
            if (timer >= transtionTime)
            {
                // forcedDisable matters only when dontClear is false.
                if (!dontClear)
                {
                    if (!forcedDisable)
                    {
                        GameObjectProvider.Instance.QuitAllActivedObject(quitExceptObj);
                    }
                    else
                    {
                        GameObjectProvider.Instance.DisableAllActivedObject(quitExceptObj);
                    }
                }
                else
                {
                    GameObjectProvider.Instance.QuitObject(transitionObj);
                }
                Finish();
            }
        }
    }
}
