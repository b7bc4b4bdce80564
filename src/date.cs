/*
 * Lets the user pick a date with the Android date dialog, keeps it in the static selectedDate, and
 * raises the reload flags read by other screens. The picked flag lets Update redraw "datetxt" from
 * Unity's side.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

class date : MonoBehaviour
{
    public static DateTime selectedDate = DateTime.Now;
    // Set by the dialog's listener, which runs on the phone's UI thread; Update shows the date on Unity's.
    static bool picked;

    void Update()
    {
        if (picked)
        {
            picked = false;
            GameObject.Find("datetxt").GetComponent<Text>().text = selectedDate.ToString("dd-M-yyyy");
        }
    }

    public void selectdate()
    {
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {


            // Android counts months from zero, so the month is lowered by one here and raised by
            // one again in onDateSet.
            new AndroidJavaObject("android.app.DatePickerDialog", activity, new DateCallback(), selectedDate.Year, selectedDate.Month - 1, selectedDate.Day).Call("show");
        }));
    }
    private class DateCallback : AndroidJavaProxy
    {
        public DateCallback() : base("android.app.DatePickerDialog$OnDateSetListener")
        { }
        void onDateSet(AndroidJavaObject view, int year, int monthOfYear, int dayOfMonth)
        { 
            date.selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            picked = true;
            // Besides storing the date, the listener raises the trav and reload flags of history
            // and performance and sets Daily.chdate, so each of those reacts on its next check.
            LORMETRO.Widgets.Table.history.trav = true;
            LORMETRO.Widgets.Table.performance.trav = true;
            LORMETRO.Widgets.Table.history.reload = true;
           LORMETRO.Widgets.Table.performance.reload = true;
            Daily.chdate = true; }
      
    }
}
