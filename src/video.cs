/*
 * A Unity menu screen sets the push-notification tag and button label from the saved "dis"
 * preference, quits on Escape, and has handlers that load other scenes, toggle notifications, sign
 * out and play a video. The "dis" value is the state that Start, dis and the notification tag
 * share.
 */
using UnityEngine;
using UnityEngine.UI;
using LORMETRO.Widgets.Table;

public class video : MonoBehaviour
{
    // Use this for initialization

    void Start()
    {
        Pushwoosh.ApplicationCode = "YOUR_PUSHWOOSH_APP_CODE";
        Pushwoosh.GcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER";

        // A missing "dis" key reads as "0" (notifications on), which sends tag "1" and labels the
        // button with the opposite action.
        if (PlayerPrefs.GetString("dis", "0") == "0")
        {
            Pushwoosh.Instance.SetStringTag("t", "1");
            GameObject.Find("distxt").GetComponent<Text>().text = "Disable Notifications";
        }
        else
        {
            Pushwoosh.Instance.SetStringTag("t", "2");
            GameObject.Find("distxt").GetComponent<Text>().text = "Enable Notifications";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

    }

    public void loadd()
    {

        Application.LoadLevel("daily");

    }
    public void loadh()
    {
        // Clears the static history.trav flag before the history scene loads.
        history.trav = false;
        Application.LoadLevel("history");

    }
    public void loadu()
    {
        Application.LoadLevel("updates");

    }

    public void quit()
    {
        // Writes pending PlayerPrefs changes to disk before the app exits.
        PlayerPrefs.Save();
        Application.Quit();

    }

    public void dis()
    {
        // Flips "dis" between "0" and "1", then loads the "about" scene either way.
        if (PlayerPrefs.GetString("dis", "0") == "0")
        {
            PlayerPrefs.SetString("dis", "1");
            Application.LoadLevel("about");
        }
        else
        {
            PlayerPrefs.SetString("dis", "0");
            Application.LoadLevel("about");
        }


    }
    public void signout()
    {
        strat.issubs = true;

        // Overwrites the saved credentials with "0" rather than deleting the keys.
        PlayerPrefs.SetString("email", "0");
        PlayerPrefs.SetString("password", "0");
        Application.LoadLevel("login");

    }

    public void playvideo()
    {
        Handheld.PlayFullScreenMovie("vid.mp4", Color.black, FullScreenMovieControlMode.Full);

    }

}
