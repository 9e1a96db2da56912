/*
 * A tile whose value wraps back to zero once it passes maxValue. At Start it takes the place of
 * the NormalTileScript on the same object and in the manager's hint arrays, then destroys it. A
 * special sound plays when the value reaches maxValue.
 */
using UnityEngine;

public class CyclesTileScript : TileBaseScript {

	[Space(10)]
	[Header("Also add PrefabCyclesTile as a child of this tile!")]
	[Space(10)]
	public int maxValue;

	// Use this for initialization
	void Start ()
	{
		// The data is copied and the hint array entries are swapped before Destroy runs, so
		// nothing refers to the removed component.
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
		Destroy (adjacent);
		colorGameStart = gameManager.colorGameStart;
		colorCurrent = colorGameStart;
		colorGameEnd = gameManager.colorGameEnd;
		tileRenderer = GetComponent<SpriteRenderer> ();
		selectorRenderer.SetActive (true);
		selectorFadeCoroutine = FadeSelector (0f, 0f);
		StartCoroutine (selectorFadeCoroutine);
		Color selColor = selectorRenderer.GetComponent<SpriteRenderer> ().color;
		// The alpha is zeroed so the enabled selector starts out invisible.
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
		currentNumber++;
		// With maxValue 3, the values run 1, 2, 3, 0. The modulus is maxValue + 1 so that maxValue
		// itself can be reached before the wrap.
		currentNumber %= (maxValue + 1);
		SetTileState (true);
		RefreshTile ();
		DeselectSurroundingTiles ();		
		CheckMatchWithTarget ();
	}

	public override void ResetTile()
	{
		// Only the player's tile resets, and its value goes back to zero.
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
			// This matches when the value has just reached maxValue, one move before it wraps.
			if (currentNumber == maxValue) {
				// The pitch is raised by 2 around this one shot and then put back, so later sounds
				// keep the base pitch that IncrementPitch adjusts.
				gameManager.tileSoundSource.pitch += 2;
				gameManager.tileSoundSource.PlayOneShot (gameManager.cyclesSound [0], 0.8f);
				gameManager.tileSoundSource.pitch -= 2;
				gameManager.IncrementPitch ();	
			} else {
				gameManager.tileSoundSource.PlayOneShot (gameManager.normalSound [0], 0.3f);
				gameManager.IncrementPitch ();	
			}
		}
	}
}
