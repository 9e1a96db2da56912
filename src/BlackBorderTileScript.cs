/*
 * Replaces a plain tile on the same object with one whose value can go down. At Start it copies
 * the NormalTileScript's data, takes that component's place in the game manager's three hint
 * arrays, and then destroys it. Each move adds one to the value, or takes one away when any tile
 * listed in negativeTiles is flagged isCurrentTile. The same check chooses which sound plays.
 */
using UnityEngine;

public class BlackBorderTileScript : TileBaseScript {

	[Space(10)]
	[Header("Also add PrefabBlackBorderTile as a child of this tile!")]
	[Space(10)]
	[Header("Add the tiles whose value decreases on visiting them from this one")]
	public GameObject[] negativeTiles;

	// Use this for initialization
	void Start ()
	{
		// The data is read from the plain tile and the hint arrays are repointed before it is
		// destroyed, so the manager never keeps a reference to a removed component.
		NormalTileScript adjacent = GetComponent<NormalTileScript> ();
		RetrieveDataFrom (adjacent);
		for (var i = 0; i < gameManager.hintTiles1.Length; i++) {	
			if (gameManager.hintTiles1 [i] == adjacent)
				gameManager.hintTiles1 [i] = this;
		}
		for (var i = 0; i < gameManager.hintTiles2.Length; i++) {	
			if (gameManager.hintTiles2 [i] == adjacent)
				gameManager.hintTiles2 [i] = this;
		}
		for (var i = 0; i < gameManager.hintTiles3.Length; i++) {	
			if (gameManager.hintTiles3 [i] == adjacent)
				gameManager.hintTiles3 [i] = this;
		}
		// Destroy takes effect at the end of the frame, but every use of the component happens
		// above this line.
		Destroy (adjacent);
		colorGameStart = gameManager.colorGameStart;
		colorCurrent = colorGameStart;
		colorGameEnd = gameManager.colorGameEnd;
		tileRenderer = GetComponent<SpriteRenderer> ();
		selectorRenderer.SetActive (true);
		selectorFadeCoroutine = FadeSelector (0f, 0f);
		StartCoroutine (selectorFadeCoroutine);
		Color selColor = selectorRenderer.GetComponent<SpriteRenderer> ().color;
		// The selector object is enabled but its alpha is set to zero, so it starts hidden.
		selColor.a = 0;
		selectorRenderer.GetComponent<SpriteRenderer> ().color = selColor;
		currentNumberText.text = currentNumber.ToString ();
		SetTileFontStyle ();
		SetTileColor ();
		CheckMatchWithTarget ();	
	}

	// Update is called once per frame
	void Update ()
	{
		RefreshTile ();
		if (this.isPlayerTile && !gameManager.gamePaused) {		
			CheckAndMakeMove ();
		}
	}

	public override void MakeMove()
	{
		// The value goes up by one, then down by two if a negative tile is current. For example, 3
		// becomes 4 and then 2, a net change of minus one.
		currentNumber++;
		bool foundNegativeTile = false;
		foreach (GameObject tile in negativeTiles)
		{
			// The OR keeps a match once one is found, and every entry is still checked. Each entry
			// needs a TileBaseScript component.
			foundNegativeTile = foundNegativeTile || tile.GetComponent<TileBaseScript> ().isCurrentTile;
		}
		if (foundNegativeTile)
			currentNumber -= 2;
		SetTileState (true);
		RefreshTile ();
		DeselectSurroundingTiles ();		
		CheckMatchWithTarget ();
	}

	public override void ResetTile()
	{
		// Only player tiles are reset, and the number goes back to zero.
		if(isPlayerTile)
		{
			GetComponent<TileFocusAnimationScript>().StartAnimation ();			
			currentNumber = 0;
			colorCurrent = colorGameStart;
			currentNumberText.text = currentNumber.ToString ();
			isMatchingTarget = false;			
			CheckMatchWithTarget();
			SetTileColor ();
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
			foreach (GameObject negTile in negativeTiles)
			{
				if (negTile.GetComponent<TileBaseScript> ().isCurrentTile) {
					// The early return skips the normal sound below.
					gameManager.tileSoundSource.PlayOneShot (gameManager.blackBorderSound [0], 0.3f);
					gameManager.IncrementPitch ();			
					return;
				}
			}
			gameManager.tileSoundSource.PlayOneShot (gameManager.normalSound [0], 0.3f);
			gameManager.IncrementPitch ();			
		}
	}
}
