/*
 * Runs a scripted tutorial level by stepping through a list of canvas-group screens and unlocking
 * player tiles one at a time. Update polls tile state every frame: each stage waits for the
 * expected tile to become current, or for enough tiles to match, then calls NextTutorialScreen.
 * NextTutorialScreen hides the current screen and fades in the next, or loads the next level when
 * called on the last screen. A separate check compares each player tile with its target tile and
 * swaps in a reset screen with rotating messages, returning to afterResetScreenNumber afterwards.
 * Theme colours are reapplied whenever the global theme number changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialC0L3Script : MonoBehaviour
{

    public TileBaseScript[] playerTiles;
    public TileBaseScript[] targetTiles;

    public CanvasGroup[] tutorialScreens;
    public CanvasGroup tutorialScreenReset;

    public Text TextScreenTryAgain;

    /// <summary>
    /// Both message arrays hold eight entries and are indexed by timesReset.
    /// HideResetTutorialScreen stops timesReset at the last index, so repeated resets keep showing
    /// the final pair.
    /// </summary>
    private string[] stringsReset = new string[] { "Got stuck?", "What! again?", "Dude! REALLY??" , "Are you messing with me?", "You can't break this game", "You CAN'T!!!", "Really.. again??", "You will tire first!" };
    private string[] stringsTryAgain = new string[] { "Cool!\nTry again", "Ok!\nTry again", "Last time!!!", "Really last time", "This time\ndo it right", ".....", ".....", "Coz I am awesome!" };
    
    public Text textScreenReset;
    public int afterResetScreenNumber;

    public FocusAnimationScript[] handAnimations;
    public FocusAnimationScript[] buttonAnimations;
    public MoveAnimationScript targetMapAnimation;

    public GameManagerScript gameManagerScript;

    /// <summary>
    /// Index into tutorialScreens; Update's stage checks, NextTutorialScreen and the reset screens
    /// all read and move it.
    /// </summary>
    public int currentTutorialScreen;

    /// <summary>
    /// Set while some player tile's number exceeds its target's. It carries over between frames,
    /// because the scan only changes it on an overflowing or a zero tile.
    /// </summary>
    bool cannotSolve;
    /// <summary>
    /// Remembers whether the reset screen is up, so Show and Hide run once per change of
    /// cannotSolve rather than every frame.
    /// </summary>
    bool showingResetTutorial;
    bool wasReset =false;
    int timesReset = 0;

    /// <summary>
    /// Theme last applied; compared each frame with GameData.currentThemeNumber to detect a change.
    /// </summary>
    int themeNumber;
    // Use this for initialization
    void Start()
    {
        currentTutorialScreen = 0;
        // The first screen starts transparent and fades to full over half a second.
        tutorialScreens[currentTutorialScreen].gameObject.SetActive(true);
        tutorialScreens[currentTutorialScreen].alpha = 0;
        StartCoroutine(FadeTo(1.0f, 0.5f, tutorialScreens[currentTutorialScreen]));
        foreach (FocusAnimationScript script in handAnimations)
        {
            script.StartAnimation();
        }
        foreach (FocusAnimationScript script in buttonAnimations)
        {
            script.StartAnimation();
        }
        gameManagerScript.nTargetTiles += 1;
        themeNumber = GameData.currentThemeNumber;
        SetColorsFromTheme();
    }

    // Update is called once per frame
    void Update()
    {

       
        // Recolouring only on a change avoids walking the whole hierarchy every frame.
        if (themeNumber != GameData.currentThemeNumber)
        {
            themeNumber = GameData.currentThemeNumber;
            SetColorsFromTheme();
        }




        // Stage 0: all tiles are greyed and locked, so only the tutorial's own controls can move
        // the player on.
        if (currentTutorialScreen == 0)
        {
            foreach (TileBaseScript p in playerTiles)
            {
                p.GetComponent<SpriteRenderer>().color = Color.grey;
                p.receivesInput = false;
            }
            foreach (TileBaseScript p in targetTiles)
            {
                p.receivesInput = false;
            }
        }
        
        // This check sits before the stage 1 block. On the frame tile 1 becomes current, the
        // screen advances to 2 and the stage 1 block, which would re-grey tile 0, is skipped; the
        // stage 2 block then runs in the same frame.
        if (playerTiles[1].isCurrentTile && currentTutorialScreen == 1)
        {
            playerTiles[0].SetTileColor();
            playerTiles[0].receivesInput = true;
            NextTutorialScreen();
        }
        // Stage 1: tile 1 is the only coloured and clickable player tile, while every target tile
        // accepts input.
        if (currentTutorialScreen == 1)
        {
            foreach (TileBaseScript p in playerTiles)
            {
                p.GetComponent<SpriteRenderer>().color = Color.grey;
                p.receivesInput = false;
            }
            foreach (TileBaseScript p in targetTiles)
            {

                p.receivesInput = true;
            }

            playerTiles[1].SetTileColor();
            playerTiles[1].receivesInput = true;
        }

        if (playerTiles[0].isCurrentTile && currentTutorialScreen == 2)
        {
            NextTutorialScreen();
        }
        // Stage 2 unlocks tiles 0 and 1 and keeps tiles 2 and 3 greyed until stage 4.
        if (currentTutorialScreen == 2)
        {
            playerTiles[0].SetTileColor();
            playerTiles[0].receivesInput = true;
            playerTiles[1].SetTileColor();
            playerTiles[1].receivesInput = true;
            playerTiles[2].GetComponent<SpriteRenderer>().color = Color.grey;
            playerTiles[2].receivesInput = false;
            playerTiles[3].GetComponent<SpriteRenderer>().color = Color.grey;
            playerTiles[3].receivesInput = false;
        }

        // Stage 3 has no setup block; it only waits for tile 1 to become current again.
        if (playerTiles[1].isCurrentTile && currentTutorialScreen == 3)
        {
            NextTutorialScreen();
        }
        if (currentTutorialScreen == 4)
        {
            playerTiles[2].SetTileColor();
            playerTiles[2].receivesInput = true;
            playerTiles[3].SetTileColor();
            playerTiles[3].receivesInput = true;
        }
        // Four matched tiles finish the exercise: the game is paused, the tiles get their colour
        // back, their state is reset, they are locked, and the final screen is shown.
        if (currentTutorialScreen == 4 && gameManagerScript.nMatchedTiles == 4)
        {
            targetMapAnimation.StartAnimation();
            gameManagerScript.PauseGame();
            gameManagerScript.DoEndGameVictoryDance(false);
            foreach (TileBaseScript p in playerTiles)
            {
                p.SetTileColor();
                p.SetTileState(false);
                p.receivesInput = false;
            }
            NextTutorialScreen();
        }

        // Past the reset screen, a board where every player tile is back at 0 counts as a manual
        // reset. A stuck board is left to the overflow check below.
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
        // Show then Hide in one frame leaves the reset screen hidden. It shows the next try-again
        // message, bumps timesReset and returns to afterResetScreenNumber, so the index is no
        // longer above it and the check does not repeat next frame.
        if (wasReset)
        {
            ShowResetTutorialScreen();
            HideResetTutorialScreen();
            wasReset = false;
        }

           
        // Scan in array order: the first tile above its target's number marks the board stuck and
        // stops the scan, while a tile at 0 seen earlier clears the flag. For example, tiles 0 and
        // 3 against targets 2 and 2 end stuck, while 1 and 1 against 2 and 2 leave the previous
        // value.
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

        // On the last screen the call loads the next level instead of advancing.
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
            // The final screen fades in over one second, the others over half a second.
            if (currentTutorialScreen == tutorialScreens.Length - 1)
            {
                StartCoroutine(FadeTo(1.0f, 1f, tutorialScreens[currentTutorialScreen]));
            }
            else
            StartCoroutine(FadeTo(1.0f, 0.5f, tutorialScreens[currentTutorialScreen]));
        }
    }
    public void ShowResetTutorialScreen()
    {
        tutorialScreens[currentTutorialScreen].gameObject.SetActive(false);
        tutorialScreens[currentTutorialScreen].alpha = 0;

        // Picks the message for the current reset count.
        textScreenReset.text = stringsReset[timesReset];

        tutorialScreenReset.gameObject.SetActive(true);
        tutorialScreenReset.alpha = 0;
        StartCoroutine(FadeTo(1.0f, 0.5f, tutorialScreenReset));
    }

    public void HideResetTutorialScreen()
    {
        // Uses the count before incrementing it, so the first hide shows the first try-again
        // message.
        TextScreenTryAgain.text = stringsTryAgain[timesReset];
        if(timesReset<stringsTryAgain.Length-1)
        {
            timesReset++;
        }
        tutorialScreenReset.gameObject.SetActive(false);
        tutorialScreenReset.alpha = 0;
        // Whatever screen was showing, play resumes at afterResetScreenNumber.
        currentTutorialScreen = afterResetScreenNumber;
        tutorialScreens[currentTutorialScreen].gameObject.SetActive(true);
        tutorialScreens[currentTutorialScreen].alpha = 0;
        StartCoroutine(FadeTo(1.0f, 0.5f, tutorialScreens[currentTutorialScreen]));
    }

    /// <summary>
    /// Coroutine that lerps a canvas group's alpha from its current value to aValue over about
    /// aTime seconds. t grows by smoothDeltaTime divided by aTime, so at 60 frames per second with
    /// aTime 0.5 it gains about 0.033 a frame and ends after roughly 30 frames. Lerp clamps t, so
    /// the last step lands on aValue.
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
    /// Recolours themed UI elements found by name under this object, using the manager's palettes
    /// indexed by themeNumber.
    /// </summary>
    public void SetColorsFromTheme()
    {
        // One flag per direct child, so the object is expected to have at most ten children.
        bool[] isActive = { true, true , true, true, true, true, true, true, true, true };
       
        int count = 0;
        // Inactive direct children are switched on for the pass, because GetComponentsInChildren
        // skips inactive objects by default. Their flags are cleared so they can be hidden again
        // afterwards.
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                isActive[count] = false;
             
                child.gameObject.SetActive(true);
            }
            count++;
        }

        // Matching is by exact object name, and Button and Arrow share the secondary colour.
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


        // Restores the earlier visibility, relying on the children keeping the same order as in
        // the first pass.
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
