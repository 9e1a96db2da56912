/*
 * Runs a two-stage guided tutorial for a level. Screen 0 keeps every tile locked and grey, and
 * screen 1 unlocks all player and target tiles. Six matched tiles on screen 1 end the exercise and
 * move on. Screens fade in one at a time: NextTutorialScreen advances currentTutorialScreen and
 * HideResetTutorialScreen rewinds it. Update also catches an unsolvable board, or one reset to all
 * zeros, and swaps in an escalating reset screen. Theme colors follow the global theme number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialC0L2Script : MonoBehaviour
{
    public TileBaseScript[] playerTiles;
    public TileBaseScript[] targetTiles;
    public CanvasGroup[] tutorialScreens;
    public CanvasGroup tutorialScreenReset;
    public Text TextScreenTryAgain;
    public Text textScreenReset;
    public int afterResetScreenNumber;

    /// <summary>
    /// Eight entries each, both indexed by timesReset, which stops at 7.
    /// </summary>
    private string[] stringsReset = { "Got stuck?", "What! again?", "Dude! REALLY??", "Are you messing with me?", "You can't break this game", "You CAN'T!!!", "Really.. again??", "You will tire first!" };
    private string[] stringsTryAgain = { "Cool!\nTry again", "Ok!\nTry again", "Last time!!!", "Really last time", "This time\ndo it right", ".....", ".....", "Coz I am awesome!" };

    public FocusAnimationScript[] handAnimations;
    public FocusAnimationScript[] buttonAnimations;
    public MoveAnimationScript targetMapAnimation;
    public GameManagerScript gameManagerScript;


    public int currentTutorialScreen;

    private bool cannotSolve;
    private bool showingResetTutorial;
    private bool wasReset;
    private int timesReset;
    private int themeNumber;

    void Start()
    {
        currentTutorialScreen = 0;
        tutorialScreens[currentTutorialScreen].gameObject.SetActive(true);
        tutorialScreens[currentTutorialScreen].alpha = 0;
        StartCoroutine(FadeTo(1.0f, 0.5f, tutorialScreens[0]));


        // Locking input in Start means no tile reacts before the first Update greys them.
        foreach (TileBaseScript a in playerTiles)
        {
            a.receivesInput = false;
        }

        foreach (FocusAnimationScript a in handAnimations)
        {
            a.StartAnimation();
        }
        foreach (FocusAnimationScript a in buttonAnimations)
        {
            a.StartAnimation();
        }

        timesReset = 0;
        gameManagerScript.nTargetTiles++;
        themeNumber = GameData.currentThemeNumber;

        SetColorsFromTheme();
    }

    void Update()
    {
        if (themeNumber != GameData.currentThemeNumber)
        {
            themeNumber = GameData.currentThemeNumber;
            SetColorsFromTheme();
        }

        // Screens 0 and 1 rewrite input flags and colors every frame, overriding any other change
        // to these tiles while either screen is up.
        if (currentTutorialScreen == 0)
        {
            foreach (TileBaseScript a in playerTiles)
            {
                a.receivesInput = false;
                a.GetComponent<SpriteRenderer>().color = Color.grey;
            }
            foreach (TileBaseScript a in targetTiles)
            {
                a.receivesInput = false;
            }
        }

        if (currentTutorialScreen == 1)
        {
            foreach (TileBaseScript a in playerTiles)
            {
                a.receivesInput = true;
                a.SetTileColor();
            }
            foreach (TileBaseScript a in targetTiles)
            {
                a.receivesInput = true;
            }
        }

        // This fires on screen 1 at six matches. Because NextTutorialScreen then moves past 1, it
        // repeats only if a reset rewinds to screen 1.
        if (currentTutorialScreen == 1 && gameManagerScript.nMatchedTiles == 6)
        {
            targetMapAnimation.StartAnimation();
            gameManagerScript.DoEndGameVictoryDance(false);
            foreach (TileBaseScript a in playerTiles)
            {
                a.receivesInput = false;
                a.SetTileState(false);
            }
            foreach(TileBaseScript a in targetTiles)
            {
                a.receivesInput = false;
            }
            NextTutorialScreen();
        }

        // Past afterResetScreenNumber, all player tiles at 0 count as a reset, unless the board is
        // flagged unsolvable.
        if (currentTutorialScreen > afterResetScreenNumber && !cannotSolve)
        {
            wasReset = true;
            foreach (TileBaseScript a in playerTiles)
            {
                if (a.currentNumber != 0)
                {
                    wasReset = false;
                }
            }
        }
        if (wasReset)
        {
            // Show and Hide in one frame leave only the rewind, the next try-again line and a
            // timesReset one higher.
            ShowResetTutorialScreen();
            HideResetTutorialScreen();
            wasReset = false;
        }

        // cannotSolve latches. An over-target tile sets it and stops the scan, and a zero tile
        // clears it. Example: 0 then 3 against target 2 ends true; 2 and 1 against 3 and 1 keep
        // the old value.
        foreach (TileBaseScript a in playerTiles)
        {
            if (a.currentNumber > a.targetTile.GetComponent<TileBaseScript>().currentNumber)
            {
                cannotSolve = true;
                break;
            }
            if (a.currentNumber == 0)
            {
                cannotSolve = false;
            }
        }
        // The flag runs Show or Hide once per change of cannotSolve, not every frame.
        if (cannotSolve && !showingResetTutorial)
        {
            showingResetTutorial = true;
            ShowResetTutorialScreen();
        }
        else if (!cannotSolve && showingResetTutorial)
        {
            showingResetTutorial = false;
            HideResetTutorialScreen();
        }

    }

    public void NextTutorialScreen()
    {
        // Calling this from the last screen loads the next level; the last screen itself fades in
        // over 1 s instead of 0.5 s.
        if (currentTutorialScreen == tutorialScreens.Length - 1)
        {
            gameManagerScript.LoadNextLevel();
            return;
        }

        tutorialScreens[currentTutorialScreen].gameObject.SetActive(false);
        tutorialScreens[currentTutorialScreen].alpha = 0;
        currentTutorialScreen++;

        tutorialScreens[currentTutorialScreen].gameObject.SetActive(true);
        tutorialScreens[currentTutorialScreen].alpha = 0;

        if (currentTutorialScreen == tutorialScreens.Length - 1)
        {
            StartCoroutine(FadeTo(1.0f, 1.0f, tutorialScreens[currentTutorialScreen]));
        }
        else
        {
            StartCoroutine(FadeTo(1.0f, 0.5f, tutorialScreens[currentTutorialScreen]));
        }
    }

    public void ShowResetTutorialScreen()
    {
        tutorialScreens[currentTutorialScreen].gameObject.SetActive(false);
        tutorialScreens[currentTutorialScreen].alpha = 0;

        textScreenReset.text = stringsReset[timesReset];

        tutorialScreenReset.gameObject.SetActive(true);
        tutorialScreenReset.alpha = 0;
        StartCoroutine(FadeTo(1.0f, 0.5f, tutorialScreenReset));
    }
    public void HideResetTutorialScreen()
    {
        TextScreenTryAgain.text = stringsTryAgain[timesReset];

        // The cap repeats the eighth lines once all have been used.
        if (timesReset < stringsTryAgain.Length - 1)
        {
            timesReset++;
        }

        tutorialScreenReset.gameObject.SetActive(false);
        tutorialScreenReset.alpha = 0;

        currentTutorialScreen = afterResetScreenNumber;
        tutorialScreens[currentTutorialScreen].gameObject.SetActive(true);
        tutorialScreens[currentTutorialScreen].alpha = 0;
        StartCoroutine(FadeTo(1.0f, 0.5f, tutorialScreens[currentTutorialScreen]));
    }

    /// <summary>
    /// t advances by smoothDeltaTime / aTime, and Mathf.Lerp clamps it, so the last frame hits
    /// aValue.
    /// </summary>
    public IEnumerator FadeTo(float aValue, float aTime, CanvasGroup canvasGroup)
    {
        float alpha = canvasGroup.alpha;
        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.smoothDeltaTime * (1.0f / aTime);
            canvasGroup.alpha = Mathf.Lerp(alpha, aValue, t);
            yield return null;
        }
    }

    public void SetColorsFromTheme()
    {
        // A false slot marks an inactive direct child, up to ten, turned on so
        // GetComponentsInChildren reaches it, then turned off again.
        bool[] deactivated = { true, true, true, true, true, true, true, true, true, true };
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                deactivated[i] = false;
                child.gameObject.SetActive(true);
            }
            i++;
        }

        // Recolors by exact name at any depth; each match needs the matching Image or Text
        // component.
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            Debug.Log("COUNT");
            if (child.name.Equals("Background"))
            {
                child.GetComponent<Image>().color = gameManagerScript.colorThemePrimary[themeNumber];
            }
            if (child.name.Equals("Text"))
            {
                child.GetComponent<Text>().color = gameManagerScript.colorThemeText[themeNumber];
            }
            if (child.name.Equals("Button"))
            {
                child.GetComponent<Image>().color = gameManagerScript.colorThemeSecondary[themeNumber];
            }
            if (child.name.Equals("Arrow"))
            {
                child.GetComponent<Image>().color = gameManagerScript.colorThemeSecondary[themeNumber];
            }
        }
        i = 0;
        foreach (Transform child in transform)
        {
            if (!deactivated[i])
            {
                child.gameObject.SetActive(false);
            }
            i++;
        }
    }
}
