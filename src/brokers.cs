/*
 * Fetches a '^'-separated list of image-name and link pairs, clones the scene's "Image" once per
 * pair into a two-column grid under "Panel", and downloads each banner into its clone. Each clone
 * is named after its link, which clc opens when that clone is the selected object. The other
 * public methods switch scenes, and Escape goes back from "brok" to login or quits from any other
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.IO;
using System;
using UnityEngine.UI;
using LORMETRO.Widgets.Table;

public class brokers : MonoBehaviour {
	
		   
	Image img;
	Sprite test;
	public GameObject t;
	/// <summary>
	/// Filled by getall: even indexes hold image file names and each odd index holds the link for
	/// the name before it.
	/// </summary>
	public static string[] splitString;
	
	Vector3 pos;
	
	// Use this for initialization
	void Start () {
		StartCoroutine (getall ());
		img = GameObject.Find ("Image").GetComponent<Image> ();
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			if (Application.loadedLevelName == "brok"){
				Application.LoadLevel ("login");
			}else{
				Application.Quit ();
			}
		}
	}
	
	public void LoadImage(){

		
	}
	
	IEnumerator getall(){
		string post_url = "www.renrelin.example/login/getbroke.php";
		
		WWW hs_post = new WWW ("http://" + post_url);
		yield return hs_post;
		Debug.Log (hs_post.text);
		if (hs_post.error != null) {
			
		} else {
			
			
			string all = hs_post.text;
			
			Debug.Log (all);
			// Pairs are read two elements at a time and the loop stops one short of the end, so
			// "a.png^l1^b.png^l2^" splits into five elements and only indexes 0 to 3 are used.
			splitString = all.Split ("^" [0]);
			Debug.Log (splitString.Length.ToString ());
			int h=250;
			// f alternates the columns: true places a clone at x -200, and false places it at x
			// 190 and then lowers the next row by 115, so rows sit at y 2750, 2635, 2520.
			bool f = true;
		for (int i=0; i<splitString.Length-1; ){
				
				if (f){
					pos = new Vector3(-200,3000-h,img.transform.position.z);
					Debug.Log (i%2);
					Debug.Log (i);

					f=false;

				}else{
					pos = new Vector3(190,3000-h,img.transform.position.z);
					h=h+115;
					Debug.Log (pos.x);
					f=true;
				}
				
				Image tempimg = Instantiate(img, pos, img.transform.rotation) as Image;
				// Passing false means the position given to Instantiate is kept as the local
				// position under Panel instead of being converted to keep the same world position.
				tempimg.transform.SetParent(GameObject.Find("Panel").transform, false);
			
				StartCoroutine(RealLoadImage(tempimg,"http://www.renrelin.example/dashboard/theme/uploads/"+splitString[i]));
				
				i++;
				tempimg.name = splitString[i];
				
				i++;
				
				
				
			}
			
		}
		
	}
		
	IEnumerator RealLoadImage(Image i,String url) {
		    WWW imageURLWWW = new WWW(url); 
			      
		    yield return imageURLWWW;
			Debug.Log (imageURLWWW.text);
		    if (imageURLWWW.texture != null) { 
		    // Only a 160 by 54 region, starting at the texture's bottom-left corner, becomes the
		    // sprite.
		    i.sprite = Sprite.Create(imageURLWWW.texture,new Rect(0,0,160,54), Vector2.zero);       
		    } 
		    
		    yield return null; 
		   
		}
	
	public void clc(){
		Application.OpenURL (EventSystem.current.currentSelectedGameObject.name);
		Debug.Log (EventSystem.current.currentSelectedGameObject.name);
	}

	public void loadd(){
		Application.LoadLevel ("daily");
	}

	public void loadh(){
		history.trav=false;
		Application.LoadLevel ("history");
	}

	public void loadu(){
		Application.LoadLevel ("updates");
	}

}
