/*
 * Shows a dated list of past results in a table, with a banner image above it. Start picks the
 * date: unless trav is set, it uses the last weekday before today. It then fetches that date's
 * results, where each six "&"-separated fields form one row, followed by a closing row that sums
 * the Result column. yest and tomm step the date over weekends and set reload, and Update then
 * reloads this scene. Because trav and the date live in static fields, the reloaded Start keeps
 * the chosen day. getall fetches the banner image, and clc opens the banner's link.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using LORMETRO.Widgets.Table;

namespace LORMETRO.Widgets.Table{
public class history : MonoBehaviour {

	private Table table;
	public Sprite arrowup;
	public Sprite arrowdown;
	public Sprite arrowdown2;
	private Button datebtn;
	private Text datetxt;
	private Text nodat;
	/// <summary>
	/// Static, so it survives the scene reload: true makes Start keep date.selectedDate as it is
	/// instead of recomputing it from today.
	/// </summary>
	public static bool trav;
	private GameObject target;
	private Image img;
	private Dictionary<string,Sprite> spriteDict;
	public static string[] splitString;
	public static bool reload;
	/// <summary>
	/// After getall, piece 0 is the banner image file name and piece 1 is the link, which is stored
	/// as the Image object's name.
	/// </summary>
	public static string[] splitString1;
	public static string all = string.Empty;

	// Use this for initialization
	void Start () {
		img = GameObject.Find("Image").GetComponent<Image>();
		nodat= GameObject.Find("nodat").GetComponent<Text>();
		nodat.gameObject.SetActive(false);
		spriteDict=new Dictionary<string,Sprite>{
			{"1",arrowup},{"2",arrowdown},{"3",arrowdown2}
		};
		reload=false;
		datebtn=GameObject.Find("datebtn").GetComponent<Button> ();
		datetxt = GameObject.Find ("datetxt").GetComponent<Text> ();
		StartCoroutine (getall ());
		// Monday gives the previous Friday (-3, since yesterday is Sunday), Sunday gives Friday
		// (-2) and any other day gives yesterday.
		if (!trav) {
			date.selectedDate = DateTime.Now;
			if(date.selectedDate.AddDays(-1).DayOfWeek == DayOfWeek.Sunday){
				datetxt.text = date.selectedDate.AddDays(-3).ToString("dd-M-yyyy");
				date.selectedDate=date.selectedDate.AddDays(-3);		
			}else if(date.selectedDate.AddDays(-1).DayOfWeek == DayOfWeek.Saturday){
				datetxt.text = date.selectedDate.AddDays(-2).ToString("dd-M-yyyy");
				date.selectedDate=date.selectedDate.AddDays(-2);
				Debug.Log(date.selectedDate.AddDays(-1).DayOfWeek.ToString().ToLower());
			}
			else{				
				datetxt.text = date.selectedDate.AddDays(-1).ToString("dd-M-yyyy");
				date.selectedDate=date.selectedDate.AddDays(-1);
			}
		} else {
			datetxt.text = date.selectedDate.ToString ("dd-M-yyyy");
		}
		// A coroutine runs synchronously up to its first yield, which is the web request, so table
		// is assigned below before this response is handled.
		StartCoroutine (getdailyall ());		
		table = GetComponent<Table> ();
		table.reset ();     // Optional but you should always do this
		table.addTextColumn ("Currency");
		table.addTextColumn ("Side");
		table.addTextColumn ("Entry");
		table.addTextColumn ("TP  ");
		table.addTextColumn ("SL  ");
		table.addTextColumn ("Result");
		// Cells whose value is one of the keys "1" to "3" can be matched to the arrow sprites;
		// onTableSelectedWithCol receives the clicks.
		table.initialize (onTableSelectedWithCol,spriteDict);
		table.startRenderEngine ();
	}
		private IEnumerator getdailyall(){
			string post_url = "www.signalsdesk.example/login/currencyhistory.php?date="+date.selectedDate.ToString ("yyyy-M-d");
			WWW hs_post = new WWW ("http://"+post_url);
			yield return hs_post;
			if (hs_post.error != null) {
				print ("There was an error " + hs_post.error);
				GameObject.Find("loading").SetActive(false);
				nodat.gameObject.SetActive(true);
			} else {
				all=hs_post.text;
				splitString=all.Split(new string[] { "&" }, StringSplitOptions.None);
				Debug.Log(all);
				double sum=0;
				int fieldcount=0;
				// A response with no "&" splits into a single piece and is treated as no data: the
				// spinner is hidden, the table is reset and the no-data label is shown.
				if (splitString.Length > 1) {
					int rc = 0;
					var d = Datum.Body (rc.ToString ());
					for (int i=0; i<splitString.Length; i++) {
						fieldcount++;
						// Indices 0, 6, 12 and so on start rows, so fields 0 to 5 form row 0 and 6
						// to 11 form row 1; each row is labelled with the running count rc.
						if (i % 6 == 0 && i > 0) {
							table.data.Add (d);
							rc++;
							d = Datum.Body (rc.ToString ());
							d.elements.Add (splitString [i]);
						} else {
							d.elements.Add (splitString [i]);
						}
						double result=0;
						// fieldcount reaches 6 on the last field of each group (index 5, 11 and so
						// on), the Result column. Numbers are added and other text is skipped by
						// TryParse, so results "12.5" and "-3" give a sum of 9.5.
						if(fieldcount==6 ){
							fieldcount=0;
							if(double.TryParse(splitString[i],out result)){
								sum+= result;
							}
						}
					}
					Debug.Log(table.gameObject.transform.position);
					Debug.Log(rc);
					// The closing row has five blank cells and the accumulated sum under Result.
					var d1 = Datum.Body (rc.ToString ());
					d1.elements.Add (" ");
					d1.elements.Add (" ");
					d1.elements.Add (" ");
					d1.elements.Add (" ");
					d1.elements.Add (" ");
					d1.elements.Add (sum.ToString());
					table.data.Add (d1);
					GameObject.Find("loading").SetActive(false);
					table.gameObject.transform.position = new Vector2 (0, -1.2f);
				} else {
					GameObject.Find("loading").SetActive(false);
					table.reset();
					nodat.gameObject.SetActive(true);
				}
			}
		}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			PlayerPrefs.Save();
			Application.Quit();
		}
		// reload is static and survives the scene load, so it must be cleared here or the scene would
		// reload every frame.
		if (reload) {
			Application.LoadLevel("history");
			reload=false;
		
		}
		}	
	public void yest(){
		trav = true;
		// Stepping back from Monday lands on Friday. Setting trav and reload makes Update reload
		// the scene, and Start then keeps this date.
		if (date.selectedDate.AddDays (-1).DayOfWeek == DayOfWeek.Sunday) {
			date.selectedDate = date.selectedDate.AddDays (-3);
			GameObject.Find ("datetxt").GetComponent<Text> ().text = date.selectedDate.ToString ("dd-M-yyyy");
			reload = true;
		} else {
			date.selectedDate = date.selectedDate.AddDays (-1);
			GameObject.Find ("datetxt").GetComponent<Text> ().text = date.selectedDate.ToString ("dd-M-yyyy");
			reload = true;
		}
	}
	public void tomm(){
		trav = true;
		DateTime checkd;
		// checkd is the day the step would reach: Friday plus 3 gives Monday. The date only moves
		// when that day is not after today, so it can never pass today.
		if (date.selectedDate.AddDays (1).DayOfWeek == DayOfWeek.Saturday || date.selectedDate.AddDays (1).DayOfWeek == DayOfWeek.Sunday) {
			checkd=date.selectedDate.AddDays (3);	
		}else {
			checkd=date.selectedDate.AddDays (1);
		}
		Debug.Log (checkd);
		Debug.Log (DateTime.Today);

		if (checkd <= DateTime.Today) {
			if (date.selectedDate.AddDays (1).DayOfWeek == DayOfWeek.Saturday) {
				date.selectedDate = date.selectedDate.AddDays (3);
				GameObject.Find ("datetxt").GetComponent<Text> ().text = date.selectedDate.ToString ("dd-M-yyyy");
				reload = true;
			} else {
				date.selectedDate = date.selectedDate.AddDays (1);
				GameObject.Find ("datetxt").GetComponent<Text> ().text = date.selectedDate.ToString ("dd-M-yyyy");
				reload = true;
			}
		} 
	}
	public void loada(){
		
		
		Application.LoadLevel("brokers");
	}
	public void loadd(){
		
		
		Application.LoadLevel("daily");
	}
	public void loadu(){
		Application.LoadLevel("updates");
	}
	public void loadh(){

	
		    
	}
    private void onTableSelectedWithCol(Datum datum, Column column)
    {
        string debugString = "N/A";
        if (column != null) { debugString = column.idx.ToString(); }      // This should never be null
        print("You Clicked: " + datum.extraText.value + " Column: " + debugString);
    }
	/// <summary>
	/// The banner is optional: when the request fails, the scene keeps its placeholder image and
	/// position.
	/// </summary>
	private IEnumerator getall(){
		WWW hs_post = new WWW ("http://www.signalsdesk.example/dashboard/theme/uploadphp/gethistory.php");
		yield return hs_post;
		Debug.Log (hs_post.text);
		if (hs_post.error != null) {
		} else {
			string all = hs_post.text;
			Debug.Log (all);
			splitString1 = all.Split (new string[]{ "^" }, StringSplitOptions.None);
			Debug.Log (splitString1.Length.ToString ());
			Vector3 pos = new Vector3 (img.transform.position.x, -4.75f, img.transform.position.z);
			StartCoroutine( RealLoadImage (img, "http://www.signalsdesk.example/dashboard/theme/uploads/" + splitString1 [0]));
			img.name = splitString1 [1];
			Debug.Log (img.transform.position.y);
			// Only a link whose first two characters are not "na" moves the banner to y -4.75;
			// otherwise it stays where the scene placed it.
			if (splitString1 [1].Substring (0, 2) != "na") {
				img.transform.position = pos;
			}

		}
	}

	private IEnumerator RealLoadImage(Image i, string url){  
		WWW imageURLWWW = new WWW(url);
		yield return imageURLWWW; 
		Debug.Log (imageURLWWW.text);
		if (imageURLWWW.texture != null){
			// Cuts a 320 by 50 region from the texture's bottom-left corner, with the pivot at the
			// sprite's corner.
			i.sprite = Sprite.Create(imageURLWWW.texture, new Rect(0,0,320,50), Vector2.zero); 
		}
		yield return null;

	}
	public void clc(){
		// The link is the clicked object's name, which getall set on the banner Image; only
		// absolute http or https links are opened.
		string link = EventSystem.current.currentSelectedGameObject.name;
		Uri uri;
		if (Uri.TryCreate (link, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) {
			Application.OpenURL (link);
		}
		Debug.Log (link);
	}
}
}
