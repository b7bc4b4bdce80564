/*
 * Shows a news table that is refreshed every 300 seconds, with a banner image and notification
 * settings. Start schedules load, which rebuilds a one-column table and fetches text split on ">",
 * one piece per row. Start also fetches the banner through getall and RealLoadImage, and sets a
 * push-notification tag from the stored "dis" preference. dis flips that preference, and signout
 * overwrites the stored credentials; both then leave the scene. loadh clears history.trav so the
 * history scene opens on its default date.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using LORMETRO.Widgets.Table;

namespace LORMETRO.Widgets.Table{
	public class update : MonoBehaviour {

		private Table table;
		public Sprite arrowup;
		public Sprite arrowdown;
		public Sprite arrowdown2;
		private Button datebtn;
		private Text datetxt;
		private Dictionary<string,Sprite> spriteDict;
		private Column col;
		public static string[] splitString;
		private Image img;
		public static string[] splitString1;
		public float timer=10;
		public static string all = string.Empty;
		/// <summary>
		/// Runs at start and again every 300 seconds. Each run resets the table and repeats
		/// addTextColumn, initialize and startRenderEngine in the same order.
		/// </summary>
		void load() {
			spriteDict=new Dictionary<string,Sprite>{
				{"1",arrowup},{"2",arrowdown},{"3",arrowdown2}
			};
			timer = 10;
			// The request yields before its body uses table, so the assignment below comes first.
			StartCoroutine (getdailyall ());	
			table = GetComponent<Table> ();
			table.reset ();     // Optional but you should always do this
			table.addTextColumn ("News");

			table.initialize (onTableSelectedWithCol,spriteDict);
			table.startRenderEngine ();
		}
		void Start () {
			// A delay of 0 runs load at once and then every 300 seconds while this object exists.
			// loadu reloads the scene, which runs Start again and sets up a fresh schedule.
			InvokeRepeating("load", 0, 300);
			img = GameObject.Find("Image").GetComponent<Image>();
			StartCoroutine (getall ());
			Pushwoosh.ApplicationCode = "YOUR_PUSHWOOSH_APP_CODE";
			Pushwoosh.GcmProjectNumber ="YOUR_GCM_PROJECT_NUMBER";
			// A missing "dis" preference counts as "0", meaning notifications are on: tag "t" is
			// then "1" and the button offers to disable them. Otherwise the tag is "2".
			if (PlayerPrefs.GetString ("dis", "0") == "0") {
				Pushwoosh.Instance.SetStringTag("t", "1");
				GameObject.Find("distxt").GetComponent<Text> ().text="Disable Notifications";
			} else {
				Pushwoosh.Instance.SetStringTag("t", "2");
				GameObject.Find("distxt").GetComponent<Text> ().text="Enable Notifications";
			}

		}
		public void loadd(){



			Application.LoadLevel("daily");
		}
		public void loadh(){
			// Clearing trav makes history's Start compute its date from today instead of reusing
			// the last one chosen.
			history.trav = false;
			Application.LoadLevel("history");

		}
		public void loadu(){
			Application.LoadLevel(Application.loadedLevel);
		}
		public void loada(){



			Application.LoadLevel("brokers");
		}
		void Update () {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				PlayerPrefs.Save();
				Application.Quit();
			}
		}
		private void onTableSelectedWithCol(Datum datum, Column column)
		{
			string debugString = "N/A";
			if (column != null) { debugString = column.idx.ToString(); }      // This should never be null
			print("You Clicked: " + datum.extraText.value + " Column: " + debugString);
		}
		private IEnumerator getdailyall(){
			string post_url = "www.signalsdesk.example/login/instructionm.php";
			WWW hs_post = new WWW ("http://"+post_url);
			yield return hs_post;
			if (hs_post.error != null) {
				print ("There was an error " + hs_post.error);
			} else {
				all=hs_post.text;
				// StringSplitOptions.None keeps empty pieces, so a response ending in ">" yields
				// an empty final piece.
				splitString=all.Split(new string[] { ">" }, StringSplitOptions.None);
				Debug.Log(all);
				int rc = 0;
				var d = Datum.Body (rc.ToString ());
				for (int i=0; i<splitString.Length; i++) {
					// Every piece after the first starts a new row.
					if (i > 0) {
						table.data.Add (d);
						rc++;
						d = Datum.Body (rc.ToString ());
					} 
					// Each row gets exactly one element, matching the single News column.
					d.elements.Add(splitString [i]);
				}

			}
		}
		private IEnumerator getall(){
			WWW hs_post = new WWW ("http://www.signalsdesk.example/dashboard/theme/uploadphp/getupdate.php");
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
				// Same banner rule as history: a link starting with "na" leaves the banner where
				// it is.
				if (splitString1 [1].Substring (0, 2) != "na") {
					img.transform.position = pos;
					Debug.Log (splitString1 [1]);
				}

			}
		}

		private IEnumerator RealLoadImage(Image i, string url){  
			WWW imageURLWWW = new WWW(url);
			yield return imageURLWWW; 
			Debug.Log (imageURLWWW.text);
			if (imageURLWWW.texture != null){
				i.sprite = Sprite.Create(imageURLWWW.texture, new Rect(0,0,320,50), Vector2.zero); 
			}
			yield return null;

		}
		public void clc(){
			// Opens the banner link that getall stored as the Image's name, but only when it is an
			// absolute http or https URI.
			string link = EventSystem.current.currentSelectedGameObject.name;
			Uri uri;
			if (Uri.TryCreate (link, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) {
				Application.OpenURL (link);
			}
			Debug.Log (link);
		}
		public void dis(){
			// Only flips the stored value; the tag is sent again the next time this scene's Start
			// runs.
			if (PlayerPrefs.GetString ("dis", "0") == "0") {
				PlayerPrefs.SetString ("dis", "1");
				Application.LoadLevel("about");
			} else {
				PlayerPrefs.SetString ("dis", "0");
				Application.LoadLevel("about");
			}
		}
		public void signout(){
			strat.issubs=true;
			// The credentials are overwritten with "0" rather than deleted.
			PlayerPrefs.SetString ("email", "0");
			PlayerPrefs.SetString ("password", "0");
			Application.LoadLevel ("login");
		}
	}
}
