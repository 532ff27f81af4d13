/*
 * Builds in code the scene that the game's scripts expect, as the Unity scene would hold it: the
 * objects, components and values that their fields name, in the hierarchy their code walks. Art is
 * a placeholder Sprite that only has a name; positions are world units. The buttons of the scene
 * are kept in Buttons with the handler that each calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using QAds;

public static class Scene
{
    public const string Name = "Game";
    /// <summary>
    /// Keyed by the button's object; Player's click looks the object up here. Because the
    /// dictionary is static it outlives a scene load, which is why Build clears it.
    /// </summary>
    public static readonly Dictionary<GameObject, Action> Buttons = new Dictionary<GameObject, Action>();
    /// <summary>
    /// The order is shared by stages 1 and 2: item i stands at x = -5 + 2i, from -5 for Dough to 5
    /// for Oil.
    /// </summary>
    static readonly string[] Ingredients = { "Dough", "Salt", "Sugar", "Milk", "Egg", "Oil" };

    /// <summary>Registers the scene with the engine and loads it; More_Games gets one icon for each URL.</summary>
    public static void Load(string[] iconUrls)
    {
        // The build delegate keeps the icon URLs, so each later load of the scene by this name
        // rebuilds it with the same icons.
        Host.RegisterScene(Name, () => Build(iconUrls));
        Host.LoadScene(Name);
    }

    static void Build(string[] iconUrls)
    {
        // Cleared because a reload destroys every object, and stale keys would hold destroyed
        // buttons.
        Buttons.Clear();
        Make("Main Camera").AddComponent<Camera>();
        var game = Make("GameManager").AddComponent<GameManager>();
        var ads = Make("Ads");
        ads.AddComponent<QuickAds>();
        // The ad runner sits on the same object as QuickAds, so QuickAds's GetComponent calls for
        // the ad service and interstitial find it.
        game.Admob = ads.AddComponent<Admob_Runner>();
        game.Admob.AppId = "example-app-id";
        game.Admob.InterstitialId = "example-interstitial-id";

        var tutorial = Make("Tutorial");
        game.Tutorial = tutorial;
        // Each stage's hints sit under a group named Tutorial plus the stage number inside
        // Tutorial; each hint is hidden and named like "Hint5.3".
        GameObject[] Hints(int stage, int count)
        {
            var group = Make("Tutorial" + stage, tutorial);
            return Enumerable.Range(0, count).Select(i => Make($"Hint{stage}.{i}", group, active: false)).ToArray();
        }

        var loading = Make("Loading");
        var loadingManager = loading.AddComponent<LoadingManager>();
        loadingManager.SunShine = Make("SunShine", loading).transform;
        loadingManager.NoNetwork = Make("NoNetwork", loading, active: false);
        // Retry is a child of NoNetwork, so it can only be clicked while that panel is shown.
        Button(Make("Retry", loadingManager.NoNetwork), loadingManager.RestartButton);

        // Index 0 is the loading screen and the last entry is the More Games page; the arguments
        // are built left to right, so the hint groups are made in stage order just before each
        // stage.
        game.AllStages = new[] { loading, Stage1(Hints(1, 1)), Stage2(Hints(2, 2)), Stage3(Hints(3, 2)), Stage4(Hints(4, 2)),
            Stage5(Hints(5, 7)), Stage6(Hints(6, 1)), Stage7(Hints(7, 1)), Last(iconUrls, game) };
        // Only the loading screen starts shown; Skip(1) leaves index 0 active.
        foreach (var stage in game.AllStages.Skip(1))
        {
            stage.SetActive(false);
        }

        game.LevelCompliteWindow = Make("LevelCompliteWindow", active: false);
        game.LevelCompliteWindow.AddComponent<Animator>();
        Button(Make("Next", game.LevelCompliteWindow), game.NextStage);
        game.GameOverWindow = Make("GameOverWindow", active: false);
        Button(Make("Restart", game.GameOverWindow), game.GameOverRestart);
        game.BlackPanel = Make("BlackPanel").AddComponent<Animator>();
        game.WaitAdsPanel = Make("WaitAdsPanel", active: false);
        game.CakeBlock = new GameObject[0];
    }

    static GameObject Stage1(GameObject[] hints)
    {
        var root = Make("Stage1");
        var stage = root.AddComponent<Stage1>();
        stage.TutorialObj = hints;
        // Items is nested under Table, so its ingredients are two levels below the stage root.
        var items = Make("Items", Make("Table", root));
        var targets = Make("Targets", root);
        var sound = root.AddComponent<AudioSource>();
        for (int i = 0; i < Ingredients.Length; i++)
        {
            // Each target sits above its item: for i = 0 the Dough item is at (-5, -3) and
            // DoughPlace at (-5, 2), drawn as a half-transparent grey outline.
            var target = Picture(Ingredients[i] + "Place", targets, -5 + 2 * i, 2, "outline", new Color(.5f, .5f, .5f, .5f));
            target.gameObject.AddComponent<Animator>();
            // Every ingredient drags to its own one target with stage number 1, and all of them
            // share the stage's single AudioSource.
            Draggable(Picture(Ingredients[i], items, -5 + 2 * i, -3, Ingredients[i].ToLower()), 1, target.transform).SoundUpButton = sound;
        }
        return root;
    }

    static GameObject Stage2(GameObject[] hints)
    {
        var root = Make("Stage2");
        var stage = root.AddComponent<Stage2>();
        stage.tutorialObj = hints;
        stage.ObjAnimController = new RuntimeAnimatorController { name = "Ingredient" };
        var bowl = Picture("Bowl", root, 0, 1, "bowl");
        stage.centrPlate = bowl.transform;
        // The bowl contents are hidden children of the bowl, in the same order as Ingredients, so
        // index i matches item i.
        stage.ingridients = Ingredients.Select(n => Picture("Bowl" + n, bowl.gameObject, 0, 1, n.ToLower() + " in bowl", active: false).gameObject).ToArray();
        stage.testoObj = Picture("Batter", bowl.gameObject, 0, 1, "batter", active: false).gameObject;
        var items = Make("Items", Make("Shelf", root));
        stage.ShadowsTesto = Picture("DoughShadow", items, -5, -3.2f, "shadow").gameObject;
        stage.Mixer = Picture("Mixer", root, 4, 3, "mixer", active: false).gameObject;
        stage.Mixer.AddComponent<AudioSource>();
        for (int i = 0; i < Ingredients.Length; i++)
        {
            // All six shelf items drop onto the same target, the bowl.
            Draggable(Picture(Ingredients[i], items, -5 + 2 * i, -3, Ingredients[i].ToLower()), 2, bowl.transform);
        }
        return root;
    }

    static GameObject Stage3(GameObject[] hints)
    {
        var root = Make("Stage3");
        var stage = root.AddComponent<Stage3>();
        stage.TutorialObj = hints;
        string[] fruits = { "Strawberry", "Banana", "Blueberry" };
        // Three sprites and, below, three colours, both in the order of fruits.
        stage.AllSpriteFruit = fruits.Select(f => Art(f.ToLower())).ToArray();
        stage.Colors = new[] { new Color(1, .45f, .55f, 1), new Color(1, .9f, .45f, 1), new Color(.45f, .45f, 1, 1) };
        var shelf = Make("Shelf", root);
        stage.ShelfAnim = shelf.AddComponent<Animator>();
        stage.FruitObjImage = Picture("Fruit", shelf, 0, 3, "strawberry");
        // The picture's sprite is replaced by the first element itself, so it is the same Sprite
        // object as AllSpriteFruit[0], not just one with the same name.
        stage.FruitObjImage.sprite = stage.AllSpriteFruit[0];
        stage.FruitObjImage.gameObject.AddComponent<Animator>();
        Button(Make("Left", shelf, -2, 3), () => stage.ArrowButton("Left"));
        Button(Make("Right", shelf, 2, 3), () => stage.ArrowButton("Right"));
        Button(Make("Confirm", shelf, 0, 1.5f), stage.ConfirmFruit);
        stage.testo = Picture("Batter", root, 0, 0, "batter");
        // The chosen-fruit pictures are hidden, in the order of fruits.
        stage.SelectedFruit = fruits.Select(f => Picture(f, root, 0, 0, f.ToLower(), active: false).gameObject).ToArray();
        foreach (var fruit in stage.SelectedFruit)
        {
            fruit.AddComponent<Animator>();
        }
        stage.MixerObj = Picture("Mixer", root, 4, 3, "mixer", active: false).gameObject;
        stage.MixerObj.AddComponent<AudioSource>();
        return root;
    }

    static GameObject Stage4(GameObject[] hints)
    {
        var root = Make("Stage4");
        var stage = root.AddComponent<Stage4>();
        stage.TutorialObj = hints;
        stage.Moulds = Make("Moulds", root);
        stage.Moulds.AddComponent<Animator>();
        var tray = Make("Tray", stage.Moulds);
        string[] colours = { "pink", "blue", "green", "yellow" };
        // Four hidden outlines at x -3, -1, 1 and 3; the dough pictures in stage.testo stand at
        // the same points.
        var slots = new Transform[4];
        stage.testo = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            slots[i] = Picture("Slot" + (i + 1), root, -3 + 2 * i, 1, "outline", active: false).transform;
            stage.testo[i] = Picture("Dough" + (i + 1), root, -3 + 2 * i, 1, "dough in mould", active: false).transform;
        }
        for (int i = 0; i < 4; i++)
        {
            // Every mould can be dropped on any of the four slots, since each gets the whole
            // array.
            Draggable(Picture("Mould" + (i + 1), tray, -3 + 2 * i, -3, colours[i] + " mould"), 4, slots);
        }
        // The plate and its dough picture are both at (0, 4), since Make takes world positions;
        // the picture shows when the plate is shown.
        stage.PlateObj = Make("Plate", root, 0, 4, active: false);
        stage.PlateObj.AddComponent<Animator>();
        Picture("PlateDough", stage.PlateObj, 0, 4, "dough on plate");
        return root;
    }

    static GameObject Stage5(GameObject[] hints)
    {
        var root = Make("Stage5");
        var stage = root.AddComponent<Stage5>();
        stage.TutorialObj = hints;
        var oven = Make("Oven", root, 3, 0);
        stage.MicrowaveSound = oven.AddComponent<AudioSource>();
        stage.OpenedDoor = Picture("OpenedDoor", oven, 3, 0, "door open").gameObject;
        stage.OpenedDoor.AddComponent<AudioSource>();
        // The open door's click closes it and the closed door's click opens it; only the open door
        // is shown at the start.
        Button(stage.OpenedDoor, () => stage.DoorManager("Close"));
        stage.ClosedDoor = Picture("ClosedDoor", oven, 3, 0, "door closed", active: false).gameObject;
        stage.ClosedDoor.AddComponent<AudioSource>();
        Button(stage.ClosedDoor, () => stage.DoorManager("Open"));
        Button(Picture("Power", oven, 5, 1, "power button").gameObject, stage.OnButton);
        stage.SmileSprite = new[] { Art("smile raw"), Art("smile baked"), Art("smile burnt") };
        stage.SmileHundle = Picture("Smile", oven, 5, 2, "smile raw").gameObject;
        // The heat Slider starts at a value of 0.
        stage.HotIndicator = Make("Heat", oven, 5, 0).AddComponent<Slider>();
        // The glow is white with alpha 0, so it starts invisible though active.
        stage.HotImage = Picture("HeatGlow", oven, 3, 0, "glow", new Color(1, 1, 1, 0));

        var kitchen = Make("Kitchen", root);
        stage.MouldsTable = Picture("MouldsTable", kitchen, -3, -2, "moulds").gameObject;
        stage.MouldsTableMini = Picture("MouldsTableMini", kitchen, 3, 0, "moulds in oven", active: false).gameObject;
        // The whole Kitchen is the draggable, with the oven's mould tray as its only target; its
        // children have no DragAndDrop of their own.
        Draggable(kitchen.transform, 5, stage.MouldsTableMini.transform);
        // Four pictures one unit apart centred on the parent's x at its y: for the table at x -3
        // they stand at -4.5, -3.5, -2.5 and -1.5.
        Image[] Row(GameObject parent, string name, string sprite, Color color, bool active = true) =>
            Enumerable.Range(0, 4).Select(i => Picture(name + (i + 1), parent, parent.transform.position.x - 1.5f + i, parent.transform.position.y, sprite, color, active)).ToArray();
        stage.FormsForCakingMaxi = Row(stage.MouldsTable, "TableForm", "mould", Color.white);
        stage.testoMaxi = Row(stage.MouldsTable, "TableDough", "dough in mould", Color.white);
        stage.CupcakesMaxi = Row(stage.MouldsTable, "TableCupcake", "cupcake", Color.white, false);
        stage.FormsForCaking = Row(stage.MouldsTableMini, "OvenForm", "mould", Color.white);
        stage.testo = Row(stage.MouldsTableMini, "OvenDough", "dough in mould", Color.white);
        // Oven cupcakes are active but transparent, while the table's cupcakes above are hidden
        // instead.
        stage.Cupcakes = Row(stage.MouldsTableMini, "OvenCupcake", "cupcake", new Color(1, 1, 1, 0));
        foreach (var moulds in new[] { stage.MouldsTable, stage.MouldsTableMini })
        {
            moulds.AddComponent<Shadow>();
        }
        return root;
    }

    static GameObject Stage6(GameObject[] hints)
    {
        var root = Make("Stage6");
        var stage = root.AddComponent<Stage6>();
        stage.TutorialObj = hints;
        // Four creams and three candies; the candy-on-cream sprites are in the same order as the
        // candies.
        stage.AllCreamSprite = new[] { "vanilla", "chocolate", "strawberry", "mint" }.Select(c => Art(c + " cream")).ToArray();
        string[] candies = { "cherry", "star", "heart" };
        stage.AllCandySprite = candies.Select(c => Art(c + " candy")).ToArray();
        stage.AllCandyForCreamSprite = candies.Select(c => Art(c + " on cream")).ToArray();
        var carousel = Make("Carousel", root);
        Button(Make("Left", carousel, -2, -3), () => stage.ArrowManager("Left"));
        Button(Make("Right", carousel, 2, -3), () => stage.ArrowManager("Right"));
        stage.FormsForBaking = new Image[4];
        var creamSlots = new Transform[4];
        var candySlots = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            stage.FormsForBaking[i] = Picture("Form" + (i + 1), root, -3 + 2 * i, 1, "mould");
            creamSlots[i] = Picture("CreamSlot" + (i + 1), root, -3 + 2 * i, 1.6f, "cream", active: false).transform;
            candySlots[i] = Picture("CandySlot" + (i + 1), root, -3 + 2 * i, 2.2f, "candy", active: false).transform;
        }
        // The cream carousel starts shown and the candy one hidden; both stand at (0, -3) under
        // Carousel.
        stage.CreamObjImage = Carousel("Cream", carousel, stage.AllCreamSprite[0], creamSlots, true);
        stage.CandyObjImage = Carousel("Candy", carousel, stage.AllCandySprite[0], candySlots, false);
        return root;
    }

    /// <summary>
    /// The picture is named after the first sprite, then given that Sprite object itself; its drag
    /// uses stage number 6 and may land on any of the targets.
    /// </summary>
    static Image Carousel(string name, GameObject parent, Sprite first, Transform[] targets, bool active)
    {
        var image = Picture(name, parent, 0, -3, first.name, active: active);
        image.sprite = first;
        image.gameObject.AddComponent<Animator>();
        Draggable(image, 6, targets);
        return image;
    }

    static GameObject Stage7(GameObject[] hints)
    {
        var root = Make("Stage7");
        var stage = root.AddComponent<Stage7>();
        stage.TutorialObj = hints;
        // These pictures get sprites with an empty name.
        Image[] Row(string name, float y) => Enumerable.Range(0, 4).Select(i => Picture(name + (i + 1), root, -3 + 2 * i, y, "")).ToArray();
        stage.FormsForBaking = Row("Form", 0);
        stage.Cream = Row("Cream", .6f);
        stage.Candy = Row("Candy", 1.2f);
        stage.MaskObj = Picture("BiteShape", root, 0, 0, "cupcakes", active: false).gameObject;
        stage.Mask = Picture("BiteMask", Make("Bites", root), 0, 0, "bite", active: false).gameObject;
        return root;
    }

    static GameObject Last(string[] iconUrls, GameManager game)
    {
        var root = Make("Last");
        var moreGames = root.AddComponent<More_Games>();
        moreGames.urlImages = iconUrls;
        // Images has one picture per URL, the same length as urlImages, at x = -4 + 2i; with no
        // URLs it is empty.
        moreGames.Images = iconUrls.Select((url, i) => Picture("Icon" + (i + 1), root, -4 + 2 * i, 2, "")).ToArray();
        // There are always five link buttons, whatever the number of icon URLs.
        Action[] links = { moreGames.moreapp1, moreGames.moreapp2, moreGames.moreapp3, moreGames.moreapp4, moreGames.moreapp5 };
        for (int i = 0; i < links.Length; i++)
        {
            Button(Make("moreapp" + (i + 1), root, -4 + 2 * i, 0), links[i]);
        }
        Button(Make("OpenUrl", root, 0, -1), () => moreGames.OpenUrl("http://moregames.example/links"));
        // Play Again calls the same NextStage handler as the level-complete window's Next button.
        Button(Make("PlayAgain", root, 0, -3), game.NextStage);
        return root;
    }

    /// <summary>
    /// Each call makes a new Sprite, so two sprites with the same name are different objects and
    /// compare unequal under Object's ==.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// The parent is set before the position, so x and y are world positions; active is applied
    /// last.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var obj = new GameObject { name = name };
        obj.transform.SetParent(parent?.transform);
        obj.transform.position = new Vector3(x, y, 0);
        obj.SetActive(active);
        return obj;
    }

    static Image Picture(string name, GameObject parent, float x, float y, string sprite, Color? color = null, bool active = true)
    {
        // The colour defaults to opaque white when none is given.
        var image = Make(name, parent, x, y, active).AddComponent<Image>();
        image.sprite = Art(sprite);
        image.color = color ?? Color.white;
        return image;
    }

    /// <summary>
    /// Registering the same object again replaces its earlier handler.
    /// </summary>
    static void Button(GameObject button, Action onClick) => Buttons[button] = onClick;

    /// <summary>
    /// The params array lets a call pass one target or a whole array of them.
    /// </summary>
    static DragAndDrop Draggable(Component item, int stage, params Transform[] targets)
    {
        var drag = item.gameObject.AddComponent<DragAndDrop>();
        drag.numberStage = stage;
        drag.TargetDropObj = targets;
        return drag;
    }
}
