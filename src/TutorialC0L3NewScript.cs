/*
 * Runs a hands-off tutorial level. Until the player touches a tile, a looping coroutine selects
 * each tutorial tile in turn to show the moves; the first touch stops it and clears the tiles.
 * Update shows a reset hint while the board is flagged unsolvable. Once matched tiles are one
 * short of the target count, it pauses the game, blends the level mask toward the next color and
 * loads the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialC0L3NewScript : MonoBehaviour
{
    public Image levelMask;
    public Text normalTutorialText;
    public Text resetTutorialText;
    public TutorialTileScript[] tutorialTiles;
    
    ArrayList playerTiles = new ArrayList();

    public GameManagerScript gameManagerScript;

    private bool cannotSolve;
    private bool showingResetTutorial;

    private IEnumerator tutorialAnimation;
    private Color maskCurrentColor, maskNextColor;
    void Start()
    {
        foreach (GameObject a in GameObject.FindGameObjectsWithTag("PlayerTile"))
        {
            playerTiles.Add(a.GetComponent<TutorialTileScript>());
        }
        gameManagerScript.nTargetTiles++;
        resetTutorialText.gameObject.SetActive(false);
        maskCurrentColor = new Color32((byte)158, (byte)227, (byte)183, (byte)255);
        maskNextColor = new Color32((byte)143, (byte)211, (byte)244, (byte)255);

        levelMask.gameObject.SetActive(true);
        levelMask.color = maskCurrentColor;
        // The mask fades out in 0.2 s after Chapter0Level2, or instantly otherwise.
        levelMask.CrossFadeAlpha(0f, GameData.lastLevelName == "Chapter0Level2" ? 0.2f : 0f, false);

    }

    void Update()
    {
        // This is a latch: a tile above its target sets it, a zero tile clears it, and otherwise
        // the old value stays.
        foreach (TutorialTileScript a in playerTiles)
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

        if (cannotSolve && !showingResetTutorial)
        {
            showingResetTutorial = true;
            resetTutorialText.gameObject.SetActive(true);

        }
        else if (!cannotSolve && showingResetTutorial)
        {
            showingResetTutorial = false;
            resetTutorialText.gameObject.SetActive(false);
        }

        if (gameManagerScript.firstTileTouched)
        {
            // The null check clears the tiles only once, on the first touch.
            if (tutorialAnimation != null)
            {
                StopCoroutine(tutorialAnimation);
                tutorialAnimation = null;

                foreach (TutorialTileScript a in tutorialTiles)
                {
                    a.tutorialNumber = 0;
                    a.TutorialRefreshTile();
                }
            }
        }
        else
        {
            if (tutorialAnimation == null)
            {
                tutorialAnimation = TutorialAnimation();
                StartCoroutine(tutorialAnimation);
            }
        }

        // The extra target added in Start leaves matched tiles one short when all real targets
        // match. Raising it again makes this fire once.
        if (gameManagerScript.nTargetTiles == gameManagerScript.nMatchedTiles+1)
        {
            gameManagerScript.nTargetTiles++;
            gameManagerScript.PauseGame();
            StartCoroutine(ShowNextTutorial());
        }
    }

    private IEnumerator TutorialAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        // The end test runs only at the top of a cycle.
        while (gameManagerScript.nTargetTiles != gameManagerScript.nMatchedTiles + 1)
        {
            foreach (TutorialTileScript a in tutorialTiles)
            {
                a.MakeEmptyMove();
                // Every cycle resets tutorialNumber to 0, so from the second cycle on each
                // increment takes a tile from 0 to 1.
                a.tutorialNumber++;
                a.TutorialRefreshTile();
                Debug.Log(" Activating selector on " + a.name);
                yield return new WaitForSeconds(0.3f);
            }

            yield return new WaitForSeconds(0.2f);
            StartCoroutine(tutorialTiles[tutorialTiles.Length - 1].FadeSelector(0f, 0.4f));
            yield return new WaitForSeconds(0.4f);

            foreach (TutorialTileScript a in tutorialTiles)
            {               
                a.tutorialNumber = 0;
                a.TutorialRefreshTile();
            }

            yield return new WaitForSeconds(1.5f);
        }
    }

    

    private IEnumerator ShowNextTutorial()
    {
        gameManagerScript.DoEndGameVictoryDance(false);
        yield return new WaitForSeconds(0.5f);
        foreach (TileBaseScript a in playerTiles)
        {
            StartCoroutine(a.FadeSelector(0f, 0.4f));
        }
        yield return new WaitForSeconds(0.4f);
        levelMask.CrossFadeAlpha(1f, 0.3f, false);
        // Fifty steps of at least 0.01 s each blend the mask toward the next color before loading.
        for (int i = 1; i <= 50; i++)
        {
            levelMask.color = Color.Lerp(maskCurrentColor, maskNextColor, i / 50f);
            yield return new WaitForSeconds(0.01f);
            Debug.Log("CHANGING COLORS");
        }
        gameManagerScript.LoadNextLevel();

    }
}
