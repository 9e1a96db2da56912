/*
 * Tile whose countdown waits for a trigger. Update watches triggerTiles, and the first time any of
 * them is current it starts lowering currentNumber by one every stepTime seconds, shown by the
 * timer graphic. Unlike TimerTileScript it keeps its own data and takes nothing over from another
 * script. A touch stops the countdown, and ResetTile arms the trigger again with timerStartNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerTriggerTileScript : TileBaseScript
{
    public int timerStartNumber;
    public bool isOneShot = false;

	public GameObject[] triggerTiles;
	public GameObject timerAnimation;

    float startTime;
	bool isTimerRunning;
    /// <summary>
    /// Makes the trigger fire once per reset, even while a trigger tile stays current.
    /// </summary>
    bool isAlreadyTriggered;
	public int stepTime = 2;
	

	// Use this for initialization
    void Start()
    {
        colorGameStart = gameManager.colorGameStart;
        colorCurrent = gameManager.colorGameStart;
        colorGameEnd = gameManager.colorGameEnd;
        tileRenderer = GetComponent<SpriteRenderer>();

        this.selectorRenderer.SetActive (true);
        selectorFadeCoroutine = FadeSelector(0f, 0f);
        StartCoroutine(selectorFadeCoroutine);

        // Shows the inspector number; currentNumber is replaced by timerStartNumber below, and
        // RefreshTile in Update shows that next frame.
        currentNumberText.text = this.currentNumber.ToString();

        SetTileFontStyle();
        SetTileColor();

        currentNumber = timerStartNumber;
        isTimerRunning = false;

        isAlreadyTriggered = false;
        timerAnimation.SetActive(false);
    }

    void Update()
    {
        RefreshTile();

        if (!isAlreadyTriggered)
        {
	        // If several trigger tiles are current in the same frame, each one restarts the timer,
	        // with the same result.
	        foreach (GameObject triggerTile in triggerTiles)
	        {
	        	if (triggerTile.GetComponent<TileBaseScript>().isCurrentTile)
	        	{
	        		isTimerRunning = true;
        			startTime = Time.time;
                    isAlreadyTriggered = true;

        			timerAnimation.SetActive(true);
        			timerAnimation.GetComponent<TimerAnimationScript>().ResetAnimation(this.stepTime);
        			timerAnimation.GetComponent<TimerAnimationScript>().StartAnimation();
        			
        			Debug.Log(triggerTile.name + " triggered " + this.name);
	        	}
	        }
        }

        // With stepTime 2 and a start of 5, the tile shows 4 after about 2 s and 3 after about 4
        // s; a one-shot tile stops after the first step.
        if (isTimerRunning && Time.time - startTime > stepTime)
        {
            currentNumber--;
            startTime = Time.time;
            if (!isOneShot)
            {
                timerAnimation.SetActive(true);
                timerAnimation.GetComponent<TimerAnimationScript>().ResetAnimation(this.stepTime);
                timerAnimation.GetComponent<TimerAnimationScript>().StartAnimation();
            }
            else
            {
                isTimerRunning = false;
                timerAnimation.SetActive(false);
            }
        }

        if (isPlayerTile && !gameManager.gamePaused)
            CheckAndMakeMove();
    }

    public override void MakeMove()
    {
        // A touch during the countdown freezes the value; a touch after it stopped, or before any
        // trigger, adds one.
        if (!isTimerRunning)
            currentNumber++;

        SetTileState(true);
        Debug.Log("Deselecting");
        DeselectSurroundingTiles();
        RefreshTile();

        isTimerRunning = false;
        timerAnimation.SetActive(false);

        CheckMatchWithTarget();
    }

    public override void ResetTile()
    {
        if (isPlayerTile)
        {
            colorCurrent = gameManager.colorGameStart;
            currentNumber = 0;
            SetTileColor();
            SetTileState(false);
            currentNumberText.text = currentNumber.ToString();
            isCurrentTile = false;
            isMatchingTarget = false;
        
            // Re-armed: the countdown waits for a trigger tile again.
            currentNumber = timerStartNumber;
            isTimerRunning = false;
            isAlreadyTriggered = false;
            
            timerAnimation.SetActive(false);
        }
    }

    public override void LoadTileResources()
    {

    }

    public override void PlayTileSound()
    {

    }
}
