/*
 * Shared base for board tiles. Awake links each tile to the target-tagged tile with the same
 * tileID and to the game manager. Concrete subclasses call CheckAndMakeMove each frame, which
 * turns a single touch on this tile into a move, or into a map reset for non-player tiles. A move
 * is allowed only when the tile is not current and either no tile has been touched yet or a
 * neighbour in surroundTiles is current; otherwise the tile shakes. Selection shows as a fade of
 * the selector sprite's alpha through the single coroutine in selectorFadeCoroutine.
 * CheckMatchWithTarget keeps the manager's nMatchedTiles in step with each tile's isMatchingTarget
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public abstract class TileBaseScript : MonoBehaviour 
{
    /// <summary>
    /// When false, touches on this tile are ignored; TileFocusAnimationScript clears it while its
    /// animation runs.
    /// </summary>
    public bool receivesInput = true;
    /// <summary>
    /// Awake clears this for any object not tagged PlayerTile, so the inspector value only matters
    /// on player-tagged tiles.
    /// </summary>
    public bool isPlayerTile = true;

    /// <summary>
    /// Awake pairs a tile with the first TargetTile-tagged object whose TileBaseScript has the same
    /// id.
    /// </summary>
    public int tileID;
	public int currentNumber;
    public Text currentNumberText;

    public GameObject selectorRenderer;
    public bool isCurrentTile;
    [HideInInspector]
    public GameManagerScript gameManager;

    [ConditionalHide("isPlayerTile", true)]
    public GameObject targetTile;
    /// <summary>
    /// Neighbours: a move onto this tile is valid when any of them is current, and each is
    /// deselected after a move here.
    /// </summary>
    public GameObject[] surroundTiles;
    /// <summary>
    /// True while this tile's number equals its target's; CheckMatchWithTarget flips it together
    /// with the manager's count, so each tile is counted at most once.
    /// </summary>
    public bool isMatchingTarget;

    internal Color colorGameEnd = Color.blue;
    internal Color colorGameStart = Color.white;
    /// <summary>
    /// colorCurrent is recomputed by SetTileColor from the other two; subclasses replace the
    /// defaults with the manager's colours in Start.
    /// </summary>
    internal Color colorCurrent = Color.white;
    
    protected SpriteRenderer tileRenderer;
    /// <summary>
    /// Handle of the running selector fade, kept so the next state change can stop it before
    /// starting another; subclasses set it in Start.
    /// </summary>
    protected IEnumerator selectorFadeCoroutine;

    /// <summary>
    /// Rest position captured in Awake; the shake offsets from it and returns to it.
    /// </summary>
    private Vector2 intialPosition;
    private bool isTileVibrating;

    void Awake()
    {
        if (!this.CompareTag("PlayerTile"))
            isPlayerTile = false;
        
        GameObject[] targetTiles = GameObject.FindGameObjectsWithTag("TargetTile");
        foreach (GameObject tTile in targetTiles)
        {
            TileBaseScript tTileScript = tTile.GetComponent<TileBaseScript>();
            if (tTileScript.tileID == this.tileID)
            {
                this.targetTile = tTile;
                break;
            }
        }
        // Requires an object tagged GameManager that carries a GameManagerScript.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
        intialPosition = this.transform.position;
    }

    public abstract void MakeMove ();

    public abstract void ResetTile ();

    public abstract void LoadTileResources();

    public abstract void PlayTileSound();

    public void CheckAndMakeMove()
    {
        // Only a one-finger touch counts. Both Began and Moved phases are accepted, so dragging a
        // finger across the board reaches each tile it passes over.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Debug.Log("TOUCHED");
                // A zero-direction 2D raycast returns the collider under the touch point; every
                // tile runs the same test and reacts only if the hit is itself.
                RaycastHit2D raycastHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch (0).position), Vector2.zero);
                if (raycastHit.transform == this.transform)
                {
                    // Locked tiles, for example during the focus animation, ignore the hit.
                    if (!this.receivesInput) {
                        return;
                    }

                    if (isPlayerTile)
                    {
                        if (!IsValidMove())
                            return;

                        // The sound plays before MakeMove and only for valid moves.
                        PlayTileSound();
                        MakeMove();
                    }
                    else
                    {
                        // Touching any non-player tile resets the whole map.
                        gameManager.ResetMap(true);
                        Debug.Log("Reset From " + this.name + isPlayerTile);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns false for the tile that is already current. The first touch of the game is accepted
    /// on any tile and sets the manager's firstTileTouched as a side effect. After that a tile is
    /// valid only beside the current one: with surroundTiles {A, B} and B current it returns true;
    /// with neither current it shakes and returns false.
    /// </summary>
    public bool IsValidMove()
    {
        if (!isCurrentTile)
        {
            if (!gameManager.firstTileTouched)
            {
                gameManager.firstTileTouched = true;
                return true;
            }

            foreach(GameObject nextTargetTile in surroundTiles)
            {
                if (nextTargetTile.GetComponent<TileBaseScript>().isCurrentTile)
                    return true;
            }

            Vibrate();
        }

        return false;
    }

    /// <summary>
    /// Clears the current flag and fades out the selector on every neighbour, so after a move only
    /// this tile stays current among them.
    /// </summary>
    public void DeselectSurroundingTiles()
    {
        foreach(GameObject nextTargetTile in surroundTiles)
        {
            nextTargetTile.GetComponent<TileBaseScript>().SetTileState(false);
        }
    }

    public void RefreshTile()
    {
        SetTileColor();
        // Only player tiles show currentNumber; other tiles keep their existing text.
        if (isPlayerTile)
            this.currentNumberText.text = currentNumber.ToString();
        
        // Negative numbers are treated as 1. Number 0 gives t = 0.4 and 2 gives 0.8; from 3 up t
        // reaches 1 and the text is plain white.
        currentNumberText.color = Color.Lerp(colorGameStart, Color.white, (currentNumber >= 0 ? currentNumber : 1) / 5f + 0.4f);
    }

    public void SetTileColor()
    {
        // Each number moves 15% further toward colorGameEnd, starting at 15% for 0; number 2 gives
        // 0.45, and 6 gives 1.05, which Lerp clamps to colorGameEnd.
        colorCurrent = Color.Lerp(colorGameStart, colorGameEnd, 0.15f * (currentNumber + 1));
        tileRenderer.color = colorCurrent;
    }

    public void SetTileFontStyle()
    {
        this.currentNumberText.font = Resources.Load<Font>("Fonts/Unocide_Custom");
    }

    /// <summary>
    /// The flag changes at once, while the selector alpha follows over time: 0.2 s to fade in and
    /// 0.3 s to fade out. The previous fade is stopped first, so two fades never fight over the
    /// alpha.
    /// </summary>
    public void SetTileState(bool state)
    {
        isCurrentTile = state;

        if (!state)
        {   
            StopCoroutine(selectorFadeCoroutine);
            selectorFadeCoroutine = FadeSelector(0f, 0.3f);
            StartCoroutine(selectorFadeCoroutine);
        }
        else
        {
            StopCoroutine(selectorFadeCoroutine);
            selectorFadeCoroutine = FadeSelector(1f, 0.2f);
            StartCoroutine(selectorFadeCoroutine);
        }
    }

    /// <summary>
    /// Lerps the selector alpha from its value at the start to aValue over about aTime seconds,
    /// scaled by smoothDeltaTime. A time under 0.01 s sets it in one step. For example aTime 0.2 at
    /// 60 fps advances t by about 0.083 per frame, about 12 frames.
    /// </summary>
    public IEnumerator FadeSelector(float aValue, float aTime)
    {
        float alpha = selectorRenderer.GetComponent<SpriteRenderer>().color.a;
        Color newColor = selectorRenderer.GetComponent<SpriteRenderer>().color;

        if (Math.Abs(aTime) < 0.01f)
        {
            newColor.a = aValue;
            selectorRenderer.GetComponent<SpriteRenderer>().color = newColor;
        }
        else
        {
            float t = 0.0f;
            while (t < 1.0f) 
            {
                t += Time.smoothDeltaTime * (1.0f / aTime);
                newColor.a = Mathf.Lerp(alpha, aValue, t);
                selectorRenderer.GetComponent<SpriteRenderer>().color = newColor;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Acts only on a change. A tile that starts matching adds one to nMatchedTiles and plays its
    /// focus animation unless its number is 0; a tile that stops matching subtracts one. A second
    /// call in the same state does nothing.
    /// </summary>
    public void CheckMatchWithTarget()
    {
        if (isPlayerTile)
        {
            if (!this.isMatchingTarget && this.targetTile.GetComponent<TileBaseScript>().currentNumber == this.currentNumber)
            {
                gameManager.nMatchedTiles++;
                this.isMatchingTarget = true;

                if (currentNumber != 0)
                    this.GetComponent<TileFocusAnimationScript>().StartAnimation();
            }
            else if (this.isMatchingTarget && this.targetTile.GetComponent<TileBaseScript>().currentNumber != this.currentNumber)
            {
                gameManager.nMatchedTiles--;
                this.isMatchingTarget = false;
            }
        }
    }

    /// <summary>
    /// Copies ids, links and the match flag from another tile script; subclasses use it to take
    /// over from the NormalTileScript on their object. currentNumber is not copied.
    /// </summary>
    public void RetrieveDataFrom(TileBaseScript copyFrom)
    {
        this.tileID = copyFrom.tileID;
        this.targetTile = copyFrom.targetTile;
        this.surroundTiles = copyFrom.surroundTiles;
        this.selectorRenderer = copyFrom.selectorRenderer;
        this.currentNumberText = copyFrom.currentNumberText;
        this.isMatchingTarget = copyFrom.isMatchingTarget;
    }

    /// <summary>
    /// Same selector fades as SetTileState, but isCurrentTile is left untouched.
    /// </summary>
    public void SetEmptyTileState(bool state)
    {
        if (!state)
        {   
            StopCoroutine(selectorFadeCoroutine);
            selectorFadeCoroutine = FadeSelector(0f, 0.3f);
            StartCoroutine(selectorFadeCoroutine);
        }
        else
        {
            StopCoroutine(selectorFadeCoroutine);
            selectorFadeCoroutine = FadeSelector(1f, 0.2f);
            StartCoroutine(selectorFadeCoroutine);
        }
    }

    /// <summary>
    /// Shows the selector without making this tile current, then deselects every neighbour; the
    /// tutorial demo uses it to preview moves.
    /// </summary>
    public void MakeEmptyMove()
    {
        SetEmptyTileState(true);
        isCurrentTile = false;

        foreach (GameObject surroundTile in surroundTiles)
        {
            surroundTile.GetComponent<TileBaseScript>().SetTileState(false);
        }
    }

    public void Vibrate()
    {
        // A drag over the tile asks every frame; one shake runs at a time.
        if (!isTileVibrating)
            StartCoroutine(DildoAnimation());
    }

    /// <summary>
    /// Shakes for 15 steps of 0.02 s each, offset sideways by up to 10 units along a sine of time,
    /// then snaps back to the rest position. It writes a Vector2, so z becomes 0.
    /// </summary>
    public IEnumerator DildoAnimation()
    {
        isTileVibrating = true;
        for (int i = 0; i < 15; i++)
        {
            Debug.Log("SHOWING DILDO ANIMATION");
            transform.position = intialPosition + new Vector2(10 * Mathf.Sin(Time.time * 40), 0);
            yield return new WaitForSeconds(0.02f);
        }
        this.transform.position = intialPosition;
        isTileVibrating = false;
    }
}
