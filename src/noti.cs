/*
 * Polls for a numbered notification every five seconds, sending the last seen number. It posts a
 * local notification when the server's number is higher than the one stored under "mn".
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class noti : MonoBehaviour {
	private string notificationURL = "192.168.0.103/renrelin/login/notification.php"; 
	public static string notification;
	float counter = 10.0f;
	// Use this for initialization
	void Start () {
		counter = 5.0f;
		StartCoroutine (getnot (PlayerPrefs.GetInt("mn",0)));
	}
	
	IEnumerator getnot(int max){
		string post_url = notificationURL + "?max="+ max;
		
		WWW hs_post = new WWW ("http://" + post_url);
		yield return hs_post;
		if (hs_post.error != null) {

		} else {
			
			// The reply has the form "number>text": with "mn" at 3, a reply of "4>Hello" posts
			// "Hello" and stores 4.
			string[] splitString1 = hs_post.text.Split (">" [0]);
			
			if (PlayerPrefs.GetInt("mn",0) < Convert.ToInt32(splitString1[0]))
			{
			LocalNotification.SendNotification(1,1,"RenreLin",splitString1[1],
			                                   new Color32(0xff,0x44,0x44,255),true,true,true,"default", LocalNotification.NotificationExecuteMode.Inexact);
            PlayerPrefs.SetInt("mn", Convert.ToInt32(splitString1[0]));
		   }
		}
	}
	

	
	// Update is called once per frame
	void Update () {
		counter-=Time.deltaTime;
		
		if (counter <= 0){
			// Each expiry starts a new request without waiting for earlier ones to finish.
			StartCoroutine(getnot(PlayerPrefs.GetInt("mn",0)));
			
			counter = 5.0f;
		}
		
	}
}
