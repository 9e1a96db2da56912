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

    protected static TileBaseScript[] PlayerTiles() =>
        GameObject.FindGameObjectsWithTag("PlayerTile").Select(g => g.GetComponent<TileBaseScript>()).ToArray();
}
