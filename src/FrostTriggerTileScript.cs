using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frost tile that tapping alone never thaws. frostTurnsLeft is lowered from outside, for example
/// by HammerTileScript, and the next tap thaws it once the value is 0 or less.
/// </summary>
public class FrostTriggerTileScript : TileBaseScript
{
    [Space(10.0f)]
    [Header("From PrefabFrostTriggerTile. Add it as a child first!")]
    [Space(5.0f)]
    public FrostShineAnimationScript animationFrostTriggerTile = null; // tile's shines when tile is frosted
    [Space(10.0f)]
    public int frostTurnsLimit = 1;
    public bool isFrosted = true;
    public int frostTurnsLeft;

    TileBaseScript tileTriggeredThisTurn;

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
        if (selectorRenderer.GetComponent<SpriteRenderer>() != null)
            selectorRenderer.GetComponent<SpriteRenderer>().sortingOrder = 3;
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

        tileTriggeredThisTurn = this;
        Debug.Log(" Name: " + tileTriggeredThisTurn.name + "  cur : " + tileTriggeredThisTurn.isCurrentTile);

        frostTurnsLeft = frostTurnsLimit;
        RefreshTile();
        // The number stays hidden while frosted; HammerTileScript turns it back on.
        currentNumberText.enabled = false;
        // Tints the frost with the first end-theme colour, the same colour the hammer image uses.
        animationFrostTriggerTile.frontImage.color = gameManager.colorThemeGameEnd[0];
        animationFrostTriggerTile.backImage2.color = gameManager.colorThemeGameEnd[0];
        animationFrostTriggerTile.StartAnimation();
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
            // Until frostTurnsLeft reaches 0, a frosted tap changes neither the number nor the
            // match.
            if (frostTurnsLeft <= 0)
            {
                isFrosted = false;
                animationFrostTriggerTile.ResetAnimation();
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
            // Shows 0 but keeps it hidden until the tile is thawed again.
            currentNumberText.text = currentNumber.ToString();
            currentNumberText.enabled = false;
            animationFrostTriggerTile.StartAnimation();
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
            if (isFrosted == true)
            {
                gameManager.tileSoundSource.PlayOneShot(gameManager.frostSound[0], 0.5f);
                gameManager.IncrementPitch();
            }
            else
            {
                gameManager.tileSoundSource.PlayOneShot(gameManager.normalSound[0], 0.3f);
                gameManager.IncrementPitch();
            }
        }
    }

}
