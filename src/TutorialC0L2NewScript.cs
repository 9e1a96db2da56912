/*
 * Drives a hands-off tutorial level. Until the player touches a tile, two looping coroutines run a
 * demo: a wrong move marked with a cross, then the right sequence marked with a tick, while arrow
 * images flash in turn. The first touch stops both loops and fades their marks. Update shows a
 * reset hint while the board is flagged unsolvable. When matched tiles reach one less than the
 * target count, ShowNextTutorial blends the level mask toward the next color and loads the next
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialC0L2NewScript : MonoBehaviour
{
    public  Image levelMask;
    public Text normalTutorialText;
    public Text resetTutorialText;

    public TutorialTileScript[] tutorialTiles;
    ArrayList playerTiles = new ArrayList();

    public GameManagerScript gameManagerScript;
    public Image[] arrowImages;
    public Image tick;
    public Image cross;

    private bool cannotSolve;
    private bool showingResetTutorial;

    private IEnumerator tutorialAnimation;
    private IEnumerator arrowAnimation;
    private Color maskCurrentColor, maskNextColor;
    void Start()
    {
        foreach (GameObject a in GameObject.FindGameObjectsWithTag("PlayerTile"))
        {
            playerTiles.Add(a.GetComponent<TutorialTileScript>());
        }

        // With this extra target, matching every real target leaves nMatchedTiles exactly one
        // short of nTargetTiles, which is what the completion checks below test.
        gameManagerScript.nTargetTiles++;
        resetTutorialText.gameObject.SetActive(false);

        foreach(Image a in arrowImages)
        {
            a.CrossFadeAlpha(0f, 0f, false);
        }
        tick.CrossFadeAlpha(0f, 0f, false);
        cross.CrossFadeAlpha(0f, 0f, false);

        maskCurrentColor = new Color32((byte)129, (byte)197, (byte)197, (byte)255);
        maskNextColor = new Color32((byte)158, (byte)227, (byte)183, (byte)255);

        levelMask.gameObject.SetActive(true);
        levelMask.color = maskCurrentColor;
        // The mask starts over the level and fades out in 0.2 s when arriving from Chapter0Level1;
        // otherwise it vanishes at once.
        levelMask.CrossFadeAlpha(0f, GameData.lastLevelName == "Chapter0Level1" ? 0.2f : 0f, false);
    }

    void Update()
    {
        // This is a latch. A tile above its target sets it and ends the scan, and a tile at 0
        // clears it; otherwise it keeps last frame's value.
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
            // The null check runs the cleanup once, on the first touch. If firstTileTouched later
            // turns false, the else branch restarts both demos from the top.
            if (tutorialAnimation != null)
            {
                StopCoroutine(tutorialAnimation);
                StopCoroutine(arrowAnimation);
                tutorialAnimation = null;
                arrowAnimation = null;

                foreach (TutorialTileScript a in tutorialTiles)
                {
                    a.tutorialNumber = 0;
                    a.TutorialRefreshTile();
                }
                foreach (Image a in arrowImages)
                {
                    a.CrossFadeAlpha(0f, 0.5f, false);
                }
                tick.CrossFadeAlpha(0f, 0.5f, false);
                cross.CrossFadeAlpha(0f, 0.5f, false);
            }
        }
        else
        {
            if (tutorialAnimation == null)
            {
                tutorialAnimation = TutorialAnimation();
                StartCoroutine(tutorialAnimation);
                arrowAnimation = ArrowsAnimation();
                StartCoroutine(arrowAnimation);
            }
        }

        if (gameManagerScript.nTargetTiles == gameManagerScript.nMatchedTiles + 1)
        {
            // Raising the target count again makes this test fail from the next frame on, so the
            // ending starts only once.
            gameManagerScript.nTargetTiles++;
            gameManagerScript.PauseGame();
            StartCoroutine(ShowNextTutorial());
        }
    }

    private IEnumerator TutorialAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        // Completion is tested only at the top of each cycle, so a cycle already under way plays
        // to its end.
        while (gameManagerScript.nTargetTiles != gameManagerScript.nMatchedTiles + 1)
        {
            // The wrong pair comes first: the first and last tiles are selected alone while the
            // cross flashes.
            tutorialTiles[0].MakeEmptyMove();
            tutorialTiles[0].tutorialNumber = 1;
            tutorialTiles[0].TutorialRefreshTile();
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(tutorialTiles[0].FadeSelector(0f, 0.4f));

            tutorialTiles[tutorialTiles.Length - 1].MakeEmptyMove();
            yield return new WaitForSeconds(0.3f);
            cross.CrossFadeAlpha(1f, 0.2f, false);
            StartCoroutine(tutorialTiles[tutorialTiles.Length - 1].FadeSelector(0f, 0.4f));
            StartCoroutine(tutorialTiles[tutorialTiles.Length - 1].DildoAnimation());
            yield return new WaitForSeconds(0.5f);
            cross.CrossFadeAlpha(0f, 0.2f, false);

            tutorialTiles[0].tutorialNumber = 0;
            tutorialTiles[0].TutorialRefreshTile();

            yield return new WaitForSeconds(0.5f);

            // The right way follows: every tile is selected in order, 0.3 s apart, and then the
            // tick flashes.
            foreach (TutorialTileScript a in tutorialTiles)
            {
                a.MakeEmptyMove();
                a.tutorialNumber = 1;
                a.TutorialRefreshTile();
                Debug.Log(" Activating selector on " + a.name);
                yield return new WaitForSeconds(0.3f);
            }
            tick.CrossFadeAlpha(1f, 0.2f, false);
            yield return new WaitForSeconds(0.4f);

            StartCoroutine(tutorialTiles[tutorialTiles.Length - 1].FadeSelector(0f, 0.4f));
            yield return new WaitForSeconds(0.2f);
            tick.CrossFadeAlpha(0f, 0.2f, false);


            foreach (TutorialTileScript a in tutorialTiles)
            {
                a.tutorialNumber = 0;
                a.TutorialRefreshTile();
            }

            yield return new WaitForSeconds(1.5f);

        }
    }

    private IEnumerator ArrowsAnimation()
    {
        int curArrow = 0;
        yield return new WaitForSeconds(0.65f);

        // Each arrow shows for 0.1 s. After the third, all are cleared following 1.2 s; after the
        // last, the index wraps to 0 following 2.3 s. With five arrows the order is 0, 1, 2,
        // pause, 3, 4, pause. With exactly three arrows both pauses run back to back.
        while (!gameManagerScript.CheckMatchWithAllTargets())
        {
            arrowImages[curArrow].CrossFadeAlpha(1f, 0.2f, false);
            yield return new WaitForSeconds(0.1f);

            arrowImages[curArrow].CrossFadeAlpha(0f, 0.1f, false);            
            curArrow++;

            if (curArrow == 3)
            {
                yield return new WaitForSeconds(1.2f);
                foreach (Image a in arrowImages)
                {
                    a.CrossFadeAlpha(0f, 0f, false);
                }
            }

            if (curArrow >= arrowImages.Length)
            {
                curArrow = 0;
                yield return new WaitForSeconds(2.3f);

                foreach (Image a in arrowImages)
                {
                    a.CrossFadeAlpha(0f, 0f, false);
                }
            }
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
        // Fifty waits of at least 0.01 s, each at least one frame, blend the mask toward the next
        // color.
        for (int i = 1; i <= 50; i++)
        {
            levelMask.color = Color.Lerp(maskCurrentColor, maskNextColor, i/50f);
            yield return new WaitForSeconds(0.01f);
            Debug.Log("CHANGING COLORS");
        }
        gameManagerScript.LoadNextLevel();

    }
}
