/*
 * Runs the chapter-select scene. A horizontal snap scroller's position is turned each frame into a
 * floating page number: chapters start at 0 and menu pages go down to -5. That number drives
 * background colour blending, panel closing and which comic variant each page shows. Start reads
 * GameData to set the music, starting page, completion state and soul address, then runs
 * ManageComics, which turns on one comic per page and plays the reveal for a newly completed
 * chapter. OpenExtraInfo and CloseExtraInfo show and hide indexed overlay panels, grant one-time
 * hint rewards and record eggs, while SaveGameDataToFile writes GameData to disk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics.Experimental;

public class ChapterManagerScript : MonoBehaviour
{
	/// <summary>
	/// Wraps one page's comic variants in a serializable class, so the Inspector can edit an array
	/// of arrays, which Unity does not serialize directly.
	/// </summary>
	[System.Serializable]
	public class GameObjectList
	{
		public GameObject[] comics;
	}

	/// <summary>
	/// When true, the photo variants replace the normal comics on pages 0–7 except 6, and overlay
	/// panels 9–13 are blocked.
	/// </summary>
	public bool isPhotographyRaptorActive = false;

	public MoveAnimationScript shareButtonAnimation;
	public MoveAnimationScript facebookButtonAnimation;
	public MoveAnimationScript twitterButtonAnimation;
	public Image afterPartyButton;
	public Text afterPartyText;
	public Text soulBuyerAddress;
	public Text []soulBuyerAddressGameComplete;

	public Image imageScreenshot;
	public Image imageScreenshotBackground;
	public Image imageScreenshotBorder;
	public Image imageScreenFlash;
	private Sprite screenshotSprite;

	public MoveAnimationScript aboutAnimation;
	/// <summary>
	/// Records whether the About panel is slid out, so Update slides it back once the scroller
	/// leaves page -5.
	/// </summary>
	public bool aboutAnimationState = false;

	public Image imageTylerSignature;
	public Image imageDorlaTroLogo;

	public Image signatureDalrovia;
	public Image signatureSyvirio;
	public Image signatureIxvoNo;

	public Image underConstructionSign;
	public Image UnderConstructionBarrier;

	public Text textShareAndWin;
	public Text textReferenceNumber;
	public Toggle toggleMusic;
	public Toggle toggleSound;
	public Toggle toggleTheme;
	public MoveAnimationScript infoAnimation;

	public bool chaptersClickable = true;
	public UnityEngine.UI.Extensions.HorizontalScrollSnap chapterScroller;

	/// <summary>
	/// Theme 1 colours come first and theme 2 colours follow in one list; RefreshChaptersBackground
	/// reads them 13 per theme.
	/// </summary>
	public Color[] chapterColorsTheme1;
	public Color[] chapterColorsTheme2;
	public Color[] chapterColorsTheme3;

	public Color[] chapterLevelColorsTheme1;
	public Color[] chapterLevelColorsTheme2;
	[HideInInspector]
	public int currentThemeNumber;

	public int nChapters;
	public int nChapterStars;
	public int nChapterMaxStars;
	public Color[] colorThemeDetails = { Color.white, Color.white };
	public Color[] colorThemeBackground = { Color.white, Color.white };
	public Color[] colorThemeAbout = { Color.white, Color.white };

	public Text[] aboutTexts;
	public Text[] themeTexts;

	public Image[] themeImages;
	public SpriteRenderer[] themeSprites;
	public Image[] cracks;

	/// <summary>
	/// Indexed by overlay panel number; a negative entry means the panel has no egg, otherwise it
	/// is the slot in GameData.eggStatus that opening the panel sets.
	/// </summary>
	public int[] chaptersWithExtraInfo;
	public int[] eggNumber;

	public Image[] ExtraInfoBackgrounds;
	public MoveAnimationScript[] ExtraInfoAnimations;
	/// <summary>
	/// -1 means no overlay panel is open; otherwise it holds the index last passed to
	/// OpenExtraInfo.
	/// </summary>
	public int currentOpenExtraInfo = -1;

	public SpriteRenderer backgroundWallPaper;
	public SpriteRenderer[] backgroundObjectsDynamic;
	public Image[] backgroundObjectsStatic;

	public Text textChapterComplete;
	public Text textChapterNumber;
	public Text textStarsNumber;
	private List<Color> chapterBackgroundColors = new List<Color>();
	[HideInInspector]
	public List<Color> chapterLevelColors = new List<Color>();

	public int currentChapter;
	/// <summary>
	/// Indices 0–7 hold chapter pages, 8 the game-complete page, 11 the credits page and 12 the
	/// About page.
	/// </summary>
	public ChapterManagerScript.GameObjectList[] chapterComics;

	private float moveCurrent;
	private float moveLast;
	/// <summary>
	/// Page under the centre of the scroller: whole numbers are centred pages and fractions are
	/// mid-swipe positions.
	/// </summary>
	private float currentFloatingPage;
	private float scrollStartPositionX;
	private int screenWidth;

	private Vector3 backgroundImageStartScale;

	private EventSystem currentEventSystem;

	private int lastThemeNumber;

	private SceneManagerScript sceneManagerScript;

	private int currentCreditsComic;
	private int currentAboutComic;

	private bool localAllChaptersCompleteWithoutSkip;
	private bool localAllChaptersCompleteWithSkip;

	/// <summary>
	/// One flag for each of chapters 0–7; a set flag means that chapter's photo variant has been
	/// chosen since the view last centred on it.
	/// </summary>
	private bool[] photoFrameRandomized = new bool[8];
	private bool teleporterComicRandomized = false;

	/// <summary>
	/// Kept as fields only so RefreshChaptersBackground can share them between its steps.
	/// </summary>
	private int fromChapter, toChapter;
	private Color colorFrom;
	private Color colorTo;
	private Color colorCurrent;

	public string[] soulBuyerAddresses = new string[]{
		"Mr. Anderson\n#314 Devil Hall,\n15 Devil Street, Devil Town\n314159",
		"Ms. Tanya\n#926 Devil Hall,\n53 Devil Street, Devil Town\n314159",
		"Mr. Sharma’s son\n#58 Devil Hostels.\nDevil Institute of Devilry.\nDevil Town\n314159",
		"Ms. Sophia\n#97 Devil Towers.\n93 Devil Road, Devil Town\n314159",
		"Mr. Oberoi\n2384 Devil News Building\n62 Devil Street, Devil Town\n314159",
		"Ms. Lyra\n64 Devil Club,\nDevil Towers, 3rd floor\n38 Devil Road, Devil Town\n314159",
		"Mr. Boybob\n83 Devil Ice-cream Shop\n27 Devil Street, Devil Town\n314159",
		"Ms. Carter\n95 Devil Inn,\nNear Devil Bridge,\n02 Devil Street, Devil Town\n314159",
		"Mr. Durden\nAbandoned House\nnear Devil Papermill and Devil Warehouse\nDevil Town\n314159",
		"Ms. Kross\n#88 Devil Inn\nNear Devil Bridge,\n97 Devil street, Devil Town\n314159"
	};

	private float firstClickTime;
	private bool firstClickOver = false;

	//VOID START
	void Start()
	{
		//Set Level Music
		sceneManagerScript = GameObject.FindGameObjectWithTag ("SceneManager").GetComponent<SceneManagerScript> ();

		// Kept so InputClicks can compare the selected object with the overlay backgrounds every
		// frame.
		currentEventSystem = EventSystem.current;
		Debug.Log ("IN CHAPTERMANAGER AWAKE  tutorial status:" + GameData.chapterStars[0][4]);
		// A chapter above 0 gets its own music; at chapter 0 the music of chapter 1 plays once the
		// tutorial entry chapterStars[0][4] is positive; otherwise the current music fades out.
		if (GameData.currentChapterNumber > 0) 
		{
			StartCoroutine (sceneManagerScript.SetLevelMusicByChapter (GameData.currentChapterNumber));
		} 
		else if (GameData.chapterStars [0] [4] > 0 && GameData.currentChapterNumber == 0) 
		{
			StartCoroutine (sceneManagerScript.SetLevelMusicByChapter (1));

		} 
		else 
		{
			StartCoroutine (sceneManagerScript.FadeOutCurrentMusic ());
		}


		currentChapter = GameData.currentChapterNumber;
		Debug.Log ("Game load state : " + GameData.isGameDataLoadedFromFile);

		// Coming back from the buy screen opens page -1 (screen 4) instead of the saved chapter.
		if (GameData.lastLevelName == "BuyStuffScreen") 
		{
			chapterScroller.StartingScreen = ConvertChapterToScrollScreen (-1);
		} 
		else 
		{
			chapterScroller.StartingScreen = ConvertChapterToScrollScreen (currentChapter);
		}

		textChapterComplete.CrossFadeAlpha (0f, 0f, false);

		// A chapter counts as done when the last entry of its star array is above 0. If every
		// chapter is done and any last entry equals 9, the with-skip flag is set instead of the
		// without-skip flag, so at most one of them ends up true.
		localAllChaptersCompleteWithoutSkip = true;
		localAllChaptersCompleteWithSkip = false;

		for (int i = 0; i < GameData.chapterStars.Length; i++) 
		{
			if (GameData.chapterStars [i] [GameData.chapterStars [i].Length - 1] <= 0) 
			{
				localAllChaptersCompleteWithoutSkip = false;
			}
		}

		if (localAllChaptersCompleteWithoutSkip) 
		{
			for (int i = 0; i < GameData.chapterStars.Length; i++) 
			{
				if (GameData.chapterStars [i] [GameData.chapterStars [i].Length - 1] == 9) 
				{
					localAllChaptersCompleteWithoutSkip = false;
					localAllChaptersCompleteWithSkip = true;
					break;
				}
			}
		}

		if (localAllChaptersCompleteWithoutSkip || localAllChaptersCompleteWithSkip) 
		{
			afterPartyButton.gameObject.SetActive (true);
		} 
		else 
		{
			afterPartyButton.gameObject.SetActive (false);
		}

		chaptersClickable = true;
		nChapters = GameData.chapterStars.Length;
		screenWidth = Screen.width;
		chapterScroller._childSize = screenWidth;
		// Screen 0 sits at chapter -5, as ConvertChapterToScrollScreen adds 5.
		scrollStartPositionX = chapterScroller._screensContainer.position.x * screenWidth / 1080f - screenWidth;
		Debug.Log ("start: " + chapterScroller._screensContainer.position.x);

		// Fills the colour lists before SetColorsFromTheme, which indexes them through
		// RefreshChaptersBackground.
		chapterBackgroundColors.AddRange (chapterColorsTheme1);
		chapterBackgroundColors.AddRange (chapterColorsTheme2);

		chapterLevelColors.AddRange (chapterLevelColorsTheme1);
		chapterLevelColors.AddRange (chapterLevelColorsTheme2);
		SetColorsFromTheme ();

		// Applies the saved settings through the same handlers the toggles call, so each toggle's
		// graphic matches its state.
		ToggleMusic (GameData.isMusicOn);
		ToggleSound (GameData.isSoundOn);
		ToggleTheme (GameData.currentThemeNumber == 0);

		StartCoroutine (ManageComics ());

		// Overlay backgrounds start invisible and let taps pass through; OpenExtraInfo makes a
		// background opaque and clickable again.
		foreach (Image i in ExtraInfoBackgrounds) 
		{
			i.CrossFadeAlpha (0f, 0f, false);
			i.raycastTarget = false;
		}

		foreach (MoveAnimationScript i in ExtraInfoAnimations) 
		{
			i.gameObject.SetActive (true);
		}
		textShareAndWin.CrossFadeAlpha (0f, 0f, false);

		textReferenceNumber.text = "Ref. No. : " + GameData.soulReferenceNo;

		// Element 3 of the reference number modulo the list length picks the address, so a given
		// reference always shows the same entry, on both the normal and the game-complete text.
		soulBuyerAddress.text = "Your soul now belongs to:\n\n" + soulBuyerAddresses [GameData.soulReferenceNo [3] % soulBuyerAddresses.Length];
		foreach (Text t in soulBuyerAddressGameComplete) {
			t.text = "Your soul still belongs to:\n\n" + soulBuyerAddresses [GameData.soulReferenceNo [3] % soulBuyerAddresses.Length];
		}

		// The logo and signature images are only turned on for the duration of a screenshot.
		imageDorlaTroLogo.enabled = false;
		imageTylerSignature.enabled = false;

		currentOpenExtraInfo = -1;
	}

	void Update()
	{
		// Runs before the page-dependent checks below, so they all see the page computed in this
		// frame.
		GameData.totalTimeWasted += Time.deltaTime;

		CalculateCurrentChapter();
		InputClicks ();

		// Slides the About panel back once the page is more than 0.02 away from -5.
		if (System.Math.Abs (currentFloatingPage - (-5f)) > 0.02f && aboutAnimationState) 
		{
			aboutAnimation.SetDirection (MoveAnimationScript.Direction.TOWARDS_START);
			aboutAnimation.StartAnimation ();
			aboutAnimationState = false;
		}

		{
			// Reaching page -1 with every chapter done opens the game-complete panel once. Which
			// of panels 22–25 opens depends on how the game was completed and on the free-stuff
			// flag. The GameData flags stop it from opening again.
			if (System.Math.Abs (currentFloatingPage - (-1f)) < 0.02f && localAllChaptersCompleteWithoutSkip && !GameData.allChaptersCompleteWithoutSkip) 
			{
				OpenExtraInfo ((GameData.gotFreeStuffFromDevils) ? 23 : 22);
				Debug.Log ("GAME COMPLETED!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");

				GameData.allChaptersCompleteWithoutSkip = true;
				GameData.allChaptersCompleteWithSkip = false;
			}

			if (System.Math.Abs (currentFloatingPage - (-1f)) < 0.02f && localAllChaptersCompleteWithSkip && !GameData.allChaptersCompleteWithSkip) 
			{
				OpenExtraInfo ((GameData.gotFreeStuffFromDevils) ? 25 : 24);
				Debug.Log ("GAME COMPLETED!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");

				GameData.allChaptersCompleteWithoutSkip = false;
				GameData.allChaptersCompleteWithSkip = true;
			}
		}

		// The teleporter comic on page 6 is picked again while a neighbouring page (5 or 7) is
		// centred, so the swap happens off screen. Centring on page 6 within 0.3 clears the flag
		// for the next swap.
		if (!teleporterComicRandomized) {
			if (System.Math.Abs (currentFloatingPage - 5f) < 0.2f || System.Math.Abs (currentFloatingPage - 7f) < 0.2f) {
				foreach (GameObject g in chapterComics[6].comics) {
					g.SetActive (false);
				}
				chapterComics[6].comics [Random.Range (0, 5)].SetActive(true);
				teleporterComicRandomized = true;
			}
		}
		else
		{
			if (System.Math.Abs (currentFloatingPage - 6f) < 0.3f) {
				teleporterComicRandomized = false;
			}
		}

		// Same off-screen swap as the teleporter comic, choosing between photo variants 0 and 1
		// for each page 0–7. Page 6 is skipped because the teleporter logic above already handles
		// it.
		if (isPhotographyRaptorActive) 
		{
			for (int i = 0; i <= 7; i++) 
			{
				if (i == 6)
					continue;

				if (!photoFrameRandomized [i]) 
				{
					if (System.Math.Abs (currentFloatingPage - (i - 1)) < 0.2f || System.Math.Abs (currentFloatingPage - (i + 1)) < 0.2f) 
					{
						foreach (GameObject g in chapterComics[i].comics) {
							g.SetActive (false);
						}

						chapterComics[i].comics [Random.Range (0, 2)].SetActive(true);
						photoFrameRandomized [i] = true;
					}
				} 
				else 
				{
					if (System.Math.Abs (currentFloatingPage - i) < 0.3f) {
						photoFrameRandomized [i] = false;
					}
				}
			}
		}
	}


	//VOID FUNCTIONS
	public void CalculateCurrentChapter()
	{
		// Each 1080 units of container x equal one page. For example, with nChapters 8 and x =
		// -1080, the page is 5.5 + 1 - 4 = 2.5, which rounds to chapter 2 (RoundToInt rounds
		// halves to even) and is then clamped to 0..nChapters.
		currentFloatingPage = 5.5f - chapterScroller._screensContainer.position.x / (float)1080 - (float)nChapters / 2f;
		GameData.currentFloatingPage = currentFloatingPage;
		currentChapter = Mathf.Clamp (Mathf.RoundToInt (currentFloatingPage), 0, nChapters);
	}

	/// <summary>
	/// Blends the background between the two pages on either side of the current position and
	/// recolours the themed UI. Update does not call it, so the blend only changes when a caller
	/// invokes it, for example through SetColorsFromTheme.
	/// </summary>
	public void RefreshChaptersBackground()
	{
		// Builds the colour lists again from the theme arrays, so edits made to those arrays at
		// run time take effect.
		chapterBackgroundColors = new List<Color>();
		chapterBackgroundColors.AddRange(chapterColorsTheme1);
		chapterBackgroundColors.AddRange(chapterColorsTheme2);

		chapterLevelColors = new List<Color>();
		chapterLevelColors.AddRange(chapterLevelColorsTheme1);
		chapterLevelColors.AddRange(chapterLevelColorsTheme2);

		// Picks the page to the left of the position. Truncation moves toward zero, so negative
		// pages take one step further: -2.3 gives from -3 and to -2, with t = 0.7. Page 0 gives
		// from -1 and to 0, with t = 1.
		if (currentFloatingPage > 0) 
		{
			fromChapter = (int) currentFloatingPage;
		} 
		else 
		{
			fromChapter = (int)currentFloatingPage - 1;
		}
		toChapter = fromChapter + 1;
		fromChapter = Mathf.Clamp (fromChapter, -5, nChapters-1);
		toChapter = Mathf.Clamp (toChapter, -5, nChapters-1);

		// The index is theme * 13 + page + 5; page -5 maps to the first colour of a theme. It
		// stays inside one theme's block only while nChapters - 1 + 5 is at most 12.
		colorFrom = chapterBackgroundColors[currentThemeNumber * 13 + fromChapter + 5]; 
		colorTo = chapterBackgroundColors[currentThemeNumber * 13 + toChapter + 5];
		// t becomes negative only when clamping raises fromChapter above the page, for example
		// page -5.2, where both ends are -5. In that case 1 + t is used, and Lerp clamps values
		// above 1.
		colorCurrent = Color.Lerp (colorFrom, colorTo,(currentFloatingPage - fromChapter) >=0? currentFloatingPage - fromChapter : 1f + (currentFloatingPage - fromChapter));
		if (currentThemeNumber == 0) 
		{
			backgroundWallPaper.color = Color.Lerp(Color.white, colorCurrent, 1f);
		}
		else
		{
			backgroundWallPaper.color = Color.Lerp(Color.white, colorCurrent, 1f);
		}

		// Any child whose name contains "Background" must carry a SpriteRenderer, or GetComponent
		// returns null and setting its colour throws.
		foreach(Transform t in chapterScroller.GetComponentsInChildren<Transform>())
		{
			if (t.name.Contains ("Background")) 
			{
				t.GetComponent<SpriteRenderer> ().color = colorCurrent;
			}
		}

		// Recolours the themed text, images and comics only when the theme changes;
		// SetColorsFromTheme resets lastThemeNumber to -1 to force this pass.
		if (lastThemeNumber != currentThemeNumber) 
		{
			foreach (Text t in aboutTexts) {
				t.color = colorThemeAbout[currentThemeNumber];
			}

			foreach (Image i in themeImages) {
				i.color = colorThemeDetails [currentThemeNumber];
			}
			foreach (Text t in themeTexts) {
				t.color = colorThemeDetails [currentThemeNumber];
			}

			foreach (SpriteRenderer i in themeSprites) {
				i.color = colorCurrent;
			}

			foreach (Image i in cracks) {
				i.color = colorCurrent;
			}

			foreach (ChapterManagerScript.GameObjectList GameObjectList in chapterComics) {
				foreach (GameObject comic in GameObjectList.comics) {
					foreach (Transform t in comic.transform) {

						if (t.name.Contains ("ComicImage")) {
							t.GetComponent<Image> ().color = colorThemeDetails [currentThemeNumber];
							t.GetComponent<Image> ().raycastTarget = false;
						}

						if (t.name.Contains ("ComicText")) {
							t.GetComponent<Text> ().color = colorThemeDetails [currentThemeNumber];
							t.GetComponent<Text> ().raycastTarget = false;
						}

						// A "ComicImageFrame" name also contains "ComicImage", so the first branch
						// colours it too; this later branch leaves it with the background colour.
						if (t.name.Contains ("ComicImageFrame")) {
							t.GetComponent<Image> ().color = colorThemeBackground [currentThemeNumber];
						}
					}
				}
			}
			lastThemeNumber = currentThemeNumber;

		}

		// These items follow the theme on every call, not only when the theme changes.
		afterPartyButton.color = colorThemeBackground [currentThemeNumber];
		afterPartyText.color = colorThemeDetails [currentThemeNumber];

		signatureDalrovia.color = colorThemeDetails [currentThemeNumber];
		signatureSyvirio.color = colorThemeDetails [currentThemeNumber];
		signatureIxvoNo.color = colorThemeDetails [currentThemeNumber];

		underConstructionSign.color = colorThemeDetails [currentThemeNumber];
		UnderConstructionBarrier.color = colorThemeDetails [currentThemeNumber];
	}

	public void ManageExtraInfoScreens()
	{
	}

	/// <summary>
	/// Turns every comic off, then turns on exactly one variant on each page. Pages 8 and above are
	/// handled first, because the About choice depends on the credits choice. A chapter completed
	/// for the first time then gets its reveal, and GameData is saved at the end. The method is
	/// started again after reward and party toggles, so it must be able to undo its own earlier
	/// choices.
	/// </summary>
	private IEnumerator ManageComics()
	{
		foreach(ChapterManagerScript.GameObjectList GameObjectList in chapterComics)
		{
			foreach (GameObject comic in GameObjectList.comics)
			{
				comic.SetActive (false);
			}
		}


		for (int i = 8; i < chapterComics.Length; i++) 
		{
			int activeComic;

			activeComic = Random.Range (0, chapterComics [i].comics.Length);

			// The game-complete page shows variant 0 until every chapter is done; variants 1–4
			// depend on how the game was completed and on the free-stuff flag.
			if (i == 8)
			{
				if (!localAllChaptersCompleteWithoutSkip && !localAllChaptersCompleteWithSkip) 
				{
					activeComic = 0;
				}
				else if (localAllChaptersCompleteWithoutSkip)
				{
					activeComic = (GameData.gotFreeStuffFromDevils) ? 2 : 1;
				}
				else if (localAllChaptersCompleteWithSkip) 
				{
					activeComic = (GameData.gotFreeStuffFromDevils) ? 4 : 3;
				}

			}
			else if (i == 11) 
			{ //Raptor Credits
				currentCreditsComic = activeComic;
			} 
			else if (i == 12) 
			{ //About
				// The About comic must differ from the Credits comic and never be variant 3 by
				// chance. Variant 3 only replaces variant 0 once the DorlaTro reward has been
				// taken.
				while (currentCreditsComic == activeComic || activeComic == 3) 
				{
					activeComic = Random.Range (0, chapterComics [i].comics.Length - 1);
				}

				// If variant 0 was picked and its reward has already been taken, variant 3 is
				// shown instead.
				if (activeComic == 0 && GameData.gotFreeStuffFromMrDeveloper) 
				{
					activeComic = 3;
				}

				currentAboutComic = activeComic;
			}

			chapterComics [i].comics [activeComic].SetActive (true);
		}
		for (int i = 0; i <= 7; i++)
		{
			int activeComic;
			if (isPhotographyRaptorActive) 
			{
				activeComic = Random.Range (0, 2);
			} 
			else if (GameData.chapterStars [i] [GameData.chapterStars [i].Length-1] == 0) 
			{
				if (i == 2) 
				{
					activeComic = (GameData.gotFreeStuffFromRose) ? 3 : 2;
				}
				else if(i == 6)
				{
					activeComic = Random.Range (0, 5);
				}
				else
				{
					activeComic = 2;
				}
			} 
			else 
			{
				if (i == 2) 
				{
					activeComic = (GameData.gotFreeStuffFromRose) ? 4 : 4;
				}
				else if (i == 6) 
				{
					activeComic = Random.Range (0, 5);
				} else
				{
					activeComic = 3;
				}
			}


			chapterComics [i].comics [activeComic].SetActive (true);

			// A chapter with stars whose completion has not yet been recorded gets the reveal.
			// Scrolling and chapter clicks are locked, the unfinished variant fades out over 2 s,
			// and then the finished variant fades in over 2 s.
			if (GameData.chapterStars [i] [GameData.chapterStars [i].Length - 1] > 0 && !GameData.chapterCompletionStatus[i]) 
			{
				Debug.Log ("FIRST TIME COMPLETED");
				textChapterComplete.CrossFadeAlpha (1f, 0.5f, false);
				chaptersClickable = false;
				chapterScroller.GetComponent<ScrollRect> ().horizontal = false;

				int previousComic;
				if (i == 2) 
				{
					previousComic = (GameData.gotFreeStuffFromRose) ? 3 : 2;
				}
				else
				{
					previousComic = 2;
				}
				// The unfinished variant is turned back on over the finished one, so there is
				// something on screen to fade out.
				chapterComics [i].comics [previousComic].SetActive (true);
				foreach (Transform t in chapterComics [i].comics [activeComic].transform) 
				{
					if (t.name.Contains ("ComicImage")) 
					{
						// Hiding the finished variant instantly first means it can only fade in
						// after the old one has gone.
						t.GetComponent<Image> ().CrossFadeAlpha (0f, 0f, false);
					}

					if (t.name.Contains ("ComicText")) 
					{
						t.GetComponent<Text> ().CrossFadeAlpha (0f, 0f, false);
					}
				}

				foreach (Transform t in chapterComics [i].comics [previousComic].transform) 
				{
					if (t.name.Contains ("ComicImage")) 
					{
						t.GetComponent<Image>().CrossFadeAlpha(0f, 2f, false);
					}

					if (t.name.Contains ("ComicText")) 
					{
						t.GetComponent<Text>().CrossFadeAlpha(0f, 2f, false);
					}
				}
				// These waits pause this coroutine only, so later chapters are processed after
				// this reveal finishes.
				yield return new WaitForSeconds(2f);

				foreach (Transform t in chapterComics [i].comics [activeComic].transform) 
				{
					if (t.name.Contains ("ComicImage")) 
					{
						t.GetComponent<Image>().CrossFadeAlpha(1f, 2f, false);
					}

					if (t.name.Contains ("ComicText")) 
					{
						t.GetComponent<Text>().CrossFadeAlpha(1f, 2f, false);
					}
				}



				yield return new WaitForSeconds(2f);


				// Recording completion here stops a later run of ManageComics from playing the
				// same reveal again.
				GameData.chapterCompletionStatus [i] = true;
				textChapterComplete.CrossFadeAlpha (0f, 0.5f, false);
				// Chapter i's completion panel is 14 + i, which falls in the 14–21 range that
				// CloseExtraInfo uses to move to the next page.
				OpenExtraInfo (14 + i);
				chaptersClickable = true;
				chapterScroller.GetComponent<ScrollRect> ().horizontal = true;
			}
		}

		SaveGameDataToFile ();
	}

	/// <summary>
	/// An on toggle means theme 0 and an off toggle means theme 1.
	/// </summary>
	public void ToggleTheme(bool isOn)
	{
		toggleTheme.isOn = isOn;
		// The toggle's target graphic is visible only while the setting is off; ToggleMusic and
		// ToggleSound work the same way.
		toggleTheme.targetGraphic.enabled = !isOn;
		GameData.currentThemeNumber= isOn ? 0 : 1;
		SetColorsFromTheme ();
	}

	public void ToggleMusic(bool isOn)
	{
		toggleMusic.targetGraphic.enabled = !isOn;
		toggleMusic.isOn = isOn;
		GameData.isMusicOn = isOn;
	}

	public void ToggleSound(bool isOn)
	{
		toggleSound.targetGraphic.enabled = !isOn;
		toggleSound.isOn = isOn;
		GameData.isSoundOn = isOn;
	}
	/// <summary>
	/// Takes the theme from GameData and forces the full recolour pass in
	/// RefreshChaptersBackground.
	/// </summary>
	public void SetColorsFromTheme()
	{
		currentThemeNumber = GameData.currentThemeNumber;
		lastThemeNumber = -1;
		RefreshChaptersBackground ();
		textChapterComplete.color = colorThemeDetails [currentThemeNumber];
		textChapterNumber.color = colorThemeDetails [currentThemeNumber];
		textStarsNumber.color = colorThemeDetails [currentThemeNumber];
	}

	public void Fade(Image image, bool fadeIn = false)
	{
		image.CrossFadeAlpha (fadeIn? 1f:0f, 0.5f, false);
	}

	/// <summary>
	/// Chapter -5 is screen 0, so the menu pages -5..-1 take screens 0–4 and chapter c is screen c
	/// + 5.
	/// </summary>
	public int ConvertChapterToScrollScreen(int chapter)
	{
		return chapter + 5;
	}

	public void Donate()
	{
	}

	public void Play()
	{
		Debug.Log ("PLAYING GAME>>>");
		// A chapter number of -1 means no chapter has been started, so play begins at level 1 of
		// chapter 0.
		if (GameData.currentChapterNumber == -1) 
		{
			Debug.Log ("STARTING TUTORIAL");
			GameData.currentLevelNumber = 1;
			GameData.currentChapterNumber = 0;
			chapterScroller.GoToScreen (ConvertChapterToScrollScreen (GameData.currentChapterNumber));
		} 
		else 
		{
			chapterScroller.GoToScreen (ConvertChapterToScrollScreen (GameData.currentChapterNumber));
		}
	}

	public void ToggleInfo(bool isOpen)
	{
		infoAnimation.SetDirection (isOpen ? MoveAnimationScript.Direction.TOWARDS_END : MoveAnimationScript.Direction.TOWARDS_START);
		infoAnimation.StartAnimation ();
	}

	public void Build()
	{
		chapterScroller.GoToScreen (0);
		Debug.Log ("BUILDING GAME>>>");
	}

	public void Credits()
	{
		chapterScroller.GoToScreen (1);
		Debug.Log ("CREDITS>>>");
	}

	public void About()
	{
		chapterScroller.GoToScreen (0);
		Debug.Log ("ABOUT>>>");
	}

	public void Stats()
	{
		chapterScroller.GoToScreen (3);
		Debug.Log ("STATS>>>");
	}

	public void Settings()
	{
		chapterScroller.GoToScreen (2);
		Debug.Log ("STATS>>>");
	}

	public void Exit()
	{
		Application.Quit ();
		Debug.Log ("EXITING GAME>>>");
	}

	public void LoadBuyStuffScreen()
	{
		GameData.lastLevelName = SceneManager.GetActiveScene ().name;
		SceneManager.LoadScene ("BuyStuffScreen");
	}

	/// <summary>
	/// Tapping an open overlay's background selects it, since only open overlays are raycast
	/// targets, and this closes the overlays. Clearing the selection stops the same tap from
	/// closing them again on the next frame.
	/// </summary>
	public void InputClicks()
	{
		for (int i = 0; i < ExtraInfoBackgrounds.Length; i++) 
		{
			if (currentEventSystem.currentSelectedGameObject == ExtraInfoBackgrounds [i].gameObject) 
			{
				Debug.Log ("Closing");
				CloseExtraInfo (i);
				currentEventSystem.SetSelectedGameObject (null);
			}
		}

		if (Input.touchCount == 1) 
		{
			Touch touch = Input.GetTouch (0);

			// A touch held still on page -5 slides the About panel out; Update slides it back when
			// the page moves away.
			if (touch.phase == TouchPhase.Stationary) {
				RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position), Vector2.zero);

				if (System.Math.Abs (currentFloatingPage - (-5f)) < 0.02f) 
				{
					aboutAnimation.SetDirection (MoveAnimationScript.Direction.TOWARDS_END);
					aboutAnimation.StartAnimation ();
					aboutAnimationState = true;
				}
			}
		}
	}

	public void OnMouseDown()
	{
		print("I was clicked");
		CheckDoubleClick ();
	}

	public void CheckDoubleClick()
	{
		Debug.Log ("SINGLE CLICK");

	}

	/// <summary>
	/// Checks the reward rules for some panels, possibly switching to another panel index, then
	/// shows panel n, marks its egg and offers sharing.
	/// </summary>
	public void OpenExtraInfo(int n)
	{
		if (isPhotographyRaptorActive && n >= 9 && n <= 13) 
		{
			return;
		}

		// Panel 0 responds only while About variant 0 or 3 is shown. Opening it the first time
		// grants 3 hints and swaps variant 0 for 3 on the page; after that, panel 1 opens instead.
		if (n == 0) 
		{
			if (currentAboutComic != 0 && currentAboutComic != 3) 
			{
				return;
			}
			if (!GameData.gotFreeStuffFromMrDeveloper) 
			{
				GameData.hintsAvailable += 3;
				GameData.gotFreeStuffFromMrDeveloper = true;
				chapterComics [12].comics [0].SetActive (false);
				chapterComics [12].comics [3].SetActive (true);
			}
			else
			{
				n = 1;
			}

		} 
		else if (n == 4) 
		{
			if (!GameData.gotFreeStuffFromDevils) 
			{
				GameData.hintsAvailable += 5;
				GameData.gotFreeStuffFromDevils = true;
				StartCoroutine (ManageComics ());
			}
			CloseExtraInfo (2);
		}
		else if (n == 2) 
		{
			if (currentCreditsComic != 1) 
			{
				return;
			}

			if (GameData.gotFreeStuffFromDevils) 
			{
				n = 4;
			}
		}
		else if(n == 3)
		{
			CloseExtraInfo (2);
		}

		textShareAndWin.CrossFadeAlpha (1f, 0.2f, false);
		chaptersClickable = false;
		if (n != -1) 
		{
			ExtraInfoBackgrounds [n].CrossFadeAlpha (1f, 0.5f, false);
			ExtraInfoAnimations [n].SetDirection (MoveAnimationScript.Direction.TOWARDS_END);
			ExtraInfoAnimations [n].StartAnimation ();
			ExtraInfoBackgrounds [n].raycastTarget = true;

			Debug.Log ("Accessing EGG : " + n);
			// Sends the analytics event and sets the egg flag only the first time each egg is
			// found.
			if (eggNumber [n] >= 0 && !GameData.eggStatus [eggNumber [n]]) 
			{
				AnalyticsEvent.AchievementUnlocked ("eggnumber_"+eggNumber[n], null);
				GameData.eggStatus [eggNumber [n]] = true;
			}
			currentOpenExtraInfo = n;
		}

		// Every panel except 8 and 5 slides the share button in.
		if (n!= 8 && n!= 5)
		{
			shareButtonAnimation.SetDirection (MoveAnimationScript.Direction.TOWARDS_END);
			shareButtonAnimation.StartAnimation ();
		}
	}

	/// <summary>
	/// Closes every overlay panel, whatever n is, and hides the screenshot preview and share
	/// buttons.
	/// </summary>
	public void CloseExtraInfo(int n)
	{
		imageScreenshot.gameObject.SetActive (false);
		imageScreenshotBackground.gameObject.SetActive (false);
		imageScreenshotBorder.gameObject.SetActive (false);
		Debug.Log ("CLOSING EXTRA INFO");
		chaptersClickable = true;
		for (int i = 0; i < ExtraInfoAnimations.Length; i++) 
		{

			ExtraInfoBackgrounds [i].CrossFadeAlpha (0f, 0.2f, false);
			ExtraInfoAnimations [i].SetDirection (MoveAnimationScript.Direction.TOWARDS_START);
			ExtraInfoAnimations [i].StartAnimation ();

			ExtraInfoBackgrounds [i].raycastTarget = false;
		}

		shareButtonAnimation.SetDirection (MoveAnimationScript.Direction.TOWARDS_START);
		shareButtonAnimation.StartAnimation ();
		facebookButtonAnimation.SetDirection (MoveAnimationScript.Direction.TOWARDS_START);
		facebookButtonAnimation.StartAnimation ();
		twitterButtonAnimation.SetDirection (MoveAnimationScript.Direction.TOWARDS_START);
		twitterButtonAnimation.StartAnimation ();

		textShareAndWin.CrossFadeAlpha (0f, 0.2f, false);
		// Closing a chapter-completion panel (14–21) moves on to the next page after 1 s.
		if (currentOpenExtraInfo >= 14 && currentOpenExtraInfo <= 21) 
		{
			StartCoroutine(NextScreenAfterTime(1f));
		}
		currentOpenExtraInfo = -1;
	}

	public void TakeScreenShotAndGiveShareOptions()
	{
		StartCoroutine (ScreenShotAnimation ());
	}

	/// <summary>
	/// Hides the share button and any old preview, then turns on the logo and signature so they
	/// appear in the capture. After capturing, it flashes the screen, hides them again and shows
	/// the saved image with the two share buttons.
	/// </summary>
	private IEnumerator ScreenShotAnimation()
	{
		shareButtonAnimation.SetDirection (MoveAnimationScript.Direction.TOWARDS_START);
		shareButtonAnimation.StartAnimation ();
		yield return new WaitForSeconds (0.2f);
		imageScreenshot.gameObject.SetActive (false);
		imageScreenshotBackground.gameObject.SetActive (false);
		imageScreenshotBorder.gameObject.SetActive (false);
		imageScreenFlash.gameObject.SetActive (false);

		imageDorlaTroLogo.enabled = true;
		imageTylerSignature.enabled = true;
		ScreenCapture.CaptureScreenshot ("DarnYouFoundMe.png");

		// The pause gives the capture time before the file is read back below.
		yield return new WaitForSeconds (0.5f);
		imageScreenFlash.gameObject.SetActive (true);
		imageScreenFlash.CrossFadeAlpha (0, 0.3f, false);

		yield return new WaitForSeconds (0.4f);
		imageDorlaTroLogo.enabled = false;
		imageTylerSignature.enabled = false;
		// The last screenshot's sprite and texture were made here, so they go before the new ones.
		if (screenshotSprite != null)
		{
			Destroy (screenshotSprite.texture);
			Destroy (screenshotSprite);
		}
		imageScreenshot.sprite = screenshotSprite = GetImageFromFile ("DarnYouFoundMe.png");
		imageScreenshot.gameObject.SetActive (true);
		imageScreenshotBackground.gameObject.SetActive (true);
		imageScreenshotBorder.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		facebookButtonAnimation.SetDirection (MoveAnimationScript.Direction.TOWARDS_END);
		facebookButtonAnimation.StartAnimation ();
		twitterButtonAnimation.SetDirection (MoveAnimationScript.Direction.TOWARDS_END);
		twitterButtonAnimation.StartAnimation ();
	}

	/// <summary>
	/// Reads an image from persistentDataPath into a new texture and sprite, returning null for an
	/// empty name or a missing file. The caller owns both objects, and ScreenShotAnimation destroys
	/// them before loading the next one.
	/// </summary>
	public Sprite GetImageFromFile(string url)
	{
		if(string.IsNullOrEmpty(url))
		{
			return null;
		}

		string path = System.IO.Path.Combine(Application.persistentDataPath, url);

		if(System.IO.File.Exists(path))
		{
			Debug.Log ("IMAGE FOUND!!!");
			var bytes = System.IO.File.ReadAllBytes(path);
			// The 4x4 size is only a starting size; LoadImage resizes the texture to the decoded
			// image.
			var tex = new Texture2D(4, 4, TextureFormat.RGBA32, false);
			tex.LoadImage(bytes);

			var imageSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			return imageSprite;
		}

		Debug.Log ("IMAGE NOT FOUND!!!");
		return null;
	}

	/// <summary>
	/// Works only after every chapter is done. It switches photo mode on or off, relabels the
	/// button, picks new comics for the new mode and scrolls to chapter 0.
	/// </summary>
	public void ToggleAfterParty()
	{
		if(localAllChaptersCompleteWithoutSkip || localAllChaptersCompleteWithSkip)
		{
			isPhotographyRaptorActive = !isPhotographyRaptorActive;

			if (isPhotographyRaptorActive) 
			{
				afterPartyText.text = "Get me away from\nTyler's party.";
			}
			else
			{
				afterPartyText.text = "Tyler threw an awesome party.\nClick for more.";
			}

			StartCoroutine (ManageComics ());
			chapterScroller.GoToScreen (ConvertChapterToScrollScreen (0));
		}
	}

	public void ReviewOnStore()
	{
		Application.OpenURL("market://details?id=APP_PACKAGE_ID");
	}

	/// <summary>
	/// Opens the app's page when the given package is installed, and the web page otherwise.
	/// </summary>
	public void ReviewOnFB()
	{
		if (checkPackageAppIsPresent ("com.facebook.katana")) 
		{
			Application.OpenURL ("fb://page/FACEBOOK_PAGE_ID");
		} else 
		{
			Application.OpenURL ("https://www.facebook.com/examplestudio");
		}
	}

	/// <summary>
	/// Uses Android JNI to walk the installed package list and compares names ordinally, so it
	/// depends on the Android player classes.
	/// </summary>
	private bool checkPackageAppIsPresent(string package) 
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject installed = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
		int size = installed.Call<int>("size");

		for (int i = 0; i < size; i++) 
		{
			using AndroidJavaObject packageInfo = installed.Call<AndroidJavaObject>("get",i);
			string packageName = packageInfo.Get<string>("packageName");
			if (string.Compare (packageName, package, System.StringComparison.Ordinal) == 0) 
			{
				return true;
			}
		}

		return false;
	}

	public void SaveGameDataToFile()
	{
		System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ();
        // FileMode.Create replaces any earlier save with the current GameData snapshot.
        System.IO.FileStream file = System.IO.File.Open(System.IO.Path.Combine(Application.persistentDataPath, "IxroliaData.dat"), System.IO.FileMode.Create);
        bf.Serialize(file, GameData.GetGameData(false));
        file.Close();
	}

	/// <summary>
	/// Locks horizontal scrolling while waiting, then goes to page -1 if every chapter is done, or
	/// to the chapter after GameData.currentChapterNumber otherwise, before unlocking.
	/// </summary>
	private IEnumerator NextScreenAfterTime(float time)
	{
		chapterScroller.GetComponent<ScrollRect> ().horizontal = false;
		yield return new WaitForSeconds (time);
		if(localAllChaptersCompleteWithoutSkip || localAllChaptersCompleteWithSkip)
		{
			yield return new WaitForSeconds (0.5f);
			chapterScroller.GoToScreen (ConvertChapterToScrollScreen (-1));
			yield return new WaitForSeconds (0.7f);
		}
		else
		{
			chapterScroller.GoToScreen (ConvertChapterToScrollScreen (GameData.currentChapterNumber+1));
		}
		chapterScroller.GetComponent<ScrollRect> ().horizontal = true;
	}

	public void StartTwitterSharing()
	{
		sceneManagerScript.StartTwitterSharing ();
	}

	public void OpenMinutePhysicsLink()
	{
		Application.OpenURL("https://www.youtube.com/watch?v=DxQK1WDYI_k");
	}

	public void OpenLelePonsLink()
	{
		Application.OpenURL("https://www.youtube.com/watch?v=idj65grglY4");
	}
}
