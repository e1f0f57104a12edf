/*
 * Drives Level1 through Program's own scenes and Engine.Frame. The constructor runs before each
 * test and resets the shared static state: an empty PlayerPrefs file in the temp folder,
 * Engine.quit, and the menu, which one F1 frame turns into Level1. Touch, Hit and Win build on
 * Frames, moving an object onto the player, because Engine only sends OnCollisionEnter2D to pairs
 * that were apart the frame before.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

// Each test opens Level1 through the start's own scenes and plays frames with keys held.
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(PlayerPrefs.path);
        Engine.quit = false;
        Scenes();
        // The load happens at the end of this frame, so Level1's Start comes with the next frame.
        Frames(1, KeyCode.F1);
    }

    static Text Text(string name) => Find(name).GetComponent<Text>();
    static Vector3 At(string name) => Find(name).transform.position;
    static bool Shown(string name) => Find(name).activeSelf;
    /// <summary>
    /// GetFloat throws for a key that was never saved, so call this only after a win. The format
    /// {0,6:0.0} turns 1.5 into Best Time:    1.5 sec.
    /// </summary>
    static string Times() => string.Format("Best Time: {0,6:0.0} sec.Last Time: {1,6:0.0} sec.", PlayerPrefs.GetFloat("zeitAlt"), PlayerPrefs.GetFloat("letzteZeit"));
    static string Shows() => Text("BesteZeit").text + Text("LetzteZeit").text;

    static void Frames(int n, params KeyCode[] keys)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame(keys);
        }
    }

    // After a frame apart, puts the object onto the player, so that the next frame is a touch.
    static void Touch(string name)
    {
        Frames(1);
        Find(name).transform.position = At("Spieler");
        Frames(1);
    }

    // A hazard hit, after which the hazard goes back to where it was.
    static void Hit()
    {
        var away = At("Gefahr1");
        Touch("Gefahr1");
        // In HazardHitsTakeLivesUntilLost the player is hit at its start, where it respawns, so a
        // hazard left there would hit it again.
        Find("Gefahr1").transform.position = away;
    }

    static void Win(int coins = 6)
    {
        // A RightArrow frame starts the round, as SteeringClampsAndStartsRound shows. The default
        // of six touches matches the level's coin count.
        Frames(1, KeyCode.RightArrow);
        for (int i = 0; i < coins; i++)
        {
            Touch("Gewinn");
        }
    }

    [Fact]
    public void MenuF1LoadsLevel1()
    {
        Scenes();
        Assert.DoesNotContain(Engine.objects, o => o.name == "Spieler");
        Frames(1, KeyCode.F1);
        Assert.True(Shown("Spieler"));
    }

    [Fact]
    public void HazardTurnsBackPastTwo()
    {
        // Gefahr1 moves right every frame while it is at or below start + 2, and on the frame
        // after that it moves left.
        float start = At("Gefahr1").x, x = start;
        while (x <= start + 2)
        {
            Frames(1);
            Assert.True(At("Gefahr1").x > x);
            x = At("Gefahr1").x;
        }
        Frames(1);
        Assert.True(At("Gefahr1").x < x);
    }

    [Fact]
    public void SteeringClampsAndStartsRound()
    {
        Frames(5, KeyCode.DownArrow);
        // Holding down at the bottom leaves y at -4.4 and the info shown. Then 60 right frames
        // reach the limit 8.3 and show 60 × 0.02 = 1.2 seconds.
        Assert.Equal(-4.4f, At("Spieler").y);
        Assert.True(Text("Info").enabled);
        Frames(60, KeyCode.RightArrow);
        Assert.Equal(8.3f, At("Spieler").x);
        Assert.False(Text("Info").enabled);
        Assert.Equal("Time:    1.2 sec.", Text("Zeit").text);
    }

    [Fact]
    public void CoinsMoveUpTheRowsAndWin()
    {
        Frames(1, KeyCode.RightArrow);
        float[] rows = { -2.7f, 0.15f, 0.15f, 3f, 3f };
        for (int i = 0; i < 5; i++)
        {
            Touch("Gewinn");
            Assert.Equal("Coins: " + (i + 1) + " / 6", Text("Coins").text);
            Assert.Equal(rows[i], At("Gewinn").y);
        }
        Touch("Gewinn");
        Assert.Equal("You win!", Text("Info").text);
        Assert.False(Shown("Spieler") || Shown("Gewinn"));
        Assert.True(Shown("new") && Shown("quit") && Cursor.visible);
        float best = PlayerPrefs.GetFloat("zeitAlt");
        Assert.Equal(best, PlayerPrefs.GetFloat("letzteZeit"));

        Click("new");
        // The 50 extra frames make this round longer, so the best time stays and the last time is
        // larger.
        Frames(50, KeyCode.RightArrow);
        Win();
        Assert.Equal(best, PlayerPrefs.GetFloat("zeitAlt"));
        Assert.True(PlayerPrefs.GetFloat("letzteZeit") > best);

        Click("new");
        Find("Spieler").GetComponent<Spieler>().mustHaveCoins = 2;
        Win(2);
        Assert.Equal("Coins: 2 / 2You win!", Text("Coins").text + Text("Info").text);
    }

    [Fact]
    public void HazardHitsTakeLivesUntilLost()
    {
        Hit();
        Assert.Equal("Lives: 2", Text("Lives").text);
        Assert.False(Shown("Spieler"));
        // 101 frames are 2.02 seconds of game time, after which the player is back at its start.
        Frames(101);
        Assert.Equal(new Vector3(0, -4.4f, 0), At("Spieler"));
        Assert.True(Shown("Spieler"));
        Hit();
        Frames(101);
        Hit();
        Assert.Equal("You Lost!", Text("Info").text);
        Assert.True(Shown("new") && Shown("quit"));
    }

    [Fact]
    public void NewGameResetsOnlyAfterTheRound()
    {
        Frames(10, KeyCode.RightArrow);
        // This is called directly because the button is hidden during a round. It changes nothing,
        // and 10 frames of RightArrow leave x near 2, checked to three decimals.
        Find("Spieler").GetComponent<Spieler>().SpielNeuButton_Click();
        Assert.Equal(2, At("Spieler").x, 3);
        Win();
        Click("new");
        Assert.Equal("Coins: 0 / 6Lives: 3Time: 0.0 sec." + Times(), Text("Coins").text + Text("Lives").text + Text("Zeit").text + Shows());
        Assert.Equal(new Vector3(0, -4.4f, 0), At("Spieler"));
        Assert.Equal(new Vector3(4, -2.7f, 0), At("Gewinn"));
        Assert.False(Shown("new") || Shown("quit"));
    }

    [Fact]
    public void EscAndQuitButtonEndTheRun()
    {
        Frames(1, KeyCode.Escape);
        Assert.True(Engine.quit);
        Engine.quit = false;
        Win();
        Click("quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SavedTimesShownInLevel1()
    {
        Win();
        Scenes();
        // The first frame loads Level1. The second runs Level1's first frame, after which the
        // labels show the saved times.
        Frames(2, KeyCode.F1);
        Assert.Equal(Times(), Shows());
    }
}
