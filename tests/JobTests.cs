/*
 * Each test boots the app through AppTest's Start or SignUp, types player commands and asserts on
 * the scene dumps that Do returns, on Unity's log, on PlayerPrefs and on the Pushwoosh tags. Start
 * resets the statics that a scene leaves behind, so a test calls it again before it checks a
 * second path from black. Offline swaps WWW_SERVER, and it is switched back on right after the one
 * command that must fail to load, so that later requests reach the server again.
 */
using System;
using System.Net.Http;
using IAPC.Android.Core;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of ../shared/JOBS.md, typed into the player as a user does.
/// </summary>
public class JobTests : AppTest
{
    /// <summary>
    /// The expected resolution differs from the screen for the smaller cases: 800x1280 expects
    /// 720x1280 and 600x1024 expects 540x960.
    /// </summary>
    [Theory]
    [InlineData(1080, 1920, "1080x1920")]
    [InlineData(800, 1280, "720x1280")]
    [InlineData(600, 1024, "540x960")]
    public void StartUpPicksTheResolutionAndOpensLogin(int width, int height, string resolution)
    {
        Start(width, height);
        Assert.StartsWith("scene login (" + resolution + ")", Do("show"));
    }

    [Fact]
    public void LogInOpensTheBannerAndThenDaily()
    {
        Start();
        Assert.Contains("http://login.example/: sprite login.png", Do("show"));
        // Clicking the banner prints the link it would open, which matches the URL in the sprite
        // line above.
        Assert.Contains("open http://login.example/", Do("call clc http://login.example/"));
        Assert.Contains("scene daily (", LogIn("trial@test.example"));
        // A fresh Start puts the app back on login before escape is tested, because the login
        // above moved it to daily.
        Start();
        Assert.Contains("the app ends", Do("key escape"));
    }

    [Fact]
    public void PurchaseIsRefusedUnpaid()
    {
        Start();
        Assert.DoesNotContain("incorrect:", Do("show"));
        // Buying before any login is answered on login's incorrect field, which the first show
        // proves was empty.
        Assert.Contains("incorrect: \"Incorrect email or password\"", Do("call buy", "show"));
    }

    [Fact]
    public void SignUpRegistersTheEmailAndOpensDaily()
    {
        SignUp();
        Assert.StartsWith("scene daily", Do("show"));
        // The pipes on both sides make the stored email match only a whole entry of the server's
        // list, not part of a longer one.
        Assert.Contains("|" + PlayerPrefs.GetString("e", "") + "|", new HttpClient().GetStringAsync(server + "/login/getem.php").Result);
        // The registered emails failed to load: the form is still sent.
        Start();
        // Offline only for the command that opens sign-up, so its load of the registered emails
        // fails, while SendForm's request still reaches the server.
        Offline(true);
        Do("call signup");
        Offline(false);
        SendForm();
        Assert.StartsWith("scene daily", Do("show"));
    }

    [Fact]
    public void RenewalMovesTheLoginInPlaceAndOpensDaily()
    {
        Start();
        Assert.Contains("lgtxt: \"Subscribe\"", LogIn("renew@test.example"));
        // Billing turns paid only after login has shown Subscribe, and the short wait gives the
        // app a frame to notice the change and move on to daily.
        IAPCross.Instance.TestSetSubscribed("103", true);
        Assert.Contains("scene daily (", Do("wait 0.1", "show"));
        Assert.Equal("renew@test.example", PlayerPrefs.GetString("email", ""));
    }

    [Fact]
    public void DailyShowsTodaysSignals()
    {
        SignUp();
        string shown = Do("show");
        Assert.Contains("r0c0: \"T0\"", shown);
        Assert.Contains("r0c1: sprite arrowup", shown);
        Assert.Contains("r0c5: \"08:00\"", shown);
        Assert.DoesNotContain("nodat", shown);
        Assert.Equal("1", Pushwoosh.Instance.tags["t"]);
        // After 300 seconds the table still has only the T0 row, so a refresh during the wait does
        // not add a second row.
        shown = Do("wait 300", "show");
        Assert.Contains("r0c0: \"T0\"", shown);
        Assert.DoesNotContain("r1c0", shown);
        // Each later line calls loadd first to get back to daily before it opens the next scene
        // from there.
        Assert.StartsWith("scene history", Do("call loadh", "show"));
        Assert.StartsWith("scene updates", Do("call loadd", "call loadu", "show"));
        Assert.StartsWith("scene brokers", Do("call loadd", "call loada", "show"));
        Assert.Contains("the app ends", Do("call loadd", "key escape"));
    }

    [Fact]
    public void OutlookShowsTheChosenCurrencyOnTheChosenDate()
    {
        SignUp();
        Assert.Contains("open http://strategy.example/", Do("call clc http://strategy.example/"));
        string shown = Do("choose Dropdown 1", "call getdata", "show");
        Assert.Contains("data: \"G0\"", shown);
        Assert.Contains("arrow: sprite arrowup", shown);
        // Picking yesterday swaps both the value and the arrow of the currency chosen above.
        shown = Do("call selectdate", "pick " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), "show");
        Assert.Contains("data: \"G1\"", shown);
        Assert.Contains("arrow: sprite arrowdown", shown);
    }

    [Fact]
    public void HistoryShowsThePreviousBusinessDayWithItsTotal()
    {
        SignUp();
        DateTime day = PreviousBusinessDay();
        string shown = Do("call loadh", "show");
        Assert.Contains(Shown(day), shown);
        // Example: on a Monday the previous business day is Friday, three days back, so the first
        // cell must read D3.
        Assert.Contains("r0c0: \"D" + (DateTime.Today - day).Days + "\"", shown);
        // The second row's sixth column carries the total named in the test.
        Assert.Contains("r1c5: \"10\"", shown);
        Assert.Contains("open http://history.example/", Do("call clc http://history.example/"));
        Assert.Contains("the app ends", Do("key escape"));
    }

    [Fact]
    public void PerformanceShowsThePreviousBusinessDayAndGoesBackToLogin()
    {
        Start();
        DateTime day = PreviousBusinessDay();
        // Performance opens straight from login, with no account signed in.
        string shown = Do("call playvid", "show");
        Assert.Contains(Shown(day), shown);
        Assert.Contains("r0c0: \"D" + (DateTime.Today - day).Days + "\"", shown);
        // From performance, escape goes back to login instead of ending the app.
        Assert.StartsWith("scene login", Do("key escape", "show"));
        Assert.StartsWith("scene about", Do("call playvid", "call loada", "show"));
        // With no network, the spinner stops and no data is noted.
        Start();
        // The network is cut only while playvid loads, then restored before the asserts.
        Offline(true);
        shown = Do("call playvid", "show");
        Offline(false);
        Assert.Contains("nodat", shown);
        Assert.DoesNotContain("loading", shown);
    }

    [Fact]
    public void NewsListsTheItems()
    {
        SignUp();
        string shown = Do("call loadu", "show");
        Assert.Contains("r0c0: \"N1\"", shown);
        Assert.Contains("r1c0: \"N2\"", shown);
        // No third row, so exactly two news items are listed.
        Assert.DoesNotContain("r2c0", shown);
        Assert.Contains("open http://update.example/", Do("call clc http://update.example/"));
        Assert.StartsWith("scene updates", Do("call loadu", "show"));
        Assert.StartsWith("scene about", Do("call dis", "show"));
        Assert.StartsWith("scene login", Do("call loadu", "call signout", "show"));
        // Signing out stores "0" as the email.
        Assert.Equal("0", PlayerPrefs.GetString("email", ""));
    }

    [Fact]
    public void AboutTogglesNotificationsAndSignsOut()
    {
        Start();
        Assert.Contains("distxt: \"Disable Notifications\"", Do("call playvid", "call loada", "show"));
        Assert.Equal("1", Pushwoosh.Instance.tags["t"]);
        Assert.Contains("distxt: \"Enable Notifications\"", Do("call dis", "show"));
        // The tag t goes from 1 to 2 when notifications are turned off.
        Assert.Equal("2", Pushwoosh.Instance.tags["t"]);
        Assert.Contains("movie vid.mp4", Do("call playvideo"));
        Assert.StartsWith("scene login", Do("call signout", "show"));
        Assert.Equal("0", PlayerPrefs.GetString("email", ""));
        // Start cleared issubs, so signing out must have set it.
        Assert.True(strat.issubs);
        Assert.Contains("the app ends", Do("call playvid", "call loada", "call quit"));
    }

    [Fact]
    public void BrokersShowOneLogoPerBrokerTwoARow()
    {
        Start();
        string shown = Do("call loadbrok", "show");
        // Two logos to a row: x is -200 on the left and 190 on the right, and the third broker
        // starts a new row 115 lower, at 2635 instead of 2750.
        Assert.Contains("http://b1.example/: sprite broker1.png at (-200, 2750, 0)", shown);
        Assert.Contains("http://b2.example/: sprite broker2.png at (190, 2750, 0)", shown);
        Assert.Contains("http://b3.example/: sprite broker3.png at (-200, 2635, 0)", shown);
        Assert.Contains("open http://b2.example/", Do("call clc http://b2.example/"));
        Assert.StartsWith("scene login", Do("key escape", "show"));
        // SignUp restarts the app, so about is reached here from daily, where escape ends the app.
        SignUp();
        Assert.Contains("the app ends", Do("call loada", "key escape"));
    }

    [Fact]
    public void ANewerNotificationIsShownOnce()
    {
        string shown = SignUp();
        // The notification line is printed exactly once during sign-up.
        Assert.Single(shown.Split('\n'), line => line.StartsWith("notification ") && line.EndsWith(": new"));
        Assert.DoesNotContain("notification", Do("wait 6"));
        // mn holds 2 after the notification was shown, and it stays silent through the wait and
        // through the scene changes.
        Assert.Equal(2, PlayerPrefs.GetInt("mn", 0));
        Assert.DoesNotContain("notification", Do("call loadh", "call loadd"));
    }

    [Fact]
    public void APickedDateReloadsHistory()
    {
        SignUp();
        Do("call loadh");
        Assert.Contains("date dialog", Do("call selectdate"));
        // A fixed past date, so the rows come from the test data and not from today.
        string shown = Do("pick 2026-11-20", "show");
        Assert.Contains(Shown(new DateTime(2026, 11, 20)), shown);
        Assert.Contains("r0c0: \"EUR/USD\"", shown);
    }

    [Fact]
    public void ClickingACellFocusesItAndADragOrScrollClearsIt()
    {
        SignUp();
        Assert.Contains("head5: \"Time\"", Do("show"));
        Assert.Contains("r0c2: \"1.1\" (focused)", Do("click r0c2", "show"));
        // A click also writes the clicked column to Unity's log.
        Assert.Contains("You Clicked:  Column: 2", Log);
        Assert.DoesNotContain("(focused)", Do("drag body", "show"));
        // A scroll of the vertical bar clears the focus just as a drag of the body does.
        Assert.DoesNotContain("(focused)", Do("click r0c2", "drag vscroll", "show"));
        // The loading object has turned, so the spinner has been rotating.
        Assert.NotEqual(0, GameObject.Find("loading").transform.rotation.eulerAngles.z);
    }
}
