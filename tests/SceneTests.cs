/*
 * Checks the login scene through player's simulated frames: what the first frame shows, that a bad
 * email or empty password stops before any login, which calls the three other buttons make, and
 * that a typed email reappears in a new scene. The static fields of pubvar, GUI and Application
 * are shared across tests, so the attribute below runs every test in the assembly one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]   //pubvar is static, as in the program

public class SceneTests
{
    [Fact]
    public void FirstFrameShowsTitleButtonsAndFooter()
    {
        string screen = player.Frame(player.LoadScene(), null);

        Assert.StartsWith("Bright Path Courseware - Login\n", screen);
        Assert.Contains("<Login>\n<Help>\n<Copyright>\n<Web Site>\n", screen);
        Assert.EndsWith("Copyright © 2013~2026 All rights reserved.\nBright Path (Bright Path Courseware) Inc.\nVersion 2026.1.0", screen);
    }

    [Theory]
    [InlineData("you@example", "secret")]
    [InlineData("you@example.com", "")]
    public void LoginWithMalformedEmailOrNoPasswordSendsNothing(string email, string password)
    {
        // An empty password with a well-formed email also yields text 6.
        player.Frame(player.LoadScene(), "Login", email, password);

        Assert.Equal(pubvar.StrTable[6], pubvar.myMsg);   //a login sent would have changed it
    }

    [Fact]
    public void HelpAndWebSiteOpenTheirPagesAndCopyrightLoadsItsScene()
    {
        mainscenecode1 scene = player.LoadScene();
        // The Application stub reports OpenURL and LoadLevel only by writing to the console, so
        // the output is captured. The real writer is restored before the asserts.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        player.Frame(scene, "Help");
        player.Frame(scene, "Web Site");
        player.Frame(scene, "Copyright");
        Console.SetOut(console);

        Assert.Equal(new[] { "OpenURL: " + pubvar.HelpBaseAddr, "OpenURL: " + pubvar.serverBaseAddr, "LoadLevel: CopyrightScene" },
            log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void NewSceneShowsTheEmailSavedAtLogin()
    {
        player.Frame(player.LoadScene(), "Login", "saved@example", "secret");
        // With the static value cleared, the new scene cannot simply be showing it. The email
        // should return even though "saved@example" fails the format check.
        pubvar.stringOfEmail = string.Empty;

        Assert.Contains("\n[saved@example]\n", player.Frame(player.LoadScene(), null));
    }
}
