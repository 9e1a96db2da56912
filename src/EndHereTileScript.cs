using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Replaces a NormalTileScript on the same object at Start. It takes over that script's data and
/// its slots in the hint arrays, then rotates until reset.
/// </summary>
public class EndHereTileScript : TileBaseScript
{
    [Space(10.0f)]
    [Header("From PrefabEndHereTile. Add it as a child first!")]
    [Space(5.0f)]
    public RotationAnimationScript animationEndHereTile = null; // rotating animation

    // Start is called before the first frame update
    void Start()
    {
        // copy NormalTileScript values
        NormalTileScript localTile = GetComponent<NormalTileScript>();
        // Copy before the Destroy below, because afterwards the NormalTileScript's values exist
        // only here.
        RetrieveDataFrom(localTile);

        // replace external references
        for (int i = 0; i < gameManager.hintTiles1.Length; i++)
        {
            // The hint arrays hold component references, so every slot pointing at the removed
            // NormalTileScript is repointed to this tile.
            if (gameManager.hintTiles1[i] == localTile)
                gameManager.hintTiles1[i] = this;
        }

        for (int i = 0; i < gameManager.hintTiles2.Length; i++)
        {
            if (gameManager.hintTiles2[i] == localTile)
                gameManager.hintTiles2[i] = this;
        }

        for (int i = 0; i < gameManager.hintTiles3.Length; i++)
        {
            if (gameManager.hintTiles3[i] == localTile)
                gameManager.hintTiles3[i] = this;
        }

        // delete local tile (the NormalTile part)
        Destroy(localTile);

        // initialize parent tile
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

        // animation
        animationEndHereTile.StartAnimation();
    }

    // Update is called once per frame
    void Update()
    {
        // refresh tile to update any animations
        RefreshTile();

        // check if tile was released and select a tile if not done already
        // doing this in Update, because otherwise removing a matching tile would leave matchedTileCount at 1
        if (isCurrentTile == false && isMatchingTarget == true)
        {
            // The end tile counts as matched only while it is the current tile; leaving it while
            // matching un-counts it.
            isMatchingTarget = false;
            gameManager.nMatchedTiles--;
        }

        // check for player input
        if (isPlayerTile == true && gameManager.gamePaused == false)
        {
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
        RefreshTile();

        // deselect tiles that follow the move
        DeselectSurroundingTiles();

        // check if the tile matches with the target tile and increment the counter for matched tiles
        CheckMatchWithTarget();

        // caveat of incrementing matchedTiles before releasing the tile (curIndex == tlIndex)
        if (isCurrentTile == true && isMatchingTarget == true &&
            gameManager.nTargetTiles - gameManager.nMatchedTiles == 1)
        {
            // Takes back the increment when this was the last unmatched target, so selecting the
            // end tile alone does not complete the count while it is still current.
            gameManager.nMatchedTiles--;
        }
    }

    public override void ResetTile()
    {
        if (isPlayerTile == true)
        {
            // little animation
            GetComponent<TileFocusAnimationScript>().StartAnimation();

            // brute force reset
            currentNumber = 0;
            // The colour and number go back to their start values before the match is rechecked,
            // so the flag reflects 0.
            colorCurrent = colorGameStart;
            currentNumberText.text = currentNumber.ToString();
            isMatchingTarget = false;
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
            // Same volume (0.3) as the normal tile's tap sound.
            gameManager.tileSoundSource.PlayOneShot(gameManager.normalSound[0], 0.3f);
            gameManager.IncrementPitch();
        }

    }

}
