using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Completes a pending renewal for the email stored under "re". Only the exact reply "t" promotes
/// re/rp to email/password, resets both to "0" and opens the daily scene.
/// </summary>
public class renewl : MonoBehaviour {
	string renewURL1 = "www.signals.example/login/renmobile.php"; //be sure to add a ? to your url
	// Use this for initialization
	void Start () {
		StartCoroutine(rnw(PlayerPrefs.GetString ("re","0"))); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator rnw(string email){

		string post_url = renewURL1 + "?&em=" + WWW.EscapeURL (email);

		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW("http://" + post_url);
		yield return hs_post; // Wait until the download is done

		if (hs_post.error != null) 
		{

		} else {
			if (hs_post.text == "t") {
				PlayerPrefs.SetString ("email",  PlayerPrefs.GetString ("re","0")); 
				PlayerPrefs.SetString ("password", PlayerPrefs.GetString ("rp","0"));
				PlayerPrefs.SetString ("re","0"); 
				PlayerPrefs.SetString ("rp","0");
				Application.LoadLevel ("daily");
			}
		}
	}
}
