/*
 * Player tile whose number counts down over time. In Start it takes over from the NormalTileScript
 * on the same object: it copies that script's data, replaces it in the manager's three hint arrays
 * and destroys it. Every timerTime seconds Update lowers currentNumber by one and restarts the
 * timer graphic; with isOneShot it stops after one step. Touching the tile stops the countdown
 * until ResetTile, which restores startNumber and restarts it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerTileScript : TileBaseScript
{
    [Header("From PrefabTimerTile. Add it as a child first! ")]
    [Space(10f)]
    [Space(5f)]
    public GameObject prefabTimerTile;
    /// <summary>
    /// Seconds between decrements, also the duration of the timer graphic.
    /// </summary>
    public int timerTime = 2;

    [Space(10f)]
    public int startNumber;
    public bool isOneShot = false;
    float startTime;
    bool isTimerRunning = true;

    // Use this for initialization
    void Start()
    {
        NormalTileScript normalTile = GetComponent<NormalTileScript>();
        RetrieveDataFrom(normalTile);

        // Hint arrays are repointed at this script before the NormalTileScript is destroyed.
        for (int i = 0; i < gameManager.hintTiles1.Length; i++)
            if (gameManager.hintTiles1[i] == normalTile) 
                gameManager.hintTiles1[i] = this;

        for (int i = 0; i < gameManager.hintTiles2.Length; i++)
            if (gameManager.hintTiles2[i] == normalTile) 
                gameManager.hintTiles2[i] = this;

        for (int i = 0; i < gameManager.hintTiles3.Length; i++)
            if (gameManager.hintTiles3[i] == normalTile) 
                gameManager.hintTiles3[i] = this;

        Destroy(normalTile);

        colorGameStart = gameManager.colorGameStart;
        colorCurrent = colorGameStart;
        colorGameEnd = gameManager.colorGameEnd;

        tileRenderer = GetComponent<SpriteRenderer>();

        this.selectorRenderer.SetActive (true);
        // A zero duration makes the fade set alpha 0 in one step.
        selectorFadeCoroutine = FadeSelector(0f, 0f);
        StartCoroutine(selectorFadeCoroutine);
        
        Color newColor = this.selectorRenderer.GetComponent<SpriteRenderer>().color;
        newColor.a = 0f;
        this.selectorRenderer.GetComponent<SpriteRenderer>().color = newColor;
        currentNumberText.text = this.currentNumber.ToString();

        SetTileFontStyle();
        SetTileColor();

        // RefreshTile in Update shows startNumber on the next frame.
        currentNumber = startNumber;
        // Registers a match at once if startNumber already equals the target's number.
        CheckMatchWithTarget();
        startTime = Time.time;
        isTimerRunning = true;
        prefabTimerTile.SetActive(true);
        prefabTimerTile.GetComponent<TimerAnimationScript>().ResetAnimation(this.timerTime);
        prefabTimerTile.GetComponent<TimerAnimationScript>().StartAnimation();
    }

    private void Update()
    {
        RefreshTile();

        // With timerTime 2 and startNumber 3 the tile shows 2, 1, 0, -1 at about 2, 4, 6 and 8 s,
        // with no lower bound; a one-shot tile stops after the first step.
        if (isTimerRunning && Time.time - startTime > timerTime)
        {
            currentNumber--;
            startTime = Time.time;
            if (!isOneShot)
            {
                prefabTimerTile.SetActive(true);
                prefabTimerTile.GetComponent<TimerAnimationScript>().ResetAnimation(this.timerTime);
                prefabTimerTile.GetComponent<TimerAnimationScript>().StartAnimation();
            }
            else
            {
                isTimerRunning = false;
                prefabTimerTile.SetActive(false);
            }
        }

        // Only player tiles poll touches, and not while the game is paused.
        if (isPlayerTile && !gameManager.gamePaused)
            CheckAndMakeMove();
    }

    public override void MakeMove()
    {
        // A touch during the countdown freezes the current value, so a tile touched at 2 stays 2.
        // Once the countdown has stopped, each later valid touch adds one.
        if (!isTimerRunning)
            currentNumber++;

        SetTileState(true);
        Debug.Log("Deselecting");
        DeselectSurroundingTiles();
        RefreshTile();

        isTimerRunning = false;
        prefabTimerTile.SetActive(false);

        CheckMatchWithTarget();
    }

    public override void ResetTile()
    {
        if (isPlayerTile)
        {
            // The focus animation locks input until it finishes.
            this.GetComponent<TileFocusAnimationScript>().StartAnimation();
            
            // The colour and text first show 0; then currentNumber becomes startNumber.
            currentNumber = 0;
            colorCurrent = colorGameStart;
            currentNumberText.text = currentNumber.ToString();

            // Clearing the flag first lets CheckMatchWithTarget below count a match for
            // startNumber anew.
            isMatchingTarget = false;
            SetTileColor();
            SetTileState(false);
        
            currentNumber = startNumber;
            CheckMatchWithTarget();
            startTime = Time.time;
            isTimerRunning = true;
            prefabTimerTile.SetActive(true);
            prefabTimerTile.GetComponent<TimerAnimationScript>().ResetAnimation(this.timerTime);
            prefabTimerTile.GetComponent<TimerAnimationScript>().StartAnimation();
        }
    }

    public override void LoadTileResources()
    {

    }

    public override void PlayTileSound()
    {

    }
}
