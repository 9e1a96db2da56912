/*
 * Runs a three-step guided tutorial for a level. CanvasGroup screens fade in one at a time while
 * Update unlocks the player tiles in order and greys out the ones not yet allowed. Update also
 * watches every frame for a board the player can no longer solve, or one put back to all zeros,
 * and swaps in a reset screen whose message escalates. currentTutorialScreen holds the step:
 * NextTutorialScreen advances it and HideResetTutorialScreen rewinds it to afterResetScreenNumber.
 * Theme colors are reapplied whenever the global theme number changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialC0L1Script : MonoBehaviour
{
    public TileBaseScript[] playerTiles;
    public TileBaseScript[] targetTiles;
    public CanvasGroup[] tutorialScreens;
    public CanvasGroup tutorialScreenReset;
    public Text TextScreenTryAgain;
    public Text textScreenTryAgain2;
    public Text textScreenReset;
    public int afterResetScreenNumber;

    /// <summary>
    /// Both arrays hold eight entries and share the index timesReset, which HideResetTutorialScreen
    /// stops at 7, so it stays inside both.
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
        // Polling the global theme number each frame lets a theme switch made elsewhere recolor
        // this tutorial.
        if (themeNumber != GameData.currentThemeNumber)
        {
            themeNumber = GameData.currentThemeNumber;
            SetColorsFromTheme();
        }

        // On screen 0 only the first tile takes input, and the other two are forced grey every
        // frame.
        if (currentTutorialScreen == 0)
        {
            playerTiles[0].receivesInput = true;
            playerTiles[0].SetTileColor();
            playerTiles[1].receivesInput = false;
            playerTiles[1].GetComponent<SpriteRenderer>().color = Color.grey;
            playerTiles[2].receivesInput = false;
            playerTiles[2].GetComponent<SpriteRenderer>().color = Color.grey;
        }

        // The <= guards let a step fire only while the tutorial has not passed it.
        // HideResetTutorialScreen rewinds to afterResetScreenNumber, so any step at or below that
        // number can fire again.
        if (playerTiles[0].isCurrentTile && currentTutorialScreen <= 0)
        {
            NextTutorialScreen();
        }

        if (currentTutorialScreen == 1)
        {
            playerTiles[0].receivesInput = true;
            playerTiles[0].SetTileColor();
            playerTiles[1].receivesInput = true;
            playerTiles[1].SetTileColor();
            playerTiles[2].receivesInput = false;
            playerTiles[2].GetComponent<SpriteRenderer>().color = Color.grey;
        }

        // The third tile is unlocked here because screen 2 has no block of its own that sets its
        // input or color.
        if (playerTiles[1].isCurrentTile && currentTutorialScreen <= 1)
        {
            playerTiles[2].receivesInput = true;
            playerTiles[2].SetTileColor();
            NextTutorialScreen();
        }

        // Landing on the third tile ends the exercise: the target map animates, the victory dance
        // plays and all player and target tiles stop taking input.
        if (playerTiles[2].isCurrentTile && currentTutorialScreen <= 2)
        {
            targetMapAnimation.StartAnimation();
            gameManagerScript.DoEndGameVictoryDance(false);
            playerTiles[2].SetTileState(false);

            foreach (TileBaseScript a in playerTiles)
            {
                a.receivesInput = false;
            }
            foreach(TileBaseScript a in targetTiles)
            {
                a.receivesInput = false;
            }
            NextTutorialScreen();
        }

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
            // Show and Hide run in the same frame, so the reset screen never stays up. What
            // remains is the rewind, the next try-again line and timesReset moved on by one.
            ShowResetTutorialScreen();
            HideResetTutorialScreen();
            wasReset = false;

        }

        // cannotSolve is a latch. A tile above its target's number sets it and ends the scan, and
        // a tile at 0 clears it; otherwise last frame's value stays. Example: numbers 0, then 3
        // against a target of 2, clear it and then set it. Numbers 2 and 1 against targets 3 and 1
        // leave it unchanged.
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
        // showingResetTutorial makes the swap edge-triggered, so Show or Hide runs once per change
        // of cannotSolve.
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
        // A call made on the last screen loads the next level instead of advancing.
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
        textScreenTryAgain2.text = "Start with this tile";
        // After eight resets the counter stays at 7, so later resets repeat the last entry of both
        // arrays.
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
    /// The start alpha is read once, and t grows by smoothDeltaTime / aTime, so aTime 0.5 takes
    /// about half a second. Mathf.Lerp clamps t, so the last frame lands exactly on aValue.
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
        // The array has one slot per direct child, up to ten. A false slot marks a child that was
        // inactive and is switched on so that GetComponentsInChildren, which skips inactive
        // objects by default, reaches its descendants.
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

        // Matching uses exact names at any depth, this object included, and needs an Image, or a
        // Text for "Text", on the match.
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
        // Turns the previously inactive children off again, in the same child order.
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
