/*
 * Checks the save file kept in each test's own data folder. Relaunch clears GameData and the
 * loaded flag, so the next chapter screen load reads the file as a new launch would. The first
 * launch, Host.Quit, Host.Pause(true) and a reset each leave data that a later load returns, and
 * Host.Focus(true) reads the file back into memory.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveTests : GameTest
{
    private static string SaveFile => Path.Combine(Application.persistentDataPath, "IxroliaData.dat");

    /// <summary>A new launch: nothing in memory, the chapter screen loads the save file.</summary>
    private static ChapterManagerScript Relaunch()
    {
        // Fresh defaults mean anything found afterwards came from the file.
        GameData.SetGameData(new LocalData());
        GameData.isGameDataLoadedFromFile = false;
        return OpenChapterScreen();
    }

    [Fact]
    public void FirstLaunchMakesAPlayerCodeAndWritesTheFile()
    {
        OpenChapterScreen();
        Assert.Matches("^#[0-9A-Z]{6}$", GameData.soulReferenceNo);
        Assert.True(File.Exists(SaveFile));
    }

    [Fact]
    public void ProgressSurvivesARelaunch()
    {
        OpenChapterScreen();
        string code = GameData.soulReferenceNo;
        GameData.chapterStars[2][3] = 1;
        GameData.hintsAvailable = 5;
        GameData.eggStatus[2] = true;
        GameData.totalTimeWasted = 100f;
        GameData.currentThemeNumber = 1;
        Host.Quit();

        Relaunch();
        Assert.Equal((code, 1, 5, true, 1), (GameData.soulReferenceNo, GameData.chapterStars[2][3], GameData.hintsAvailable, GameData.eggStatus[2], GameData.currentThemeNumber));
        // The time only has to be at least the saved 100, since the screen keeps adding to it.
        Assert.True(GameData.totalTimeWasted >= 100f);
    }

    [Fact]
    public void PauseWritesTheFileAndFocusReadsIt()
    {
        OpenChapterScreen();
        GameData.hintsAvailable = 9;
        Host.Pause(true);
        GameData.hintsAvailable = 0;
        Host.Focus(true);
        Assert.Equal(9, GameData.hintsAvailable);
    }

    [Fact]
    public void ChapterCompletionRecordIsThereAtTheNextLaunch()
    {
        OpenChapterScreen();
        GameData.chapterStars[1][16] = 1;
        // Pausing is what writes the new star to the file.
        Host.Pause(true);

        Relaunch();
        // The completion flag is checked after 4.5 s on the screen.
        Host.Run(4.5f);
        Assert.True(GameData.chapterCompletionStatus[1]);

        // The second relaunch checks without running any time, so the flag comes back with the
        // load.
        Relaunch();
        Assert.True(GameData.chapterCompletionStatus[1]);
    }

    [Fact]
    public void ResetClearsTheProgressKeepsTheRestAndReloadsTheScene()
    {
        ChapterManagerScript chapters = OpenChapterScreen();
        string code = GameData.soulReferenceNo;
        GameData.eggStatus[4] = true;
        GameData.hintsAvailable = 6;
        GameData.gotFreeStuffFromDevils = true;
        GameData.currentThemeNumber = 1;
        GameData.isSoundOn = false;
        GameData.fbID = "fb";
        GameData.chapterStars[1][2] = 1;
        GameData.currentChapterNumber = 1;

        Find<GameDataManagerScript>().ResetDataInFile();
        Host.Step();
        // A different ChapterManagerScript instance shows the scene was loaded again.
        Assert.NotSame(chapters, Find<ChapterManagerScript>());

        Relaunch();
        Assert.Equal((true, 6, true, 1, false, "fb", code), (GameData.eggStatus[4], GameData.hintsAvailable, GameData.gotFreeStuffFromDevils,
            GameData.currentThemeNumber, GameData.isSoundOn, GameData.fbID, GameData.soulReferenceNo));
        // Stars are cleared, the chapter number becomes -1 and the time restarts near 0.
        Assert.Equal((0, -1), (GameData.chapterStars[1][2], GameData.currentChapterNumber));
        Assert.True(GameData.totalTimeWasted < 1f);
    }

    [Fact]
    public void FileOfAnotherTypeIsRefusedAndTheGameGoesOn()
    {
        OpenChapterScreen();
        GameData.hintsAvailable = 2;
        // The file now holds a serialized List<string> instead of the save data type.
        using (FileStream file = File.Create(SaveFile))
            new BinaryFormatter().Serialize(file, new List<string> { "not the save data" });

        Host.Focus(true);
        Assert.Contains("Unexpected type in save data", Assert.Single(Host.Errors));
        // The expected error is cleared so that Dispose, which asserts no errors were logged,
        // passes.
        Host.Errors.Clear();
        float time = GameData.totalTimeWasted;
        Host.Run(1f);
        // The refused file leaves memory as it was, and the time keeps growing.
        Assert.Equal(2, GameData.hintsAvailable);
        Assert.True(GameData.totalTimeWasted > time);
    }
}
