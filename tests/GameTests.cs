/*
 * Plays the game end to end through Engine.Run: each test feeds in action lines, splits the
 * printed output into screens at blank lines and checks the labels, sounds and object lines in
 * them. Engine, GUI, Input and PlayerPrefs keep static state from one test to the next, so
 * parallel runs are turned off and the constructor resets the prefs. Score requests go through
 * HttpClient.DefaultProxy. By default it points at a port with no listener, so the requests fail;
 * one test points it at a score server started in the same process. The last test calls script
 * methods directly instead of through frames.
 */
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through host/ as a user would: actions in, screens out (screen 0 is the opening menu).
public class GameTests
{
    // Level 1 thrown through: five knives at the board's centre, each followed by time for the camera to come back.
    static readonly string[] LevelOne = ["press New Game", "click 400 300", "", "click 400 300", "", "click 400 300", "", "click 400 300", "", "click 400 300", ""];

    public GameTests()
    {
        PlayerPrefs.SetString("scores", "");
        PlayerPrefs.SetString("player_name", "Player");
        PlayerPrefs.SetString("messer_choose", "messer1");
        // FreePort frees the port again at once, so nothing listens on it. The game's requests are
        // refused and it shows its download and upload errors.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused port, which is read and then freed.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static string[] Play(params string[] actions)
    {
        var output = new StringWriter();
        // Sound lines and other console lines printed during an action's frames land in the same
        // chunk, ahead of that action's screen.
        Console.SetOut(output);
        Engine.Run(new StringReader(string.Join("\n", actions) + "\n"));
        // Each screen ends with a blank line, so splitting at "\n\n" gives one chunk per screen,
        // the opening menu first.
        return output.ToString().Split("\n\n");
    }

    static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

    /// <summary>
    /// Finds the line of an object named exactly messer whose y position starts with "1.", or gives
    /// empty when there is none.
    /// </summary>
    static string StuckKnife(string screen) => Regex.Match(screen, @"\nmesser \([-.\d]+, 1\.\d, .*").Value;

    [Fact]
    public void NewGameStartsLevelOneWithFiveKnives()
    {
        var screens = Play("press New Game");
        Assert.Contains("Error downloading: ", screens[0]);
        Assert.Contains("button: New Game", screens[0]);
        var game = screens[1];
        Assert.Contains("label: Level: 1\nlabel: Points: 0\nlabel: Level Points: 0\n", game);
        Assert.Equal(5, Count(game, "texture: messer_tex"));
    }

    [Fact]
    public void KnifeAtTheCentreScoresTenSticksAndTurnsWithTheBoard()
    {
        var screens = Play("press New Game", "click 400 300", "");
        Assert.Contains("sound: luft\nsound: tschung\n", screens[2]);
        Assert.Contains("Level Points: 10\n", screens[2]);
        Assert.Equal(4, Count(screens[2], "texture: messer_tex"));
        Assert.Contains("\nmesser (-0.8, 14.3, 0.5) (0.0, 270.0, 0.0)", screens[2]);
        Assert.NotEqual("", StuckKnife(screens[2]));
        Assert.NotEqual("", StuckKnife(screens[3]));
        // The knife's line differs between the two screens, so the knife moves while the board
        // turns.
        Assert.NotEqual(StuckKnife(screens[2]), StuckKnife(screens[3]));

        // A second click while the knife flies keeps its course.
        Play("press New Game");
        // Drives the script by hand, outside the frame loop, setting the Input statics directly.
        var knife = (messer_new)GameObject.Find("messer").GetComponent(typeof(messer_new));
        Input.mouseDown = true;
        knife.Update();
        var target = knife.klick_point;
        Input.mousePosition = new Vector3(600, 300, 0);
        knife.Update();
        Assert.Equal(target, knife.klick_point);
    }

    [Fact]
    public void KnifeOnTheRimIsLostWithoutPoints()
    {
        // Click 600 300 is 200 pixels right of centre. The camera's ray then leans 200 × tan 30° /
        // 300 ≈ 0.385 sideways per unit down, so 16 units below the camera, at the board's top (y
        // 1), it is at x ≈ 6.16, past the board's half-width of 6.
        var screen = Play("press New Game", "click 600 300")[2];
        Assert.DoesNotContain("tschung", screen);
        Assert.Contains("Level Points: 0\n", screen);
        Assert.Equal(4, Count(screen, "texture: messer_tex"));
        Assert.Equal(1, Count(screen, "\nmesser ("));
    }

    [Fact]
    public void KnifeInTheGirlEndsTheGame()
    {
        var screens = Play("press New Game", "click 440 240", "click 400 300");
        Assert.Contains("sound: ahh", screens[2]);
        Assert.Contains("label: Gameover\nlabel: You kill the Girl!\nbutton: New Game\nbutton: Back\n", screens[2]);
        Assert.Contains("\nblut (", screens[2]);
        Assert.DoesNotContain("luft", screens[3]);
    }

    [Fact]
    public void FiveKnivesEndTheLevelAndNextLevelTurnsFaster()
    {
        // screens[11] follows the wait after the fifth knife, and screens[12] follows the Next
        // Level press.
        var screens = Play([.. LevelOne, "press Next Level"]);
        Assert.Contains("sound: applaus", string.Join("", screens));
        Assert.Contains("label: Points: 50\n", screens[11]);
        Assert.Contains("label: Points: 50x1\n=50\nbutton: Next Level\n", screens[11]);
        Assert.Equal(0, Count(screens[11], "texture: messer_tex"));
        Assert.Contains("label: Level: 2\nlabel: Points: 50\nlabel: Level Points: 0\n", screens[12]);
        Assert.Equal(5, Count(screens[12], "texture: messer_tex"));
        Assert.Contains("zielscheibe (0.0, 0.0, 0.0) (0.0, 99.2, 0.0)", screens[12]);
    }

    [Fact]
    public void GameOverKeepsTheScoreAndStartsAnew()
    {
        // Level 2 ends on the girl at screens[13], and the New Game press at screens[14] shows the
        // failed upload.
        var screens = Play([.. LevelOne, "press Next Level", "click 360 240", "press New Game"]);
        Assert.Contains("Gameover", screens[13]);
        Assert.Contains("Error uploading: ", screens[14]);
        Assert.Equal("Player,50", PlayerPrefs.GetString("scores"));
        Assert.Contains("label: Level: 1\nlabel: Points: 0\nlabel: Level Points: 0\n", screens[14]);

        // A game over after only 10 points leaves the stored list as it was.
        screens = Play("press New Game", "click 400 300", "", "click 340 270", "press Back", "press New Game");
        Assert.Contains("Gameover", screens[4]);
        Assert.Equal("Player,50", PlayerPrefs.GetString("scores"));
        Assert.Contains("button: Highscore", screens[5]);
        Assert.Contains("label: Level Points: 0\n", screens[6]);
    }

    [Fact]
    public void GlobalHighscoreShowsTheUploadedScoresRanked()
    {
        var port = FreePort();
        var server = Assembly.Load("ScoreServer").EntryPoint;
        // Runs the score server's entry point in this process on a background thread. It then
        // polls for up to 10 seconds (100 tries of 100 ms) until the server accepts connections.
        new Thread(() => server.Invoke(null, [new[] { "--urls", "http://127.0.0.1:" + port }])) { IsBackground = true }.Start();
        for (var tries = 0; !Listening(port) && tries < 100; tries++) Thread.Sleep(100);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        // The name holds ";" and ",", and both lists show these as spaces.
        PlayerPrefs.SetString("player_name", "An;Bo,Cy");
        // The second game scores 40 with four centre knives and one on the rim before its game
        // over, so two scores reach the server.
        var output = string.Join("\n\n", Play([.. LevelOne, "press Next Level", "click 360 240", "press New Game",
            "click 400 300", "", "click 400 300", "", "click 400 300", "", "click 400 300", "", "click 600 300", "",
            "press Next Level", "click 360 240", "press Back", "press Highscore", "press Local"]));
        Assert.Contains("toggle on: Global\nlabel: 1. An Bo Cy  50\n2. An Bo Cy  40\n", output);
        Assert.Contains("toggle on: Local\nlabel: 1. An Bo Cy  50\n2. An Bo Cy  40\n", output);
    }

    static bool Listening(int port)
    {
        try
        {
            // A refused connection throws SocketException, which means nothing is listening yet.
            using var client = new TcpClient("127.0.0.1", port);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    [Fact]
    public void SettingsChooseTheNameAndTheSecondKnife()
    {
        // Six backspaces clear "Player", then the 15 typed letters are cut to the field's 10,
        // giving "AnnaMariaS".
        var screens = Play("press Settings", "type \\b\\b\\b\\b\\b\\bAnnaMariaSophie", "click 504 300", "press Save", "press New Game", "click 400 300");
        var knife1 = Regex.Match(screens[1], @"\nmesser1 \(-2\.0, 0\.0, 0\.0\) .*").Value;
        Assert.NotEqual("", knife1);
        Assert.Contains("\nmesser2 (2.0, 0.0, 0.0) ", screens[1]);
        Assert.DoesNotContain(knife1, screens[2]);
        Assert.Contains("field: AnnaMariaS\n", screens[2]);
        Assert.Contains("\nmesser2_box", screens[3]);
        Assert.DoesNotContain("messer1_box", screens[3]);
        Assert.Equal("messer2", PlayerPrefs.GetString("messer_choose"));
        Assert.Equal("AnnaMariaS", PlayerPrefs.GetString("player_name"));
        Assert.Contains("\nmesser (-0.8, 14.3, 0.5) (0.0, 90.0, 0.0)", screens[5]);
        Assert.EndsWith(", 269.3)", StuckKnife(screens[6]));
    }

    [Fact]
    public void LocalHighscoreListsTheBestTenFirst()
    {
        // Eleven scores, p1 to p11, worth 10 to 110; only the best ten are listed, so p1 drops
        // out.
        PlayerPrefs.SetString("scores", string.Join(";", Enumerable.Range(1, 11).Select(i => $"p{i},{i * 10}")));
        var screen = string.Join("\n\n", Play("press Highscore", "press Local"));
        Assert.Contains("label: 1. p11  110\n2. p10  100\n3. p9  90\n", screen);
        Assert.Contains("\n10. p2  20\n", screen);
        Assert.DoesNotContain("p1  10", screen);
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        // Exit stops Run, so the Settings press is never read.
        var output = string.Join("\n\n", Play("press Exit", "press Settings"));
        Assert.Contains("button: Exit", output);
        Assert.DoesNotContain("label: Name", output);
    }

    [Fact]
    public void RulesOfRingsOrderAndRadius()
    {
        var board = new collision();
        // Each pair of radii straddles a ring boundary: 0.7376 still scores 10, while 0.7377
        // scores only 5.
        var rings = new[] { (0.7376f, 10), (0.7377f, 5), (1.3713f, 5), (1.3714f, 4), (2.1255f, 4), (2.1256f, 3), (2.9095f, 3), (2.9096f, 2),
            (3.7065f, 2), (3.7066f, 1), (4.4828f, 1), (4.4829f, 0) };
        foreach (var (radius, points) in rings)
        {
            // lvl_points is static, so it is reset before each ring.
            holder.lvl_points = 0;
            board.punkte_zahler(radius);
            Assert.Equal(points, holder.lvl_points);
        }

        var menu = new menu_gui();
        // Compares the numbers after the comma: 9 comes before 10, although "9" sorts after "10"
        // as text.
        Assert.True(menu.numsort("a,9", "b,10") < 0);
        Assert.True(menu.numsort("a,100", "b,20") > 0);
        Assert.Equal(0, menu.numsort("a,7", "b,7"));

        var probe = new GameObject("probe");
        // x 3 and z 4 give √(3² + 4²) = 5, matching the expected Radius:5.
        probe.transform.position = new Vector3(3, 7, 4);
        var output = new StringWriter();
        Console.SetOut(output);
        ((radius_test)probe.AddComponent(new radius_test())).Update();
        Assert.Equal("Radius:5", output.ToString().Trim());
    }
}
