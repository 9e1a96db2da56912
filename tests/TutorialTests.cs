/*
 * Drives each chapter-0 tutorial script through a scripted host by building a small level in code,
 * tapping tiles, advancing time and checking prompts, input locks and the scene that loads next.
 * Tutorial registers a scene builder that creates a manager, a row of tiles over their targets and
 * the tutorial object, fills its public fields by reflection, then sets the chapter and level,
 * loads the scene and steps once. The builder also stores the tiles in the shared row field, which
 * tests read after Tutorial returns. AssertReset and AssertContinueLoads hold the stuck-and-reset
 * and continue-to-next-scene checks used by the screen tutorials.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialTests : GameTest
{
    /// <summary>
    /// Tiles of the most recently built scene, in target order; every Tutorial call overwrites it.
    /// </summary>
    private NormalTileScript[] row;

    /// <summary>Tutorial level "Chapter0Level{level}": the manager, a row of tiles over their targets
    /// (tutorial tiles where the script has some) and the tutorial script with its screens.</summary>
    private MonoBehaviour Tutorial(Type type, int level, int screens, int afterResetScreenNumber, params int[] targets)
    {
        // Assigned inside the builder and returned after the load, so it stays null if the builder
        // never runs.
        MonoBehaviour script = null;
        Host.AddScene("Chapter0Level" + level, name =>
        {
            GameManagerScript manager = Scenes.Manager(0);
            row = Scenes.Row<NormalTileScript>(targets);
            script = (MonoBehaviour)Scenes.Make("Tutorial").AddComponent(type);
            // Set ignores fields the type lacks, so this one builder serves every tutorial script
            // type.
            Set(script, "gameManagerScript", manager);
            // Only scripts that declare tutorialTiles get a TutorialTileScript on each row tile,
            // in the same order as the row.
            if (type.GetField("tutorialTiles") != null)
                Set(script, "tutorialTiles", row.Select(t => t.gameObject.AddComponent<TutorialTileScript>()).ToArray());
            Set(script, "playerTiles", row.Cast<TileBaseScript>().ToArray());
            // Targets come from the tag search, whose order need not match the row.
            Set(script, "targetTiles", GameObject.FindGameObjectsWithTag("TargetTile").Select(g => g.GetComponent<TileBaseScript>()).ToArray());
            Set(script, "tutorialScreens", Scenes.Parts<CanvasGroup>("Screen", screens, Scenes.Make("Screens").transform));
            Set(script, "afterResetScreenNumber", afterResetScreenNumber);
            // Six arrows are supplied whatever the screen count.
            Set(script, "arrowImages", Scenes.Parts<Image>("Arrow", 6, Scenes.Make("Arrows").transform));
            Scenes.Fill(script);
        });
        // The chapter is fixed at 0 to match the scene name, and both numbers are set before the
        // load.
        GameData.currentChapterNumber = 0;
        GameData.currentLevelNumber = level;
        Host.LoadScene("Chapter0Level" + level);
        // One step after the load lets the new scene's scripts run once before the caller inspects
        // them.
        Host.Step();
        return script;
    }

    /// <summary>
    /// The cast goes through object because T has no constraint relating it to MonoBehaviour.
    /// </summary>
    private T Tutorial<T>(int level, int screens, int afterResetScreenNumber, params int[] targets) =>
        (T)(object)Tutorial(typeof(T), level, screens, afterResetScreenNumber, targets);

    /// <summary>
    /// The null-conditional call makes a missing field a silent no-op.
    /// </summary>
    private static void Set(object script, string field, object value) => script.GetType().GetField(field)?.SetValue(script, value);

    /// <summary>
    /// Unlike Set, a missing field throws here, so a misnamed field fails the test.
    /// </summary>
    private static T Get<T>(object script, string field) => (T)script.GetType().GetField(field).GetValue(script);

    /// <summary>
    /// Taps the first tagged target; the tests use it to dismiss the reset prompt.
    /// </summary>
    private static void TapTarget() => Tap(GameObject.FindGameObjectsWithTag("TargetTile")[0].transform);

    [Theory]
    [InlineData(typeof(TutorialC0L1NewScript), 1)]
    [InlineData(typeof(TutorialC0L2NewScript), 2)]
    [InlineData(typeof(TutorialC0L3NewScript), 3)]
    public void DemoTutorialLoopsUntilTheFirstTapHintsTheResetAndLoadsTheNextLevel(Type type, int level)
    {
        // No screens, reset screen 0 and three targets of 1 give a row of three tiles.
        MonoBehaviour script = Tutorial(type, level, 0, 0, 1, 1, 1);
        TutorialTileScript[] tiles = Get<TutorialTileScript[]>(script, "tutorialTiles");
        Text resetText = Get<Text>(script, "resetTutorialText");
        // After one second the hint has marked at least one tile with number 1.
        Host.Run(1f);
        Assert.Contains(tiles, t => t.tutorialNumber == 1);

        // Tapping 0, 1, 0 leaves the board stuck, so after three seconds the hints clear and the
        // reset text shows.
        TapAll(tiles[0], tiles[1], tiles[0]);
        Host.Run(3f);
        Assert.All(tiles, t => Assert.Equal(0, t.tutorialNumber));
        Assert.True(resetText.gameObject.activeSelf);
        TapTarget();
        Assert.False(resetText.gameObject.activeSelf);

        // Tapping 0, 1, 2 solves the row; two seconds later the next level is active and
        // lastLevelName holds the one left.
        TapAll(tiles[0], tiles[1], tiles[2]);
        Host.Run(2f);
        Assert.Equal("Chapter0Level" + (level + 1), Host.ActiveScene);
        Assert.Equal("Chapter0Level" + level, GameData.lastLevelName);
    }

    [Fact]
    public void FourthDemoTutorialHidesItsTextsOnceAllMatchAndEndsAsAnyLevel()
    {
        TutorialC0L4NewScript script = Tutorial<TutorialC0L4NewScript>(4, 0, 0, 1, 1, 1);
        TapAll(row[0], row[1], row[0]);
        Assert.True(script.resetTutorialText.gameObject.activeSelf);
        TapTarget();
        Assert.False(script.resetTutorialText.gameObject.activeSelf);
        // The normal text is fully visible after the reset and fades to alpha 0 once every tile
        // matches.
        Assert.Equal(1f, script.normalTutorialText.canvasRenderer.GetColor().a);

        TapAll(row[0], row[1], row[2]);
        Assert.Equal(0f, script.normalTutorialText.canvasRenderer.GetColor().a);
        Assert.Equal(0f, script.tutorialText1.canvasRenderer.GetColor().a);
        Assert.True(script.gameManagerScript.gameEndScreen.activeSelf);
    }

    /// <summary>
    /// The screen number is read through a Func so it is taken after the tap, when it should be
    /// back at afterResetScreenNumber.
    /// </summary>
    private static void AssertReset(CanvasGroup resetScreen, Text resetText, Text tryAgainText, Func<int> screen, int afterResetScreenNumber)
    {
        Assert.True(resetScreen.gameObject.activeSelf);
        Assert.Equal("Got stuck?", resetText.text);
        TapTarget();
        Assert.False(resetScreen.gameObject.activeSelf);
        Assert.Equal("Cool!\nTry again", tryAgainText.text);
        Assert.Equal(afterResetScreenNumber, screen());
    }

    private static void AssertContinueLoads(CanvasGroup[] screens, Action nextTutorialScreen, string nextScene)
    {
        Assert.True(screens.Last().gameObject.activeSelf);
        nextTutorialScreen();
        // The scene change needs one host step to show in ActiveScene.
        Host.Step();
        Assert.Equal(nextScene, Host.ActiveScene);
    }

    [Fact]
    public void FirstScreenTutorialUnlocksATileAStepAndLoadsTheNextLevel()
    {
        TutorialC0L1Script script = Tutorial<TutorialC0L1Script>(1, 4, 0, 1, 1, 1);
        // The second tile starts grey and locked; tapping the first moves to screen 1 and unlocks
        // it.
        Assert.False(row[1].receivesInput);
        Assert.Equal(Color.grey, row[1].GetComponent<SpriteRenderer>().color);
        Tap(row[0]);
        Assert.Equal(1, script.currentTutorialScreen);
        Assert.True(row[1].receivesInput);
        TapAll(row[1], row[0]);
        AssertReset(script.tutorialScreenReset, script.textScreenReset, script.TextScreenTryAgain, () => script.currentTutorialScreen, 0);

        TapAll(row[0], row[1], row[2]);
        AssertContinueLoads(script.tutorialScreens, script.NextTutorialScreen, "Chapter0Level2");
    }

    [Fact]
    public void SecondScreenTutorialLocksTheBoardUntilContinueAndEndsOnSixMatches()
    {
        // Six tiles with reset screen 1; the board stays locked until NextTutorialScreen and a
        // step.
        TutorialC0L2Script script = Tutorial<TutorialC0L2Script>(2, 3, 1, 1, 1, 1, 1, 1, 1);
        Assert.All(row, t => Assert.False(t.receivesInput));
        script.NextTutorialScreen();
        Host.Step();
        Assert.All(row, t => Assert.True(t.receivesInput));
        TapAll(row[0], row[1], row[0]);
        AssertReset(script.tutorialScreenReset, script.textScreenReset, script.TextScreenTryAgain, () => script.currentTutorialScreen, 1);

        // TapAll(row) taps the six tiles in order, which completes every match.
        TapAll(row);
        AssertContinueLoads(script.tutorialScreens, script.NextTutorialScreen, "Chapter0Level3");
    }

    [Fact]
    public void ThirdScreenTutorialStepsAsItsTilesBecomeCurrentAndEndsOnFourMatches()
    {
        // Targets 1, 2, 1, 1 give four tiles; after continuing only row[1] takes input.
        TutorialC0L3Script script = Tutorial<TutorialC0L3Script>(3, 6, 1, 1, 2, 1, 1);
        script.NextTutorialScreen();
        Host.Step();
        Assert.True(row[1].receivesInput);
        Assert.False(row[0].receivesInput);
        TapAll(row[1], row[0], row[1]);
        // Tapping 1, 0, 1 reaches screen 4, and the next tap on row[0] leaves the board stuck.
        Assert.Equal(4, script.currentTutorialScreen);
        Tap(row[0]);
        AssertReset(script.tutorialScreenReset, script.textScreenReset, script.TextScreenTryAgain, () => script.currentTutorialScreen, 1);

        // After the reset, tapping 1, 0, 1, 2, 3 solves all four tiles.
        TapAll(row[1], row[0], row[1], row[2], row[3]);
        AssertContinueLoads(script.tutorialScreens, script.NextTutorialScreen, "Chapter0Level4");
    }

    [Fact]
    public void FourthScreenTutorialShowsTheEndScreenOnSixMatchesAndGoesToTheChapterScreen()
    {
        TutorialC0L4Script script = Tutorial<TutorialC0L4Script>(4, 2, 0, 1, 1, 1, 1, 1, 1);
        TapAll(row[0], row[1], row[0]);
        AssertReset(script.tutorialScreenReset, script.textScreenReset, script.TextScreenTryAgain, () => script.currentTutorialScreen, 0);

        TapAll(row);
        Assert.True(script.gameManagerScript.gameEndScreen.activeSelf);
        // One star is recorded for chapter 0, level 4.
        Assert.Equal(1, GameData.chapterStars[0][4]);
        // The time text shows seconds with one decimal, such as 12.3s.
        Assert.Matches(@"^\d+\.\ds$", script.gameManagerScript.gameEndScreen.GetComponent<GameEndScreenScript>().textLevelTime.text);
        AssertContinueLoads(script.tutorialScreens, script.NextTutorialScreen, GameManagerScript.chapterScreenName);
    }
}
