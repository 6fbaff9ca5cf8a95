using UnityEngine;

/// <summary>
/// The ad box on the field. It has no behaviour of its own: DefenseBattleControl finds it and puts it
/// back in the pool when a defense battle starts.
/// </summary>
public class AdBoxControl : MonoBehaviour {
}
