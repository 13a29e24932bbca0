using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// LoginToDB through the login server's stand-in, started on a free loopback port with pubvar's addresses pointed at it
public class LoginTests
{
    /// <summary>
    /// Started once for the class. xUnit builds a new instance for every test, so the constructor
    /// runs each time while the server and its port stay the same.
    /// </summary>
    static readonly int serverPort = StartServer();

    public LoginTests()
    {
        // Needed because the no-server test points the addresses at an unused port.
        PointAt(serverPort);
        pubvar.xmode = 0;
        pubvar.atxt1 = pubvar.atxt2 = string.Empty;
        Application.loadedLevelName = null;
    }

    static int StartServer()
    {
        int port = FreePort();
        loginServer.Start(port);
        return port;
    }

    static int FreePort()
    {
        // Port 0 lets the system choose a free port, which is read back and then released so the
        // server can bind it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static void PointAt(int port)
    {
        pubvar.LoginURL = new UriBuilder(pubvar.LoginURL) { Port = port }.ToString();
        pubvar.LoginURL2 = new UriBuilder(pubvar.LoginURL2) { Port = port }.ToString();
        pubvar.getCertURL = new UriBuilder(pubvar.getCertURL) { Port = port }.ToString();
        pubvar.AmtDiffURL = new UriBuilder(pubvar.AmtDiffURL) { Port = port }.ToString();
    }

    static string Login(string email, string password)
    {
        // Uses a fresh scene, with the email and password typed and Login clicked in its first
        // frame.
        player.Frame(player.LoadScene(), "Login", email, password);
        return pubvar.myMsg;
    }

    [Fact]
    public void LoginFindsTheAccountChecksThePasswordAndRefusesTheExpiredLicence()
    {
        Assert.Equal(pubvar.StrTable[16], Login("nobody@example.com", "secret"));
        Assert.Equal(pubvar.StrTable[30], Login("student@example.com", "wrong"));
        Assert.Equal(pubvar.StrTable[29], Login("student@example.com", "secret"));
        Assert.Equal(0, pubvar.LoginSuccessFlag);
        Assert.Null(Application.loadedLevelName);
    }

    [Fact]
    public void LoginWithNoServerSaysItCantBeReached()
    {
        // No listener has this port, so the post fails and the login reports text 71.
        PointAt(FreePort());

        Assert.Equal(pubvar.StrTable[71], Login("student@example.com", "secret"));
    }

    [Fact]
    public void InvigilatorLoginChecksTheInvigilatorAndTheCertificatesWindow()
    {
        mainscenecode1 scene = player.LoadScene();
        pubvar.stringOfPwd = "secret";
        pubvar.xmode = 2;
        pubvar.atxt1 = "EXAM2026";
        pubvar.atxt2 = "nobody@example.com";
        // The stub's StartCoroutine runs LoginToDB to its end before returning, so myMsg is
        // already final at the assert.
        scene.StartCoroutine(new myLogin().LoginToDB("student@example.com"));
        Assert.Equal(pubvar.StrTable[172], pubvar.myMsg);

        pubvar.atxt2 = "invigilator@example.com";
        scene.StartCoroutine(new myLogin().LoginToDB("student@example.com"));
        string lastDay = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
        Assert.Equal(pubvar.StrTable[19] + lastDay + "~" + lastDay + ".", pubvar.myMsg);
        Assert.Equal(1, pubvar.xmode);
        Assert.Equal(string.Empty, pubvar.atxt1);
    }
}
