/*
 * Runs a one-stage tutorial level over a list of canvas-group screens. Update waits for six
 * matched tiles, then plays the target map animation and victory dance, shows the game end screen
 * and advances; NextTutorialScreen loads the next level when called on the last screen. Each frame
 * it also checks for a stuck board, where a player tile's number exceeds its target's, and for a
 * board reset to all zeros. In either case it swaps in a reset screen with rotating messages and
 * returns to afterResetScreenNumber. Theme colours are reapplied when the global theme number
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialC0L4Script : MonoBehaviour
{

    public TileBaseScript[] playerTiles;
    public CanvasGroup[] tutorialScreens;
    public CanvasGroup tutorialScreenReset;

    public Text TextScreenTryAgain;

    /// <summary>
    /// Eight messages each; timesReset indexes both arrays and stops at 7, so later resets repeat
    /// the last pair.
    /// </summary>
    private string[] stringsReset = new string[] { "Got stuck?", "What! again?", "Dude! REALLY??" , "Are you messing with me?", "You can't break this game", "You CAN'T!!!", "Really.. again??", "You will tire first!" };
    private string[] stringsTryAgain = new string[] { "Cool!\nTry again", "Ok!\nTry again", "Last time!!!", "Really last time", "This time\ndo it right", ".....", ".....", "Coz I am awesome!" };

    
    public Text textScreenReset;
    public int afterResetScreenNumber;

    public FocusAnimationScript[] handAnimations;
    public FocusAnimationScript[] buttonAnimations;
    public MoveAnimationScript targetMapAnimation;

    public GameManagerScript gameManagerScript;

    public int currentTutorialScreen;

    /// <summary>
    /// Only an overflowing tile or a zero tile in the scan changes this flag, so it carries over
    /// between frames.
    /// </summary>
    bool cannotSolve;
    bool showingResetTutorial;
    bool wasReset =false;
    int timesReset = 0;

    int themeNumber;
    // Use this for initialization
    void Start()
    {
        currentTutorialScreen = 0;
        tutorialScreens[currentTutorialScreen].gameObject.SetActive(true);
        tutorialScreens[currentTutorialScreen].alpha = 0;
        StartCoroutine(FadeTo(1.0f, 0.5f, tutorialScreens[0]));
        foreach (FocusAnimationScript script in handAnimations)
        {
            script.StartAnimation();
        }
        foreach (FocusAnimationScript script in buttonAnimations)
        {
            script.StartAnimation();
        }
        // Each load starts the message sequence from the first entry.
        timesReset = 0;
        gameManagerScript.nTargetTiles += 1;
        themeNumber = GameData.currentThemeNumber;
        SetColorsFromTheme();
    }

    // Update is called once per frame
    void Update()
    {

        if (themeNumber != GameData.currentThemeNumber)
        {
            themeNumber = GameData.currentThemeNumber;
            SetColorsFromTheme();
        }



        // Six matched tiles on the first screen complete the level: the end screen is activated
        // and the tutorial moves on.
        if (currentTutorialScreen == 0 && gameManagerScript.nMatchedTiles == 6)
        {
            targetMapAnimation.StartAnimation();
            gameManagerScript.DoEndGameVictoryDance(false);
            gameManagerScript.gameEndScreen.SetActive(true);
            NextTutorialScreen();
        }

        // Past the reset screen, a board where every player tile is 0 counts as a reset, unless
        // the stuck check already owns the reset screen.
        if (currentTutorialScreen > afterResetScreenNumber && !cannotSolve)
        {
            wasReset = true;
            foreach (TileBaseScript t in playerTiles)
            {
                if (t.currentNumber != 0)
                {
                    wasReset = false;
                }
            }


        }
        // Show then Hide in one frame leaves the reset screen hidden. It advances the try-again
        // message and puts the index back to afterResetScreenNumber, which stops this check firing
        // again.
        if (wasReset)
        {
            ShowResetTutorialScreen();
            HideResetTutorialScreen();
            wasReset = false;
        }

        // The first tile above its target marks the board stuck and ends the scan, while a zero
        // tile met earlier clears the flag. For example, tiles 0 and 4 against targets 3 and 3 end
        // stuck.
        foreach (TileBaseScript p in playerTiles)
        {
            if (p.currentNumber > p.targetTile.GetComponent<TileBaseScript>().currentNumber)
            {
                cannotSolve = true;
                break;
            }
            else
            {
                if (p.currentNumber == 0)
                {
                    cannotSolve = false;
                }
            }
        }
        // Show and Hide run only when cannotSolve changes.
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

        if (currentTutorialScreen == tutorialScreens.Length - 1)
        {
            gameManagerScript.LoadNextLevel();
        }
        else
        {
            tutorialScreens[currentTutorialScreen].gameObject.SetActive(false);
            tutorialScreens[currentTutorialScreen].alpha = 0;

            currentTutorialScreen += 1;
            tutorialScreens[currentTutorialScreen].gameObject.SetActive(true);
            tutorialScreens[currentTutorialScreen].alpha = 0;
            // Only the last screen gets the slow fade.
            if (currentTutorialScreen == tutorialScreens.Length - 1)
            {
                StartCoroutine(FadeTo(1.0f, 5f, tutorialScreens[currentTutorialScreen])); // 5 second fade
            }
            else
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
        // The message uses the count before the increment.
        TextScreenTryAgain.text = stringsTryAgain[timesReset];
        if(timesReset<stringsTryAgain.Length-1)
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
    /// t rises each frame by smoothDeltaTime divided by aTime. With aTime 5 at 60 frames per second
    /// that is about 0.0033 a frame, so roughly 300 frames, and Lerp clamps t so alpha ends on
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

    /// <summary>
    /// Temporarily activates hidden direct children so GetComponentsInChildren finds them, and
    /// recolours elements named Background, Text, Button and Arrow from the manager's palettes. It
    /// then hides those children again; the flags array tracks at most ten direct children.
    /// </summary>
    public void SetColorsFromTheme()
    {
        bool[] isActive = { true, true , true, true, true, true, true, true, true, true };

        int count = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                isActive[count] = false;

                child.gameObject.SetActive(true);
            }
            count++;
        }

        foreach (Transform child in this.GetComponentsInChildren<Transform>())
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


        // Depends on the child order matching the first pass.
        count = 0;
        foreach (Transform child in transform)
        {
            if (!isActive[count])
            {

                child.gameObject.SetActive(false);

            }
            count++;
        }
    }
}
