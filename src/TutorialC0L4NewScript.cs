/*
 * Drives a tutorial level's text. On start it fades out a coloured mask; after that it shows a
 * reset hint while any player tile has overshot its target. It fades the tutorial texts out once
 * every target tile is matched and back in otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialC0L4NewScript : MonoBehaviour
{

    /// <summary>
    /// Filled in Start with the NormalTileScript of every object tagged PlayerTile.
    /// </summary>
    System.Collections.ArrayList playerTiles = new System.Collections.ArrayList();

    public GameManagerScript gameManagerScript;
    public Image levelMask;
    public Text normalTutorialText, tutorialText1, resetTutorialText;

    bool cannotSolve;
    bool showingResetTutorial;

    bool isTextVisible;

    Color maskCurrentColor;
    // Use this for initialization
    void Start()
    {



        foreach (GameObject aGameObject in GameObject.FindGameObjectsWithTag("PlayerTile"))
        {
            playerTiles.Add(aGameObject.GetComponent<NormalTileScript>());
        }
        resetTutorialText.gameObject.SetActive(false);
        maskCurrentColor = new Color32(143, 211, 244, 255);
        levelMask.gameObject.SetActive(true);
        levelMask.color = maskCurrentColor;
        // The mask fades out over 0.2 seconds when arriving from Chapter0Level3, and disappears at
        // once otherwise.
        levelMask.CrossFadeAlpha(0f, (GameData.lastLevelName == "Chapter0Level3") ? 0.2f : 0.0f, false);

    }

    // Update is called once per frame
    void Update()
    {
        

        // The first tile above its target's number sets cannotSolve and ends the scan; a zero tile
        // met before it clears the flag, and otherwise the last value stays.
        foreach (NormalTileScript p in playerTiles)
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
            resetTutorialText.gameObject.SetActive(true);

        }
        else if (!cannotSolve && showingResetTutorial)
        {
            showingResetTutorial = false;
            resetTutorialText.gameObject.SetActive(false);
        }

        Debug.Log("ALPHA:" + normalTutorialText.canvasRenderer.GetColor().a);
        // isTextVisible makes each cross-fade start only once per change instead of restarting
        // every frame.
        if (gameManagerScript.nTargetTiles == gameManagerScript.nMatchedTiles)
        {
            if (isTextVisible)
            {
                normalTutorialText.CrossFadeAlpha(0f, 0.2f, false);
                tutorialText1.CrossFadeAlpha(0f, 0.2f, false);
                isTextVisible = false;

            }



        }
        else
        {
            if (!isTextVisible)
            {
                normalTutorialText.CrossFadeAlpha(1f, 0.5f, false);
                tutorialText1.CrossFadeAlpha(1f, 0.5f, false);
                isTextVisible = true;
            }

        }
    }
}
