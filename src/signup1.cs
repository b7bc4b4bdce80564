/*
 * Runs the same sign-up form as signup, without phone and code, but makes sending it wait on a
 * subscription. sup runs the same checks, then calls IAPCross Subscribe for product "103" instead
 * of sending the form. Update polls IsProductSubscribed every frame. The first time it reports
 * true, the s flag latches, the fields are saved to PlayerPrefs and rnw sends them, loading the
 * "daily" scene on any reply without an error.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LORMETRO.Widgets.Table;
using System.Collections.Generic;

public class signup1 : MonoBehaviour {
	string signURL = "www.signals.example/login/signupmobile.php"; //be sure to add a ? to your url
	string getURL = "www.signals.example/login/getem.php"; //be sure to add a ? to your url
	public InputField emailtxt;
	public InputField passwordtxt;
	public InputField fnametxt;
	public InputField lnametxt;
	public InputField confirmtxt;
	public InputField gendertxt;
	Button renew;
	public static string[] splitString;
	/// <summary>
	/// Latches after the first send so Update starts rnw only once per instance.
	/// </summary>
	bool s;
	bool d;
	void Start () {
		StartCoroutine (getemail ());
		emailtxt = GameObject.Find ("email").GetComponent<InputField> ();
		passwordtxt = GameObject.Find ("password").GetComponent<InputField> ();
		fnametxt = GameObject.Find ("fname").GetComponent<InputField> ();
		lnametxt = GameObject.Find ("lname").GetComponent<InputField> ();
		confirmtxt = GameObject.Find ("confirm").GetComponent<InputField> ();
		s = false;
		d = false;
		IAPC.Android.Core.IAPCross.Instance.Connect (new string[]{ "103" }, "YOUR_PLAY_LICENSE_KEY");
		// Inventory is loaded right after Connect, while IsProductSubscribed is read each frame in
		// Update.
		IAPC.Android.Core.IAPCross.Instance.LoadInventory ();;
	}
	void Awake()
	{
		IAPC.Android.Core.IAPCross.Instance.OnPurchaseCompleteEvent += OnPurchaseComplete;
		IAPC.Android.Core.IAPCross.Instance.OnConsumeCompleteEvent += OnConsumeComplete;
	}
	IEnumerator getemail(){

		string post_url = getURL;
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW("http://" + post_url);
		yield return hs_post; // Wait until the download is done

		Debug.Log (hs_post.text);
		if (hs_post.error != null) 
		{

		} else {
			string all = hs_post.text; //text of your website
			Debug.Log(all);
			// An unfinished or failed download leaves splitString null, and every email then
			// counts as new.
			splitString = all.Split ('|');
		}
	}

	IEnumerator rnw(string email,string password,string fname,string lname){

		string post_url = signURL + "?email=" + WWW.EscapeURL (email) + "&password="+WWW.EscapeURL (password) + "&fname="+ WWW.EscapeURL (fname) + "&lname="+WWW.EscapeURL (lname);


		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW("http://" + post_url);
		yield return hs_post; // Wait until the download is done

		Debug.Log (hs_post.text);
		// Any reply without an error moves on; the body is only logged.
		if (hs_post.error != null) 
		{

		} else {
			Application.LoadLevel ("daily");
		}
	}
	/// <summary>
	/// When validation passes, the message is cleared and only the Subscribe call is made; the form
	/// itself is sent later from Update.
	/// </summary>
	public void sup(){
		d = false;
		if (passwordtxt.text != confirmtxt.text) {
			GameObject.Find ("msg").GetComponent<Text> ().text = "Passwords don't match";
		} else {
			if (emailtxt.text != string.Empty & passwordtxt.text != string.Empty 
				& fnametxt.text != string.Empty & lnametxt.text != string.Empty & confirmtxt.text != string.Empty) {

				if (emailtxt.text.Contains ("@") && emailtxt.text.Contains (".")) {
					for (var i = 0; splitString != null && i < splitString.Length; i++) {
						if (emailtxt.text == splitString [i]) {
							d = true;
							break;
						}
					}
					if (!d) {
						GameObject.Find ("msg").GetComponent<Text> ().text = string.Empty;
						IAPC.Android.Core.IAPCross.Instance.Subscribe ("103", "DEVELOPER_PAYLOAD");
					} else {
						GameObject.Find ("msg").GetComponent<Text> ().text = "Email Already registered";
					}
				} else {
					GameObject.Find ("msg").GetComponent<Text> ().text = "Please Enter A Valid Email";
				}} else if (!emailtxt.text.Contains ("@") || !emailtxt.text.Contains (".")) {
				GameObject.Find ("msg").GetComponent<Text> ().text = "Please Enter A Valid Email";
			} else if(passwordtxt.text != confirmtxt.text) {
				GameObject.Find ("msg").GetComponent<Text> ().text = "Passwords dont match";
			} else {
				GameObject.Find ("msg").GetComponent<Text> ().text = "Please fill all fields";
			}

		}
	}
	/// <summary>
	/// Both handlers only test IsSuccess and take no action.
	/// </summary>
	void OnConsumeComplete(IAPC.Android.Util.IAPCrossResult result, IAPC.Android.Util.Purchase purchase)
	{
		if (result.IsSuccess) {

		}
	}

	void OnPurchaseComplete(IAPC.Android.Util.IAPCrossResult result, IAPC.Android.Util.Purchase purchase)
	{
		if (result.IsSuccess) {

		}
	}

	void Update(){
		// The fields are read when the subscription is first seen, so their contents at that frame
		// are what get sent. If the product already reports subscribed when the scene opens, this
		// runs on the first frame with whatever the fields hold.
		if (IAPC.Android.Core.IAPCross.Instance.IsProductSubscribed ("103")&&!s) {
			s = true;
			GameObject.Find ("msg").GetComponent<Text> ().text = "Please Wait";
			confirmtxt.text = string.Empty;
			PlayerPrefs.SetString ("e", emailtxt.text);
			PlayerPrefs.SetString ("p", passwordtxt.text);
			PlayerPrefs.SetString ("f", fnametxt.text);
			PlayerPrefs.SetString ("l", lnametxt.text);
			StartCoroutine (rnw (emailtxt.text, passwordtxt.text, fnametxt.text, lnametxt.text));
		}
		// Back Button
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel ("login");
		}
	}
}
