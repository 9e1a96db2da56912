using UnityEngine;
using UnityEngine.UI;


// classic tile with personalized methods for other types of tiles
public class NormalTileScript : TileBaseScript
{
    // Start is called before the first frame update
    void Start()
    {
        colorGameStart = gameManager.colorGameStart;
        colorCurrent = colorGameStart;
        colorGameEnd = gameManager.colorGameEnd;
        tileRenderer = GetComponent<SpriteRenderer>();

        // fade-out selector at the start
        selectorRenderer.SetActive(true);
        selectorFadeCoroutine = FadeSelector(0.0f, 0.0f);
        StartCoroutine(selectorFadeCoroutine);
        Color color = selectorRenderer.GetComponent<SpriteRenderer>().color;
        color.a = 0.0f;
        selectorRenderer.GetComponent<SpriteRenderer>().color = color;

        // initialize number text
        currentNumberText.text = currentNumber.ToString();

        // set the font style for all members with a color effect
        SetTileFontStyle();

        // initialize tile color
        SetTileColor();

        // initialize match with target
        CheckMatchWithTarget();

        RefreshTile();
    }

    // Update is called once per frame
    void Update()
    {
        // refresh tile to update any animations
        RefreshTile();

        // check for player input
        if (gameManager.gamePaused == false)
        {
            // Unlike the special tiles, this has no isPlayerTile check before reading input.
            CheckAndMakeMove();
        }

    }

    public override void MakeMove()
    {
        // change current number
        currentNumber++;

        // tile selected
        SetTileState(true);

        // update current number text
        if (isPlayerTile == true)
        {
            // Only player tiles refresh their text here; Update refreshes every tile each frame
            // anyway.
            RefreshTile();
        }

        // deselect tiles that follow the move
        DeselectSurroundingTiles();

        // check if the tile matches with the target tile and increment the counter for matched tiles if it does so
        CheckMatchWithTarget();
    }

    public override void ResetTile()
    {
        if (isPlayerTile == true)
        {

            // little animation
            GetComponent<TileFocusAnimationScript>().StartAnimation();

            // brute force reset
            currentNumber = 0;
            colorCurrent = colorGameStart;
            currentNumberText.text = currentNumber.ToString();
            isMatchingTarget = false;
            // The match is rechecked after the number is set to 0, so a target of 0 counts as
            // matched again.
            CheckMatchWithTarget();
            SetTileColor();
            SetTileState(false);
        }
    }

    public override void LoadTileResources()
    {
        // nothing yet
    }

    public override void PlayTileSound()
    {
        if (GameData.isSoundOn == true)
        {
            gameManager.tileSoundSource.PlayOneShot(gameManager.normalSound[0], 0.3f);
            gameManager.IncrementPitch();
        }

    }

}
