/*
 * Each test rebuilds a level through Program.Build, runs frames with at most one button pressed
 * ahead of them, and checks positions, what each Animation plays and the labels OnGUI recorded.
 * The engine's state is static and shared between tests, so Load resets quit before it builds. A
 * press lasts only the first frame of a Run, because every frame clears the pressed set at its
 * end. At 0.02 s a frame, 50 frames make one second; the fox covers 0.06 units a frame and the
 * spirit 4 units in its first 100 frames, and the positional checks rely on these figures.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// each test loads a level as example/ builds it and runs frames with pressed buttons
public class GameTests
{
    static Transform Fox => GameObject.Find("fox").transform;
    static Transform Named(string name) => GameObject.Find(name).transform;
    static string Playing(Transform t) => t.GetComponent<Animation>().playing;
    /// <summary>
    /// Matches the HUD label text exactly, count included; labels are rebuilt every frame, so this
    /// sees only the last frame's HUD.
    /// </summary>
    static bool Herd(int animals) => Engine.labels.Contains("Growing Herd\n<size=80><color=#008000ff>" + animals + "</color></size>\nanimals");

    static void Load(string level)
    {
        Engine.buildLevel = Program.Build;
        Engine.quit = false;
        Engine.Load(level);
    }

    static void Run(int frames, string press = null)
    {
        if (press != null)
            Input.Press(press);
        for (int i = 0; i < frames; i++)
            Engine.Frame();
    }

    // the first step is what the level's start plays, each next one what a press plays
    [Theory]
    [InlineData("intro", "game", "", "title:titleLeave dialogLineEnter:dialogLeave dialogLine0:dialogArrival",
        "dialogLine0:dialogLeave spiritRoot:spiritArrival dialogLine1:dialogArrival",
        "spiritRoot:spiritGoAway dialogLine1:dialogLeave dialogLine2:dialogArrival foxyRoot:foxyArrival",
        "black:dialogLeave dialogLine2:dialogLeave foxyRoot:foxyGoAway")]
    [InlineData("tooLate", "intro", "black:dialogArrival foxyRoot:foxyArrival dialogLine0:dialogArrival",
        "black:dialogLeave dialogLine0:dialogLeave foxyRoot:foxyComeBack")]
    [InlineData("win", "intro", "black:dialogArrival foxyRoot:foxyArrival dialogLine0:dialogArrival",
        "spiritRoot:spiritArrival dialogLine0:dialogLeave dialogLine1:dialogArrival", "dialogLine1:dialogLeave dialogLine2:dialogArrival",
        "dialogLine2:dialogLeave dialogLine3:dialogArrival", "dialogLine3:dialogLeave dialogLine4:dialogArrival",
        "dialogLine4:dialogLeave dialogLine5:dialogArrival",
        "black:dialogLeave dialogLine5:dialogLeave foxyRoot:foxyComeBack spiritRoot:spiritComeBack")]
    [InlineData("notEnoughAnimals", "intro", "black:dialogArrival foxyRoot:foxyArrival dialogLine0:dialogArrival",
        "spiritRoot:spiritArrival dialogLine0:dialogLeave dialogLine1:dialogArrival", "dialogLine1:dialogLeave dialogLine2:dialogArrival",
        "dialogLine2:dialogLeave dialogLine3:dialogArrival", "dialogLine3:dialogLeave dialogLine4:dialogArrival spiritRoot:spiritGoAway",
        "black:dialogLeave dialogLine4:dialogLeave foxyRoot:foxyComeBack")]
    public void CutScenePlaysAPartAPressThenLoadsTheNextLevel2sAfterTheLast(string level, string next, params string[] steps)
    {
        Load(level);
        for (int i = 0; i < steps.Length; i++)
        {
            // The first step runs with no press; later steps alternate Switch Direction (odd i)
            // and Jump (even i), so either button advances the scene.
            Run(1, i == 0 ? null : i % 2 == 0 ? "Jump" : "Switch Direction");
            foreach (string[] played in steps[i].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split(':')))
                Assert.Equal(played[1], Playing(Named(played[0])));
            // In win, the spirit's particles keep an emission rate of 10 for the first three steps
            // and are then set to 0.
            if (level == "win")
                Assert.Equal(i < 3 ? 10 : 0, Named("spiritRoot").GetComponentInChildren<ParticleSystem>().emissionRate);
        }
        // 96 frames after the last press the scene is still current, and 106 frames after it the
        // next level has loaded, so the switch comes about 2 s (100 frames) after the press.
        Run(95);
        Assert.Equal(level, Application.loadedLevelName);
        Run(10);
        Assert.Equal(next, Application.loadedLevelName);
    }

    [Fact]
    public void EscapeQuitsTheUntouchedIntroElseLoadsTheIntro()
    {
        Load("intro");
        Run(1, "Escape");
        Assert.True(Engine.quit);
        foreach (string level in new[] { "intro", "game", "win" })
        {
            Load(level);
            // After any press, Escape reloads the intro instead of quitting, in the game and in a
            // finished cut scene alike.
            Run(1, "Jump");
            Run(1, "Escape");
            Assert.False(Engine.quit);
            Assert.Equal("intro", Application.loadedLevelName);
            // The intro is loaded at the end of the Escape frame, so its title has played nothing
            // yet.
            Assert.Null(Playing(Named("title")));
        }
    }

    [Fact]
    public void FoxRunsJumpsTwiceBeforeLandingAndSwitches()
    {
        Load("game");
        Run(50);
        Assert.Equal("(3.00, 0.00, 0.00)", Fox.position.ToString());
        Transform model = Fox.Find("fox");
        Run(1, "Jump");
        Assert.Equal("fox_002_jump", Playing(model));
        Assert.NotNull(GameObject.Find("impulsion"));
        Assert.NotNull(GameObject.Find("leafExplosion"));
        // The jump animation holds for 34 frames, the fall shows by frame 38, and the run is back
        // by frame 58, with the fox on the ground.
        Run(33);
        Assert.Equal("fox_002_jump", Playing(model));
        Run(4);
        Assert.Equal("fox_003_fall", Playing(model));
        Run(20);
        Assert.Equal("fox_001_run", Playing(model));
        Assert.Equal(0, Fox.position.y);
        // after landing: a jump, a second in the air, and a third that waits
        foreach (bool jumps in new[] { true, true, false })
        {
            float y = Fox.position.y;
            Run(1, "Jump");
            Assert.Equal(jumps, Fox.position.y - y > 0.09f);
            Run(10);
        }
        float x = Fox.position.x;
        Run(10, "Switch Direction");
        // 10 frames back at 0.06 units each lower x by 0.6, so the turn is immediate and at full
        // speed, and the model now faces -x.
        Assert.Equal(x - 0.6f, Fox.position.x, 3);
        Assert.Equal(-1, model.forward.x, 3);
        Assert.Equal(0, Fox.position.z);
    }

    [Fact]
    public void AnimalsOfBothKindsJoinTheHerdAndFollowTheFox()
    {
        Load("game");
        Run(1);
        GameObject first = GameObject.Find("animal0");
        Assert.Contains(first.GetComponentInChildren<SkinnedMeshRenderer>().material.color, first.GetComponent<Animal>().colors);
        Run(49);
        // Jumps after 50 and 150 frames reach raised animals 0 and 2, and low animals 1 and 3 are
        // met on the ground: 4 in all.
        Run(100, "Jump");
        Run(100, "Jump");
        Assert.True(Herd(4));
        Assert.Null(Playing(Named("animal0").Find("model")));
        Assert.Equal("walk", Playing(Named("animal1").Find("model")));
        Assert.Equal(-10, Named("animal1").Find("model").localPosition.z);
        Assert.Equal(-10, Named("animal2").Find("model").localPosition.z);
        Assert.NotNull(Named("animal3").Find("circleLeaves"));
        Assert.NotNull(GameObject.Find("text"));
        float x = first.transform.position.x;
        Run(300);
        Assert.True(first.transform.position.x - x > 5);
    }

    [Fact]
    public void AnAnimalIsCountedOnce()
    {
        Load("game");
        // After 130 frames the fox is at x 7.8, within the 1.1 reach of low animal1 at 7.5; raised
        // animal0 at y 1.2 was passed out of reach.
        Run(130);
        Assert.True(Herd(1));
        Transform animal = Named("animal1");
        // Going 5 units up and back makes an exit and then a new enter, and the count must still
        // stay at 1.
        Fox.position = animal.position + 5 * Vector3.up;
        Run(1);
        Fox.position = animal.position;
        Run(1);
        Assert.True(Herd(1));
    }

    [Fact]
    public void TooLateAfter140Seconds()
    {
        Load("game");
        // Switch Direction in the first frame sends the fox away from the spirit; 6990 frames are
        // 139.8 s, and 20 more make 140.2 s.
        Run(6990, "Switch Direction");
        Assert.Equal("game", Application.loadedLevelName);
        Run(20);
        Assert.Equal("tooLate", Application.loadedLevelName);
    }

    // a jump 50 + 100 k frames in reaches the raised animal k; the low ones are reached anyway
    [Theory]
    [InlineData(11, "notEnoughAnimals")]
    [InlineData(12, "win")]
    public void PassingTheSpiritInTheEndingWinsWithMoreThan24Animals(int jumps, string level)
    {
        // 50 + 13 × 100 = 1350 frames bring the fox to x 81, inside the ending; the herd is the 13
        // low animals plus one raised animal per jump, so 24 or 25.
        Load("game");
        Run(50);
        for (int k = 0; k < 13; k++)
            Run(100, k < jumps ? "Jump" : null);
        Assert.True(Herd(13 + jumps));
        // At the per-frame speeds above, by frame 1402 the fox at 84.12 is just past the spirit at
        // 84.08, and only a herd of 25 wins.
        Run(52);
        Assert.Equal(level, Application.loadedLevelName);
    }

    [Fact]
    public void PassingTheSpiritOutsideTheEndingDoesNothing()
    {
        Load("game");
        // The fox gains 0.02 units a frame on the spirit and passes it after about 150 frames, far
        // short of the ending at x 84.
        Named("spirit").position = new Vector3(3, 0, 0);
        Run(200);
        Assert.True(Fox.position.x > Named("spirit").position.x);
        Assert.Equal("game", Application.loadedLevelName);
    }

    [Fact]
    public void HudShowsTheAimTheHerdAndTheTimeLeft()
    {
        Load("game");
        Run(1);
        Assert.Contains("Find animals and get Moo before he leaves", Engine.labels);
        Assert.True(Herd(0));
        Assert.Contains("Remaining Time\n<size=80><color=#800000ff>139</color></size>\nseconds", Engine.labels);
    }

    [Fact]
    public void CameraFollowsAheadOfWhereTheFoxFaces()
    {
        Load("game");
        Run(200);
        Assert.True(Named("camera").position.x > Fox.position.x);
        Run(200, "Switch Direction");
        Assert.True(Named("camera").position.x < Fox.position.x);
        Assert.Equal(-10, Named("camera").position.z);
    }

    [Fact]
    public void SpiritMovesRightAndFalls()
    {
        Load("game");
        Run(100);
        // From (28, 2, 0) the spirit moves 4 units along x in 2 s and comes down to the ground,
        // where Move clamps y at 0.
        Assert.Equal("(32.00, 0.00, 0.00)", Named("spirit").position.ToString());
    }

    [Fact]
    public void EffectsGoAfterTheirDelayAndTheTextPraises()
    {
        Load("game");
        Run(50);
        // The press comes after 50 frames; the impulsion object, made from a template with a 0.5 s
        // (25-frame) delay, is still there 20 frames later and gone after 30.
        Run(20, "Jump");
        Assert.NotNull(GameObject.Find("impulsion"));
        Run(10);
        Assert.Null(GameObject.Find("impulsion"));
        Transform text = Named("textMesh");
        Assert.Contains(text.GetComponent<TextMesh>().text, new[] { "Great!", "Awesome!", "Super!", "Clever!", "Brilliant!" });
        Color c = text.GetComponent<TextMesh>().color;
        Assert.True(c.r == 1 && c.g >= 0 && c.g <= 1 && c.b == 0);
        // A quaternion's z is the sine of half its turn, so the bound sin(π/12) allows a tilt of
        // up to 30°, about z only.
        Assert.True(Math.Abs(text.rotation.z) <= Math.Sin(Math.PI / 12) && text.rotation.x == 0 && text.rotation.y == 0);
    }
}
