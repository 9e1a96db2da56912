using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// All mathematician tiles share one goal: the sum or product of their numbers must equal
/// mathematicianCalculation, and they count as matched together.
/// </summary>
public class MathematicianTileScript : TileBaseScript
{
    [Space(10.0f)]
    [Header("Also add PrefabMathematicianTile as a child of this tile!")]
    [Space(10.0f)]
    [Header("Mathematician tiles are automatically found and added")]
    public MathematicianTileScript[] mathematicianTiles = null;
    public enum Algebra : int { Summation = 0, Multiplication = 1 };
    public Algebra algebraValue; // + mathematician
    public int mathematicianCalculation;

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

        // mathematician
        mathematicianTiles = FindObjectsOfType<MathematicianTileScript>();
        // The tile's own target match is dropped; the group result in MakeMove decides matching
        // instead.
        if (isMatchingTarget == true)
        {
            gameManager.nMatchedTiles--;
            isMatchingTarget = false;
        }
        // The target shows "?". Update sets this again every frame.
        targetTile.GetComponent<TileBaseScript>().currentNumberText.text = "?";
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

        // mathematician
        targetTile.GetComponent<TileBaseScript>().currentNumberText.text = "?";
    }

    public override void MakeMove()
    {
        // change current number
        currentNumber++;

        // mathematician
        int mathematicianFunc = 0; // sum set as default (0 + number or *)
        // Starts from the neutral value, 0 for a sum and 1 for a product. For numbers 2, 3 and 0
        // the sum is 5 and the product is 0, so any untapped tile keeps the product at 0. This
        // tile's algebraValue applies to the whole group.
        if (algebraValue == Algebra.Multiplication)
            mathematicianFunc = 1; // product set as default if Multiplication

        foreach (MathematicianTileScript mathTile in mathematicianTiles)
        {
            if (algebraValue == Algebra.Summation)
                mathematicianFunc += mathTile.currentNumber;
            else
                mathematicianFunc *= mathTile.currentNumber;
        }

        // tile selected
        SetTileState(true);

        Debug.Log("Mathematician: Value made: " + algebraValue + " " + mathematicianFunc);

        // check if mathematician has reached the value
        if (mathematicianFunc == mathematicianCalculation)
        {
            foreach (MathematicianTileScript mathTile in mathematicianTiles)
            {
                // Only tiles not yet flagged are counted, so hitting the goal again does not count
                // a tile twice.
                if (mathTile.isMatchingTarget == false)
                {
                    gameManager.nMatchedTiles++;
                    mathTile.isMatchingTarget = true;
                    mathTile.GetComponent<TileFocusAnimationScript>().StartAnimation();
                }
            }
        }
        else
        {
            // Missing the goal un-counts every tile that was flagged as matched.
            foreach (MathematicianTileScript mathTile in mathematicianTiles)
            {
                if (mathTile.isMatchingTarget == true)
                {
                    gameManager.nMatchedTiles--;
                    mathTile.isMatchingTarget = false;
                }
            }
        }

        // deselect tiles that follow the move
        DeselectSurroundingTiles();

        // update current number text
        RefreshTile();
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

            // remove mathematician stuff!
            if (isMatchingTarget == true)
            {
                gameManager.nMatchedTiles--;
                isMatchingTarget = false;
            }
        }
    }

    public override void LoadTileResources()
    {
        // nothing yet
    }

    /// <summary>
    /// Mathematician tiles play no tap sound.
    /// </summary>
    public override void PlayTileSound()
    {
        // nothing
    }

}
