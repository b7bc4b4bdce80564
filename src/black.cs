using UnityEngine;

public class black : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Widths 701 to 999 switch to 720x1280 and widths below 700 to 540x960; exactly 700, or
		// 1000 and up, stay unchanged.
		if (Screen.currentResolution.width > 700) {
			if (Screen.currentResolution.width < 1000){
				Screen.SetResolution (720, 1280, true);
			}
		}
			
		if (Screen.currentResolution.width < 700) {
				Screen.SetResolution (540, 960, true);
			}
		
		Application.LoadLevel ("start");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
