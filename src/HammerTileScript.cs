using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The first tap thaws every linked FrostTriggerTileScript. Later taps count up like a normal tile.
/// </summary>
public class HammerTileScript : TileBaseScript
{
    [Space(10.0f)]
    [Header("Also add PrefabHammerTile as a child of this tile!")]
    [Space(5.0f)]
    public Image imageHammer = null;
    public FrostTriggerTileScript[] frostTiles = null;
    private bool isAlreadyTriggered = false;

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

        // hammer specific
        currentNumberText.enabled = false;
        imageHammer.color = gameManager.colorThemeGameEnd[0];
        imageHammer.gameObject.SetActive(true);
        isAlreadyTriggered = false;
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
        if (isAlreadyTriggered == false)
        {
            isAlreadyTriggered = true;
            // The trigger tap sets 0 instead of incrementing, so counting starts on the second
            // tap.
            currentNumber = 0;
            currentNumberText.enabled = true;
            imageHammer.gameObject.SetActive(false);

            foreach (FrostTriggerTileScript frostTile in frostTiles)
            {
                // The linked tiles thaw right away through isFrosted. frostTurnsLeft is also
                // lowered, so a limit of 1 becomes 0.
                frostTile.frostTurnsLeft--;
                frostTile.isFrosted = false;
                frostTile.currentNumber = 0;
                frostTile.animationFrostTriggerTile.ResetAnimation();
                frostTile.Vibrate();
                frostTile.currentNumberText.enabled = true;
                frostTile.RefreshTile();
            }
        }
        else
        {
            // change current number, since the tile is not frosted
            currentNumber++;
        }

        // tile selected
        SetTileState(true);

        // update current number text
        RefreshTile();

        // deselect tiles that follow the move
        DeselectSurroundingTiles();

        // check if the tile matches with the target tile and increment the counter for matched tiles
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
            CheckMatchWithTarget();
            SetTileColor();
            SetTileState(false);
            currentNumberText.enabled = false;
            imageHammer.gameObject.SetActive(true);
            // Re-arms the hammer so the next tap triggers the frost tiles again.
            isAlreadyTriggered = false;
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
            // While the hammer is untriggered its own sound plays at 0.5; after that the normal
            // sound plays at 0.3.
            if (isAlreadyTriggered == false)
            {
                gameManager.tileSoundSource.PlayOneShot(gameManager.hammerSound[0], 0.5f);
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
