/*
 * Shows a six-column table filled from one ampersand-separated text response fetched over HTTP,
 * and rebuilds it every 300 seconds. Start looks up the "nodat" text and the "loading" object,
 * then schedules load, which rebuilds the sprite map and columns and starts the getdailyall
 * coroutine. The coroutine splits the reply and groups every six fields into a row. It then hides
 * the loading object and either moves the table or shows the no-data text. Other public methods
 * switch scenes, and Escape saves preferences and quits.
 */
using UnityEngine;
using System.Collections;
using LORMETRO.Widgets.Table;
using UnityEngine.UI;
using System.Collections.Generic;

namespace LORMETRO.Widgets.Table
{
	public class Simple : MonoBehaviour
	{
		Table table;
		public Sprite arrowup;
		public Sprite arrowdown;
		public Sprite arrowdown2;
		private Dictionary<string, Sprite> spriteDict;
		private Text nodat;
		private GameObject loading;
		public static string[] splitString;

		public static string all=string.Empty;

		private void load()
		{
			spriteDict = new Dictionary<string, Sprite>();

			spriteDict.Add("1", this.arrowup);
			spriteDict.Add("2", this.arrowdown);
			spriteDict.Add("3", this.arrowdown2);


			// The coroutine runs only up to its first yield here and resumes after the download
			// finishes, so table has been assigned by then.
			StartCoroutine(getdailyall());


			this.table = GetComponent<Table>();

			this.table.reset();

			
			this.table.addTextColumn("Currency");
			this.table.addTextColumn("Side");
			this.table.addTextColumn("Entry");
			this.table.addTextColumn("TP  ");
			this.table.addTextColumn("SL  ");
			this.table.addTextColumn("Time");



			this.table.initialize(this.onTableSelectedWithCol,spriteDict, isMultiSelect: false);

			this.table.startRenderEngine();
		}

		IEnumerator getdailyall()
		{
			
			string post_url = "www.forexsignals.example/login/currencydaily.php";
			
			WWW hs_post = new WWW("http://" + post_url );
			yield return hs_post; // Wait until the download is done
			if (hs_post.error != null)
			{
				print("There was an error " + hs_post.error);
			} else {

				all=hs_post.text;
				splitString = all.Split(new string[] { "&" },System.StringSplitOptions.None);

				Debug.Log(all);

				if(splitString.Length>1)
				{
					int rc=0;
					Datum d = Datum.Body(initialId: "0");
					for (int i=0;i<splitString.Length;i++)
					{
						// Every sixth field starts a new row: with twelve fields, i = 6 adds the
						// row with id "0" and starts row "1" holding field 6.
						if(i%6==0 && i>0)
						{
							
							this.table.data.Add(d);
							rc++;
							d = Datum.Body(initialId: rc.ToString());
							d.elements.Add(splitString[i]);
						}
						else
						{
							d.elements.Add(splitString[i]);
						}
					}
					loading.SetActive(false);
					this.gameObject.transform.position=new Vector2(0.0f,-0.9f);
				}
				else
				{
					loading.SetActive(false);
					this.table.reset();
					nodat.gameObject.SetActive(true);
				}

			}
		}


		// Use this for initialization
		void Start ()
		{

			// The push tag is set only when the stored "dis" preference is missing or "0".
			if(PlayerPrefs.GetString("dis","0")=="0")
			{
				Pushwoosh.Instance.SetStringTag ("t", "1");


			}
			nodat=GameObject.Find("nodat").GetComponent<Text>();
			loading=GameObject.Find("loading");
			nodat.gameObject.SetActive(false);
			// nodat and loading must be found before load runs, because the coroutine uses both.
			InvokeRepeating("load",0.0f,300.0f);

		}


		public void loadh()
		{
			history.trav=false;
			Application.LoadLevel("history");
		}
		public void loadd()
		{
			
			Application.LoadLevel("daily");
		}
		public void loadu()
		{
			Application.LoadLevel("updates");
		}
		public void loada()
		{
			
			Application.LoadLevel("brokers");
		}

		private void onTableSelectedWithCol(Datum datum, Column column)
		{ 
			string colIdxName = "N/A";
			if (column != null)
			{
				colIdxName = column.idx.ToString();
			}
			print("You Clicked: " + datum.extraText.value + " Column: " + colIdxName);
		}

		void Update()
		{

			if(Input.GetKeyDown(KeyCode.Escape))
			{
				PlayerPrefs.Save();
				Application.Quit();
			}
		}

	}
}
