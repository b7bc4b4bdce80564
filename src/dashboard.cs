/*
 * Shows exchange data for a currency pair on the selected date: one request fills a text field
 * with the daily result, and another sets an arrow sprite from the weekly result. Start loads
 * "usd/eur", getdata reloads for the dropdown's current option, and Update does the same once each
 * time the static chdate flag is raised.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class dashboard : MonoBehaviour {
	public Text data, dataw;
	public Dropdown d;
    public Sprite arrowup, arrowdown;
    private Button datebtn;
    private Text datetxt;
	private string dailyURL = "192.168.43.154/renrelin/login/currency.php"; 
	private string weeklyURL = "192.168.43.154/renrelin/login/currencyweekly.php"; 
	
	
	/// <summary>
	/// Raised from outside this class; Update consumes it on the next frame and lowers it again.
	/// </summary>
	public static bool chdate = false;
    public static System.DateTime selectedDate = System.DateTime.Now;
    void Start () {
		data = GameObject.Find ("data").GetComponent<Text> ();
		dataw = GameObject.Find ("dataw").GetComponent<Text> ();
		d = GameObject.Find ("Dropdown").GetComponent<Dropdown> ();
        datebtn = GameObject.Find("datebtn").GetComponent<Button>();
        datetxt = GameObject.Find("datetxt").GetComponent<Text>();
        datetxt.text = date.selectedDate.ToString("dd/M/yyyy");
        StartCoroutine(getdaily("usd/eur"));
		StartCoroutine(getweekly("usd/eur"));
		
		
		
	}
	
	IEnumerator getdaily(string currency){
		// The date is taken from date.selectedDate with unpadded month and day, and the currency
		// text is appended without escaping, so "usd/eur" is sent as is.
		string post_url = dailyURL + "?curr="+currency+"&date=" + date.selectedDate.ToString("yyyy-M-d");

		WWW hs_post = new WWW ("http://" + post_url);
		yield return hs_post;
		if (hs_post.error != null) {
			print ("There was an error "+hs_post.error);
		} else {
			data.text = hs_post.text;
			Debug.Log(post_url);
		}
	}
	
	IEnumerator getweekly(string currency){
		string post_url = weeklyURL + "?curr="+currency+"&date=" + date.selectedDate.ToString("yyyy-M-d");
		
		WWW hs_post = new WWW ("http://" + post_url);
		yield return hs_post;
		if (hs_post.error != null) {
			print ("There was an error "+hs_post.error);
		} else {
			
			Debug.Log(post_url);
			// Only the exact text "up arrow" shows arrowup; any other successful reply, including
			// an empty one, shows arrowdown.
			if (hs_post.text=="up arrow" )
			{
				
                    GameObject.Find("arrow").GetComponent<SpriteRenderer>().sprite = arrowup;
				
				
			}else{
				
				GameObject.Find("arrow").GetComponent<SpriteRenderer>().sprite = arrowdown;
				
			}
		}
	}
	
	public void getdata(){
	  int val;
	  val = d.value;

      StartCoroutine(getdaily(d.options[val].text));
      StartCoroutine(getweekly(d.options[val].text));
    
  }
	
	// Update is called once per frame
	void Update () {
        if (chdate)
        {
            int val;
            val = d.value;

            StartCoroutine(getdaily(d.options[val].text));
            StartCoroutine(getweekly(d.options[val].text));

            chdate = false;
          }
	}
}
