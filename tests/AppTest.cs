using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using IAPC.Android.Core;
using LORMETRO.Widgets.Table;
using Xunit;

// The engine stand-in is one static frame loop, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the app as a user does: the replacement server on a free port with the tests' data,
/// WWW_SERVER pointing at it, and the player's scenes and typed commands.
/// </summary>
public abstract class AppTest
{
    protected static readonly string server;
    private static readonly string closed;
    private readonly StringWriter output = new StringWriter();
    private readonly StringWriter log = new StringWriter();

    static AppTest()
    {
        int port = FreePort();
        Server.Start(port, Path.Combine(AppContext.BaseDirectory, "data.json"));
        server = "http://127.0.0.1:" + port;
        closed = "http://127.0.0.1:" + FreePort();
        Environment.SetEnvironmentVariable("WWW_SERVER", server);
    }

    private static int FreePort()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        return port;
    }

    /// <summary>Sends the app's requests to a closed port, as with no network, or back to the server.</summary>
    protected static void Offline(bool offline)
    {
        Environment.SetEnvironmentVariable("WWW_SERVER", offline ? closed : server);
    }

    /// <summary>Starts the app at black, with the statics and billing of a new process.</summary>
    protected void Start(int width = 1080, int height = 1920)
    {
        Console.SetOut(output);
        Console.SetError(log);
        strat.issubs = false;
        signup.splitString = null;
        history.trav = false;
        performance.trav = false;
        typeof(black).Assembly.GetType("date").GetField("selectedDate").SetValue(null, DateTime.Now);
        IAPCross.Instance.TestSetSubscribed("103", false);
        Player.Boot(width, height);
    }

    /// <summary>Types the commands; returns what they printed on standard output.</summary>
    protected string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Player.Do(command);
        }
        return output.ToString();
    }

    /// <summary>Unity's log: what the scripts printed.</summary>
    protected string Log { get { return log.ToString(); } }

    /// <summary>Signs up a new account in its trial, which lands on daily; returns what that printed.</summary>
    protected string SignUp()
    {
        Start();
        Do("call signup");
        return SendForm();
    }

    /// <summary>Fills sign-up's form with a new email and sends it; returns what that printed.</summary>
    protected string SendForm()
    {
        return Do("type email " + Guid.NewGuid().ToString("N") + "@test.example", "type password pw",
            "type confirm pw", "type fname Ann", "type lname Lee", "type phone 555", "type code 1", "call sup");
    }

    protected string LogIn(string email)
    {
        return Do("type email " + email, "type password pw", "call logclick", "show");
    }

    protected static string Shown(DateTime day)
    {
        return "datetxt: \"" + day.ToString("dd-M-yyyy") + "\"";
    }

    /// <summary>The previous business day, where history and performance open.</summary>
    protected static DateTime PreviousBusinessDay()
    {
        DateTime today = DateTime.Today;
        return today.AddDays(today.DayOfWeek == DayOfWeek.Monday ? -3 : today.DayOfWeek == DayOfWeek.Sunday ? -2 : -1);
    }
}
