using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Tapping hands the current selection to destinationTile after 0.2 s. The number is never shown.
/// </summary>
public class TeleporterTileScript : TileBaseScript
{
    [Space(10.0f)]
    [Header("From PrefabTeleporterTile. Add it as a child first!")]
    [Space(5.0f)]

    public TeleporterTileAnimationScript animationScript = null;
    [Space(10.0f)]

    public TeleporterTileScript destinationTile = null;

    // Start is called before the first frame update
    void Start()
    {
        // copy NormalTileScript values
        NormalTileScript localTile = GetComponent<NormalTileScript>();
        RetrieveDataFrom(localTile);

        // The destination's transform is kept before the NormalTileScript is destroyed, and its
        // TeleporterTileScript is looked up again through it below.
        Transform t = destinationTile.GetComponent<Transform>();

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

        destinationTile = t.GetComponent<TeleporterTileScript>();

        // initialize parent tile
        colorGameStart = gameManager.colorGameStart;
        colorCurrent = gameManager.colorGameStart;
        colorGameEnd = gameManager.colorGameEnd;
        tileRenderer = GetComponent<SpriteRenderer>();

        // fade-out selector at the start
        selectorRenderer.SetActive(true);
        selectorFadeCoroutine = FadeSelector(0.0f, 0.0f);
        StartCoroutine(selectorFadeCoroutine);

        // initialize number text
        currentNumberText.text = currentNumber.ToString();

        // set the font style for all members with a color effect
        SetTileFontStyle();

        // initialize tile color
        SetTileColor();

        // initialize match with target
        CheckMatchWithTarget();

        // show the selector, hide the number
        selectorRenderer.SetActive(true);
        currentNumberText.enabled = false;

        // start animation
        animationScript.StartAnimation();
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

        // deselect tiles that follow the move
        DeselectSurroundingTiles();

        // update current number text
        RefreshTile();

        // Runs as a coroutine so the pause can last across the 0.2 s wait.
        StartCoroutine(GoToDestinationTile());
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
            SetTileColor();
            SetTileState(false);

            // brute force reset of animation
            animationScript.initWaitTime = animationScript.initInitWaitTime;
            animationScript.ResetAnimation();
            animationScript.StartAnimation();
            CheckMatchWithTarget();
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
            // The teleporter sound is quieter (0.1) than the other tap sounds.
            gameManager.tileSoundSource.PlayOneShot(gameManager.teleporterSound[0], 0.1f);
            gameManager.IncrementPitch();
        }
    }

    /// <summary>
    /// Move the current tile to the destination tile and play feedback animations
    /// </summary>
    /// <returns></returns>
    IEnumerator GoToDestinationTile()
    {
        // pause the game while tiles are in motion
        gameManager.PauseGame();

        // stop this tile's animation
        AnimationResetAfterTeleportation(animationScript);

        // little animation
        GetComponent<TileFocusAnimationScript>().StartAnimation();

        // let it look like it moves
        yield return new WaitForSeconds(0.2f);

        // transfer tile feature
        SetTileState(false);
        // This tile is released before the destination is selected, so only one tile is current at
        // a time.
        destinationTile.SetTileState(true);
        destinationTile.RefreshTile();

        // little animation
        destinationTile.GetComponent<TileFocusAnimationScript>().StartAnimation();

        // stop destination tile animation
        AnimationResetAfterTeleportation(destinationTile.animationScript);

        // unpause the game
        gameManager.UnpauseGame();
    }

    /// <summary>
    /// Stop the animation of the tile when its functionality has been stolen
    /// </summary>
    /// <param name="localAnimationScript">the animation script of the tile</param>
    private void AnimationResetAfterTeleportation(TeleporterTileAnimationScript localAnimationScript)
    {
        // Snaps the selector to its base scale and starting alpha, whatever point the pulse had
        // reached.
        localAnimationScript.scaleObject.localScale = localAnimationScript.initScale;
        if (localAnimationScript.spriteRenderer != null)
        {
            Color x = localAnimationScript.spriteRenderer.color;
            x.a = localAnimationScript.initAlpha;
            localAnimationScript.spriteRenderer.color = x;
        }
    }

}
