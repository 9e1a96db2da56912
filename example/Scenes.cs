// The scenes' part of the example: which objects each scene holds, with which scripts and fields,
// as the engine's scene files would give them. The engine stand-in (stubs/) calls these builders
// by scene name; the tests build their own levels with the same pieces.
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Scenes
{
    /// <summary>The targets of the example's levels: tapping tiles 0, 1, 2, 1 solves them.</summary>
    public static int[] LevelTargets = { 1, 2, 1 };

    public static readonly Color[] TileStart = { new Color(0.9f, 0.9f, 1f, 1f), new Color(0.2f, 0.2f, 0.2f, 1f) };
    public static readonly Color[] TileEnd = { new Color(0.4f, 0.2f, 0.7f, 1f), new Color(0.6f, 0.5f, 0.9f, 1f) };

    public static void Register()
    {
        Host.AddScene(GameManagerScript.chapterScreenName, BuildChapterScreen);
        Host.AddScene(@"Chapter\d+Level\d+", BuildLevel);
        // the store's blank stand-in (a camera only): the store is not in these files
        Host.AddScene("BuyStuffScreen", name => MainCamera());
    }

    public static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        return g;
    }

    public static T Make<T>(string name, Transform parent = null) where T : Component, new() =>
        Make(name, parent).AddComponent<T>();

    /// <summary>A slide from a start point to the element's place, 100 units to the right.</summary>
    public static MoveAnimationScript Slide(GameObject g)
    {
        Transform element = Make(g.name + "Element", g.transform).transform;
        element.localPosition = new Vector3(100f, 0f, 0f);
        var slide = g.AddComponent<MoveAnimationScript>();
        slide.elements = new[] { element };
        slide.startPoints = new[] { Make(g.name + "Start", g.transform).transform };
        return slide;
    }

    private static readonly Type[] parts =
        { typeof(Text), typeof(Image), typeof(CanvasGroup), typeof(Toggle), typeof(SpriteRenderer), typeof(MoveAnimationScript), typeof(FocusAnimationScript) };

    /// <summary>Gives every empty public UI field of a script a child object of its own, named after the
    /// field; an empty array gets one.</summary>
    public static void Fill(Component script)
    {
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            if (field.GetValue(script) != null || !parts.Contains(type))
                continue;
            object part = Part(type, field.Name, script.transform);
            if (field.FieldType.IsArray)
            {
                Array array = Array.CreateInstance(type, 1);
                array.SetValue(part, 0);
                part = array;
            }
            field.SetValue(script, part);
        }
    }

    public static Component Part(Type type, string name, Transform parent)
    {
        if (type == typeof(MoveAnimationScript))
            return Slide(Make(name, parent));
        Component part = Make(name, parent).AddComponent(type);
        if (part is Toggle toggle)
            toggle.targetGraphic = Make<Image>(name + "Check", toggle.transform);
        return part;
    }

    public static T[] Parts<T>(string name, int count, Transform parent) where T : Component =>
        Enumerable.Range(0, count).Select(i => (T)Part(typeof(T), name + i, parent)).ToArray();

    public static void MainCamera() => Make<Camera>("Main Camera").tag = "MainCamera";

    /// <summary>The level's manager with its theme, sounds, hint text and end screen.</summary>
    public static GameManagerScript Manager(int chapter)
    {
        var manager = Make("GameManager", null, "GameManager").AddComponent<GameManagerScript>();
        manager.colorThemeGameStart = TileStart;
        manager.colorThemeGameEnd = TileEnd;
        manager.colorThemeDetails = new[] { Color.white, Color.black };
        manager.colorThemeText = new[] { Color.black, Color.white };
        manager.colorThemePrimary = new[] { Color.white, Color.black };
        manager.colorThemeSecondary = new[] { Color.grey, Color.blue };
        manager.hintTiles1 = manager.hintTiles2 = manager.hintTiles3 = new TileBaseScript[0];
        manager.tileSoundSource = manager.gameObject.AddComponent<AudioSource>();
        manager.normalSound = new[] { new AudioClip { name = "normal" } };
        manager.blackBorderSound = new[] { new AudioClip { name = "blackBorder" } };
        manager.cyclesSound = new[] { new AudioClip { name = "cycles" } };
        manager.frostSound = new[] { new AudioClip { name = "frost" } };
        manager.hammerSound = new[] { new AudioClip { name = "hammer" } };
        manager.teleporterSound = new[] { new AudioClip { name = "teleporter" } };
        manager.hintText = Make<Text>("HintText");
        manager.chapterNumber = chapter;

        GameObject endScreen = Make("GameEndScreen");
        Slide(endScreen);
        var endScript = endScreen.AddComponent<GameEndScreenScript>();
        endScript.gameManagerScript = manager;
        Fill(endScript);
        endScreen.SetActive(false);
        manager.gameEndScreen = endScreen;
        MainCamera();
        return manager;
    }

    /// <summary>A tile with its sprite, collider, selector, number and focus animation; player tiles
    /// start at number, target tiles show it.</summary>
    public static T Tile<T>(int id, float x, float y, bool isPlayer, int number = 0) where T : TileBaseScript, new()
    {
        GameObject g = Make((isPlayer ? "PlayerTile" : "TargetTile") + id, null, isPlayer ? "PlayerTile" : "TargetTile");
        g.transform.position = new Vector3(x, y, 0f);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
        var tile = g.AddComponent<T>();
        tile.tileID = id;
        tile.currentNumber = number;
        tile.surroundTiles = new GameObject[0];
        tile.selectorRenderer = Make("Selector", g.transform);
        tile.selectorRenderer.AddComponent<SpriteRenderer>();
        tile.currentNumberText = Make<Text>("Number", g.transform);
        g.AddComponent<TileFocusAnimationScript>();
        return tile;
    }

    /// <summary>Player tiles in a row at y 0, each a neighbour of the next, over their targets at y -300.</summary>
    public static T[] Row<T>(params int[] targets) where T : TileBaseScript, new()
    {
        T[] row = targets.Select((target, i) => Tile<T>(i, i * 200f, 0f, true)).ToArray();
        for (int i = 0; i < targets.Length; i++)
        {
            Tile<NormalTileScript>(i, i * 200f, -300f, false, targets[i]);
            row[i].surroundTiles = row.Where((t, j) => Math.Abs(i - j) == 1).Select(t => t.gameObject).ToArray();
        }
        return row;
    }

    /// <summary>"Chapter{c}Level{l}": the manager and a row of normal tiles.</summary>
    public static void BuildLevel(string name)
    {
        Manager(int.Parse(name.Substring(7, name.IndexOf("Level") - 7)));
        Row<NormalTileScript>(LevelTargets);
    }

    /// <summary>The chapter screen: save data, music, the chapters' scroller of 13 pages (-5 to 7),
    /// panels, toggles, comics, extra-info screens and the stats page.</summary>
    public static void BuildChapterScreen(string name)
    {
        Make<GameDataManagerScript>("GameDataManager");

        var music = Make("SceneManager", null, "SceneManager").AddComponent<SceneManagerScript>();
        music.musicSource = music.gameObject.AddComponent<AudioSource>();
        music.chapterMusic = Enumerable.Range(0, 8).Select(i => new AudioClip { name = "Chapter" + i + "Music" }).ToArray();

        var chapters = Make<ChapterManagerScript>("ChapterManager");
        chapters.chapterColorsTheme1 = Enumerable.Range(0, 13).Select(i => new Color(i / 13f, 0.5f, 0.5f, 1f)).ToArray();
        chapters.chapterColorsTheme2 = Enumerable.Range(0, 13).Select(i => new Color(0.5f, i / 13f, 0.2f, 1f)).ToArray();
        chapters.chapterLevelColorsTheme1 = chapters.chapterColorsTheme1;
        chapters.chapterLevelColorsTheme2 = chapters.chapterColorsTheme2;
        chapters.colorThemeDetails = new[] { Color.black, Color.white };
        chapters.colorThemeBackground = new[] { Color.white, Color.black };
        chapters.colorThemeAbout = new[] { Color.grey, Color.white };
        chapters.chaptersWithExtraInfo = new int[0];
        // extras 0 to 8 are eggs 1 to 9
        chapters.eggNumber = Enumerable.Range(0, 26).Select(n => n <= 8 ? n + 1 : -1).ToArray();
        chapters.ExtraInfoBackgrounds = Parts<Image>("ExtraInfoBackground", 26, chapters.transform);
        chapters.ExtraInfoAnimations = Parts<MoveAnimationScript>("ExtraInfo", 26, chapters.transform);
        // chapters 0 to 7, the after-party page, two signs, the Credits comic and the About comic
        int[] comicCounts = { 5, 5, 5, 5, 5, 5, 5, 5, 5, 2, 2, 2, 4 };
        chapters.chapterComics = comicCounts.Select((count, slot) => new ChapterManagerScript.GameObjectList
        {
            comics = Enumerable.Range(0, count).Select(i =>
            {
                GameObject comic = Make("Comic" + slot + "_" + i, chapters.transform);
                Make<Image>("ComicImage", comic.transform);
                Make<Text>("ComicText", comic.transform);
                return comic;
            }).ToArray(),
        }).ToArray();
        Fill(chapters);

        // made after the chapter manager, so that the starting screen it sets is applied at Start
        GameObject scroller = Make("ChapterScroller");
        var scroll = scroller.AddComponent<ScrollRect>();
        var snap = scroller.AddComponent<HorizontalScrollSnap>();
        snap._screensContainer = Make("Screens", scroller.transform).transform;
        // as the scene joins them: the wallpaper follows the page as the scroller's content moves
        scroll.content = snap._screensContainer;
        scroll.onValueChanged.AddListener(position => chapters.RefreshChaptersBackground());
        snap._screensContainer.localPosition = new Vector3(6.5f * 1080f, 0f, 0f);
        for (int page = -5; page <= 7; page++)
            Make<SpriteRenderer>("PageBackground", Make("Page" + page, snap._screensContainer).transform);
        chapters.chapterScroller = snap;

        Fill(Make<StatsManager>("Stats"));
        Make<EventSystem>("EventSystem");
        MainCamera();
    }
}
