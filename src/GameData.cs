/*
 * Holds the game's progress and settings as static fields that live as long as the application, so
 * scene loads do not clear them, plus a table of color strings. SetGameData copies a LocalData
 * snapshot into these fields and GetGameData copies them back out, so only fields both methods
 * touch survive a save and load. Fields outside that set, such as currentLevelNumber,
 * currentFloatingPage, lastLevelName, nHintsWatched and bestLevelSolveTimes, live only in memory.
 * ResetData returns progress fields to their starting values and keeps settings and identifiers.
 * values stays null until InitializeColorValues runs.
 */
using UnityEngine;

public static class GameData {
    /// <summary>
    /// Accumulated total, carried through save and load and set back to 0 by ResetData.
    /// </summary>
    public static float totalTimeWasted=0f;
    /// <summary>
    /// Ten flags that ResetData leaves untouched, so they survive a progress reset; SetGameData
    /// swaps in the loaded array, so after a load its length is whatever the file held.
    /// </summary>
    public static bool[] eggStatus=new bool[10];
    /// <summary>
    /// One inner array per chapter, with lengths 5, 17, 13, 15, 16, 20, 15 and 11, so
    /// chapterStars[1] accepts indices 0 to 16. The same shape is rebuilt in ResetData and in
    /// LocalData's default, so a change here must be made in all three places.
    /// </summary>
    public static int[][] chapterStars = new int[][] { new int[5], new int[17], new int[13], new int[15], new int[16], new int[20], new int[15], new int[11] };
    /// <summary>
    /// Eight flags, the same count as chapterStars has inner arrays; ResetData replaces this with a
    /// fresh all-false array.
    /// </summary>
    public static bool[] chapterCompletionStatus=new bool[8];
    public static bool allChaptersCompleteWithoutSkip = false;
    public static bool allChaptersCompleteWithSkip = false;
    /// <summary>
    /// Persisted, but ResetData keeps it.
    /// </summary>
    public static bool firstRunOver=false;
    /// <summary>
    /// Not persisted and not reset; it keeps its value only while the application runs.
    /// </summary>
    public static int currentLevelNumber;
    /// <summary>
    /// Starts at -1, which is outside both chapterStars and chapterCompletionStatus, so code that
    /// indexes them with it must check first; ResetData restores -1 and the value is persisted.
    /// </summary>
    public static int currentChapterNumber = -1;
    public static float currentFloatingPage=0f;
    /// <summary>
    /// Null by default and after ResetData; not part of the saved data.
    /// </summary>
    public static string lastLevelName = null;
    /// <summary>
    /// Not persisted, so it restarts at 0 on each launch.
    /// </summary>
    public static int nHintsWatched = 0;
    /// <summary>
    /// Persisted and kept by ResetData.
    /// </summary>
    public static int hintsAvailable = 0;
    public static bool gotFreeStuffFromRose=false;
    public static bool gotFreeStuffFromMrDeveloper=false;
    public static bool gotFreeStuffFromDevils=false;
    /// <summary>
    /// Persisted and kept by ResetData, like isMusicOn and isSoundOn.
    /// </summary>
    public static int currentThemeNumber = 0;
    public static bool isMusicOn = true;
    public static bool isSoundOn = true;
    public static string fbID;
    /// <summary>
    /// Persisted and kept by ResetData; GameDataManagerScript fills it when no save file exists.
    /// </summary>
    public static string soulReferenceNo;
    public static int someNum=0;
    /// <summary>
    /// Flat list grouped by the chapter comments, with index 0 outside every group; nothing here
    /// writes it and it is not saved.
    /// </summary>
    public static int[] bestLevelSolveTimes = { 999, // Unattainable
                                                6, 10, 10, // Chapter 0
                                                10, 12, 12, 12, 15, 12, 15, 20, 15, 20, 25, 30, 25, // Chapter 1
                                                8, 10, 15, 30, 35, 45, 30, // Chapter 2
                                                22, 90, 90, 100, 60, 10, 20, 20, 25, 20, 20, 20, 30, 30, 30, 35, 20, // Chapter 3
                                                90, 100, 10, 20, 15, 30, 20, 30, 60, 40, 60, 40, 70, 80, 40, 60, // Chapter 4
                                                90, 10, 18, 25, 35, 38, 35, 35, 20, 35, 18, 15, 40, 40, 22, 90, 20, 23, 50, // Chapter 5
                                                90, 10, 15, 15, 25, 40, 60, 35, 30, 30, 40, 20, 35, 35, 90, 10, 10, 15, 17, // Chapter 6
                                                35, 25, 15, 10, 30, 20}; // Chapter 7
    /// <summary>
    /// This counter and the next are persisted and set back to 0 by ResetData.
    /// </summary>
    public static int iterator42;
    public static int iteratorNotSoFunnyOneLiners;
    /// <summary>
    /// Read and written by GameDataManagerScript; not saved to the file.
    /// </summary>
    public static bool isGameDataLoadedFromFile = false;
    /// <summary>
    /// Null until InitializeColorValues runs, then 18 rows of eight strings.
    /// </summary>
    public static string[][] values;
    /// <summary>
    /// Neither persisted nor reset.
    /// </summary>
    public static int iteratorRoseShopComic;
    
    /// <summary>
    /// Rebuilds values from scratch on each call, so calling it again discards any edits made to
    /// the rows. Rows 0 to 17 match the count of ThemeColors members, so casting a member to int
    /// gives an index in range.
    /// </summary>
    public static void InitializeColorValues() {
        values = new string[18][];
        // Only row 0 carries slot labels; every row keeps that slot order, and in every row the
        // last four entries are the same four strings.
        values[0] = new string[]{ "#AB7BDBFF", // Highlight
                                  "#35105CFF", // Shadow
                                  "#C3A9DDFF", // Base
                                  "#8457B0FF", // Base top
                                  "#3C3C3CFF", // Tips
                                  "#222121FF", // BaseSystem
                                  "#272727FF", // HighlightSystem
                                  "#363636FF" }; // Tips System
        values[1] = new string[]{ "#8276F4FF",
                                  "#0C0833FF",
                                  "#A099ECFF",
                                  "#584EBAFF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[2] = new string[]{ "#749ACCFF",
                                  "#0C1B36FF",
                                  "#98BCE8FF",
                                  "#52617CFF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[3] = new string[]{ "#60A5C7FF",
                                  "#0A5A81FF",
                                  "#8FD3F4FF",
                                  "#3D7896FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[4] = new string[]{ "#52BABAFF",
                                  "#0A3E3EFF",
                                  "#81C5C5FF",
                                  "#298585FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[5] = new string[]{ "#74BC74FF",
                                  "#0E3E0EFF",
                                  "#98D698FF",
                                  "#367E36FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[6] = new string[]{ "#79CA97FF",
                                  "#1B512EFF",
                                  "#9EE3B7FF",
                                  "#378754FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[7] = new string[]{ "#9FA565FF",
                                  "#3C4210FF",
                                  "#B2B87CFF",
                                  "#7C814AFF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[8] = new string[]{ "#D4C367FF",
                                  "#3C3612FF",
                                  "#DACF93FF",
                                  "#817432FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[9] = new string[]{ "#E8C693FF",
                                  "#5E3900FF",
                                  "#E8CFA8FF",
                                  "#A17F4AFF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[10] = new string[]{ "#F2BE9DFF",
                                  "#6B3817FF",
                                  "#F4C6A7FF",
                                  "#A9724FFF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[11] = new string[]{ "#F08D84FF",
                                  "#60140DFF",
                                  "#EEACA6FF",
                                  "#AB524AFF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[12] = new string[]{ "#EC6A77FF",
                                  "#650C14FF",
                                  "#E89199FF",
                                  "#A33E48FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[13] = new string[]{ "#EC95B5FF",
                                  "#67092BFF",
                                  "#E7A4BCFF",
                                  "#A55170FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[14] = new string[]{ "#D46D90FF",
                                  "#4B0D22FF",
                                  "#EA8FAFFF",
                                  "#A34263FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[15] = new string[]{ "#CE75E1FF",
                                  "#33053EFF",
                                  "#D9A9DDFF",
                                  "#A757B0FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[16] = new string[]{ "#D4A46AFF",
                                  "#5A3B16FF",
                                  "#DDBD97FF",
                                  "#AE7E45FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
        values[17] = new string[]{ "#BCA967FF",
                                  "#3C3818FF",
                                  "#BFB683FF",
                                  "#6D6742FF",
                                  "#3C3C3CFF",
                                  "#222121FF",
                                  "#272727FF",
                                  "#363636FF" };
    }

    /// <summary>
    /// Resets progress only: time, stars, completion flags, current chapter, last level name,
    /// floating page and the two iterators. It allocates fresh arrays instead of clearing the old
    /// ones, so a LocalData holding the previous arrays keeps the old values. eggStatus,
    /// firstRunOver, hintsAvailable, the three gotFreeStuff flags, theme, sound settings, fbID and
    /// soulReferenceNo stay as they are.
    /// </summary>
    public static void ResetData() {
        totalTimeWasted = 0f;
        chapterStars = new int[][] { new int[5], new int[17], new int[13], new int[15], new int[16], new int[20], new int[15], new int[11] };
        chapterCompletionStatus = new bool[8];
        allChaptersCompleteWithoutSkip = false;
        allChaptersCompleteWithSkip = false;
        currentChapterNumber = -1;
        lastLevelName = null;
        currentFloatingPage = 0f;
        iterator42 = 0;
        iteratorNotSoFunnyOneLiners = 0;
    }

    /// <summary>
    /// Copies each persisted field from the snapshot. Arrays are assigned by reference, so GameData
    /// and localData share the same arrays afterwards, and a null string such as fbID is stored as
    /// null. A null localData throws NullReferenceException on the first access.
    /// </summary>
    public static void SetGameData(LocalData localData) {
        totalTimeWasted = localData.totalTimeWasted;
        eggStatus = localData.eggStatus;
        chapterStars = localData.chapterStars;
        chapterCompletionStatus = localData.chapterCompletionStatus;
        allChaptersCompleteWithoutSkip = localData.allChaptersCompleteWithoutSkip;
        allChaptersCompleteWithSkip = localData.allChaptersCompleteWithSkip;
        currentChapterNumber = localData.currentChapterNumber;
        firstRunOver = localData.firstRunOver;
        hintsAvailable = localData.hintsAvailable;
        gotFreeStuffFromRose = localData.gotFreeStuffFromRose;
        gotFreeStuffFromMrDeveloper = localData.gotFreeStuffFromMrDeveloper;
        gotFreeStuffFromDevils = localData.gotFreeStuffFromDevils;
        currentThemeNumber = localData.currentThemeNumber;
        isMusicOn = localData.isMusicOn;
        isSoundOn = localData.isSoundOn;
        fbID = localData.fbID;
        soulReferenceNo = localData.soulReferenceNo;
        iterator42 = localData.iterator42;
        iteratorNotSoFunnyOneLiners = localData.iteratorNotSoFunnyOneLiners;
    }

    /// <summary>
    /// Builds a new LocalData from the current statics. With doReset true, ResetData runs first, so
    /// both the statics and the returned snapshot hold the reset values. Array fields are shared
    /// references: writing GameData.chapterStars[0][0] after the call also changes the snapshot
    /// until either side replaces the array.
    /// </summary>
    public static LocalData GetGameData(bool doReset = false) {
        // The arrays created by LocalData's field initializers are replaced below by the static
        // arrays.
        LocalData gameData = new LocalData();
        if (doReset) {
            ResetData();
        }
        gameData.totalTimeWasted = totalTimeWasted;
        gameData.eggStatus = eggStatus;
        gameData.chapterStars = chapterStars;
        gameData.chapterCompletionStatus = chapterCompletionStatus;
        gameData.allChaptersCompleteWithoutSkip = allChaptersCompleteWithoutSkip;
        gameData.allChaptersCompleteWithSkip = allChaptersCompleteWithSkip;
        gameData.currentChapterNumber = currentChapterNumber;
        gameData.firstRunOver = firstRunOver;
        gameData.hintsAvailable = hintsAvailable;
        gameData.gotFreeStuffFromRose = gotFreeStuffFromRose;
        gameData.gotFreeStuffFromMrDeveloper = gotFreeStuffFromMrDeveloper;
        gameData.gotFreeStuffFromDevils = gotFreeStuffFromDevils;
        gameData.currentThemeNumber = currentThemeNumber;
        gameData.isMusicOn = isMusicOn;
        gameData.isSoundOn = isSoundOn;
        gameData.fbID = fbID;
        gameData.soulReferenceNo = soulReferenceNo;
        gameData.iterator42 = iterator42;
        gameData.iteratorNotSoFunnyOneLiners = iteratorNotSoFunnyOneLiners;
        return gameData;
    }

    /// <summary>
    /// Members take the default values 0 to 17, rising by one, matching the row indices of values.
    /// </summary>
    public enum ThemeColors {
        Amethyst,   //0
        Iris,       //1
        Spruce,     //2
        Cerulean,   //3
        Ocean,      //4
        Mint,       //5
        Fern,       //6
        Sage,       //7
        Canary,     //8
        Champagne,  //9
        Apricot,    //10
        Coral,      //11
        Ruby,       //12
        Amaranth,   //13
        Rouge,      //14
        Lilac,      //15
        Fallow,     //16
        Flint       //17
    }

}
