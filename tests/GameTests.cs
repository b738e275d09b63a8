/*
 * Drives the game as a player would. Each test rebuilds a scene with Load, which starts from
 * Program.Start, moves it on mostly through Program.Command, and reads the outcome from
 * Engine.objects and the scripts' fields. Engine's object list, Program's buttons and
 * PlayerPrefs.txt in the working folder are shared by all tests, so a test that depends on a
 * stored value writes it first. Angles turns the task on show into the angles that answer it, and
 * HitAt waits frame by frame until the pie stands at one of them and then cuts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the scenes as the start builds them, through its commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Program.Start always builds the menu first. Another scene is then asked for, built at the
    /// end of the first frame and started in the second, the same two frames that Start gives the
    /// menu.
    /// </summary>
    static void Load(int scene)
    {
        Program.Start();
        if (scene == 0) return;
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Searches every object still in Engine.objects, shown or not, and gives default, which is
    /// null, when none carries T.
    /// </summary>
    static T Find<T>() => Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    static GameObject Shown(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    static float Size() => Find<GameManager>().pieObject.GetComponent<Image>().rectTransform.sizeDelta.x;

    /// <summary>
    /// The angles that answer the task shown: one, or for sine and cosine every angle with that value.
    /// </summary>
    static float[] Angles()
    {
        string task = Find<Spawner>().task;
        // Worked cases: "-90°" gives 90, "25%" gives 25 * 3.6 = 90 and "0.5π" gives 0.5 * 180 =
        // 90. Any other task is read as a wave value, so a "Sin" task whose value is 0.5 gives 30
        // and 150.
        if (task.EndsWith("°")) return new[] { Math.Abs(float.Parse(task.TrimEnd('°'))) };
        if (task.EndsWith("%")) return new[] { float.Parse(task.TrimEnd('%')) * 3.6f };
        if (task.EndsWith("π")) return new[] { float.Parse(task.TrimEnd('π')) * 180 };
        Func<double, double> wave = task.StartsWith("Sin") ? Math.Sin : Math.Cos;
        // A cut can't be timed at 0, where the turn starts.
        return Enumerable.Range(1, 23).Select(i => i * 15f).Where(a => Math.Abs(wave(a * Math.PI / 180) - RulesTests.TaskValue(task)) < 0.001).ToArray();
    }

    // Runs frames until the pie stands at the angle, then cuts with the command.
    static void HitAt(float angle, string command = "hit")
    {
        Rotator rotator = Find<Rotator>();
        float step;
        // Skips any frame in which the angle fell, so step is the turn of a forward frame; a frame
        // with no turn also ends this loop, with step 0.
        do
        {
            float before = rotator.angle;
            Program.Command("wait 0.02");
            step = rotator.angle - before;
        } while (step < 0);
        // The key is read in the frame after it is pressed, once the pie has turned a step more.
        float lead = command == "hit" ? step : 0;
        // Waits at most 500 frames for the angle plus lead to come within half a step of the
        // target: with a step of 1.6 and hit aimed at 90, it stops with the angle between 87.6 and
        // 89.2. The Cut command calls its method at once, so it takes no lead.
        for (int i = 0; i < 500 && Math.Abs(rotator.angle + lead - angle) > step / 2; i++) Program.Command("wait 0.02");
        Program.Command(command);
    }

    [Fact]
    public void MenuShowsStoredScores()
    {
        // PlayerPrefs.txt outlasts each test, so the values are written before Load for the menu
        // to read.
        PlayerPrefs.SetInt("score", 7);
        PlayerPrefs.SetInt("highScore", 12);
        Load(0);
        Assert.Equal("Last score: 7", Shown("Last score").GetComponent<Text>().text);
        Assert.Equal("Highscore: 12", Shown("Highscore").GetComponent<Text>().text);
    }

    [Fact]
    public void MenuBackgroundChangesColourAfterThePeriod()
    {
        Load(0);
        Color first = Find<CamColour>().colour1;
        Camera camera = Find<Camera>();
        bool moved = false;
        // Checks every 3 s, for up to 60 s, until r, g and b together differ from colour1 by more
        // than 0.1.
        for (int i = 0; i < 20 && !moved; i++)
        {
            Program.Command("wait 3");
            Color now = camera.backgroundColor;
            moved = Math.Abs(now.r - first.r) + Math.Abs(now.g - first.g) + Math.Abs(now.b - first.b) > 0.1f;
        }
        Assert.True(moved);
    }

    [Fact]
    public void PlayGreysAndLoadsTheTransition()
    {
        Load(0);
        Camera camera = Find<Camera>();
        // The first 0.9 s is waited out before Play. After 0.3 s the background must have red
        // raised and the blue-red gap cut below half, while the transition scene appears only 0.3
        // s later.
        Program.Command("wait 0.9");
        Color before = camera.backgroundColor;
        Program.Command("Play");
        Program.Command("wait 0.3");
        Color after = camera.backgroundColor;
        Assert.True(after.r > before.r);
        Assert.True(after.b - after.r < (before.b - before.r) / 2);
        Assert.Null(Find<Transition>());
        Program.Command("wait 0.3");
        Assert.NotNull(Find<Transition>());
    }

    [Fact]
    public void InstructionsPageThroughTheSlides()
    {
        Load(0);
        Program.Command("ShowInstructions");
        Instructions instructions = Find<Instructions>();
        Assert.Null(Shown("Menu"));
        Assert.Null(Shown("Last button"));
        // Slides 2 to 12 in turn: exactly one slide shows each time, and the trig images show from
        // slide 8 on.
        for (int slide = 2; slide <= 12; slide++)
        {
            Program.Command("NextSlide");
            Assert.Equal("Slide " + slide, Assert.Single(Engine.objects, o => o.name.StartsWith("Slide") && o.activeInHierarchy).name);
            Assert.Equal(slide >= 8, instructions.trigParent.activeSelf);
        }
        // After the twelfth slide the next button is hidden, so a further NextSlide would be
        // refused.
        Assert.False(instructions.nextButton.activeSelf);
        Program.Command("LastSlide");
        Assert.NotNull(Shown("Slide 11"));
        Assert.True(instructions.nextButton.activeSelf);
        Program.Command("BackToMenu");
        Assert.NotNull(Shown("Slide 1"));
        Assert.Null(Shown("Slide 11"));
        Assert.False(instructions.trigParent.activeSelf);
        Program.Command("HideInstructions");
        Assert.NotNull(Shown("Menu"));
    }

    [Fact]
    public void TransitionLoadsTheGameAfterThreeSecondsOrOnHit()
    {
        Load(1);
        // 2.9 s is not enough and 3.1 s is; after a fresh load, a hit ends the transition within
        // the hit's single frame.
        Program.Command("wait 2.9");
        Assert.Null(Find<GameManager>());
        Program.Command("wait 0.2");
        Assert.NotNull(Find<GameManager>());
        Load(1);
        Program.Command("hit");
        Assert.NotNull(Find<GameManager>());
    }

    [Fact]
    public void GameOpensWithADegreeTaskAndATurningPie()
    {
        Load(2);
        GameManager game = Find<GameManager>();
        Image pie = game.pieObject.GetComponent<Image>();
        Assert.EndsWith("°", game.spawn.taskDisplay.text);
        Assert.Equal("Degree", game.spawn.taskType.text);
        float angle = game.rt.angle;
        Program.Command("wait 0.5");
        Assert.True(game.rt.angle > angle);
        Assert.Equal(1 - game.rt.angle / 360, pie.fillAmount, 4);
        Vector3 traveller = Find<Traveller>().transform.position;
        // The traveller rides a circle of radius 1.9 at the pie's angle; the fill above would be
        // 0.75 at 90°.
        Assert.Equal(1.9 * Math.Cos(game.rt.angle * Math.PI / 180), traveller.x, 3);
        Assert.Equal(1.9 * Math.Sin(game.rt.angle * Math.PI / 180), traveller.y, 3);
    }

    [Fact]
    public void HitsScoreAndShrinkTheNextPieByTheError()
    {
        Load(2);
        GameManager game = Find<GameManager>();
        HitAt(Angles()[0]);
        Assert.NotNull(Shown("Perfect!(Clone)"));
        Assert.Equal("1", game.spawn.score.text);
        Assert.StartsWith("-", game.spawn.task);
        float radius = Size() / 2;
        // A perfect cut leaves the next pie's radius between 1.98 and 2, mirrored by a y scale of
        // -1, with its centre 2 + radius from the origin.
        Assert.InRange(radius, 1.98f, 2f);
        Assert.Equal(-1f, game.pieObject.transform.localScale.y);
        Vector3 center = game.pieObject.transform.position;
        Assert.Equal(2 + radius, Math.Sqrt(center.x * center.x + center.y * center.y), 3);
        Program.Command("wait 5");
        Assert.DoesNotContain(Engine.objects, o => o.name == "Perfect!(Clone)");

        float target = Angles()[0];
        // A 20° miss gives Okay and shrinks the radius to about 1 - 20/120 of itself, so a 2-unit
        // radius becomes about 1.67; the bounds allow 1° either way.
        HitAt(target > 180 ? target - 20 : target + 20);
        Assert.NotNull(Shown("Okay(Clone)"));
        Assert.InRange(Size() / 2 / radius, 1 - 21 / 120f, 1 - 19 / 120f);

        HitAt(Angles()[0], "Cut");
        // The Cut button also scores, and the 20° miss scored too, so three cuts give 3.
        Assert.Equal("3", game.spawn.score.text);
    }

    [Fact]
    public void ReviewShowsTheLevelAndTheNextTurnsFaster()
    {
        Load(2);
        GameManager game = Find<GameManager>();
        List<string> tasks = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            tasks.Add(game.spawn.task);
            HitAt(Angles()[0]);
        }
        Assert.True(game.levelChangeCanvas.activeSelf);
        Assert.Equal(tasks, game.lastLevelsTasksText.Select(text => text.text));
        Assert.Equal(5, Engine.objects.Count(o => o.transform.parent == game.pieParent.transform));
        float angle = game.rt.angle;
        // The pie stands still while the review shows; after NextLevel it is back to 4 units and
        // turns 80° a second, which is 1.6° a frame.
        Program.Command("wait 1");
        Assert.Equal(angle, game.rt.angle);
        Program.Command("NextLevel");
        Assert.False(game.levelChangeCanvas.activeSelf);
        Assert.Equal(4f, Size());
        angle = game.rt.angle;
        Program.Command("wait 0.02");
        Assert.Equal(80 * 0.02f, game.rt.angle - angle, 3);
    }

    [Fact]
    public void MissTooFarEndsTheGameAndStoresTheScore()
    {
        // highScore is reset because the file keeps what earlier tests stored.
        PlayerPrefs.SetInt("highScore", 0);
        Load(2);
        HitAt(Angles()[0]);
        float target = Angles()[0];
        // A 90° miss ends the game, and the score of 1 is stored as both the last score and the
        // high score.
        HitAt(target > 180 ? target - 90 : target + 90);
        Assert.NotNull(Shown("Game over(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("score"));
        Assert.Equal(1, PlayerPrefs.GetInt("highScore"));
        // The menu comes back between 2.7 s and 3 s after the miss.
        Program.Command("wait 2.7");
        Assert.NotNull(Find<GameManager>());
        Program.Command("wait 0.3");
        Assert.Equal("Last score: 1", Shown("Last score").GetComponent<Text>().text);
        Assert.Equal("Highscore: 1", Shown("Highscore").GetComponent<Text>().text);
    }

    [Fact]
    public void CutHalfATurnOffEndsTheGame()
    {
        Load(2);
        while (Angles()[0] == 180) HitAt(180);
        // The loop above answers any target of 180, since half a turn from it is 360, the point
        // where the turn starts, which can't be timed.
        float target = Angles()[0];
        string points = Find<Spawner>().score.text;
        HitAt(target > 180 ? target - 180 : target + 180);
        Assert.NotNull(Shown("Game over(Clone)"));
        Assert.Equal(points, Find<Spawner>().score.text);
        Program.Command("wait 3");
    }

    [Fact]
    public void CutJustAcrossTheWrapIsASmallMiss()
    {
        Load(2);
        GameManager game = Find<GameManager>();
        for (int task = 0; task < 100; task++)
        {
            if (game.levelChangeCanvas.activeSelf) Program.Command("NextLevel");
            float[] angles = Angles();
            foreach (float cut in new[] { 5f, 355f })
            {
                // Only a nearest answer on the other side of 0 is off by less than 180 this way.
                float nearest = angles.OrderBy(a => Math.Min(Math.Abs(a - cut), 360 - Math.Abs(a - cut))).First();
                // Worked case: a cut at 5 with the nearest answer at 345 gives an error of 20 and
                // a radius ratio between 1 - 22/120 and 1 - 18/120; a nearest answer at 30 gives
                // 335, which the check below skips.
                float error = 360 - Math.Abs(nearest - cut);
                if (error > 50) continue;
                string points = game.spawn.score.text;
                float radius = Size() / 2;
                HitAt(cut);
                Assert.Equal(int.Parse(points) + 1, int.Parse(game.spawn.score.text));
                Assert.InRange(Size() / 2 / radius, 1 - (error + 2) / 120, 1 - (error - 2) / 120);
                return;
            }
            // No cut near 0 fits this task, so it is answered to move on; up to 100 tasks are
            // tried.
            HitAt(angles[0]);
        }
        Assert.Fail("No task near either end of the turn came up.");
    }

    [Fact]
    public void TrigTaskShowsItsWaveAndTakesTheSecondAngle()
    {
        Load(2);
        GameManager game = Find<GameManager>();
        FieldInfo target = typeof(GameManager).GetField("targetAngle", BindingFlags.Instance | BindingFlags.NonPublic);
        for (int task = 0; task < 40; task++)
        {
            if (game.levelChangeCanvas.activeSelf) Program.Command("NextLevel");
            float[] angles = Angles();
            // Modes above 2 are sine and cosine, with even modes cosine, as the asserts below
            // check; only tasks with two answering angles are used.
            if (game.spawn.mode > 2 && angles.Length == 2)
            {
                bool cosine = game.spawn.mode % 2 == 0;
                Assert.Equal(cosine, game.cos.activeSelf);
                Assert.Equal(!cosine, game.sin.activeSelf);
                Assert.True((cosine ? game.sCA.cosWave : game.sCA.sinWave).positionCount > 100);
                string points = game.spawn.score.text;
                // Cuts at the answer more than 1° away from the game manager's private targetAngle
                // and still expects Perfect.
                HitAt(angles.First(a => Math.Abs(a - (float)target.GetValue(game)) > 1));
                Assert.NotNull(Shown("Perfect!(Clone)"));
                Assert.Equal(int.Parse(points) + 1, int.Parse(game.spawn.score.text));
                return;
            }
            HitAt(angles[0]);
        }
        Assert.Fail("No sine or cosine task with two angles came up.");
    }

    [Fact]
    public void HelpShowsTheModesSlideAndPausesTheTurning()
    {
        Load(2);
        Rotator rotator = Find<Rotator>();
        // The first task is in degrees, so the degree slide shows and the trig one does not.
        Program.Command("DisplayHelp");
        Assert.NotNull(Shown("Degree help"));
        Assert.Null(Shown("Trig help"));
        float angle = rotator.angle;
        Program.Command("wait 0.5");
        Assert.Equal(angle, rotator.angle);
        Program.Command("DisableHelp");
        Assert.Null(Shown("Help canvas"));
        Assert.True(rotator.angle > angle);
    }

    [Fact]
    public void AudioPlaysTheThemeUnlessMuted()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // The stub AudioSource prints to the console, so the output is captured; the finally block
        // restores mute 1 and the console even when an assert fails.
        Console.SetOut(output);
        try
        {
            PlayerPrefs.SetInt("mute", 1);
            Load(0);
            Assert.Contains("Sound Theme starts at volume 0.5", output.ToString());
            PlayerPrefs.SetInt("mute", 0);
            Load(2);
            Assert.All(Find<Audio>().sounds, sound => Assert.Equal(0f, sound.source.volume));
        }
        finally
        {
            PlayerPrefs.SetInt("mute", 1);
            Console.SetOut(console);
        }
    }
}
