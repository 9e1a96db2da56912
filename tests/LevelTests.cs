/*
 * Plays level scenes built by Scenes, whose default targets from GameTest are 1, 2, 1, tapping
 * tiles with Host.Touch and checking tile numbers, the matched-tile count, stars, the end screen
 * and the scene that loads next. With those targets, tapping tiles 0, 1, 2, 1 solves chapter 1
 * level 1, and tests that need another board set LevelTargets before PlayLevel builds it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelTests : GameTest
{
    [Fact]
    public void SolvingPathWinsTheLevelWithEndScreenAndStars()
    {
        GameManagerScript manager = PlayLevel(1, 1);
        TileBaseScript[] tiles = PlayerTiles();

        TapAll(tiles[0], tiles[1], tiles[2]);
        // After three taps the numbers are 1, 1, 1, so the middle tile still misses its target of
        // 2.
        Assert.False(manager.gameEndScreen.activeSelf);
        Tap(tiles[1]);
        Host.Run(3f);

        Assert.Equal(new[] { 1, 2, 1 }, tiles.Select(t => t.currentNumber));
        Assert.Equal(1, GameData.chapterStars[1][1]);
        Assert.True(manager.gameEndScreen.activeSelf);
        var endScreen = manager.gameEndScreen.GetComponent<GameEndScreenScript>();
        Assert.Equal("Badge0", endScreen.badgeImage.sprite.name);
        Assert.Contains(endScreen.textSaySomething.text, new[] { "AWESOME!!!\nYou did better than most of the world", "ULTIMATE!!\nKeep this on and soon\nyou will become\n\"MASTER TYLER\" :P",
            "You should seriously consider\nplaying Tyler as a career :O", "You already knew how to\nsolve this.\nDidn't you? -_-" });
        Assert.Matches(@"^\d+\.\ds$", endScreen.textLevelTime.text);
        Sprite screenshot = endScreen.imageScreenshot.sprite;
        Assert.Equal(1920, screenshot.texture.height);

        manager.LoadNextLevel();
        Host.Step();
        Assert.Equal("Chapter1Level2", SceneManager.GetActiveScene().name);
        // Unity's overloaded == reports destroyed objects as null, so the old sprite and its
        // texture were destroyed by the scene change.
        Assert.True(screenshot == null && screenshot.texture == null);
    }

    [Fact]
    public void TileThatIsNotANeighbourShakesAndCountsNothing()
    {
        GameManagerScript manager = PlayLevel(1, 1);
        TileBaseScript[] tiles = PlayerTiles();
        Tap(tiles[0]);

        Host.Touch(tiles[2].transform.position);
        // Three frames in, the rejected tile is still away from its resting x of 400.
        Host.Step(3);
        Assert.NotEqual(400f, tiles[2].transform.position.x);
        Host.Run(0.5f);

        Assert.Equal(400f, tiles[2].transform.position.x);
        Assert.Equal(new[] { 1, 0, 0 }, tiles.Select(t => t.currentNumber));
        Assert.True(tiles[0].isCurrentTile);
        // Only the first tile counts: its 1 matches, while the others stay 0 against targets 2 and
        // 1.
        Assert.Equal(1, manager.nMatchedTiles);
    }

    [Fact]
    public void TappingATargetResetsBoardCountAndFirstTap()
    {
        Scenes.LevelTargets = new[] { 1, 0, 1 };
        GameManagerScript manager = PlayLevel(1, 1);
        TileBaseScript[] tiles = PlayerTiles();
        // The middle tile starts matched since its target is 0.
        Assert.Equal(1, manager.nMatchedTiles);
        TapAll(tiles[0], tiles[1]);
        Assert.Equal(1, manager.nMatchedTiles);
        Assert.True(manager.tileSoundSource.pitch > 1f);

        Tap(GameObject.FindGameObjectsWithTag("TargetTile")[0].transform);

        Assert.Equal(new[] { 0, 0, 0 }, tiles.Select(t => t.currentNumber));
        // The reset puts every tile back to 0, so only the middle tile counts, and the pitch falls
        // back to 1.
        Assert.Equal(1, manager.nMatchedTiles);
        Assert.Equal(1f, manager.tileSoundSource.pitch);
        // After the reset, tile 2, which could not follow tile 0, is accepted as a first tap.
        Tap(tiles[2]);
        Assert.Equal(new[] { 0, 0, 1 }, tiles.Select(t => t.currentNumber));
        Assert.Equal(2, manager.nMatchedTiles);
    }

    [Fact]
    public void QuickResetsLeaveEveryTileTakingTaps()
    {
        Scenes.LevelTargets = new[] { 1, 1, 1 };
        GameManagerScript manager = PlayLevel(1, 1);
        TileBaseScript[] tiles = PlayerTiles();
        Transform target = GameObject.FindGameObjectsWithTag("TargetTile")[0].transform;

        // Taps and resets only 0.2 s apart must still leave every tile able to count.
        Tap(tiles[0], 0.2f);
        Tap(target, 0.2f);
        Tap(target);
        TapAll(tiles[0], tiles[1], tiles[2]);

        Assert.Equal(new[] { 1, 1, 1 }, tiles.Select(t => t.currentNumber));
        Host.Run(1f);
        Assert.True(manager.gameEndScreen.activeSelf);
    }

    [Fact]
    public void NextAfterTheChaptersLastLevelLoadsTheChapterScreen()
    {
        GameManagerScript manager = PlayLevel(0, 4);
        TileBaseScript[] tiles = PlayerTiles();
        TapAll(tiles[0], tiles[1], tiles[2], tiles[1]);
        Assert.Equal(1, GameData.chapterStars[0][4]);

        manager.LoadNextLevel();
        // The last level name is written by LoadNextLevel itself, before the next frame loads the
        // chapter screen.
        Assert.Equal("Chapter0Level4", GameData.lastLevelName);
        Host.Step();
        Assert.Equal(GameManagerScript.chapterScreenName, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SlowerPlayerGetsAWorseBadgeAndTheScoreInTheMessage()
    {
        // chapter 1, level 1: the target time is 6 s, so 11.25 s scores 53.3
        GameManagerScript manager = PlayLevel(1, 1);
        TileBaseScript[] tiles = PlayerTiles();
        // The fourth tap comes 10.25 + 0.5 + 0.5 = 11.25 s after the first.
        Tap(tiles[0], 10.25f);
        TapAll(tiles[1], tiles[2], tiles[1]);
        Host.Run(3f);

        var endScreen = manager.gameEndScreen.GetComponent<GameEndScreenScript>();
        Assert.Equal("Badge5", endScreen.badgeImage.sprite.name);
        Assert.Contains("53.", endScreen.textSaySomething.text);
        Assert.Equal("You don't need to tell anyone about this", endScreen.textShareThis.text);
    }
}
