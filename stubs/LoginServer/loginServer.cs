// Stands in for the Bright Path login server (not to be had here): serves, on localhost, the pages that
// myLogin.LoginToDB posts to, with the accounts and exam certificates of data.txt beside it.
// It is also the licence server, and it always refuses: every account's licence ended the day before the
// server's date, with the authCode of thirty zeros, and every certificate's window closed then, with no uses left.
// Usage: dotnet run --project stubs/LoginServer [-- PORT]   (8613 by default, the port that pubvar's addresses name)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public static class loginServer
{
    const string zeroAuthCode = "000000000000000000000000000000";   //no licence
    static readonly Dictionary<string, string[]> accounts = new Dictionary<string, string[]>(), certs = new Dictionary<string, string[]>();

    static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 8613);
        Thread.Sleep(Timeout.Infinite);
    }

    // reads data.txt and serves on localhost:port in the background
    public static void Start(int port)
    {
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data.txt")))
        {
            string[] f = line.Split(';');
            if (f[0] == "account")
                accounts[f[1]] = f;
            else if (f[0] == "cert")
                certs[f[1]] = f;
        }

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        Console.WriteLine("Login server stand-in on http://localhost:" + port + "/");
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer = Answer(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd()));
                if (answer == null)
                    context.Response.StatusCode = 404;
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? "not found"));
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }

    // the page's answer in the form LoginToDB parses; null for an unknown page
    static string Answer(string page, NameValueCollection form)
    {
        DateTime now = DateTime.Now;
        string lastDay = now.AddDays(-1).ToString("yyyy-MM-dd");
        switch (page)
        {
            case "/login.php":
                if (!accounts.TryGetValue(form["email"] ?? string.Empty, out string[] a))
                    return "-5";
                //f1 password, f2 licence's last day, f3 users online, f4 authCode, f5 word-count checksum, f7 permit ID, f9 name, f10 f11 English names, f12 name format
                return "[[\"" + string.Join("\";\"", "", a[2], lastDay, "0", zeroAuthCode, "0", "", a[3], "", a[4], a[5], a[6], a[7], "0") + "\"]]";
            case "/servertime.php":
                return now.ToString("yyyyMMdd HHmmss");
            case "/getcert.php":
                if (!certs.TryGetValue(form["xcert"] ?? string.Empty, out string[] c))
                    return "-1";
                //id, dates and times of the window, authCode, maxQty, usedQty
                return "[[\"" + string.Join("\",\"", c[2], lastDay, lastDay, "00:00:00", "23:59:59", zeroAuthCode) + "\"," + c[3] + "," + c[3] + "]]";
            case "/amtdiff.php":
                Console.WriteLine("Word-count report: " + form);
                return "1";
        }
        return null;
    }
}
