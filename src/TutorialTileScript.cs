/*
 * Player tile for the tutorial that, like TimerTileScript, takes over from the NormalTileScript on
 * its object in Start. Besides its real currentNumber it carries a tutorialNumber set by the
 * tutorial demo. While currentNumber is 0 the tile shows tutorialNumber with its own colouring;
 * once a move raises currentNumber, only the normal display applies.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialTileScript : TileBaseScript 
{
	/// <summary>
	/// Preview number, shown only while currentNumber is 0.
	/// </summary>
	public int tutorialNumber = 0;
	// Use this for initialization
	void Start () 
    {
        NormalTileScript normalTile = GetComponent<NormalTileScript>();
        RetrieveDataFrom(normalTile);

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
        Debug.Log("TUTORIAL TILE START COLOR : " + colorGameStart);

        this.selectorRenderer.SetActive (true);
        selectorFadeCoroutine = FadeSelector(0f, 0f);
        StartCoroutine(selectorFadeCoroutine);
        
        Color newColor = this.selectorRenderer.GetComponent<SpriteRenderer>().color;
        newColor.a = 0f;
        this.selectorRenderer.GetComponent<SpriteRenderer>().color = newColor;
        currentNumberText.text = this.currentNumber.ToString();

        SetTileFontStyle();
        SetTileColor();

        CheckMatchWithTarget();
        RefreshTile();
        TutorialRefreshTile();
	}

    void Update()
    {
        // Update never calls RefreshTile; the normal display changes only in Start, MakeMove and
        // ResetTile.
        TutorialRefreshTile();

        // Touches are polled for non-player tiles too, so touching one resets the map.
        if (!gameManager.gamePaused)
            CheckAndMakeMove();
    }

    public override void MakeMove()
    {
        tutorialNumber = 0;
        // Always adds one; the first move takes 0 to 1 and ends the preview display.
        currentNumber++;
        SetTileState(true);

        if (isPlayerTile)
            RefreshTile();

        // Replaces the faded text colour from RefreshTile, keeping the number white.
        currentNumberText.color = Color.white;
        selectorRenderer.GetComponent<SpriteRenderer>().material.color = Color.white;

        DeselectSurroundingTiles();
        CheckMatchWithTarget();
    }

    public override void ResetTile()
    {
        if (isPlayerTile)
        {
            // The focus animation locks input until it finishes.
            this.GetComponent<TileFocusAnimationScript>().StartAnimation();
            
            currentNumber = 0;
            colorCurrent = colorGameStart;
            currentNumberText.text = currentNumber.ToString();

            isMatchingTarget = false;
            // With currentNumber 0 this counts a match only when the target's number is 0, and in
            // that case no focus animation starts.
            CheckMatchWithTarget();
            SetTileColor();
            SetTileState(false);
        }
    }

    public override void LoadTileResources()
    {
    }

    public override void PlayTileSound()
    {
        if (GameData.isSoundOn)
        {
            // Plays the first entry of normalSound at volume 0.3, then the manager raises the
            // pitch.
            gameManager.tileSoundSource.PlayOneShot(gameManager.normalSound[0], 0.3f);
            gameManager.IncrementPitch();
        }
    }

    /// <summary>
    /// Does nothing once the tile holds a real number.
    /// </summary>
    public void TutorialRefreshTile()
    {
        if (currentNumber == 0)
        {
	        TutorialSetTileColor();
	        if (isPlayerTile)
	            this.currentNumberText.text = tutorialNumber.ToString();
	        
	    }
    }

    public void TutorialSetTileColor()
    {
        // Same 15% steps as SetTileColor, but from tutorialNumber: preview 1 gives 0.3 toward
        // colorGameEnd, and the text and selector are tinted halfway between that colour and
        // white.
        colorCurrent = Color.Lerp(colorGameStart, colorGameEnd, 0.15f * (tutorialNumber + 1));
        tileRenderer.color = colorCurrent;

        if (tutorialNumber == 0)
        {
        	currentNumberText.color = Color.white;
        	selectorRenderer.GetComponent<SpriteRenderer>().material.color = Color.white;
        }
        else
        {
        	currentNumberText.color = Color.Lerp(colorCurrent, Color.white, 0.5f);
        	selectorRenderer.GetComponent<SpriteRenderer>().material.color = Color.Lerp(colorCurrent, Color.white, 0.5f);
        }
    }
}
