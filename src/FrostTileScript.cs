using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The first frostTurnsLimit taps only count the frost down; after that the tile counts up like a
/// normal tile.
/// </summary>
public class FrostTileScript : TileBaseScript
{
    [Space(10.0f)]
    [Header("From PrefabFrostTile. Add it as a child first!")]
    [Space(5.0f)]
    public FrostShineAnimationScript animationFrostTile = null; // tile's shines when tile is frosted
    [Space(10.0f)]
    public int frostTurnsLimit = 1;
    public bool isFrosted = true;
    private int frostTurnsLeft;

    // Start is called before the first frame update
    void Start()
    {
        // copy NormalTileScript values
        NormalTileScript localTile = GetComponent<NormalTileScript>();
        RetrieveDataFrom(localTile);

        // replace external references
        for (int i = 0; i < gameManager.hintTiles1.Length; i++)
        {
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
        colorCurrent = gameManager.colorGameStart;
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

        // FROST SPECIFIC
        isFrosted = true;
        frostTurnsLeft = frostTurnsLimit;
        // While frosted, the number shows the remaining frost turns, not the count. With a limit
        // of 3, taps show 2, 1, 0 (thawed), then 1.
        currentNumber = frostTurnsLimit;
        currentNumberText.text = currentNumber.ToString();
        animationFrostTile.StartAnimation();
    }

    // Update is called once per frame
    void Update()
    {
        // refresh tile to update any animations
        RefreshTile();

        // check for player input
        if (isPlayerTile == true && gameManager.gamePaused == false)
        {
            CheckAndMakeMove();
        }
    }

    public override void MakeMove()
    {
        // tile selected
        SetTileState(true);

        // update current number text
        RefreshTile();

        // deselect tiles that follow the move
        DeselectSurroundingTiles();

        if (isFrosted == true)
        {
            frostTurnsLeft--;
            // No match check runs while frosted, so the frost countdown digits never count as a
            // match.
            currentNumber = frostTurnsLeft;

            // <= also covers a limit of 0 or less, where the first tap thaws the tile.
            if (frostTurnsLeft <= 0)
            {
                isFrosted = false;
                animationFrostTile.ResetAnimation();
            }
        }
        else
        {
            // change current number, since the tile is not frosted
            currentNumber++;

            // check if the tile matches with the target tile and increment the counter for matched tiles
            CheckMatchWithTarget();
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
            colorCurrent = gameManager.colorGameStart;
            isMatchingTarget = false;
            CheckMatchWithTarget();
            SetTileColor();
            SetTileState(false);

            // FROST SPECIFIC
            isFrosted = true;
            frostTurnsLeft = frostTurnsLimit;
            // Overwrites the 0 set above, so after a reset the tile shows its frost turns again.
            currentNumber = frostTurnsLimit;
            currentNumberText.text = currentNumber.ToString();
            animationFrostTile.StartAnimation();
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
            // The frost sound plays louder (0.5) than the normal sound (0.3) while frosted.
            if (isFrosted == true)
                gameManager.tileSoundSource.PlayOneShot(gameManager.frostSound[0], 0.5f);
            else
                gameManager.tileSoundSource.PlayOneShot(gameManager.normalSound[0], 0.3f);
        }
    }

}
