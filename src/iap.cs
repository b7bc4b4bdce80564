using UnityEngine;
using UnityEngine.UI;

public class iap : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
		// Product "1", bought in buy, is among the ids registered by this Connect call.
		IAPC.Android.Core.IAPCross.Instance.Connect(new string[] { "purchase", "1", "2" }, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
	
	}
	


	
	public void buy () {
	IAPC.Android.Core.IAPCross.Instance.Purchase("1", "DEVELOPER_PAYLOAD");

	}
	// Update is called once per frame
	void Update () {
	
	}
}
