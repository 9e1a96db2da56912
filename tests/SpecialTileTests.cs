/*
 * Builds custom versions of the Chapter1Level1 scene: Level registers a builder that makes the
 * chapter 1 manager and a row of normal tiles over the given targets, then runs build to add
 * special tile components to row entries and wire their child animations and links. The builder
 * runs only when PlayLevel loads the scene, so row and the locals captured by the lambdas are
 * filled at that point and read after it. Each test taps a path and checks numbers, flags and
 * matched counts, and AssertWon checks the end screen and chapter 1 level 1's star after a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialTileTests : GameTest
{
    /// <summary>
    /// Written by the scene builder, so it is null until a level loads.
    /// </summary>
    private NormalTileScript[] row;

    /// <summary>Level 1 of chapter 1 with a row of normal tiles over the targets, which build turns
    /// into special tiles.</summary>
    private GameManagerScript Level(Action build, params int[] targets)
    {
        // The builder is registered under the level's name and runs when PlayLevel loads it.
        Host.AddScene("Chapter1Level1", name =>
        {
            Scenes.Manager(1);
            row = Scenes.Row<NormalTileScript>(targets);
            build();
        });
        return PlayLevel(1, 1);
    }

    /// <summary>
    /// Adds the special component beside the row tile's existing normal one on the same object.
    /// </summary>
    private T Special<T>(int index) where T : TileBaseScript, new() => row[index].gameObject.AddComponent<T>();

    private static T Child<T>(Component tile) where T : MonoBehaviour, new()
    {
        // The child is named after its type, parented to the tile, then passed to Scenes.Fill.
        var child = Scenes.Make<T>(typeof(T).Name, tile.transform);
        Scenes.Fill(child);
        return child;
    }

    private static void AssertWon(GameManagerScript manager)
    {
        Host.Run(1f);
        Assert.True(manager.gameEndScreen.activeSelf);
        Assert.Equal(1, GameData.chapterStars[1][1]);
    }

    [Fact]
    public void BlackBorderTileAddsOneOrTakesOneComingFromANegativeTile()
    {
        BlackBorderTileScript border = null;
        GameManagerScript manager = Level(() =>
        {
            border = Special<BlackBorderTileScript>(1);
            // Taps arriving from row[2] count as coming from a negative tile.
            border.negativeTiles = new[] { row[2].gameObject };
        }, 1, 0, 1);

        // Targets 1, 0, 1: coming from the normal first tile the border adds one, then coming from
        // row[2] it takes it away, leaving 1, 0, 1.
        TapAll(row[0], border);
        Assert.Equal(1, border.currentNumber);
        TapAll(row[2], border);
        Assert.Equal(0, border.currentNumber);
        Assert.Equal("blackBorder", manager.tileSoundSource.played.Last().name);
        AssertWon(manager);
    }

    [Fact]
    public void CyclesTileWrapsToZeroAfterMaxValue()
    {
        CyclesTileScript cycles = null;
        // With maxValue 1 and targets 2, 0, the second tap on the cycles tile wraps it from 1 to 0
        // while the first tile reaches 2.
        GameManagerScript manager = Level(() => (cycles = Special<CyclesTileScript>(1)).maxValue = 1, 2, 0);

        TapAll(row[0], cycles, row[0]);
        Assert.Equal(1, cycles.currentNumber);
        Tap(cycles);
        Assert.Equal(0, cycles.currentNumber);
        Assert.Equal("cycles", manager.tileSoundSource.played.Last().name);
        AssertWon(manager);
    }

    [Fact]
    public void EndHereTileSpinsAndCountsOnlyWhileItIsTheCurrentTile()
    {
        EndHereTileScript endHere = null;
        GameManagerScript manager = Level(() =>
        {
            endHere = Special<EndHereTileScript>(1);
            endHere.animationEndHereTile = Child<RotationAnimationScript>(endHere);
            endHere.animationEndHereTile.rotatingObjects = new[] { endHere.animationEndHereTile.transform };
            endHere.animationEndHereTile.rotateZ = -2f;
        }, 1, 1);

        // Tapping the end-here tile first gives 1, 1 but leaves the first tile current, so the
        // board is not counted as solved.
        TapAll(endHere, row[0]);
        Host.Run(1f);
        Assert.Equal(new[] { 1, 1 }, PlayerTiles().Select(t => t.currentNumber));
        Assert.True(manager.nMatchedTiles < manager.nTargetTiles);
        Assert.False(manager.gameEndScreen.activeSelf);
        Assert.True(endHere.animationEndHereTile.transform.localEulerAngles.z < 0f);

        // After a reset, the same numbers reached with the end-here tile tapped last win.
        Tap(GameObject.FindGameObjectsWithTag("TargetTile")[0].transform);
        TapAll(row[0], endHere);
        AssertWon(manager);
    }

    [Fact]
    public void FrostTileCountsItsFrostDownThenCountsUp()
    {
        FrostTileScript frost = null;
        GameManagerScript manager = Level(() =>
        {
            frost = Special<FrostTileScript>(1);
            frost.frostTurnsLimit = 2;
            frost.animationFrostTile = Child<FrostShineAnimationScript>(frost);
        }, 1, 1, 1);
        // The frost tile shows its remaining turns, not its number.
        Assert.Equal("2", frost.currentNumberText.text);

        // Each tap while frosted counts the turns down without matching; the tap reaching 0 thaws
        // it, and the next one adds one, giving 1, 1, 1.
        Tap(frost);
        Assert.Equal("1", frost.currentNumberText.text);
        Assert.True(frost.isFrosted);
        Assert.False(frost.isMatchingTarget);
        TapAll(row[0], frost);
        Assert.Equal("0", frost.currentNumberText.text);
        Assert.False(frost.isFrosted);
        TapAll(row[2], frost);
        Assert.True(frost.isMatchingTarget);
        AssertWon(manager);
    }

    private (HammerTileScript, FrostTriggerTileScript) HammerLevel(out GameManagerScript manager)
    {
        HammerTileScript hammer = null;
        FrostTriggerTileScript trigger = null;
        // Hammer on tile 0 and frost trigger on tile 1, with targets 1, 1; the hammer's frostTiles
        // list ties the two together.
        manager = Level(() =>
        {
            hammer = Special<HammerTileScript>(0);
            hammer.imageHammer = Scenes.Make<Image>("Hammer", hammer.transform);
            trigger = Special<FrostTriggerTileScript>(1);
            trigger.animationFrostTriggerTile = Child<FrostShineAnimationScript>(trigger);
            hammer.frostTiles = new[] { trigger };
        }, 1, 1);
        return (hammer, trigger);
    }

    [Fact]
    public void HammerThawsTheFrostTriggerTileAndBothCountUp()
    {
        var (hammer, trigger) = HammerLevel(out GameManagerScript manager);

        // The frosted trigger stays at 0 with its number hidden.
        Tap(trigger);
        Assert.Equal(0, trigger.currentNumber);
        Assert.False(trigger.currentNumberText.enabled);
        // The hammer's first tap does not add; it thaws the trigger and swaps its own image for
        // its number.
        Tap(hammer);
        Assert.Equal(0, hammer.currentNumber);
        Assert.True(hammer.currentNumberText.enabled);
        Assert.False(hammer.imageHammer.gameObject.activeSelf);
        Assert.False(trigger.isFrosted);
        Assert.True(trigger.currentNumberText.enabled);
        TapAll(trigger, hammer);
        Assert.Equal(new[] { 1, 1 }, new[] { hammer.currentNumber, trigger.currentNumber });
        AssertWon(manager);
    }

    [Fact]
    public void ResetFrostsTheTriggerTileAgainAndReArmsTheHammer()
    {
        var (hammer, trigger) = HammerLevel(out GameManagerScript manager);
        TapAll(trigger, hammer, trigger);
        Assert.Equal(1, trigger.currentNumber);

        // A reset freezes the trigger and restores the hammer image, so the same two taps again
        // leave the trigger at 0, only thawed.
        Tap(GameObject.FindGameObjectsWithTag("TargetTile")[0].transform);
        Assert.True(trigger.isFrosted);
        Assert.False(trigger.currentNumberText.enabled);
        Assert.True(hammer.imageHammer.gameObject.activeSelf);
        TapAll(trigger, hammer);
        Assert.Equal(0, trigger.currentNumber);
        Assert.False(trigger.isFrosted);
    }

    private (MathematicianTileScript, MathematicianTileScript) Mathematicians(MathematicianTileScript.Algebra algebra, int calculation)
    {
        var tiles = new[] { Special<MathematicianTileScript>(0), Special<MathematicianTileScript>(1) };
        foreach (MathematicianTileScript tile in tiles)
        {
            tile.algebraValue = algebra;
            tile.mathematicianCalculation = calculation;
        }
        return (tiles[0], tiles[1]);
    }

    [Fact]
    public void MathematicianTilesAreMatchedTogetherWhenTheirSumIsReached()
    {
        MathematicianTileScript first = null, second = null;
        GameManagerScript manager = Level(() => (first, second) = Mathematicians(MathematicianTileScript.Algebra.Summation, 3), 5, 5);
        // Target tiles of the mathematician level show a question mark instead of their numbers.
        Assert.All(GameObject.FindGameObjectsWithTag("TargetTile"), t => Assert.Equal("?", t.GetComponent<TileBaseScript>().currentNumberText.text));

        // 1 + 1 = 2 misses the sum of 3, so nothing counts; the next tap makes 2 + 1 = 3 and both
        // tiles count together.
        TapAll(first, second);
        Assert.Equal(0, manager.nMatchedTiles);
        Tap(first);
        AssertWon(manager);
        Assert.Equal(2, manager.nMatchedTiles);
    }

    [Fact]
    public void MathematicianTilesAreUncountedWhenTheProductMovesOff()
    {
        MathematicianTileScript first = null, second = null;
        GameManagerScript manager = Level(() => (first, second) = Mathematicians(MathematicianTileScript.Algebra.Multiplication, 2), 5, 5, 1);

        // 2 × 1 = 2 matches, so both count; tapping the second makes 2 × 2 = 4 and both are
        // uncounted, while the third tile's 0 never matches its target of 1.
        TapAll(first, second, first);
        Assert.Equal(2, manager.nMatchedTiles);
        Assert.True(second.isMatchingTarget);
        Tap(second);
        Assert.Equal(0, manager.nMatchedTiles);
        Assert.False(first.isMatchingTarget);
    }

    [Fact]
    public void TeleporterHandsTheSelectionToItsDestination()
    {
        TeleporterTileScript from = null, to = null;
        GameManagerScript manager = Level(() =>
        {
            from = Special<TeleporterTileScript>(1);
            to = Special<TeleporterTileScript>(2);
            from.destinationTile = to;
            to.destinationTile = from;
            from.animationScript = Child<TeleporterTileAnimationScript>(from);
            to.animationScript = Child<TeleporterTileAnimationScript>(to);
        }, 1, 0, 0, 1);
        Assert.False(from.currentNumberText.enabled);

        // Targets 1, 0, 0, 1: the tap on the first teleporter pauses the game for the hand-over,
        // then the selection lands on its destination, and neither teleporter's number changes.
        Tap(row[0]);
        Host.Touch(from.transform.position);
        Host.Step();
        Assert.True(manager.gamePaused);
        Host.Run(0.5f);
        Assert.False(manager.gamePaused);
        Assert.True(to.isCurrentTile);
        Assert.False(from.isCurrentTile);
        Tap(row[3]);
        Assert.Equal(1, row[3].currentNumber);
        AssertWon(manager);
    }

    private TimerTileScript TimerLevel(out GameManagerScript manager, int startNumber, params int[] targets)
    {
        TimerTileScript timer = null;
        manager = Level(() =>
        {
            timer = Special<TimerTileScript>(1);
            timer.startNumber = startNumber;
            // With timerTime 1 the tests below see the shown number fall by one each second.
            timer.timerTime = 1;
            timer.prefabTimerTile = Child<TimerAnimationScript>(timer).gameObject;
            timer.prefabTimerTile.GetComponent<TimerAnimationScript>().loadingShape = Scenes.Make<Image>("Shape", timer.prefabTimerTile.transform).transform;
        }, targets);
        return timer;
    }

    [Fact]
    public void TimerTileCountsDownAndATapOnItsTargetNumberWins()
    {
        TimerTileScript timer = TimerLevel(out GameManagerScript manager, 3, 1, 1);
        Host.Run(1.1f);
        Assert.Equal(2, timer.currentNumber);

        Tap(row[0]);
        // Total time is now 2.1 s, so 3 has fallen to 1, and tapping the timer freezes it at 1 to
        // match its target.
        Host.Run(0.5f);
        Assert.Equal(1, timer.currentNumber);
        Tap(timer);
        AssertWon(manager);
    }

    [Fact]
    public void TimerTileIsMatchedAgainstTheNumberItShowsAtStartAndAfterAReset()
    {
        TimerTileScript timer = TimerLevel(out GameManagerScript manager, 4, 1, 0);
        // The timer is compared by what it shows, 4 against target 0, both at load and after the
        // reset.
        Assert.Equal(0, manager.nMatchedTiles);
        Tap(GameObject.FindGameObjectsWithTag("TargetTile")[0].transform);
        Assert.Equal(0, manager.nMatchedTiles);
        Assert.False(timer.isMatchingTarget);
    }

    [Fact]
    public void TimerTileTapFreezesItWithoutAddingAndLaterTapsAdd()
    {
        TimerTileScript timer = TimerLevel(out _, 5, 3, 3);
        Host.Run(1.1f);
        // The tap freezes the timer at 4 through three more seconds without adding; only later
        // taps add one.
        Tap(timer, 3f);
        Assert.Equal(4, timer.currentNumber);
        TapAll(row[0], timer);
        Assert.Equal(5, timer.currentNumber);
    }

    [Fact]
    public void TimerTriggerTileWaitsForItsTriggerThenCountsDownAndReArmsOnReset()
    {
        TimerTriggerTileScript timer = null;
        Host.AddScene("Chapter1Level1", name =>
        {
            Scenes.Manager(1);
            row = Scenes.Row<NormalTileScript>(2);
            timer = Scenes.Tile<TimerTriggerTileScript>(1, 200f, 0f, true);
            Scenes.Tile<NormalTileScript>(1, 200f, -300f, false, 2);
            // The two surroundTiles lists make the first tile and the timer neighbours.
            timer.surroundTiles = new[] { row[0].gameObject };
            row[0].surroundTiles = new[] { timer.gameObject };
            timer.timerStartNumber = 3;
            timer.stepTime = 1;
            timer.triggerTiles = new[] { row[0].gameObject };
            timer.timerAnimation = Child<TimerAnimationScript>(timer).gameObject;
            timer.timerAnimation.GetComponent<TimerAnimationScript>().loadingShape = Scenes.Make<Image>("Shape", timer.transform).transform;
        });
        GameManagerScript manager = PlayLevel(1, 1);

        // Untriggered, the timer holds its start number of 3.
        Host.Run(2f);
        Assert.Equal(3, timer.currentNumber);
        // Tapping the trigger tile starts the countdown, so 1.1 s later it shows 2.
        Tap(row[0], 1.1f);
        Assert.Equal(2, timer.currentNumber);
        AssertColor(Color.Lerp(Scenes.TileStart[0], Scenes.TileEnd[0], 0.45f), timer.GetComponent<SpriteRenderer>().color);
        Tap(timer);
        Assert.Equal(1, manager.nMatchedTiles);
        // A reset with 2 s to run puts it back to 3 and keeps it there until the trigger is tapped
        // again.
        Tap(GameObject.FindGameObjectsWithTag("TargetTile")[0].transform, 2f);
        Assert.Equal(3, timer.currentNumber);

        Tap(row[0], 1.1f);
        Assert.Equal(2, timer.currentNumber);
        TapAll(timer, row[0]);
        AssertWon(manager);
    }
}
