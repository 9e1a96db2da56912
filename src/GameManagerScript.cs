using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The level's manager, on the object tagged GameManager: theme colours, tile sounds, the count of
/// matched targets, the reset, the win and the way on to the next level.
/// </summary>
public class GameManagerScript : MonoBehaviour
{
    public const string chapterScreenName = "ChapterScreen";

    // theme colours, indexed by GameData.currentThemeNumber
    public Color[] colorThemeGameStart;
    public Color[] colorThemeGameEnd;
    public Color[] colorThemeDetails;
    public Color[] colorThemeText;
    public Color[] colorThemePrimary;
    public Color[] colorThemeSecondary;

    // special tiles put themselves in their NormalTileScript's slots
    public TileBaseScript[] hintTiles1;
    public TileBaseScript[] hintTiles2;
    public TileBaseScript[] hintTiles3;

    public AudioSource tileSoundSource;
    public AudioClip[] normalSound;
    public AudioClip[] blackBorderSound;
    public AudioClip[] cyclesSound;
    public AudioClip[] frostSound;
    public AudioClip[] hammerSound;
    public AudioClip[] teleporterSound;

    // the end screen shows hintText.text as the level time
    public Text hintText;
    public GameObject gameEndScreen;
    // 0 is the practice chapter
    public int chapterNumber;

    [HideInInspector]
    public Color colorGameStart;
    [HideInInspector]
    public Color colorGameEnd;
    [HideInInspector]
    public int nTargetTiles;
    [HideInInspector]
    public int nMatchedTiles;
    [HideInInspector]
    public bool firstTileTouched;
    [HideInInspector]
    public bool gamePaused;

    private const float pitchStep = 0.05f;
    private float startPitch;
    private float levelStartTime = -1f;
    private float levelTime;
    private bool isLevelWon;

    void Awake()
    {
        // set before any tile's Start reads them
        colorGameStart = colorThemeGameStart[GameData.currentThemeNumber];
        colorGameEnd = colorThemeGameEnd[GameData.currentThemeNumber];
        nTargetTiles = GameObject.FindGameObjectsWithTag("TargetTile").Length;
        nMatchedTiles = 0;
        startPitch = tileSoundSource.pitch;
    }

    void Update()
    {
        // the level's time runs from its first tap, through any reset
        if (firstTileTouched && levelStartTime < 0f)
            levelStartTime = Time.time;

        if (!isLevelWon && !gamePaused && nMatchedTiles == nTargetTiles)
        {
            isLevelWon = true;
            DoEndGameVictoryDance(true);
        }
    }

    public void PauseGame()
    {
        gamePaused = true;
    }

    public void UnpauseGame()
    {
        gamePaused = false;
    }

    public void IncrementPitch()
    {
        tileSoundSource.pitch += pitchStep;
    }

    /// <summary>
    /// The player tapped a target tile: every player tile starts again from 0, and so does the count
    /// of matches, which ResetTile checks again.
    /// </summary>
    public void ResetMap(bool isPlayerReset)
    {
        nMatchedTiles = 0;
        firstTileTouched = false;
        tileSoundSource.pitch = startPitch;
        foreach (GameObject playerTile in GameObject.FindGameObjectsWithTag("PlayerTile"))
            playerTile.GetComponent<TileBaseScript>().ResetTile();
    }

    public bool CheckMatchWithAllTargets()
    {
        foreach (GameObject playerTile in GameObject.FindGameObjectsWithTag("PlayerTile"))
        {
            TileBaseScript tile = playerTile.GetComponent<TileBaseScript>();
            if (tile.currentNumber != tile.targetTile.GetComponent<TileBaseScript>().currentNumber)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Every win comes here, the level's own and the tutorials': it records the star and the time.
    /// </summary>
    public void DoEndGameVictoryDance(bool showEndScreen)
    {
        levelTime = levelStartTime < 0f ? 0f : Time.time - levelStartTime;
        GameData.chapterStars[GameData.currentChapterNumber][GameData.currentLevelNumber] = 1;
        hintText.text = levelTime.ToString("0.0") + "s";
        PauseGame();
        foreach (TileFocusAnimationScript tileAnimation in FindObjectsOfType<TileFocusAnimationScript>())
            tileAnimation.StartAnimation();

        if (showEndScreen)
            gameEndScreen.SetActive(true);
    }

    /// <summary>
    /// 100 at or under the level's target time, less the slower the player was.
    /// </summary>
    public float CalculatePercentileScore()
    {
        int levelNumber = gameEndScreen.GetComponent<GameEndScreenScript>().LevelCount(GameData.currentChapterNumber, GameData.currentLevelNumber);
        float targetTime = GameData.bestLevelSolveTimes[levelNumber];
        return levelTime <= targetTime ? 100f : 100f * targetTime / levelTime;
    }

    /// <summary>
    /// The chapter's next level, or the chapter screen after its last level.
    /// </summary>
    public void LoadNextLevel()
    {
        GameData.lastLevelName = SceneManager.GetActiveScene().name;
        GameData.currentLevelNumber++;
        if (GameData.currentLevelNumber < GameData.chapterStars[GameData.currentChapterNumber].Length)
            SceneManager.LoadScene("Chapter" + GameData.currentChapterNumber + "Level" + GameData.currentLevelNumber);
        else
            SceneManager.LoadScene(chapterScreenName);
    }
}
