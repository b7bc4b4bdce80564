/*
 * Fetches a "^"-separated banner record when the scene starts, loads its picture into a UI Image,
 * and, for the currency picked in a Dropdown, fetches daily text and a weekly up or down arrow
 * over HTTP. getall runs once from Start: field 0 names the image file for RealLoadImage, and
 * field 1 becomes the Image object's name, which clc later reads back as a link. getdata and
 * Update both start getdaily and getweekly with the dropdown's current option. Update does so only
 * when the static chdate flag has been set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LORMETRO.Widgets.Table;

public class Daily : MonoBehaviour
{
private Table table;
Image img;
/// <summary>
/// Fields of the last banner response; static, so they can be read without an instance.
/// </summary>
public static string[] splitString1;

        string bannerURL = "www.renrelin.example/dashboard/theme/uploadphp/getstrategy.php";
         string dailyURL = "192.168.0.102/renrelin/login/currencydaily.php";
        string  weeklyURL = "192.168.0.102/renrelin/login/currencyweekly.php";
        public Text data;
        public Text dataw;
        public Dropdown d;
        public Sprite arrowup;
        public Sprite arrowdown;
    /// <summary>
    /// Update polls this flag each frame and clears it once both requests have started.
    /// </summary>
    public static bool chdate = false;
      public static DateTime selectedDate = DateTime.Now;
     Button datebtn;
    Text datetxt;
    // Use this for initialization
    void Start()
{
        img = GameObject.Find("Image").GetComponent<Image>();

       
       
        StartCoroutine(getall());
            data = GameObject.Find("data").GetComponent<Text>();
        dataw = GameObject.Find("dataw").GetComponent<Text>();

    }
    
    IEnumerator getdaily(string currency)
    {
          // The format "yyyy-M-d" writes month and day without zero padding.
          string post_url = dailyURL + "?curr=" + currency + "&date=" + date.selectedDate.ToString("yyyy-M-d");
        WWW hs_post = new WWW("http://" + post_url);
        yield return hs_post;

        if (hs_post.error != null)
        {
            print("There was an error " + hs_post.error);
        }
        else
        {
            data.text = hs_post.text;
            Debug.Log(post_url);
        }
               
    }
    IEnumerator getweekly(string currency)
    {
        string post_url = weeklyURL + "?curr=" + currency + "&date=" + date.selectedDate.ToString("yyyy-M-d");
        WWW hs_post = new WWW("http://" + post_url);
        yield return hs_post;

        if (hs_post.error != null)
        {
            print("There was an error " + hs_post.error);
        }
        else
        {
            Debug.Log(post_url);
            // Only the exact text "up arrow" selects arrowup; any other successful reply,
            // including empty, shows arrowdown.
            if (hs_post.text == "up arrow")
            {
                GameObject.Find("arrow").GetComponent<SpriteRenderer>().sprite = arrowup;
            }
            else
            {
                GameObject.Find("arrow").GetComponent<SpriteRenderer>().sprite = arrowdown;
            }
        }

    }
    public void getdata()
    {
        // d.value is the index of the selected option, and that option's text is sent as the curr
        // query value.
        int idx = d.value;
        StartCoroutine(getdaily(d.options[idx].text));
        StartCoroutine(getweekly(d.options[idx].text));
    }
    void Update()
    {
        if (chdate)
        {
            int idx = d.value;
            StartCoroutine(getdaily(d.options[idx].text));
            StartCoroutine(getweekly(d.options[idx].text));

            // Clearing the flag here keeps the next frame from starting the requests again.
            chdate = false;

        }
    }
    IEnumerator getall()
    {
        WWW hs_post = new WWW("http://" + bannerURL);
        yield return hs_post;

        Debug.Log(hs_post.text);
        if (hs_post.error != null)
        {
        }
        else
        {
            string all = hs_post.text;

            Debug.Log(all);

            // StringSplitOptions.None keeps empty fields, so "a^^b" gives three entries and field
            // positions stay fixed.
            splitString1 = all.Split(new string[] {"^"},
                    StringSplitOptions.None);

            Debug.Log(splitString1.Length.ToString());

            // Keeps the current x and z but sets y to -4.75; it is applied only in the check
            // below.
            Vector3 pos = new Vector3(img.transform.position.x, -4.75f, img.transform.position.z);

            StartCoroutine(RealLoadImage(img,"http://www.renrelin.example/dashboard/theme/uploads/" + splitString1[0]));
            
            // Naming the Image after field 1 lets clc read the link from the selected object's
            // name.
            img.name = splitString1[1];
            Debug.Log(img.transform.position.y);
            // The Image is moved only when field 1 does not start with "na".
            if (splitString1[1].Substring(0, 2) != "na")
            {
                img.transform.position = pos;
            }

        }



    }
    IEnumerator RealLoadImage(Image i, string url)
    {
        WWW imageURLWWW = new WWW(url);
        yield return imageURLWWW;
        Debug.Log(imageURLWWW.text);
        if (imageURLWWW.texture != null)
        {

            // Cuts a fixed 320 by 50 rectangle from the texture's bottom-left corner, with the
            // pivot also at bottom-left.
            i.sprite = Sprite.Create(imageURLWWW.texture, new Rect(0, 0, 320, 50), Vector2.zero);
        }


        yield return null;
    }
    public void clc()
    {
        string link = EventSystem.current.currentSelectedGameObject.name;
        Uri uri;
        // Only absolute http or https URIs are opened; any other name is just logged.
        if (Uri.TryCreate(link, UriKind.Absolute, out uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
        {
            Application.OpenURL(uri.AbsoluteUri);
        }
        Debug.Log(EventSystem.current.currentSelectedGameObject.name) ;
    }
    
   
}
