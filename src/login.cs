/*
 * Runs the login screen: it posts the typed email and password, acts on the server's reply code,
 * and checks the store subscription for product "103" before letting some accounts in. When a
 * reply asks for renewal, re switches logclick from logging in to buying the subscription, and
 * Update opens the "renewl" scene once the store reports that subscription. getall and
 * RealLoadImage fill the banner image, whose name becomes the link that clc opens.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LORMETRO.Widgets.Table;
using IAPC.Android.Core;
using IAPC.Android.Util;

public class login : MonoBehaviour {
	bool issub;
	public InputField emailtxt;
	public InputField passwordtxt;
	public Text incorrect;
	private string loginURL = "www.renrelin.example/login/loginmobile.php";
	private string renewURL = "www.renrelin.example/login/unsubmobile.php";
	private string renewURL1 = "www.renrelin.example/login/renmobile.php";
	Button renew;
	Button sup;
	Image img;
	Button disc;
	/// <summary>
	/// re marks that the server asked for renewal; s ensures the move to "renewl" happens only
	/// once.
	/// </summary>
	bool re,s;
	bool clc_sub;
	
	void Start () {
		img = GameObject.Find ("Image").GetComponent<Image> ();
		clc_sub=false;
		s = false;
		re = false;
		issub = false;
		Application.runInBackground = true;
		StartCoroutine (getall ());
		PlayerPrefs.GetString ("email","0");
		emailtxt = GameObject.Find("email").GetComponent<InputField>();
		incorrect = GameObject.Find("incorrect").GetComponent<Text>();
		incorrect.gameObject.SetActive(false);
		passwordtxt = GameObject.Find("password").GetComponent<InputField>();
		sup = GameObject.Find ("signup").GetComponent<Button> ();
		disc = GameObject.Find ("disc").GetComponent<Button>();
		// strat.issubs is read from another class; issub is still false at this point and is set
		// later by Update.
		if (strat.issubs || issub) {
			sup.gameObject.SetActive (false);
			disc.gameObject.SetActive (false);
		} else {
			Pushwoosh.Instance.SetStringTag("t","0");
			GameObject.Find("tx").GetComponent<Text>().text = "Signup to your 7 days trial account";
		}
	
		

	
	}

    /// <summary>
    /// Unity calls OnGUI for each GUI event, so the store connection and the inventory load are
    /// requested repeatedly while this scene is open.
    /// </summary>
    void OnGUI()
    {
        IAPC.Android.Core.IAPCross.Instance.Connect(new string[] { "103" }, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        IAPC.Android.Core.IAPCross.Instance.LoadInventory();
    }

        void Awake()
    {
            // Registered in Awake so the handler is already in place before logclick can start any
            // purchase.
            IAPC.Android.Core.IAPCross.Instance.OnPurchaseCompleteEvent += OnPurchaseComplete;

    }
	
	IEnumerator rnw(string email){
		
		string post_url = renewURL1 + "?&em="+ email;
		
		WWW hs_post = new WWW ("http://" + post_url);
		yield return hs_post;
		if (hs_post.error != null) {
			incorrect.gameObject.SetActive(true);
		}else
		if (hs_post.text=="t")
		{
			// Reached only on the exact reply "t"; any other reply leaves the screen unchanged.
			PlayerPrefs.SetString("email",emailtxt.text.ToString());
			PlayerPrefs.SetString("password",passwordtxt.text.ToString());
			Application.LoadLevel("daily");
		}
	}
	
	IEnumerator unsub(string email, string password){
		
		string post_url = renewURL + "?em="+ WWW.EscapeURL(email)+ "&ps="+WWW.EscapeURL(password);
		
		WWW hs_post = new WWW ("http://" + post_url);
		yield return hs_post;
		
		// Any reply without a transport error switches the screen to the resubscribe prompt,
		// whatever its text.
		if (hs_post.error != null) {
		} else {
			
			incorrect.gameObject.SetActive(true);
			incorrect.text = "Resubscribe to RenreLin";
			GameObject.Find("lgtxt").GetComponent<Text>().text = "Subscribe";
		}
		
		
		
		
	}
	
	IEnumerator Postlogin(string email, string password){
		
		
		string post_url = loginURL + "?email="+ WWW.EscapeURL(email)+ "&password=" + WWW.EscapeURL(password);
		
		WWW hs_post = new WWW ("http://" + post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			incorrect.gameObject.SetActive(true);
		} else {
			Debug.Log(hs_post.text);
			// Reply codes: "0" rejects the credentials; "3" needs a store connection and sets re
			// for renewal; "2" logs in only when a subscription is known and otherwise calls
			// unsub; any other text logs in at once.
			if (hs_post.text=="0"){
				incorrect.gameObject.SetActive(true);
			}else
				if(hs_post.text=="3")
			{
				if (!IAPC.Android.Core.IAPCross.Instance.IsConnected)
				{
					incorrect.gameObject.SetActive(true);
					incorrect.text = "Not Connected";
				}else{
				// With re set, the next logclick calls Subscribe instead of posting the login
				// again.
				re=true;
				
				if (!strat.issubs){
				incorrect.gameObject.SetActive(true);
				incorrect.text = "Resubscribe to RenreLin";
				GameObject.Find("lgtxt").GetComponent<Text>().text = "Subscribe";
				}
				}
			
			}else
				if(hs_post.text=="2")
			{
				if (!IAPC.Android.Core.IAPCross.Instance.IsConnected)
				{
					incorrect.gameObject.SetActive(true);
					incorrect.text = "Not Connected";
				}else 
				if(issub || strat.issubs)
				{
				PlayerPrefs.SetString("email",emailtxt.text.ToString());
				PlayerPrefs.SetString("password",passwordtxt.text.ToString());
				incorrect.gameObject.SetActive(false);
				// This is the only path that calls PlayerPrefs.Save; the other logins store the
				// values without it.
				PlayerPrefs.Save ();
				Application.LoadLevel("daily");
				}
				else{
				Debug.Log ("s");
					if (IAPC.Android.Core.IAPCross.Instance.IsConnected)
					{
					StartCoroutine(unsub (emailtxt.text.ToString (), passwordtxt.text.ToString ()));
					}else
					{
					incorrect.text = "Unable to verify";
					}
				
				
				}
			}else{
				
				PlayerPrefs.SetString("email",emailtxt.text.ToString());
				PlayerPrefs.SetString("password",passwordtxt.text.ToString());
				incorrect.gameObject.SetActive(false);
				Application.LoadLevel("daily");
				
			}
		}
	}
	
	
	public void logclick(){
		if (!re) {
			StartCoroutine (Postlogin (emailtxt.text.ToString (), passwordtxt.text.ToString ()));
		} else {
			clc_sub=true;

            IAPC.Android.Core.IAPCross.Instance.Subscribe("103", "DEVELOPER_PAYLOAD");
		}
	}
	public void loadbrok(){
		Application.LoadLevel ("brok");
	}
	
	public void signup(){

        Application.LoadLevel("signup");
	}

    void OnPurchaseComplete(IAPCrossResult result, Purchase purchase)
    {
            if (result.IsSuccess)
            {
                // On success only product "1" is consumed; on failure the incorrect text is shown
                // with whatever message it currently holds.
                IAPCross.Instance.Consume("1");
            }
            else{
			
            incorrect.gameObject.SetActive(true);
		}

    }

    
	public void playvid(){
		Application.LoadLevel ("per");
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit ();
		}


// Before renewal, a store subscription for "103" sets issub and hides signup. After renewal has
// been requested, the subscription's appearance saves the typed credentials under "re" and "rp"
// and opens "renewl", with s ensuring the scene loads only once.
if (!re) {
			if (IAPC.Android.Core.IAPCross.Instance.IsProductSubscribed ("103")) {
				issub = true;
			}
			
			if (strat.issubs || issub) {
				sup.gameObject.SetActive (false);
			}
		} else if (IAPC.Android.Core.IAPCross.Instance.IsProductSubscribed ("103")  && !s) {
			s = true;
			PlayerPrefs.SetString ("re", emailtxt.text);
			PlayerPrefs.SetString ("rp", passwordtxt.text);
			Application.LoadLevel ("renewl");
		}
	}
	
	IEnumerator getall(){
		string post_url = "http://www.renrelin.example/dashboard/theme/uploadphp/getlogin.php";
		
		WWW hs_post = new WWW (post_url);
		yield return hs_post;
		Debug.Log (hs_post.text);
		if (hs_post.error != null) {
			
		} else {
			
			
			string all = hs_post.text;
			
			Debug.Log (all);
			// Element 0 is the banner's file name, and element 1 becomes the image's name, which
			// clc uses as a link.
			splitString1 = all.Split ("^" [0]);
			Debug.Log (splitString1.Length.ToString ());
			
			Vector3 pos = new Vector3(img.transform.position.x,-4.75f,img.transform.position.z);
			StartCoroutine(RealLoadImage(img,"http://www.renrelin.example/dashboard/theme/uploads/"+splitString1[0]));
			
                img.name = splitString1[1];
Debug.Log(img.transform.position.y);
// Unless element 1 starts with "na", the image moves to y -4.75 and keeps its x and z.
if (splitString1[1].Substring(0,2) != "na"){
img.transform.position = pos;
}
		}
		
	}
	public static string[] splitString1;
	IEnumerator RealLoadImage(Image i,string url) {
		    WWW imageURLWWW = new WWW(url); 
			      
		    yield return imageURLWWW;
			Debug.Log (imageURLWWW.text);
		    if (imageURLWWW.texture != null) { 
		    // Takes a 320 by 50 region from the bottom-left corner of the downloaded texture.
		    i.sprite = Sprite.Create(imageURLWWW.texture,new Rect(0,0,320,50), Vector2.zero);       
		    } 
		    
		    yield return null; 
		   
		} 
	
	public void clc(){
		Application.OpenURL (EventSystem.current.currentSelectedGameObject.name);
		Debug.Log (EventSystem.current.currentSelectedGameObject.name);
	}
}
