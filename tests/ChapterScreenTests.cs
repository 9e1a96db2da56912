/*
 * Drives the chapter screen through the GameTest helpers: each test loads the screen scene, lets
 * the host run steps or seconds, then reads ChapterManagerScript fields, the shared GameData
 * statics and the scene manager's music source. Tests that call Returning start with data marked
 * as loaded, while the others go through a first launch, which makes a player code and writes the
 * save file. Pages are set by moving the scroller's container with SwipeTo.
 */
using UnityEngine;

public class ChapterScreenTests : GameTest
{
    [Fact]
    public void NewPlayerOpensOnPageMinusOneWithCodeAddressAndNoMusic()
    {
        // Without Returning the data counts as not loaded, so this open is a first launch.
        ChapterManagerScript chapters = OpenChapterScreen();
        Host.Run(1f);

        Assert.Matches(@"^Ref\. No\. : #[0-9A-Z]{6}$", chapters.textReferenceNumber.text);
        // The address is chosen by the code's fourth character modulo the address count: 'A' is
        // 65, so with four addresses it would pick index 1.
        string address = chapters.soulBuyerAddresses[GameData.soulReferenceNo[3] % chapters.soulBuyerAddresses.Length];
        Assert.Equal("Your soul now belongs to:\n\n" + address, chapters.soulBuyerAddress.text);
        Assert.Equal(-1f, GameData.currentFloatingPage, 3);
        Assert.Empty(Find<SceneManagerScript>().musicSource.played);
        Assert.False(chapters.afterPartyButton.gameObject.activeSelf);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "IxroliaData.dat")));
    }

    [Theory]
    [InlineData(3, 0, "Chapter3Music")]
    [InlineData(0, 1, "Chapter1Music")]
    [InlineData(0, 0, null)]
    public void ScreenOpensOnTheCurrentChapterWithTheMusicOfTheProgress(int chapter, int tutorialDone, string music)
    {
        Returning(chapter);
        // Entry 4 of chapter 0 decides the chapter 0 rows: 1 plays the chapter 1 music, 0 plays
        // nothing.
        GameData.chapterStars[0][4] = tutorialDone;
        OpenChapterScreen();
        Host.Run(1.5f);

        AudioSource source = Find<SceneManagerScript>().musicSource;
        Assert.Equal(chapter, GameData.currentFloatingPage, 3);
        // At most one clip may have been played, and SingleOrDefault gives null when none was,
        // which the last row expects.
        Assert.Equal(music, source.played.SingleOrDefault()?.name);
        Assert.Equal(music != null, source.isPlaying);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(9, true)]
    [InlineData(0, false)]
    public void AfterPartyButtonShowsOnlyWhenEveryChapterIsDone(int lastEntry, bool shown)
    {
        Returning(3);
        // Every chapter's last entry becomes 1, then chapter 3's is set to lastEntry, so 9 shows
        // the button like 1 and only 0 hides it.
        CompleteChapters(lastEntry);
        Assert.Equal(shown, OpenChapterScreen().afterPartyButton.gameObject.activeSelf);
    }

    [Fact]
    public void MusicSoundAndThemeTogglesSetTheirFlags()
    {
        Returning(2);
        ChapterManagerScript chapters = OpenChapterScreen();
        AudioSource music = Find<SceneManagerScript>().musicSource;
        chapters.ToggleMusic(false);
        Host.Step();
        Assert.True(music.mute);
        Assert.False(chapters.toggleMusic.isOn);
        chapters.ToggleMusic(true);
        Host.Step();
        Assert.False(music.mute);

        // False selects theme number 1, and on page 2 the wallpaper takes entry 7 of the second
        // theme's colours.
        chapters.ToggleTheme(false);
        Assert.Equal(1, GameData.currentThemeNumber);
        AssertColor(chapters.chapterColorsTheme2[7], chapters.backgroundWallPaper.color);

        chapters.ToggleSound(false);
        Assert.False(GameData.isSoundOn);
        GameManagerScript manager = PlayLevel(2, 1);
        Tap(PlayerTiles()[0]);
        Assert.Equal(1, PlayerTiles()[0].currentNumber);
        Assert.Empty(manager.tileSoundSource.played);
    }

    [Theory]
    [InlineData(0, 2f, 7, 7)]
    [InlineData(1, -5f, 13, 13)]
    [InlineData(0, 2.5f, 7, 8)]
    public void BackgroundColourIsTheThemesColourForThePage(int theme, float page, int from, int to)
    {
        Returning(2);
        ChapterManagerScript chapters = OpenChapterScreen();
        SwipeTo(chapters, page);
        // True picks the first theme, false the second.
        chapters.ToggleTheme(theme == 0);

        var colors = chapters.chapterColorsTheme1.Concat(chapters.chapterColorsTheme2).ToList();
        // Entries count from page -5 at index 0, so page 2 is entry 7, and in the joined list the
        // second theme's page -5 is read at 13; page 2.5 blends entries 7 and 8 half and half.
        AssertColor(Color.Lerp(colors[from], colors[to], page - (int)page), chapters.backgroundWallPaper.color);
    }

    [Fact]
    public void WallpaperTakesTheColourOfThePageTheScrollerMovesTo()
    {
        Returning(4);
        ChapterManagerScript chapters = OpenChapterScreen();
        // Chapter 4 opens on page 4, entry 9; page -3 is entry 2 and Credits' page -4 is entry 1.
        AssertColor(chapters.chapterColorsTheme1[9], chapters.backgroundWallPaper.color);
        SwipeTo(chapters, -3f);
        AssertColor(chapters.chapterColorsTheme1[2], chapters.backgroundWallPaper.color);
        chapters.Credits();
        Host.Run(1f);
        AssertColor(chapters.chapterColorsTheme1[1], chapters.backgroundWallPaper.color);
    }

    [Fact]
    public void PageIsReadFromTheScrollersPosition()
    {
        Returning(2);
        ChapterManagerScript chapters = OpenChapterScreen();
        // SwipeTo puts the container at (1.5 - 4.4) * 1080 = -3132, which the screen reads back as
        // page 4.4.
        SwipeTo(chapters, 4.4f);
        Assert.Equal(4.4f, GameData.currentFloatingPage, 3);
        // The chapter is the page truncated to 4, and page -3 gives chapter 0, not a negative one.
        Assert.Equal(4, chapters.currentChapter);
        SwipeTo(chapters, -3f);
        Assert.Equal(0, chapters.currentChapter);
    }

    [Fact]
    public void PlayAndThePageButtonsGoToTheirScreens()
    {
        ChapterManagerScript chapters = OpenChapterScreen();
        chapters.Play();
        Host.Run(1f);
        // A new player's Play starts chapter 0, level 1, on page 0.
        Assert.Equal((0, 1, 0f), (GameData.currentChapterNumber, GameData.currentLevelNumber, GameData.currentFloatingPage));

        // Build and About both lead to page -5.
        var buttons = new (Action press, float page)[] { (chapters.Build, -5f), (chapters.Credits, -4f), (chapters.Settings, -3f), (chapters.Stats, -2f), (chapters.About, -5f) };
        foreach (var (press, page) in buttons)
        {
            press();
            Host.Run(1f);
            Assert.Equal(page, GameData.currentFloatingPage, 3);
        }

        // Play moves to the page of the stored chapter.
        GameData.currentChapterNumber = 5;
        chapters.Play();
        Host.Run(1f);
        Assert.Equal(5f, GameData.currentFloatingPage, 3);
    }

    [Fact]
    public void StoreScreenIsRememberedAndTheChapterScreenComesBackOnPageMinusOne()
    {
        Returning(4);
        OpenChapterScreen().LoadBuyStuffScreen();
        Host.Step();
        Assert.Equal("BuyStuffScreen", Host.ActiveScene);
        // Leaving for the store records the chapter screen as the last level name.
        Assert.Equal(GameManagerScript.chapterScreenName, GameData.lastLevelName);

        // Coming back from the store opens on page -1 even for a player on chapter 4.
        GameData.lastLevelName = "BuyStuffScreen";
        OpenChapterScreen();
        Assert.Equal(-1f, GameData.currentFloatingPage, 3);
    }

    [Fact]
    public void ExitQuitsAndSavesTheData()
    {
        ChapterManagerScript chapters = OpenChapterScreen();
        GameData.hintsAvailable = 7;
        chapters.Exit();
        Assert.True(Host.QuitRequested);

        // Clearing the value and reading the file back shows that Exit wrote 7.
        GameData.hintsAvailable = 0;
        Find<GameDataManagerScript>().LoadGameDataFromFile();
        Assert.Equal(7, GameData.hintsAvailable);
    }

    [Fact]
    public void TimeWastedGrowsWhileTheScreenIsOpen()
    {
        Returning(1);
        GameData.totalTimeWasted = 60f;
        OpenChapterScreen();
        Host.Run(2f);
        // Two seconds with the screen open add two to the total, within one decimal.
        Assert.Equal(62f, GameData.totalTimeWasted, 1);
    }

    [Fact]
    public void TouchHeldOnTheAboutPageSlidesThePanelOutAndLeavingSlidesItBack()
    {
        Returning(1);
        ChapterManagerScript chapters = OpenChapterScreen();
        chapters.About();
        Host.Run(1f);
        // A stationary touch anywhere on the About page starts the slide toward its end.
        Host.Touch(new Vector2(5f, 5f), TouchPhase.Stationary);
        Host.Step();
        Assert.True(chapters.aboutAnimationState);
        Assert.Equal(MoveAnimationScript.Direction.TOWARDS_END, chapters.aboutAnimation.currentDirection);
        Host.Run(1f);
        Assert.True(chapters.aboutAnimation.elements[0].localPosition.x > 90f);

        // Moving to another page reverses the slide and clears the state.
        chapters.Credits();
        Host.Run(1f);
        Assert.False(chapters.aboutAnimationState);
        Assert.True(chapters.aboutAnimation.elements[0].localPosition.x < 10f);
    }
}
