using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, new game data and a save folder of its own, and ends with
/// no exception logged by the scripts.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        Scenes.Register();
        Scenes.LevelTargets = new[] { 1, 2, 1 };
        Host.PersistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
        GameData.SetGameData(new LocalData());
        GameData.isGameDataLoadedFromFile = false;
        GameData.lastLevelName = null;
        GameData.currentLevelNumber = 0;
        GameData.currentFloatingPage = 0f;
    }

    public virtual void Dispose() => Assert.Equal("", string.Join("\n", Host.Errors));

    protected static T Find<T>() => Object.FindObjectsOfType<T>().Single();

    /// <summary>Taps the tile and lets its animations end.</summary>
    protected static void Tap(Component tile, float seconds = 0.5f)
    {
        Host.Touch(tile.transform.position);
        Host.Run(seconds);
    }

    protected static void TapAll(params Component[] tiles)
    {
        foreach (Component tile in tiles)
            Tap(tile);
    }

    /// <summary>Loads a level scene as the chapter page's level button would.</summary>
    protected static GameManagerScript PlayLevel(int chapter, int level)
    {
        GameData.currentChapterNumber = chapter;
        GameData.currentLevelNumber = level;
        Host.LoadScene("Chapter" + chapter + "Level" + level);
        Host.Step();
        return Find<GameManagerScript>();
    }

    /// <summary>A player whose data is already loaded, on the given chapter.</summary>
    protected static void Returning(int chapter)
    {
        GameData.isGameDataLoadedFromFile = true;
        GameData.soulReferenceNo = "#AB3DEF";
        GameData.currentChapterNumber = chapter;
    }

    protected static ChapterManagerScript OpenChapterScreen()
    {
        Host.LoadScene(GameManagerScript.chapterScreenName);
        Host.Step();
        return Find<ChapterManagerScript>();
    }

    /// <summary>Moves the chapters' scroller to a page, as a swipe would.</summary>
    protected static void SwipeTo(ChapterManagerScript chapters, float page)
    {
        chapters.chapterScroller._screensContainer.localPosition = new Vector3((1.5f - page) * 1080f, 0f, 0f);
        Host.Step();
    }

    protected static void CompleteChapters(int lastEntry = 1)
    {
        foreach (int[] chapter in GameData.chapterStars)
            chapter[chapter.Length - 1] = 1;
        GameData.chapterStars[3][GameData.chapterStars[3].Length - 1] = lastEntry;
    }

    protected static void AssertColor(Color expected, Color actual)
    {
        foreach (var (e, a) in new[] { (expected.r, actual.r), (expected.g, actual.g), (expected.b, actual.b), (expected.a, actual.a) })
            Assert.Equal(e, a, 4);
    }

    protected static TileBaseScript[] PlayerTiles() =>
        GameObject.FindGameObjectsWithTag("PlayerTile").Select(g => g.GetComponent<TileBaseScript>()).ToArray();
}
