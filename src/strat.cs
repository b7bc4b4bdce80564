/*
 * Goes straight on to the login scene once this script starts.
 */
using UnityEngine;

public class strat : MonoBehaviour {
	public static bool issubs;

	void Start () {
		Application.LoadLevel ("login");
	}
}
