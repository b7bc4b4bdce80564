/*
 * Shows one day's results in a six-column table and lets the user step between days. Start picks
 * the date kept in date.selectedDate, builds the columns and starts two downloads. getdailyall
 * fills table.data from an '&'-separated reply and adds a total row, while getall fetches a banner
 * image and a link name. yest and tomm only move the date and set the static reload flag; Update
 * then reloads the "per" scene, whose Start sees trav set and keeps the chosen date. Static fields
 * keep their values across those reloads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LORMETRO.Widgets.Table;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;

namespace LORMETRO.Widgets.Table{
public class performance : MonoBehaviour {
	Table table;
	public Sprite arrowup;
	public Sprite arrowdown;
	public Sprite arrowdown2;
	Button datebtn;
	Text datetxt;
	/// <summary>
	/// Set by yest and tomm; when true, Start keeps date.selectedDate, capped at yesterday, instead
	/// of recomputing it from now.
	/// </summary>
	public static bool trav;
	Text nodat;
	public static string all = string.Empty;
	GameObject t;
	Image img;
	/// <summary>
	/// Sprites keyed "1" to "3", handed to the table in initialize.
	/// </summary>
	Dictionary<string, Sprite> spriteDict;
	// Use this for initialization
	void Start () {
		img = GameObject.Find ("Image").GetComponent<Image>();
		nodat = GameObject.Find ("nodat").GetComponent<Text>();
		nodat.gameObject.SetActive (false);
		spriteDict = new Dictionary<string, Sprite>();
		spriteDict.Add("1", arrowup);
		spriteDict.Add("2", arrowdown);
		spriteDict.Add("3", arrowdown2);
		// Clears a reload request left over from before this scene loaded, so Update does not
		// reload again straight away.
		reload = false;
	    datebtn = GameObject.Find ("datebtn").GetComponent<Button> ();
		datetxt = GameObject.Find ("datetxt").GetComponent<Text> ();
		if (trav) {
			
			// The comparison includes the time of day; any value later than yesterday's midnight
			// is pulled back to yesterday.
			if (date.selectedDate <= DateTime.Today.AddDays (-1)) {
				datetxt.text = date.selectedDate.ToString ("dd-M-yyyy");
			} else{
				date.selectedDate = DateTime.Today.AddDays (-1);
				datetxt.text = date.selectedDate.ToString ("dd-M-yyyy");
			}
		} else {
			// Without trav the default is the previous weekday. On a Monday yesterday is Sunday,
			// so it goes back three days to Friday; on a Sunday it goes back two days to Friday;
			// otherwise it goes back one day.
			date.selectedDate = DateTime.Now;
			if (date.selectedDate.AddDays (-1).DayOfWeek == DayOfWeek.Sunday) {
				datetxt.text = date.selectedDate.AddDays (-3).ToString ("dd-M-yyyy");
				date.selectedDate = date.selectedDate.AddDays (-3);
			} else if (date.selectedDate.AddDays (-1).DayOfWeek == DayOfWeek.Saturday) {
				datetxt.text = date.selectedDate.AddDays (-2).ToString ("dd-M-yyyy");
				date.selectedDate = date.selectedDate.AddDays (-2);
				Debug.Log(date.selectedDate.AddDays (-1).DayOfWeek.ToString ().ToLower ());
			} else {
				datetxt.text = date.selectedDate.AddDays (-1).ToString ("dd-M-yyyy");
				date.selectedDate = date.selectedDate.AddDays (-1);
			}
		}

			// Each coroutine runs up to its first yield, the download, before returning, so table
			// is assigned below before either one reads it.
			StartCoroutine (getdailyall ());
		StartCoroutine (getall ());
		table = GetComponent<Table>();
		table.reset();

		// Add Columns (Title Panel)
		table.addTextColumn("Currency", null);
		table.addTextColumn("Side", null);
		table.addTextColumn("Entry", null);
		table.addTextColumn("TP  ", null);
		table.addTextColumn("SL  ", null);

		table.addTextColumn("Result", null);
		// Columns must be added before initialize, which registers the click callback and the
		// sprite map.
		table.initialize(onTableSelectedWithCol, spriteDict); 
		table.startRenderEngine();
	}
	/// <summary>
	/// Requests rows for the selected date in unpadded year-month-day form. On a network error it
	/// hides the loading object and shows the no-data text.
	/// </summary>
	IEnumerator getdailyall(){
		string post_url = "www.signals.example/login/currencyhistory.php?date=" + date.selectedDate.ToString ("yyyy-M-d");

		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW("http://" + post_url);
		yield return hs_post; // Wait until the download is done

		if (hs_post.error != null) 
		{
			print ("There was an error " + hs_post.error);
			GameObject.Find ("loading").SetActive (false);
			nodat.gameObject.SetActive (true);
		} else {
			all = hs_post.text; //text of your website

			splitString = all.Split (new string[]{ "&" }, StringSplitOptions.None);
			Debug.Log(all);
			double sum = 0;
			int fieldcount = 0;
			// A reply with no '&' gives a single element and is treated as no data.
			if (splitString.Length > 1) {
				int rc = 0;
				Datum d = Datum.Body ("0");
				for (var i = 0; i < splitString.Length; i++) {
					fieldcount++;
					// Every sixth field starts a new row. With 12 fields, indices 0 to 5 fill row
					// "0"; at index 6 row "0" is added and row "1" starts with field 6, and fields
					// 7 to 11 follow it.
					if (i % 6 == 0 && i > 0) {
						table.data.Add (d);
						rc++;
						d = Datum.Body (rc.ToString ());
						d.elements.Add (splitString [i]);
					}
					else {
						d.elements.Add (splitString [i]);
					}

					double result;
					// fieldcount reaches 6 on the last field of each group (indices 5, 11 and so
					// on), the Result column. Values that parse as numbers are summed and others
					// are skipped; results 1.5 and -0.5 give a sum of 1.
					if (fieldcount == 6) {
						fieldcount = 0;
						if (Double.TryParse (splitString [i], out result)) {
							sum += result;
						}
					}

				}
				Debug.Log (gameObject.transform.position);
				Debug.Log (rc);
				// Total row: five blank cells, then the sum under Result, keyed with the current
				// row counter.
				Datum d1 = Datum.Body (rc.ToString ());
				d1.elements.Add (" ");
				d1.elements.Add (" ");
				d1.elements.Add (" ");
				d1.elements.Add (" ");
				d1.elements.Add (" ");
				d1.elements.Add (sum.ToString());
				table.data.Add (d1);
				GameObject.Find ("loading").SetActive (false);
				gameObject.transform.position = new Vector2 (0, -1.2f);
			} else {
				GameObject.Find ("loading").SetActive (false);
				table.reset();
				nodat.gameObject.SetActive (true);
			}
		}
	}
	public static bool reload;
	void Update () {
		// Back Button
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel ("login");
		}
		// reload is set by yest and tomm; resetting it after LoadLevel keeps later frames from
		// reloading again.
		if (reload) {
			Application.LoadLevel ("per");
			reload = false;
		}
	}
	public static string[] splitString;
	/// <summary>
	/// Steps back one weekday. From a Monday the day before is Sunday, so it jumps three days to
	/// Friday; otherwise it moves one day. The scene reloads on the next Update.
	/// </summary>
	public void yest(){
		trav = true;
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

	/// <summary>
	/// Moves forward only if the target stays before today. c is a three-day jump when the next day
	/// falls on a weekend, else one day. When it moves, three days are added only if the next day
	/// is Saturday (Friday to Monday); in every other case one day is added.
	/// </summary>
	public void tomm(){
		trav = true;
		DateTime c;
		if (date.selectedDate.AddDays (1).DayOfWeek == DayOfWeek.Saturday||date.selectedDate.AddDays (1).DayOfWeek == DayOfWeek.Sunday) {
			c = date.selectedDate.AddDays (3);
		} else {
			c = date.selectedDate.AddDays (1);
		}
		Debug.Log (c);
		Debug.Log (DateTime.Today);
		if (c < DateTime.Today) {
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
		Application.LoadLevel ("about");
	}
	public void loadd(){
		Application.LoadLevel ("daily");
	}
	public void loadu(){
		Application.LoadLevel ("updates");
	}
	public void loadh(){
		
	}
	/// <summary>
	/// Table click callback; logs the row's extraText and the column index, or N/A when no column
	/// is given.
	/// </summary>
	private void onTableSelectedWithCol(Datum datum, Column column){
		string colString = "N/A";
		    if(column!=null){
		        colString=column.idx.ToString();
		}
		print("You Clicked: "+datum.extraText.value+" Column: "+colString);

	}
	/// <summary>
	/// Splits the reply on '^'. Part 0 is a file name appended to the uploads path for the banner
	/// image, and part 1 becomes the image object's name. On a network error nothing changes.
	/// </summary>
	IEnumerator getall(){
		 WWW hs_post = new WWW("http://www.signals.example/dashboard/theme/uploadphp/getperformance.php");
		yield return hs_post;
		Debug.Log (hs_post.text);
		if (hs_post.error != null) 
		{
		} else {

			string all = hs_post.text; //text of your website
			Debug.Log(all);
			splitString1 = all.Split (new string[]{ "^" }, StringSplitOptions.None);
			Debug.Log (splitString1.Length.ToString ());
			Vector3 pos = new Vector3 (img.transform.position.x, -4.75f, img.transform.position.z);
			StartCoroutine (RealLoadImage (img, "http://www.signals.example/dashboard/theme/uploads/"+ splitString1[0]));
			img.name = splitString1 [1];
			Debug.Log (img.transform.position.y);
			// Expects part 1 to have at least two characters; the image moves to y = -4.75,
			// keeping its x and z, unless part 1 starts with "na".
			if (splitString1 [1].Substring (0, 2) != "na") {
				img.transform.position = pos;
			}
		}
	}
	public static string[] splitString1;
	/// <summary>
	/// Downloads url and, if a texture came back, replaces the image sprite with the texture's 320
	/// by 50 region from the bottom-left corner, pivoted at zero.
	/// </summary>
	IEnumerator RealLoadImage(Image i, string url)
	{
		WWW imageURLWWW = new WWW(url);

		yield return imageURLWWW;
		Debug.Log (imageURLWWW.text);
		if (imageURLWWW.texture != null)
		{
			i.sprite = Sprite.Create(imageURLWWW.texture, new Rect(0, 0, 320, 50), Vector2.zero);
		}
		yield return null;
	}
	/// <summary>
	/// Opens the name of the currently selected UI object as a URL. getall sets the banner image's
	/// name from the server, so that name is what opens when the image is the selected object.
	/// </summary>
	public void clc(){
		Application.OpenURL (EventSystem.current.currentSelectedGameObject.name);
		Debug.Log (EventSystem.current.currentSelectedGameObject.name);
	}
}
}
