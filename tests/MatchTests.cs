/*
 * Plays whole matches through the host's text commands and checks the resulting scene against the
 * rules the game keeps. Time passes only through "wait" commands, so every asserted position,
 * label and score depends on elapsed game time. For example, the countdown steps through 3!, 2!
 * and 1! every half second before serving. Some tests call Host.Start again within the test to
 * begin a fresh match with other settings.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    [Fact]
    public void MatchTakesSkinsColourSpeedAndBlockerFromThePreferences()
    {
        // The toggles ending in 2 pick the second ball skin, paddle skin and colour; the prefab
        // names and the orange colour then show which choice reached each spawned object.
        StartMatch("toggle Ball2", "toggle Paddle2", "toggle Color2", "toggle SlowMode", "toggle ExtraBlocker");
        Color orange = new Color(1f, 0.5f, 0f, 1f);
        Assert.Equal("Ball2(Clone)", Ball.name);
        Assert.Equal(("Paddle2(Clone)", "Paddle2(Clone)"), (Paddle(-1).name, Paddle(1).name));
        Assert.Equal(orange, Ball.GetComponent<SpriteRenderer>().color);
        Assert.Equal(orange, Paddle(-1).GetComponent<SpriteRenderer>().color);
        Assert.Equal(orange, GameObject.Find("ExtraBlocker").GetComponent<SpriteRenderer>().color);
        // Slow mode shows as a time scale of 0.75 instead of 1.
        Assert.Equal(0.75f, Time.timeScale);
        // A short wait lets a frame run before the right paddle's flip is checked.
        Play("wait 0.1");
        Assert.True(Paddle(1).GetComponent<SpriteRenderer>().flipX);

        // Pausing, then scoring, opens the pause menu, whose MainMenu button leads back. Switching
        // the blocker and slow mode off for the next match must remove the blocker and reset the
        // time scale, so each start reads the preferences again.
        Play("wait 3", "input Pause", "goal left", "click MainMenu", "click Play", "toggle ExtraBlocker", "toggle SlowMode", "click StartGame");
        Assert.False(Shown("ExtraBlocker"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CountdownServesTheBallAndHidesItself()
    {
        StartMatch();
        string[] seen = new string[3];
        // Sampling at 0.25, 0.75 and 1.25 s lands in the middle of each half-second step, away
        // from its boundaries; the ball must stay still the whole time.
        for (int i = 0; i < 3; i++)
        {
            Play("wait 0.25");
            seen[i] = Text("CountDown");
            Assert.Equal(0f, Ball.GetComponent<Rigidbody2D>().velocity.magnitude);
            Play("wait 0.25");
        }
        Assert.Equal(new[] { "3!", "2!", "1!" }, seen);
        // At 1.6 s the label reads GO! and the ball has been served faster than 6 units a second;
        // by 1.8 s the label is gone.
        Play("wait 0.1");
        Assert.Equal("GO!", Text("CountDown"));
        Assert.True(Ball.GetComponent<Rigidbody2D>().velocity.magnitude > 6f);
        Play("wait 0.2");
        Assert.False(Shown("CountDown"));
    }

    [Fact]
    public void GoalScoresForTheOtherPlayerAndPutsThePiecesBack()
    {
        StartMatch();
        // The left paddle is moved up first so that its reset to (-9, 0) is visible. A goal on the
        // left side scores for player 2.
        Play("wait 2", "input LeftPaddleMove 1", "wait 0.5", "input LeftPaddleMove 0", "goal left");
        Assert.Equal(("0", "1"), (Text("PointsPlayer1"), Text("PointsPlayer2")));
        Assert.Equal(Vector3.zero, Ball.transform.position);
        Assert.Equal(0f, Ball.GetComponent<Rigidbody2D>().velocity.magnitude);
        Assert.Equal(new Vector3(-9f, 0f), Paddle(-1).transform.position);
        // Each goal restarts the countdown at 3!.
        Assert.Equal("3!", Text("CountDown"));

        Play("goal right");
        Assert.Equal(("1", "1"), (Text("PointsPlayer1"), Text("PointsPlayer2")));
    }

    [Fact]
    public void ReachingTheTargetShowsTheWinnerAndRestartPlaysAgain()
    {
        // Each case starts over and plays to 2 points, waiting out the countdown before each goal.
        // The winner text is German, and a computer opponent's win names the computer instead of
        // Spieler 2.
        foreach ((string ai, string goal, string winner) in new[] { ("AIOff", "right", "Spieler 1 gewinnt!"), ("AIOff", "left", "Spieler 2 gewinnt!"), ("AIMedium", "left", "Computer gewinnt!") })
        {
            Host.Start();
            StartMatch("toggle " + ai, "type Points 2");
            Play("wait 2", "goal " + goal);
            Assert.False(Shown("WinCanvas"));
            Play("wait 2", "goal " + goal);
            Assert.Equal(winner, Text("WinnerText"));
        }

        // After a win, no countdown follows by itself; only Restart zeroes both scores, hides the
        // win canvas and serves again after a new countdown.
        Play("wait 2");
        Assert.False(Shown("CountDown"));
        Play("click Restart");
        Assert.Equal(("0", "0"), (Text("PointsPlayer1"), Text("PointsPlayer2")));
        Assert.False(Shown("WinCanvas"));
        Play("wait 2");
        Assert.True(Ball.GetComponent<Rigidbody2D>().velocity.magnitude > 6f);
    }

    [Fact]
    public void PauseWaitsForThePointAndResumeCountsDownAgain()
    {
        StartMatch("toggle SlowMode");
        // A pause asked for mid-rally only shows PauseText and keeps time running at the slow-mode
        // scale; the menu waits until the point ends.
        Play("wait 3", "input Pause");
        Assert.True(Shown("PauseText"));
        Assert.Equal(0.75f, Time.timeScale);
        Assert.False(Shown("PauseMenu"));

        // Once the point ends, time freezes at scale 0 and the pause menu appears instead of the
        // countdown.
        Play("goal right", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PauseMenu"));
        Assert.False(Shown("CountDown"));

        // Resume restores 0.75, not 1, and starts a fresh countdown. The next goal, with no pause
        // pending, opens no menu.
        Play("click Resume");
        Assert.Equal(0.75f, Time.timeScale);
        Assert.False(Shown("PauseMenu") || Shown("PauseText"));
        Assert.Equal("3!", Text("CountDown"));
        Play("goal right");
        Assert.False(Shown("PauseMenu"));
    }

    [Fact]
    public void StuckBallRestartsTheRoundOnlyOnceLaunched()
    {
        StartMatch();
        // At 0.75 s the countdown is on its second step.
        Play("wait 0.75");
        Assert.Equal("2!", Text("CountDown"));

        // A hit with the small pair 0.3, 0.2 after the 2 s launch counts as a stuck ball. The ball
        // goes back to the centre and the countdown restarts, and neither player scores.
        Play("wait 1.25", "hit 0.3 0.2");
        Assert.Equal(Vector3.zero, Ball.transform.position);
        Assert.Equal("3!", Text("CountDown"));
        Assert.Equal(("0", "0"), (Text("PointsPlayer1"), Text("PointsPlayer2")));
    }

    [Fact]
    public void HumanPaddleFollowsItsInputWithinBounds()
    {
        StartMatch();
        // From y 0, half a second of full input reaches 2.4 to 2.7, about 5 units a second. One
        // more second would pass 4.4, so the paddle stops there. The same bound holds at -4.4, and
        // zero input holds the paddle in place.
        Play("wait 2", "input LeftPaddleMove 1", "wait 0.5");
        Assert.InRange(Paddle(-1).transform.position.y, 2.4f, 2.7f);
        Play("wait 1");
        Assert.Equal(4.4f, Paddle(-1).transform.position.y);
        Play("input LeftPaddleMove -1", "wait 3");
        Assert.Equal(-4.4f, Paddle(-1).transform.position.y);
        Play("input LeftPaddleMove 0", "wait 0.5");
        Assert.Equal(-4.4f, Paddle(-1).transform.position.y);
        Play("input RightPaddleMove 1", "wait 0.5");
        Assert.InRange(Paddle(1).transform.position.y, 2.4f, 2.7f);
    }

    [Fact]
    public void ComputerPaddleFollowsTheBallOnlyWithinItsArea()
    {
        // The expert computer paddle follows a ball sent up toward its side. The easy one stays at
        // 0 for a ball heading away, and it ignores RightPaddleMove input because the computer
        // controls it.
        StartMatch("toggle AIExpert");
        Play("wait 1.55", "hit 20 10", "wait 0.5");
        Assert.True(Paddle(1).transform.position.y > 1f);

        Host.Start();
        StartMatch("toggle AIEasy");
        Play("wait 1.55", "hit -20 10", "input RightPaddleMove 1", "wait 0.5");
        Assert.Equal(0f, Paddle(1).transform.position.y);
    }

    [Fact]
    public void SpecialModeShowsTheSideTheBallMovesAway()
    {
        // Nothing shows during the countdown. A ball sent right shows the left marker, one sent
        // left shows the right marker, and a goal hides both.
        StartMatch("toggle SpecialMode");
        Play("wait 1");
        Assert.False(Shown("LeftSpecial") || Shown("RightSpecial"));

        Play("wait 1", "hit 10 0", "wait 0.1");
        Assert.True(Shown("LeftSpecial") && !Shown("RightSpecial"));
        Play("hit -10 0", "wait 0.1");
        Assert.True(Shown("RightSpecial") && !Shown("LeftSpecial"));
        Play("goal left");
        Assert.False(Shown("LeftSpecial") || Shown("RightSpecial"));
    }

    [Fact]
    public void ExtraBlockerSweepsAfterTheCountdownAndRestartsOnAPoint()
    {
        StartMatch("toggle ExtraBlocker");
        Transform blocker = GameObject.Find("ExtraBlocker").transform;
        // The blocker waits at -4.4 through the countdown, then climbs. After 3 s more it has come
        // back down from the top, so it is below 4.4 but above the earlier reading. Half a second
        // later it is lower still, and a point puts it back at -4.4.
        Play("wait 1.6");
        Assert.Equal(-4.4f, blocker.position.y);
        Play("wait 1.4");
        float rising = blocker.position.y;
        Assert.True(rising > -4.4f);
        Play("wait 3");
        float turned = blocker.position.y;
        Assert.True(turned < 4.4f && turned > rising);
        Play("wait 0.5");
        Assert.True(blocker.position.y < turned);

        Play("goal right", "wait 1");
        Assert.Equal(-4.4f, blocker.position.y);
    }

    [Fact]
    public void MusicPoolsBundledAndCustomClipsAndPlaysOnAfterEachClip()
    {
        // A copy of the bundled silent clip serves as the custom track. notes.txt is not audio and
        // must be reported, not stop the loading.
        Directory.CreateDirectory(Path.Combine(folder, "Music"));
        File.Copy(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Music", "Silence.wav"), Path.Combine(folder, "Music", "Mine.wav"));
        File.WriteAllText(Path.Combine(folder, "Music", "notes.txt"), "not audio");

        string loaded = Output(() =>
        {
            StartMatch();
            Play("wait 0.5");
        });
        // The first track starts as 1 of 1 before the custom clip joins the pool of 2. The next
        // track starts only when a clip ends, between 0.9 and 1.1 s in.
        Assert.Contains("Playing track 1 of 1", loaded);
        Assert.Contains("Not a RIFF/WAVE audio file", loaded);
        Assert.Contains("Now featuring 2 clip(s)", loaded);
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain("Playing track", Output(() => Play("wait 0.4")));
        Assert.Contains("of 2", Output(() => Play("wait 0.2")));

        // The ball's sound plays on a hit, not while it merely moves.
        Play("wait 2");
        Assert.False(Ball.GetComponent<AudioSource>().isPlaying);
        Play("hit");
        Assert.True(Ball.GetComponent<AudioSource>().isPlaying);
    }
}
