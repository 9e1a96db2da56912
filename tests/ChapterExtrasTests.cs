/*
 * Tests the chapter screen by setting GameData and opening the screen as a returning player with a
 * fixed random seed. ChapterManagerScript's handlers are then called directly and frames are
 * stepped or run through Host. Results are read from component state: canvas alpha, animation
 * direction, which comics are active, and the URLs and analytics events that Host records. The
 * seed matters because the reward popups respond only while their comic is showing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChapterExtrasTests : GameTest
{
    /// <summary>A returning player's chapter screen; with seed 0 the Credits comic is 1 and the About
    /// comic 0, with seed 3 they are 0 and 2.</summary>
    private static ChapterManagerScript Open(int seed, int chapter = 2)
    {
        Returning(chapter);
        // The seed is set after Returning and before the screen opens, so the random choices made
        // while opening follow it.
        Random.InitState(seed);
        return OpenChapterScreen();
    }

    /// <summary>
    /// Open means all three at once: the background catches taps, its alpha is fully up, and its
    /// slide heads to its end. The stub's CrossFadeAlpha sets the alpha at once, so no frames are
    /// needed.
    /// </summary>
    private static bool IsOpen(ChapterManagerScript chapters, int n) =>
        chapters.ExtraInfoBackgrounds[n].raycastTarget && chapters.ExtraInfoBackgrounds[n].canvasRenderer.GetColor().a == 1f
        && chapters.ExtraInfoAnimations[n].currentDirection == MoveAnimationScript.Direction.TOWARDS_END;

    [Fact]
    public void ExtraInfoOpensWithItsEggAndClosesWhenItsBackgroundIsSelected()
    {
        ChapterManagerScript chapters = Open(0);
        // Extra info 6 unlocks egg 7, sends one analytics event named after it and slides the
        // share button in.
        chapters.OpenExtraInfo(6);
        Assert.True(IsOpen(chapters, 6));
        Assert.Equal(MoveAnimationScript.Direction.TOWARDS_END, chapters.shareButtonAnimation.currentDirection);
        Assert.True(GameData.eggStatus[7]);
        Assert.Equal(new[] { "eggnumber_7" }, Host.AnalyticsEvents);

        EventSystem.current.SetSelectedGameObject(chapters.ExtraInfoBackgrounds[6].gameObject);
        Host.Step();
        Assert.False(IsOpen(chapters, 6));
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        Assert.Equal(MoveAnimationScript.Direction.TOWARDS_START, chapters.shareButtonAnimation.currentDirection);

        chapters.OpenExtraInfo(6);
        chapters.CloseExtraInfo(6);
        chapters.OpenExtraInfo(5);
        // Reopening 6 sends no second egg-7 event, and popup 5 leaves the share button out.
        Assert.Single(Host.AnalyticsEvents, "eggnumber_7");
        Assert.Equal(MoveAnimationScript.Direction.TOWARDS_START, chapters.shareButtonAnimation.currentDirection);
    }

    [Fact]
    public void DevelopersRewardGivesThreeHintsOnceThenOpensExtraOne()
    {
        ChapterManagerScript chapters = Open(0);
        // Seed 0 leaves comic 0 showing in slot 12, so extra 0 pays out: three hints, the flag,
        // and comic 3 of that slot.
        Assert.True(chapters.chapterComics[12].comics[0].activeSelf);
        chapters.OpenExtraInfo(0);
        Assert.Equal(3, GameData.hintsAvailable);
        Assert.True(GameData.gotFreeStuffFromMrDeveloper);
        Assert.True(chapters.chapterComics[12].comics[3].activeSelf);
        chapters.CloseExtraInfo(0);

        // With the flag set, the same call opens extra 1 instead and gives no more hints.
        chapters.OpenExtraInfo(0);
        Assert.Equal(3, GameData.hintsAvailable);
        Assert.True(IsOpen(chapters, 1));
    }

    [Fact]
    public void DevilsRewardGivesFiveHintsOnceAndExtraTwoThenLeadsToIt()
    {
        ChapterManagerScript chapters = Open(0);
        // Comic 1 shows in slot 11. Extra 2 opens, and extra 4 pays five hints, closing 2 on the
        // way.
        Assert.True(chapters.chapterComics[11].comics[1].activeSelf);
        chapters.OpenExtraInfo(2);
        Assert.True(IsOpen(chapters, 2));
        chapters.OpenExtraInfo(4);
        Assert.Equal(5, GameData.hintsAvailable);
        Assert.False(IsOpen(chapters, 2));
        Assert.True(IsOpen(chapters, 4));
        chapters.CloseExtraInfo(4);
        chapters.OpenExtraInfo(4);
        Assert.Equal(5, GameData.hintsAvailable);

        // On a fresh screen with the reward already taken, extra 2 leads straight to extra 4 with
        // no more hints.
        chapters = Open(0);
        chapters.OpenExtraInfo(2);
        Assert.False(IsOpen(chapters, 2));
        Assert.True(IsOpen(chapters, 4));
        Assert.Equal(5, GameData.hintsAvailable);
    }

    [Fact]
    public void RewardsStayShutWhileTheirComicsAreNotShowing()
    {
        // Seed 3 puts Credits on comic 0 and About on comic 2, so neither reward pays, nothing
        // opens and no event is sent.
        ChapterManagerScript chapters = Open(3);
        chapters.OpenExtraInfo(0);
        chapters.OpenExtraInfo(2);
        Assert.Equal(0, GameData.hintsAvailable);
        Assert.False(IsOpen(chapters, 0) || IsOpen(chapters, 2) || IsOpen(chapters, 1));
        Assert.Empty(Host.AnalyticsEvents);
    }

    [Fact]
    public void FinishedChapterPlaysItsComicIsRecordedAndMovesOnToTheNextChapter()
    {
        // With a star on level 16 of chapter 1, opening on chapter 1 plays that chapter's comic,
        // and scrolling and chapter taps stay off meanwhile.
        GameData.chapterStars[1][16] = 1;
        ChapterManagerScript chapters = Open(0, 1);
        ScrollRectOff(chapters, true);
        Assert.Equal(1f, chapters.textChapterComplete.canvasRenderer.GetColor().a);
        Assert.Equal(0f, chapters.chapterComics[1].comics[3].transform.GetComponentsInChildren<UnityEngine.UI.Image>()[0].canvasRenderer.GetColor().a);
        // 4.1 s lets the comic image fade from 0 to 1 and the chapter be recorded, after which
        // popup 15 is open.
        Host.Run(4.1f);

        Assert.True(GameData.chapterCompletionStatus[1]);
        Assert.Equal(1f, chapters.chapterComics[1].comics[3].transform.GetComponentsInChildren<UnityEngine.UI.Image>()[0].canvasRenderer.GetColor().a);
        Assert.True(IsOpen(chapters, 15));
        ScrollRectOff(chapters, false);
        chapters.CloseExtraInfo(15);
        // Once popup 15 closes, two seconds let the pages float on to page 2.
        Host.Run(2f);
        Assert.Equal(2f, GameData.currentFloatingPage, 3);
    }

    private static void ScrollRectOff(ChapterManagerScript chapters, bool off)
    {
        Assert.Equal(off, !chapters.chapterScroller.GetComponent<UnityEngine.UI.ScrollRect>().horizontal);
        Assert.Equal(off, !chapters.chaptersClickable);
    }

    [Theory]
    [InlineData(1, false, 22)]
    [InlineData(1, true, 23)]
    [InlineData(9, false, 24)]
    [InlineData(9, true, 25)]
    public void CompletedGameOpensItsPopupOnceOnPageMinusOne(int lastEntry, bool devilsReward, int popup)
    {
        // The popup is 22 for CompleteChapters(1), plus 2 for CompleteChapters(9), plus 1 if the
        // devils' reward was taken; for example, 9 with the reward gives 25.
        CompleteChapters(lastEntry);
        GameData.chapterCompletionStatus = Enumerable.Repeat(true, 8).ToArray();
        GameData.gotFreeStuffFromDevils = devilsReward;
        GameData.lastLevelName = "BuyStuffScreen";
        ChapterManagerScript chapters = Open(0);
        Assert.Equal(popup, chapters.currentOpenExtraInfo);
        Assert.Equal(lastEntry == 1, GameData.allChaptersCompleteWithoutSkip);
        Assert.Equal(lastEntry == 9, GameData.allChaptersCompleteWithSkip);

        chapters.CloseExtraInfo(popup);
        Host.Step();
        Assert.Equal(-1, chapters.currentOpenExtraInfo);
    }

    [Fact]
    public void ScreenshotIsShownWithTheScreensSizeAndTheShareButtonsSlideIn()
    {
        ChapterManagerScript chapters = Open(0);
        chapters.TakeScreenShotAndGiveShareOptions();
        Host.Run(2.5f);

        Assert.True(chapters.imageScreenshot.gameObject.activeSelf);
        // The stub capture writes a blank PNG at the default 1080 by 1920 screen size, and the
        // shown texture takes that size from the PNG's header.
        Assert.Equal((1080, 1920), (chapters.imageScreenshot.sprite.texture.width, chapters.imageScreenshot.sprite.texture.height));
        Assert.Equal(MoveAnimationScript.Direction.TOWARDS_END, chapters.facebookButtonAnimation.currentDirection);
        Assert.True(chapters.twitterButtonAnimation.elements[0].localPosition.x > 90f);
        Assert.False(chapters.imageDorlaTroLogo.enabled);

        Sprite first = chapters.imageScreenshot.sprite;
        chapters.TakeScreenShotAndGiveShareOptions();
        Host.Run(2.5f);
        // The first sprite compares equal to null yet its field still reads, as a destroyed engine
        // object does. So the second capture destroys the old sprite and its texture rather than
        // just dropping them.
        Assert.True(first == null && first.texture == null);
        Assert.True(chapters.imageScreenshot.sprite != null);
    }

    [Fact]
    public void SharingAndLinksOpenTheirAddresses()
    {
        ChapterManagerScript chapters = Open(0);
        chapters.StartTwitterSharing();
        chapters.ReviewOnStore();
        chapters.ReviewOnFB();
        // Without the Facebook app listed, ReviewOnFB opens the web page; once its package is
        // added, the same call opens the app link.
        Host.InstalledPackages.Add("com.facebook.katana");
        chapters.ReviewOnFB();
        chapters.OpenMinutePhysicsLink();
        chapters.OpenLelePonsLink();

        Assert.StartsWith("https://twitter.com/intent/tweet?text=", Host.OpenedUrls[0]);
        Assert.Contains("%23AB3DEF", Host.OpenedUrls[0]);
        Assert.Equal(new[] { "market://details?id=APP_PACKAGE_ID", "https://www.facebook.com/examplestudio", "fb://page/FACEBOOK_PAGE_ID",
            "https://www.youtube.com/watch?v=DxQK1WDYI_k", "https://www.youtube.com/watch?v=idj65grglY4" }, Host.OpenedUrls.Skip(1));
    }

    [Fact]
    public void AfterPartyTogglesOnlyOnceTheGameIsComplete()
    {
        ChapterManagerScript chapters = Open(0);
        string text = chapters.afterPartyText.text;
        chapters.ToggleAfterParty();
        Assert.False(chapters.isPhotographyRaptorActive);
        Assert.Equal(text, chapters.afterPartyText.text);

        CompleteChapters();
        GameData.chapterCompletionStatus = Enumerable.Repeat(true, 8).ToArray();
        chapters = Open(0);
        chapters.ToggleAfterParty();
        Host.Run(1f);
        Assert.True(chapters.isPhotographyRaptorActive);
        Assert.Equal("Get me away from\nTyler's party.", chapters.afterPartyText.text);
        Assert.Equal(0f, GameData.currentFloatingPage, 3);
        Assert.All(chapters.chapterComics.Take(6), slot => Assert.True(slot.comics[0].activeSelf || slot.comics[1].activeSelf));
        chapters.OpenExtraInfo(10);
        Assert.False(IsOpen(chapters, 10));

        chapters.ToggleAfterParty();
        Assert.Equal("Tyler threw an awesome party.\nClick for more.", chapters.afterPartyText.text);
    }

    [Fact]
    public void StatsPageShowsTheRealFiguresAndScramblesThemNearby()
    {
        // Four hints, eggs 1 and 3 of 9, and stars of 1 at chapter 1 level 1 and chapter 2 level 3
        // give 4, 2/9 and 2/100. The 9 in chapter 3 and the star in chapter 0 are expected not to
        // count. 7384 s is 2 h 3 m 4 s.
        GameData.hintsAvailable = 4;
        GameData.eggStatus[1] = GameData.eggStatus[3] = true;
        GameData.chapterStars[1][1] = GameData.chapterStars[2][3] = 1;
        GameData.chapterStars[3][2] = 9;
        GameData.chapterStars[0][1] = 1;
        GameData.totalTimeWasted = 7384f;
        ChapterManagerScript chapters = Open(0);
        chapters.Stats();
        Host.Run(1f);

        StatsManager stats = Find<StatsManager>();
        Assert.Equal(("4", "2/9", "2/100", "2h 3m"), (stats.statHintsAvailable.text, stats.statSecretsFound.text, stats.statLevelsCompleted.text, stats.statTimeWasted.text));
        Assert.Matches(@"^#[A-Y]\d+[A-Y]{2}\d+[A-Y]{2}$", stats.secretText.text);

        SwipeTo(chapters, -2.5f);
        Assert.NotEqual("2/100", stats.statLevelsCompleted.text);
        SwipeTo(chapters, -2f);
        Assert.Equal("2/100", stats.statLevelsCompleted.text);

        chapters.Credits();
        Host.Run(120f);
        chapters.Stats();
        Host.Run(1f);
        // The 122 s run since then bring 7384 to about 7506, past the 7500 that 2h 5m needs.
        Assert.Equal("2h 5m", stats.statTimeWasted.text);
    }
}
