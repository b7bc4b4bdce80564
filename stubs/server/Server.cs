// Working replacement for the app's PHP web server: a small HTTP server on 127.0.0.1 that answers
// the app's routes from a JSON data file (see data.json). Accounts are kept in memory.
// Usage: server PORT DATAFILE
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class Server
{
    public class Account
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string Fname { get; set; }
        public string Lname { get; set; }
        public string Phone { get; set; }
        public string Code { get; set; }
        public string Signup { get; set; }
        public string State { get; set; }     // "trial", "subscribed" or "unsubscribed"
    }

    public class Signal
    {
        public string Date { get; set; }
        public string Currency { get; set; }
        public string Side { get; set; }
        public string Entry { get; set; }
        public string Tp { get; set; }
        public string Sl { get; set; }
        public string Time { get; set; }
        public string Result { get; set; }
    }

    public class Outlook
    {
        public string Curr { get; set; }
        public string Date { get; set; }
        public string Daily { get; set; }
        public string Weekly { get; set; }    // "up" or "down"
    }

    public class Notification
    {
        public int Id { get; set; }
        public string Message { get; set; }
    }

    public class Banner
    {
        public string Image { get; set; }
        public string Link { get; set; }
    }

    public class Data
    {
        public List<Account> Accounts { get; set; } = new List<Account>();
        public List<Signal> Signals { get; set; } = new List<Signal>();
        public List<Outlook> Outlook { get; set; } = new List<Outlook>();
        public List<string> News { get; set; } = new List<string>();
        public List<Notification> Notifications { get; set; } = new List<Notification>();
        public Dictionary<string, Banner> Banners { get; set; } = new Dictionary<string, Banner>();
        public List<Banner> Brokers { get; set; } = new List<Banner>();
    }

    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]);
        Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    // Serves on 127.0.0.1:port from the data file; uploads/ beside it holds the images.
    public static HttpListener Start(int port, string dataFile)
    {
        Data data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        string uploads = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "uploads");
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = null;
                try { body = Answer(data, uploads, context.Request); } catch (FormatException) { }
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.OutputStream.Write(body ?? new byte[0]);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    // A date of the data file: yyyy-MM-dd, or a whole number of days from today.
    static DateTime Day(string s)
    {
        int days;
        return int.TryParse(s, out days) ? DateTime.Today.AddDays(days) : DateTime.Parse(s, CultureInfo.InvariantCulture);
    }

    static DateTime Asked(string s)
    {
        return DateTime.ParseExact(s ?? "", "yyyy-M-d", CultureInfo.InvariantCulture);
    }

    // Every field followed by its separator, as the PHP loops write them.
    static string Fields(IEnumerable<string> fields, string separator)
    {
        return string.Concat(fields.Select(f => f + separator));
    }

    static byte[] Answer(Data data, string uploads, HttpListenerRequest request)
    {
        string path = request.Url.AbsolutePath;
        string file = path.Substring(path.LastIndexOf('/') + 1);
        var q = request.QueryString;
        if (path.StartsWith("/dashboard/theme/uploads/"))
        {
            string image = Path.Combine(uploads, Path.GetFileName(file));
            return File.Exists(image) ? File.ReadAllBytes(image) : null;
        }
        string answer = null;
        Account account;
        switch (file)
        {
            case "getem.php":
                answer = Fields(data.Accounts.Select(a => a.Email), "|");
                break;
            case "signupmobile.php":
                answer = "0";
                if (!data.Accounts.Any(a => a.Email == q["email"]))
                {
                    data.Accounts.Add(new Account
                    {
                        Email = q["email"], Password = q["password"], Fname = q["fname"], Lname = q["lname"],
                        Phone = q["phone"], Code = q["code"], Signup = DateTime.Today.ToString("yyyy-MM-dd"), State = "trial"
                    });
                    answer = "1";
                }
                break;
            case "loginmobile.php":
                account = data.Accounts.FirstOrDefault(a => a.Email == q["email"] && a.Password == q["password"]);
                answer = account == null ? "0" : account.State == "subscribed" ? "2"
                    : account.State != "unsubscribed" && DateTime.Today < Day(account.Signup).AddDays(7) ? "1" : "3";
                break;
            case "unsubmobile.php":
                account = data.Accounts.FirstOrDefault(a => a.Email == q["em"] && a.Password == q["ps"]);
                if (account != null) account.State = "unsubscribed";
                answer = account == null ? "0" : "1";
                break;
            case "renmobile.php":
                account = data.Accounts.FirstOrDefault(a => a.Email == q["em"]);
                if (account != null) account.State = "subscribed";
                answer = account == null ? "f" : "t";
                break;
            case "currencydaily.php":
            case "currency.php":
                if (q["curr"] == null && file == "currencydaily.php")
                {
                    answer = Fields(data.Signals.Where(s => Day(s.Date) == DateTime.Today)
                        .SelectMany(s => new[] { s.Currency, s.Side, s.Entry, s.Tp, s.Sl, s.Time }), "&");
                }
                else
                {
                    answer = string.Concat(data.Outlook.Where(o => o.Curr == q["curr"] && Day(o.Date) == Asked(q["date"])).Select(o => o.Daily));
                }
                break;
            case "currencyweekly.php":
                // The direction of the week: the latest outlook on or before that date.
                answer = string.Concat(data.Outlook.Where(o => o.Curr == q["curr"] && Day(o.Date) <= Asked(q["date"]))
                    .OrderBy(o => Day(o.Date)).Select(o => o.Weekly + " arrow").TakeLast(1));
                break;
            case "currencyhistory.php":
                answer = Fields(data.Signals.Where(s => Day(s.Date) == Asked(q["date"]))
                    .SelectMany(s => new[] { s.Currency, s.Side, s.Entry, s.Tp, s.Sl, s.Result }), "&");
                break;
            case "instructionm.php":
                answer = Fields(data.News, ">");
                break;
            case "notification.php":
                answer = string.Concat(data.Notifications.OrderBy(n => n.Id).Select(n => n.Id + ">" + n.Message).TakeLast(1));
                break;
            case "getbroke.php":
                answer = Fields(data.Brokers.SelectMany(b => new[] { b.Image, b.Link }), "^");
                break;
            default:
                Banner banner;
                // getlogin.php, getupdate.php, gethistory.php, getperformance.php, getstrategy.php
                if (file.StartsWith("get") && data.Banners.TryGetValue(file.Substring(3).Replace(".php", ""), out banner))
                {
                    answer = banner.Image + "^" + banner.Link;
                }
                break;
        }
        return answer == null ? null : Encoding.UTF8.GetBytes(answer);
    }
}
