// The start: a player's session on the engine stand-in. It opens the chapter screen, presses Play,
// opens the current level as the chapter page's level button would, taps the tiles named on the
// command line (by default a path that solves the level), presses Next, goes back to the chapter
// screen and shows the stats page. The save file is kept in Application.persistentDataPath
// (PERSISTENT_DATA_PATH), so a second run goes on from the first.
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
int[] path = args.Length > 0 ? args.Select(int.Parse).ToArray() : new[] { 0, 1, 2, 1 };
Console.WriteLine("Save file folder: " + Application.persistentDataPath);

Host.LoadScene(GameManagerScript.chapterScreenName);
Host.Step();
var chapters = UnityEngine.Object.FindObjectsOfType<ChapterManagerScript>()[0];
Console.WriteLine(chapters.textReferenceNumber.text + ", opened on page " + GameData.currentFloatingPage);
chapters.Play();
Host.Run(1f);
Console.WriteLine("Play: chapter " + GameData.currentChapterNumber + ", page " + GameData.currentFloatingPage);

// the level button of the chapter's first unsolved level
int[] stars = GameData.chapterStars[GameData.currentChapterNumber];
GameData.currentLevelNumber = Math.Max(1, Array.FindIndex(stars, 1, star => star == 0));
SceneManager.LoadScene("Chapter" + GameData.currentChapterNumber + "Level" + GameData.currentLevelNumber);
Host.Step(2);
Console.WriteLine("Level " + SceneManager.GetActiveScene().name + ", targets " + string.Join(" ", Scenes.LevelTargets));

var manager = UnityEngine.Object.FindObjectsOfType<GameManagerScript>()[0];
TileBaseScript[] tiles = GameObject.FindGameObjectsWithTag("PlayerTile").Select(g => g.GetComponent<TileBaseScript>()).ToArray();
foreach (int tap in path)
{
    int before = tiles[tap].currentNumber;
    Host.Touch(tiles[tap].transform.position);
    Host.Run(0.5f);
    string numbers = string.Join(" ", tiles.Select(t => t.currentNumber));
    Console.WriteLine("Tap tile " + tap + ": numbers " + numbers + ", matched " + manager.nMatchedTiles + "/" + manager.nTargetTiles
        + (tiles[tap].currentNumber == before ? " (the tile shakes: not a neighbour of the current tile)" : ""));
}
Host.Run(3f);

if (!manager.gameEndScreen.activeSelf)
{
    Console.WriteLine("The path did not solve the level: no end screen.");
    return 1;
}
var endScreen = manager.gameEndScreen.GetComponent<GameEndScreenScript>();
Console.WriteLine("End screen: badge " + endScreen.badgeImage.sprite.name + ", level time " + endScreen.textLevelTime.text);
Console.WriteLine("  " + endScreen.textSaySomething.text.Replace("\n", " "));

manager.LoadNextLevel();
Host.Step();
Console.WriteLine("Next: " + SceneManager.GetActiveScene().name);

SceneManager.LoadScene(GameManagerScript.chapterScreenName);
Host.Step(2);
chapters = UnityEngine.Object.FindObjectsOfType<ChapterManagerScript>()[0];
chapters.Stats();
Host.Run(1f);
var stats = UnityEngine.Object.FindObjectsOfType<StatsManager>()[0];
Console.WriteLine("Stats page " + GameData.currentFloatingPage + ": hints " + stats.statHintsAvailable.text + ", eggs " + stats.statSecretsFound.text
    + ", levels " + stats.statLevelsCompleted.text + ", time wasted " + stats.statTimeWasted.text + ", code " + stats.secretText.text);

Application.Quit();
Console.WriteLine(Host.Errors.Count == 0 ? "No errors." : Host.Errors.Count + " errors.");
return Host.Errors.Count == 0 ? 0 : 1;
