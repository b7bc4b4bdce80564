/*
 * Checks the rules the jobs depend on: login's answers for each test account with billing paid or
 * unpaid, the order in which sign-up's checks refuse a form, and the history and performance
 * tables on fixed dates. Open reaches either table, and each Theory runs once for both.
 */
using System;
using System.Text.RegularExpressions;
using IAPC.Android.Core;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: login's answers, sign-up's checks, and the history and
/// performance tables.
/// </summary>
public class RuleTests : AppTest
{
    [Fact]
    public void LoginAnswersWithBillingUnpaid()
    {
        Start();
        Assert.Contains("incorrect: \"Incorrect email or password\"", LogIn("nobody@test.example"));
        string shown = LogIn("paid@test.example");
        Assert.StartsWith("scene login", shown);
        // A known account with billing unpaid stays on login with a resubscribe message and
        // Subscribe on the button.
        Assert.Contains("incorrect: \"Resubscribe to", shown);
        Assert.Contains("lgtxt: \"Subscribe\"", shown);
        Start();
        shown = LogIn("over@test.example");
        Assert.Contains("incorrect: \"Resubscribe to", shown);
        Assert.Contains("lgtxt: \"Subscribe\"", shown);
        // Pressing the button again while billing is still unpaid keeps login and logs the unpaid
        // product 103.
        Assert.StartsWith("scene login", Do("call logclick", "show"));
        Assert.Contains("billing: 103 is not paid", Log);
    }

    [Fact]
    public void LoginAnswerTwoOpensDailyWithTheSubscription()
    {
        Start();
        // Billing is set to paid before the login, so this account goes straight to daily.
        IAPCross.Instance.TestSetSubscribed("103", true);
        Assert.Contains("scene daily (", LogIn("paid2@test.example"));
    }

    [Fact]
    public void SignUpRefusesABadForm()
    {
        Start();
        // The mismatched confirm is reported before the empty fields, and these come before the
        // email format and the already-registered checks below.
        Do("call signup", "type email a@test.example", "type password pw", "type confirm px", "call sup");
        Assert.Contains("msg: \"Passwords don't match\"", Do("show"));
        Assert.Contains("msg: \"Please fill all fields\"", Do("type confirm pw", "call sup", "show"));
        Do("type fname Ann", "type lname Lee", "type phone 555", "type code 1", "type email a-test", "call sup");
        Assert.Contains("msg: \"Please Enter A Valid Email\"", Do("show"));
        Assert.Contains("msg: \"Email Already registered\"", Do("type email trial@test.example", "call sup", "show"));
        Assert.StartsWith("scene login", Do("key escape", "show"));
    }

    // history is behind the login; per opens from it.
    private void Open(string scene)
    {
        // History needs a signed-up account; any other name opens performance from login.
        if (scene == "history")
        {
            SignUp();
            Do("call loadh");
        }
        else
        {
            Start();
            Do("call playvid");
        }
    }

    [Theory]
    [InlineData("history")]
    [InlineData("per")]
    public void TableTotalsTheResultsThatParseOrNotesNoData(string scene)
    {
        Open(scene);
        // 2026-11-20 is a Friday whose data has four rows: the third row's result reads open and
        // the fourth row's reads 15.
        string shown = Do("call selectdate", "pick 2026-11-20", "show");
        Assert.Contains("r2c0: \"USD/JPY\"", shown);
        Assert.Contains("r2c5: \"open\"", shown);
        Assert.Contains("r3c5: \"15\"", shown);
        Assert.DoesNotContain("r4c0", shown);
        // 2026-11-22 is a Sunday, so the table notes no data and drops even its header.
        shown = Do("call selectdate", "pick 2026-11-22", "show");
        Assert.Contains("nodat", shown);
        Assert.DoesNotContain("head0", shown);
    }

    [Theory]
    [InlineData("history")]
    [InlineData("per")]
    public void TableStepsBetweenBusinessDays(string scene)
    {
        Open(scene);
        // 2026-11-23 is a Monday: yest skips the weekend back to Friday the 20th, and tomm returns
        // to Monday.
        Do("call selectdate", "pick 2026-11-23");
        Assert.Contains(Shown(new DateTime(2026, 11, 20)), Do("call yest", "show"));
        Assert.Contains(Shown(new DateTime(2026, 11, 23)), Do("call tomm", "show"));
        Do("call selectdate", "pick " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
        // Starting from yesterday, two steps forward must not go past today.
        string day = Regex.Match(Do("call tomm", "call tomm", "show"), "datetxt: \"(.*)\"").Groups[1].Value;
        Assert.True(DateTime.ParseExact(day, "dd-M-yyyy", null) <= DateTime.Today);
    }
}
