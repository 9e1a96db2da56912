/*
 * Runs the first tutorial level. Until the first tile is touched, a demo loop lights the
 * tutorialTiles one by one with a preview number. Reset help shows while a tile's number is above
 * its target. When every target matches, the game pauses, the victory effect plays, a tinted mask
 * fades in and the next level loads. Start adds one to nTargetTiles, so completion is tested as
 * nTargetTiles == nMatchedTiles + 1, and adding another at the end keeps the test from firing
 * twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialC0L1NewScript : MonoBehaviour 
{
    /// <summary>
    /// TutorialTileScript of each PlayerTile-tagged object, gathered once in Start.
    /// </summary>
    ArrayList playerTiles = new ArrayList();
    public Image levelMask;
    public Text welcomeText;
    public Text normalTutorialText;
	public Text resetTutorialText;

    public GameObject tutorialPlayerMap;
    public TutorialTileScript[] tutorialTiles;
    public GameManagerScript gameManagerScript;
  

    bool cannotSolve = false;
    bool showingResetTutorial = false;
    
    IEnumerator tutorialAnimation;
	Color maskCurrentColor;
    Color maskNextColor;

    void Start()
    {
    	foreach (GameObject playerTile in GameObject.FindGameObjectsWithTag("PlayerTile"))
        	playerTiles.Add(playerTile.GetComponent<TutorialTileScript>());
        gameManagerScript.nTargetTiles++;

        resetTutorialText.gameObject.SetActive(false);
        maskCurrentColor = new Color32(143, 211, 244, 255);
        maskNextColor = new Color32(129, 197, 197, 255);
        levelMask.gameObject.SetActive(true);
        levelMask.color = maskCurrentColor;
        // A zero-duration cross fade hides the mask at once while it stays active, ready to fade
        // in at the end.
        levelMask.CrossFadeAlpha(0f, 0f, false);
    }

    void Update() 
    {
        // cannotSolve becomes true as soon as a tile exceeds its target. Otherwise a tile at 0
        // clears it, and with no such tile it keeps last frame's value. For numbers {2, 0} against
        // targets {1, 1}, the first tile sets true and ends the loop.
        foreach (TutorialTileScript tile in playerTiles)
        {
            if (tile.currentNumber > tile.targetTile.GetComponent<TileBaseScript>().currentNumber)
            {
                cannotSolve = true;
                break;
            }

            if (tile.currentNumber == 0)
                cannotSolve = false;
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
            // The first real touch stops the demo once and clears the preview numbers.
            if (tutorialAnimation != null)
            {
                StopCoroutine(tutorialAnimation);
                tutorialAnimation = null;

                foreach (TutorialTileScript tile in tutorialTiles)
                {
                    tile.tutorialNumber = 0;
                    tile.TutorialRefreshTile();
                }
            }
        }
        else 
        {
            // The demo starts again whenever firstTileTouched is false and no demo is running.
            if (tutorialAnimation == null)
            {
                tutorialAnimation = TutorialAnimation();
                StartCoroutine(tutorialAnimation);
            }
        }

        if (gameManagerScript.nTargetTiles == gameManagerScript.nMatchedTiles + 1)
        {
            gameManagerScript.nTargetTiles++;
            gameManagerScript.PauseGame();
            StartCoroutine(ShowNextTutorial());
        }
    }

    /// <summary>
    /// Each cycle lights every tile with number 1, 0.2 s apart. After a 0.3 s pause it starts
    /// fading out the last tile's selector over 0.4 s, clears the numbers 0.2 s later, then rests
    /// 1.7 s. With three tiles a cycle lasts about 2.8 s, repeating until the level is complete.
    /// </summary>
    IEnumerator TutorialAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        while(gameManagerScript.nTargetTiles != gameManagerScript.nMatchedTiles + 1)
        {
            foreach (TutorialTileScript tile in tutorialTiles)
            {
                tile.MakeEmptyMove();
                tile.tutorialNumber = 1;
                tile.TutorialRefreshTile();
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(0.3f);

            StartCoroutine(tutorialTiles[tutorialTiles.Length-1].FadeSelector(0f, 0.4f));
            yield return new WaitForSeconds(0.2f);

            foreach (TutorialTileScript tile in tutorialTiles)
            {
                tile.tutorialNumber = 0;
                tile.TutorialRefreshTile();
            }

            yield return new WaitForSeconds(1.7f);
        }
    }

    IEnumerator ShowNextTutorial()
    {
        gameManagerScript.DoEndGameVictoryDance(false);
        yield return new WaitForSeconds(0.5f);

        foreach (TileBaseScript playerTile in playerTiles)
            StartCoroutine(playerTile.FadeSelector(0f, 0.4f));
        yield return new WaitForSeconds(0.4f);
        
        levelMask.CrossFadeAlpha(1f, 0.3f, false);
        // 50 steps of at least 0.01 s shift the mask colour while its alpha fades in over 0.3 s.
        for (int i = 1; i <= 50; i++)
        {
            levelMask.color = Color.Lerp(maskCurrentColor, maskNextColor, i /50f);
            yield return new WaitForSeconds(0.01f);
            Debug.Log("CHANGING COLORS");
        }

        gameManagerScript.LoadNextLevel();
    }
}
