/*
 * Runs the end-of-level sequence whenever this component is enabled. OnEnable reads theme colours
 * from the game manager, picks a badge and message from the percentile score, then starts a timed
 * coroutine. The coroutine fades out the game UI, hides the target tiles, captures a screenshot,
 * loads it back as a sprite and slides in the end-screen UI. OnDisable puts the scene back: it
 * re-shows the tiles, resets the animations and restores the game UI. The target tiles are found
 * once in Awake and shared by the coroutine and OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GameEndScreenScript : MonoBehaviour
{
	public CanvasGroup groupEndScreen, groupGameUI;
	public Text textLevelTime, textMoneyEarned;
	public Image buttonNext, buttonReplay, buttonMenu, buttonFacebook, buttonTwitter;
	public Image imageScreenshot, imageScreenshotBackground, imageScreenshotBorder, imageScreenFlash;
	public Image tylerSignBackground, tylerSign;
	public Text textSaySomething, textShareThis;

	public Image badgeImage;
	public Image[] stars;
	public Image[] backgroundObjects;
	public MoveAnimationScript moveTargetMap, moveEndGameUI;
	public GameManagerScript gameManagerScript;

	public Color starColor;
	public int money;
	int repeat1;
	int  repeat2;

	Color colorThemeDetails, colorThemeInverse, colorThemeText, colorThemePrimary, colorThemeSecondary;
	Sprite screenshotSprite;

	/// <summary>
	/// Rows are indexed by badge number 0–6. Any "0.0%" inside a line is replaced with the player's
	/// score, so row 0, which has none, shows no number.
	/// </summary>
	private string[][] positiveReinforcementText = new string[][]
	{
		new string[]
		{
			"AWESOME!!!\nYou did better than most of the world",
			"ULTIMATE!!\nKeep this on and soon\nyou will become\n\"MASTER TYLER\" :P",
			"You should seriously consider\nplaying Tyler as a career :O",
			"You already knew how to\nsolve this.\nDidn't you? -_-"
		},
		new string[]
		{
			"You are rated 0.0%\nEinstein's was 96.2%",
			"You beat the hell out of 0.0% of the world",
			"You did better than\n0.0% of the world.\nYou are a good egg :)"
		},
		new string[]
		{
			"VERY GOOD!\nYou did better than\n0.0% of the world",
			"VOILA!\nYour attempts bore fruit.\nYou beat 0.0% of the world",
			"Your rating: 0.0%\nThis is a\nturning point in your life.\nKeep playing"
		},
		new string[]
		{
			"That was well done.\nYou beat 0.0% of the world",
			"FINTASTIC PERFORMANCE\nYou did better than 0.0% of the world",
			"Ooo almost perfect!\n You still did better than 0.0% of the world."
		},
		new string[]
		{
			"OH DEER!\nYou bored me to death. Still..\nYou beat 0.0% of the world",
			"**YAWN**",
			"Oh! You're still here? Thought you went fishing.\nHere's you world rating: 0.0%"
		},
		new string[]
		{
			"You did better than\n0.0% of the world.\nNothing to brag about -_-",
			"You only beat 0.0% of the world.\nThat will not do\nTRY HARDER!",
			"You only beat 0.0% of the world.\nBoy am I glad that the world wasn't depended on this performance"
		},
		new string[]
		{
			"You didn't receive any rating on the\nWorld Percentile Board.\nBETTER LUCK NEXT TIME :)",
			"THAT WAS BAD\nNo rating for you.\nTry to do better next time :)",
			"You should consider playing some other game.\nThis ain't your cup of tea :/"
		}
	};

	/// <summary>
	/// Holds seven entries, one per badge. Its length also bounds the badge-number clamp, so
	/// positiveReinforcementText must keep at least as many rows.
	/// </summary>
	private string[] shareThisText = new string[]
	{
		"It's a shame if you don't brag about this",
		"HEY!  THAT'S MY EGG!  o:",
		"Very good. Now tweet this to the world.",
		"Come on! Don't keep my beak \"seal\"ed.",
		"Tell someone. Or don't. I don't give a..",
		"You don't need to tell anyone about this",
		"This was bad. Just keep this to yourself"
	};

	/// <summary>
	/// Filled once in Awake, and FindGameObjectsWithTag only returns active objects. Tiles that
	/// were inactive at that moment are never hidden or restored here.
	/// </summary>
	GameObject[] targetTiles;
	string randomChars = "1234567890";

	MoveAnimationScript moveAnimationRibbon;

    void Awake()
	{
		targetTiles = GameObject.FindGameObjectsWithTag ("TargetTile");
		// A zero duration hides the badge at once; the ribbon step of the coroutine fades it back
		// in.
		badgeImage.CrossFadeAlpha(0f, 0f, false);
    }

    void OnEnable ()
	{
		moveAnimationRibbon = GetComponent<MoveAnimationScript> ();

        colorThemeDetails = gameManagerScript.colorThemeDetails [GameData.currentThemeNumber];
        colorThemeText = gameManagerScript.colorThemeText [GameData.currentThemeNumber];
        colorThemePrimary = gameManagerScript.colorThemePrimary [GameData.currentThemeNumber];
        colorThemeSecondary = gameManagerScript.colorThemeSecondary [GameData.currentThemeNumber];

        // Theme 0 takes game-start colour 1 as its inverse; every other theme takes theme 0's
        // secondary colour.
        if (GameData.currentThemeNumber == 0)
        {
			colorThemeInverse = gameManagerScript.colorThemeGameStart [1];
        } else {
			colorThemeInverse = gameManagerScript.colorThemeSecondary [0];
		}

        // The end-screen group stays hidden until the last step of UpdateEndGameScreen.
        groupEndScreen.alpha = 0;
        foreach (Image star in stars) {
			star.color = Color.white;
		}

		textLevelTime.text = gameManagerScript.hintText.text;
		textMoneyEarned.text = "+00";

		// Runs before the coroutine, so the badge sprite is already set when the ribbon reveals
		// it.
		SetEndGameScreenText();

		repeat1 = 3;
		repeat2 = 4;

		StartCoroutine(UpdateEndGameScreen());
	}

	void OnDisable ()
	{
		// Re-shows the tiles that the coroutine hides before the capture, and does so even if the
		// coroutine stopped before reaching that step.
		foreach (GameObject targetTile in targetTiles) {
			targetTile.SetActive(true);
		}
		moveAnimationRibbon.ResetAnimation ();
		moveEndGameUI.ResetAnimation ();
		// Plays the target map back the other way, undoing the TOWARDS_START move made in the
		// coroutine.
		moveTargetMap.SetDirection (MoveAnimationScript.Direction.TOWARDS_END);
		moveTargetMap.StartAnimation ();
		groupGameUI.alpha = 1;
		badgeImage.CrossFadeAlpha(0f, 0.5f, false);
	}

	// The screenshot's sprite and texture are made at runtime, so they go with the end screen.
	void OnDestroy ()
	{
		// Stays null when no screenshot has been loaded, including when the captured file was not
		// found.
		if (screenshotSprite != null) {
			Destroy (screenshotSprite.texture);
			Destroy (screenshotSprite);
		}
	}

	IEnumerator UpdateEndGameScreen ()
	{
		imageScreenshot.gameObject.SetActive(false);
		imageScreenshotBackground.gameObject.SetActive(false);
		imageScreenshotBorder.gameObject.SetActive (false);
		imageScreenFlash.gameObject.SetActive (false);

		textSaySomething.CrossFadeAlpha(0f, 0f, false);
		imageScreenFlash.CrossFadeAlpha (1f, 0, false);

        // Each object is darkened 10% more than the one before it. For example, index 3 is 30% of
        // the way from the text colour to black; from index 10 onward the blend stays fully black.
        for (int i=0; i<backgroundObjects.Length; i++)
        {
            backgroundObjects[i].color = Color.Lerp(colorThemeText, Color.black, (0.1f*i));
        }
        textLevelTime.color = colorThemeDetails;
		textMoneyEarned.color = colorThemeDetails;
		textSaySomething.color = colorThemeDetails;
		buttonMenu.color = colorThemeInverse;
		buttonNext.color = colorThemeInverse;
		buttonReplay.color = colorThemeInverse;
		buttonFacebook.color = colorThemeInverse;
		buttonTwitter.color = colorThemeInverse;
		tylerSign.color = gameManagerScript.colorThemeGameEnd [0];
		tylerSignBackground.color = gameManagerScript.colorThemeGameStart [1];
		imageScreenshotBackground.color = colorThemePrimary;
		imageScreenshotBorder.color = colorThemeInverse;

		yield return new WaitForSeconds (0.5f);

		// Only the current player tile has its selector faded out.
		foreach (GameObject playerTile in GameObject.FindGameObjectsWithTag("PlayerTile")) {
			if (playerTile.GetComponent<TileBaseScript> ().isCurrentTile)
            {
				IEnumerator coroutine = playerTile.GetComponent<TileBaseScript> ().FadeSelector (0f, 0.5f);
				StartCoroutine (coroutine);
			}
		}

		moveTargetMap.SetDirection (MoveAnimationScript.Direction.TOWARDS_START);
		moveTargetMap.StartAnimation ();

		yield return new WaitForSeconds (0.4f);

		moveAnimationRibbon.SetDirection (MoveAnimationScript.Direction.TOWARDS_END);
		moveAnimationRibbon.StartAnimation ();
		badgeImage.CrossFadeAlpha(1f, 0.2f, false);

		yield return new WaitForSeconds (0.4f);
		tylerSign.CrossFadeAlpha (1f, 0.5f, false);
		tylerSignBackground.CrossFadeAlpha (1f, 0.5f, false);
		textSaySomething.CrossFadeAlpha (1f, 0.5f, false);


		// Lowers alpha by 0.1 every 0.05 s, which takes about ten steps (roughly half a second) to
		// go from 1 to 0.
		while (groupGameUI.alpha > 0) {
			groupGameUI.alpha -= 0.1f;
			yield return new WaitForSeconds (0.05f);
		}

		// Done after the UI has faded, so the screenshot shows the board with neither the UI nor
		// the target tiles.
		foreach (GameObject targetTile in targetTiles) {
			targetTile.SetActive(false);
		}

		yield return new WaitForEndOfFrame ();
		ScreenCapture.CaptureScreenshot("DarnYouFoundMe.png");

		yield return new WaitForSeconds (0.5f);
		imageScreenFlash.gameObject.SetActive (true);
		imageScreenFlash.CrossFadeAlpha (0f, 0.3f, false);

		yield return new WaitForSeconds (0.4f);
		// The sprite is kept in a field so that OnDestroy can free both it and its texture.
		imageScreenshot.sprite = screenshotSprite = GetImageFromFile ("DarnYouFoundMe.png");
		imageScreenshot.gameObject.SetActive (true);
		imageScreenshotBackground.gameObject.SetActive(true);
		imageScreenshotBorder.gameObject.SetActive (true);

		yield return new WaitForSeconds (0.5f);
		moveEndGameUI.SetDirection (MoveAnimationScript.Direction.TOWARDS_END);
		moveEndGameUI.StartAnimation ();

		groupEndScreen.alpha = 1;
	}

	/// <summary>
	/// Resolves the name against persistentDataPath and returns null for an empty name or a missing
	/// file. LoadImage replaces the 4×4 placeholder size with the image's real size. The sprite
	/// covers the whole texture with a centre pivot, and the caller owns both objects.
	/// </summary>
	public Sprite GetImageFromFile(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return null;
		}

		// 獲取圖片路徑
		string finalPath = Path.Combine(Application.persistentDataPath, url);
		if (File.Exists(finalPath))
		{
			Debug.Log("IMAGE FOUND!!!");
			byte[] bytes = File.ReadAllBytes(finalPath);
			Texture2D t2d = new Texture2D(4, 4, TextureFormat.RGBA32, false);
			t2d.LoadImage(bytes);
			// 創建圖片
			Sprite sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
			return sprite;
		}
		else
		{
			Debug.Log("IMAGE NOT FOUND!!!");
			return null;
		}
	}

	/// <summary>
	/// Adds chapterStars[i].Length − 1 for each chapter from 1 to chapterNumber − 1, then adds
	/// levelNumber. For example, chapter 3, level 2, with both earlier arrays of length 11, gives
	/// 10 + 10 + 2 = 22. Chapter 0 always returns 0.
	/// </summary>
	public int LevelCount (int chapterNumber, int levelNumber)
	{
		int levelCount = 0;

		for (int i=1; i<=chapterNumber-1;i++) {
			levelCount += GameData.chapterStars [i].Length - 1;
		}

		if (chapterNumber != 0) {
			levelCount += levelNumber;
		}

		return levelCount;
	}

	void SetEndGameScreenText ()
	{
		float percentileScore = gameManagerScript.CalculatePercentileScore();
		// The cast applies to score − 40, and then integer division follows. A score of 95 gives
		// 55/10 = 5, so badge 1; 100 gives badge 0; 35 gives −5/10 = 0, so badge 6; 20 gives badge
		// 8, which the clamp brings down to 6. A higher score means a lower badge number.
		int badgeNo = 6 - ((int)(percentileScore-40)/10);
		badgeNo = Mathf.Clamp(badgeNo, 0, shareThisText.Length - 1);
		Debug.Log("BadgeNO"+badgeNo);

		textShareThis.text = shareThisText[badgeNo];
		// The practice chapter still gets its badge but shows a fixed explanation in place of a
		// rating message.
		if (gameManagerScript.chapterNumber == 0) { // Practice Chapter
            badgeImage.sprite = UnityEngine.Resources.Load<Sprite>("Badges/Badge" + badgeNo);
            textSaySomething.text = "You will receive a \"punny\" badge for each level you complete.\n\nBEWARE!! These are some judgemental creatures :/";
		} else {
			badgeImage.sprite = Resources.Load<Sprite> ("Badges/Badge" + badgeNo);
			textSaySomething.text = positiveReinforcementText [badgeNo] [Random.Range (0, positiveReinforcementText [badgeNo].Length)];
			// Truncates the score to one decimal: 87.46 becomes 874 and then 87.4, giving "87.4%".
			// A whole score such as 87.0 prints as "87%".
			textSaySomething.text = textSaySomething.text.Replace ("0.0%", ((int)(percentileScore * 10f) / 10f) + "%");
		}
	}
}
